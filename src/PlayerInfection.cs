/*
 * Detection zone around the player for infection targets. Entering an InfGo-tagged trigger stores
 * its InfectionGo or InfectionItem here and on PlayerController, and shows HelperGo once a clear
 * line of sight exists; leaving clears them. StartInfection then freezes the player's body, sets
 * its infecting flag and starts infection on the stored target.
 */
using UnityEngine;
using UnityEngine.Events;

public class PlayerInfection : MonoBehaviour
{
    [HideInInspector]
    public PlayerCamera cam;

    public PlayerController Player;

    public UnityEvent OnInfectionEvent;

    [HideInInspector]
    public InfectionGo InfGo;
    [HideInInspector]
    public InfectionItem InfItem;
    [HideInInspector]
    public bool CanInfection;

    [SerializeField] private LayerMask _seeLayers;
    [SerializeField] private GameObject HelperGo;

    private bool infecting;

    private Animator anim;

    public void StartInfection()
    {
        // Needs a target in range and either a clear line to the stored target or a stored
        // InfectionItem, which passes without line of sight.
        if (CanInfection)
        {
            if (CanSeeEnemy() || InfItem != null)
            {
                OnInfectionEvent.Invoke();

                Player.infecting = true;
                // Freezing X, Y and rotation keeps the body still; PlayerController.StartInf later
                // relaxes this to rotation only.
                Player.gameObject.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezePositionX | RigidbodyConstraints2D.FreezePositionY | RigidbodyConstraints2D.FreezeRotation;

                // Both branches run if both references are set.
                if (InfGo != null)
                {
                    InfGo.StartInfection();
                    Player.InfGo = InfGo;
                }
                if (InfItem != null)
                {
                    InfItem.StartInf();
                }
            }
        }
    }

    private void Start()
    {
        cam = GameObject.Find("CameraPlayer").GetComponent<PlayerCamera>();
        anim = GetComponent<Animator>();
    }

    private void Update()
    {
        // Only shows the helper; OnTriggerExit2D hides it.
        if(CanInfection == true && CanSeeEnemy() == true)
        { 
            HelperGo.gameObject.SetActive(true);
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Only the first InfGo-tagged entry counts: while CanInfection is true, further
        // overlapping targets are ignored until an exit resets it. Mutation 2 cannot pick up
        // targets.
        if (collision.tag == "InfGo" && CanInfection != true && Player.MutationNum != 2)
        {
            CanInfection = true;

            var InfGotmp = collision.gameObject.GetComponent<InfectionGo>();
            var InfItemtmp = collision.gameObject.GetComponent<InfectionItem>();

            if (InfGotmp)
            {
                GetObj(InfGotmp);
            }
            else if (InfItemtmp)
            {
                GetObj(InfItemtmp);
            }

            if (CanSeeEnemy() == true || InfItem != null)
            {
                if (CanInfection == true)
                {
                    HelperGo.gameObject.SetActive(true);
                }
            }

            anim.Play("Finded");
        }
    }
    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.tag == "InfGo")
        {
            // Any InfGo-tagged exit clears CanInfection, even one other than the stored target.
            CanInfection = false;
            anim.Play("Search");

            // Matching is by object name, so two objects with the same name count as the same
            // target.
            if (InfGo != null && collision.gameObject.name == InfGo.gameObject.name)
            {
                InfGo = null;
                Player.InfGo = InfGo;
                HelperGo.gameObject.SetActive(false);
            }
            else if (collision.gameObject.GetComponent<InfectionItem>())
            {
                InfItem = null;
                Player.InfItem = InfItem;
                HelperGo.gameObject.SetActive(false);
            }
        }
    }

    private void GetObj(InfectionGo Obj)
    {
        InfGo = Obj;
        Player.InfGo = InfGo;
    }

    private void GetObj(InfectionItem Obj)
    {
        InfItem = Obj;
        Player.InfItem = InfItem;
    }

    private bool CanSeeEnemy()
    {
        if (InfGo != null)
        {
            // Linecast returns the first collider on _seeLayers along the segment; the target
            // counts as visible only if that first hit is tagged InfGo, so a wall in between makes
            // this false.
            var info = Physics2D.Linecast(transform.position, InfGo.transform.position, _seeLayers);
            if (info.collider == null) return false;
            print(info.collider.tag);

            if (info.collider.tag == "InfGo")
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        else if (InfItem != null)
        {
            var info = Physics2D.Linecast(transform.position, InfItem.transform.position, _seeLayers);
            if (info.collider == null) return false;
            print(info.collider.tag);

            if (info.collider.tag == "InfGo")
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        else
        {
            return false;
        }
    }
}
