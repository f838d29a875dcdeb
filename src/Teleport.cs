/*
 * Lets the player teleport while standing in this trigger: a helper object is shown while inside,
 * and F or joystick button 1 raises TeleportStartEvents. TeleportEnd is a separate public step
 * that moves the camera through PlayerCamera.ChangePosition and the player to TeleportPos, then
 * raises TeleportEndEvents.
 */
using UnityEngine;
using UnityEngine.Events;

public class Teleport : MonoBehaviour
{
    [SerializeField]
    private Transform TeleportPos;


    [SerializeField]
    private UnityEvent TeleportStartEvents;

    [SerializeField]
    private UnityEvent TeleportEndEvents;  

    [SerializeField]
    private GameObject HelperGo;

    private GameObject _playerGo;

    private GameObject _camGo;

    private PlayerCamera _camScr;

    private bool _stay;

    public void TeleportEnd()
    {
        _camScr.ChangePosition(TeleportPos);
        _playerGo.transform.position = TeleportPos.transform.position;

        TeleportEndEvents.Invoke();
    }

    public void TeleportStart()
    {
        TeleportStartEvents.Invoke();
    }

    // Start is called before the first frame update
    void Start()
    {
        _playerGo = GameObject.Find("Player");
        _camGo = GameObject.Find("CameraPlayer");
        _camScr = _camGo.GetComponent<PlayerCamera>();
    }

    // Update is called once per frame
    void Update()
    {
        // Key input counts only while the player is inside; the helper is set active or inactive
        // every frame to match _stay.
        if(_stay)
        {
            if(Input.GetKeyDown(KeyCode.JoystickButton1) || Input.GetKeyDown(KeyCode.F))
            {
                TeleportStart();
            }
        }

        if(_stay)
        {
            HelperGo.gameObject.SetActive(true);
        }
        else
        {
            HelperGo.gameObject.SetActive(false);
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Matches by tag, while Start finds the player by the object name Player.
        if(collision.tag == "Player")
        {
            _stay= true;
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.tag == "Player")
        {
            _stay = false;
        }
    }
}
