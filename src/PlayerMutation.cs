/*
 * Cycles the player through the forms in Presset. StartMutation shows the cocoon, disables
 * PlayerController and KeyboardController, advances MutationNum and starts a coroutine. After
 * TimeToMutation seconds the coroutine copies the chosen preset onto the animator, scale and
 * colliders, then EndMutation hides the cocoon and re-enables control.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class PlayerMutation : MonoBehaviour
{
    [SerializeField] private float TimeToMutation;
    [SerializeField] private GameObject Kokon;
    [SerializeField] private BoxCollider2D Feet;

    /// <summary>
    /// Mirrors PlayerController.MutationNum; the coroutine reads it after the wait.
    /// </summary>
    [SerializeField] private int NumMutation;

    [SerializeField] private MutationPresset[] Presset = new MutationPresset[3];

    [HideInInspector]
    public bool isMutation;

    [SerializeField]
    private UnityEvent OnMutationEvent;

    private PlayerController PlayerScr;

    private Animator _anim;
    private Animator KokonAnim;
    private BoxCollider2D _mainCollider;
    private CapsuleCollider2D _capsule;

    /// <summary>
    /// The coroutine calls this; it plays the cocoon's end animation just before deactivating the
    /// cocoon.
    /// </summary>
    public void EndMutation()
    {
        KokonAnim.Play("EndKokon");
        PlayerScr.enabled = true;
        Kokon.gameObject.SetActive(false);
        GetComponent<KeyboardController>().enabled = true;
        isMutation = false;
    }
    public void StartMutation()
    {
        OnMutationEvent.Invoke();

        Kokon.gameObject.SetActive(true);
        KokonAnim.Play("StartKokon");

        PlayerScr.enabled = false;
        _anim.Play("Stay");
        GetComponent<KeyboardController>().enabled = false;

        // Starting the coroutine before the number changes works because the coroutine reads
        // NumMutation only after its wait, when it already holds the new value.
        StartCoroutine(Mutation());
        isMutation = true;

        // Wraps to 0 after the last preset: with three presets the sequence is 0, 1, 2, 0.
        if (PlayerScr.MutationNum < Presset.Length-1)
        {
            PlayerScr.MutationNum += 1;
            NumMutation = PlayerScr.MutationNum;
        }
        else
        {
            PlayerScr.MutationNum = 0;
            NumMutation = PlayerScr.MutationNum;
        }
    }

    private IEnumerator Mutation()
    {    
        yield return new WaitForSeconds(TimeToMutation);

        // Values outside 0 to 2 apply no preset.
        switch(NumMutation)
        {
            case (0):
                SetSize(0);
                break;
            case (1):
                SetSize(1);
                break;
            case (2):
                SetSize(2);
                break;
        }
        EndMutation();
    }

    private void SetSize(int NumSize)
    {
        // Detaching from any moving platform first means the localScale set below has no parent
        // scale in between.
        transform.parent = null;

        _anim.runtimeAnimatorController = Presset[NumSize].Anim;
        this.gameObject.transform.localScale = Presset[NumSize].Size;

        _mainCollider.size = Presset[NumSize].SizeCollider;
        _mainCollider.offset = Presset[NumSize].OffsetCollider;

        Feet.offset = Presset[NumSize].OffsetFeet;
        Feet.size = Presset[NumSize].SizeFeet;

        _capsule.size = Presset[NumSize].SizeCapsule;
        _capsule.offset = Presset[NumSize].OffsetCapsule;
    }

    private void Start()
    {
        _anim = GetComponent<Animator>();
        PlayerScr = GetComponent<PlayerController>();
        KokonAnim = Kokon.GetComponent<Animator>();

        _mainCollider = GetComponent<BoxCollider2D>();
        _capsule = GetComponent<CapsuleCollider2D>();

        // Applies the saved form at load, without the cocoon or the delay.
        NumMutation = PlayerScr.MutationNum;
        switch (NumMutation)
        {
            case (0):
                SetSize(0);
                break;
            case (1):
                SetSize(1);
                break;
            case (2):
                SetSize(2);
                break;
        }
    }
}
