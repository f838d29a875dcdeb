/*
 * Freezes the parent enemy for a set number of physics steps. StartFreez disables its behaviour,
 * shows Pautinka, plays the Freez animation and stops horizontal motion; FixedUpdate counts down
 * and EndFreez restores everything. Start looks up components on the parent, so this must sit on a
 * child object.
 */
using UnityEngine;

public class FreezGo : MonoBehaviour
{
    [SerializeField] private float TimerFreez;
    [SerializeField] private GameObject Pautinka;
    [SerializeField] private EnemyBasik MainScr;
    private float startedValue;
    private bool _isFreezed = false;
    private Animator _anim;
    private Rigidbody2D _rb;


    public void StartFreez()
    {
        // Calls made while already frozen are ignored, so the freeze does not restart.
        if (_isFreezed)
        {
            return;
        }

        MainScr.enabled = false;
        Pautinka.SetActive(true);
        _anim.Play("Freez");
        _isFreezed = true;
        _rb.linearVelocity = new Vector2(0, _rb.linearVelocity.y);
    }
        private void Start()
    {
        MainScr = transform.parent.gameObject.GetComponent<EnemyBasik>();
        _anim = transform.parent.gameObject.GetComponent<Animator>();
        _rb = transform.parent.gameObject.GetComponent<Rigidbody2D>();
        startedValue = TimerFreez;
    }

    private void FixedUpdate()
    {
        if (_isFreezed)
        {
            TimerFreez--;
            if(TimerFreez <= 0)
            {
                EndFreez();
            }
        }
    }

    private void EndFreez()
    {
        MainScr.enabled = true;
        Pautinka.SetActive(false);
        _isFreezed = false;
        // Restoring the countdown makes the next freeze last just as long.
        TimerFreez = startedValue;
    }
}
