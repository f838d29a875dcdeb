/*
 * Lets the player take over an enemy body. StartInfection halts the body, CompliteInfection
 * switches on the EnemyController that steers it, and EndInfection or a death puts the player back
 * above it. While the controller is on, FixedUpdate carries the player along with the body. Dead
 * and DieFromOther each act once per life, until Respawn resets the body at its starting spot.
 */
using UnityEngine;
using UnityEngine.Events;

public class InfectionGo : MonoBehaviour
{
    [Header("MAIN SETTINGS")]
    [SerializeField] GameObject _deadExp;
    [SerializeField] GameObject _canvasCircle; //если null - значит перезарядки не делать

    [Header("FREEZ SETTINGS")]
    [SerializeField] GameObject FreezScr;
    [SerializeField] GameObject Pautinka;
    bool life = true;

    [Header("FOR RESPAWN:")]
    [SerializeField] Transform StartPos;

	[Header("EVENTS")]
	[SerializeField]UnityEvent OnCompliteEvent;
	[SerializeField]UnityEvent OnStartInfEvent;
	[SerializeField]UnityEvent OnDeadEvent;

	[HideInInspector]
    public bool _isInfected;
    [HideInInspector]
    public bool TargetForMissle;

    EnemyBasik _mainScr;
    EnemyController _controller;
    Animator anim;

    GameObject Player;
    Rigidbody2D _rb;
    public void StartInfection()//при вселении в тушу гуманоида
    {
        // Player is assigned only here, so EndInfection, Respawn and the FixedUpdate carry need
        // this call to have run first.
        Player = GameObject.Find("Player");
        TargetForMissle = true;
        GetComponent<Rigidbody2D>().linearVelocity = new Vector2(0, 0);
        _mainScr.enabled = false;
        anim.Play("Stay");

        if (FreezScr != null)
        {
            FreezScr.gameObject.SetActive(false);
            Pautinka.gameObject.SetActive(false);
        }
    }
    public void OnStartInf()
    {
	    OnStartInfEvent.Invoke();
    }
    public void CompliteInfection()//когда игрок вселился в гуманоида
    {
        // KeyButton and FixedUpdate both treat an enabled EnemyController as meaning a player is
        // inside.
        _controller.enabled = true;
        CanvasSetActive(true);
        OnCompliteEvent.Invoke();
        _isInfected = true;
    }
    public void EndInfection()//при выходе из тушки гуманоида
    {
        // The flag set by StartInfection is enough to pass this check. Both flags are cleared
        // below, so a repeat call returns here.
        if (!_isInfected && !TargetForMissle)
        {
            return;
        }

        gameObject.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeAll;
        gameObject.GetComponent<Collider2D>().isTrigger = true;//отключение коллизии тела

        //включение игрока
        Player.SetActive(true);
        // Keeps the player's own z. For example, a body at (3, 1) leaves the player at (3, 1.5).
        Player.transform.position = new Vector3(transform.position.x, transform.position.y + 0.5f, Player.transform.position.z);

        GetComponent<InfectionGo>().enabled = false;
        gameObject.tag = "Untagged";

        _isInfected = false;
        TargetForMissle = false;
        Player.gameObject.GetComponent<PlayerController>().EndInf();
    }
    public void Dead()//при смерти гуманоида
    {
        if (!life)
            return;

        _controller.enabled = false;
        _mainScr.enabled = false;

        if (FreezScr != null)
        {
            FreezScr.SetActive(false);
        }
        // A vertical speed under 0.025 units/s counts as grounded. Otherwise the body explodes if
        // _deadExp is set, or plays FlyDead.
        if (Mathf.Abs(_rb.linearVelocity.y) < 0.025f) //проврка y оси для разной анимации смерти
        {
            // Int Random.Range excludes the top bound, so the Animator gets a value from 1 to 99
            // and never the 0 that Respawn writes back.
            anim.SetInteger("Dead", Random.Range(1, 100));
        }
        else if (_deadExp != null)
        {
            Instantiate(_deadExp, transform.position, Quaternion.identity);
            // Deactivating the object does not stop this method, so EndInfection still releases
            // the player and the steps below still run.
            gameObject.SetActive(false);
            EndInfection();
        }
        else
            anim.Play("FlyDead");
        gameObject.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeAll;
        gameObject.GetComponent<Collider2D>().isTrigger = true;  //отключение коллизии тела
        life = false; 
        CanvasSetActive(false);

        OnDeadEvent.Invoke();
    }
    /// <summary>
    /// Unlike Dead, this plays DieFromBullet when grounded, disables this component, clears the tag
    /// and hides the web visuals. It leaves the canvas and OnDeadEvent alone.
    /// </summary>
    public void DieFromOther()//смерть не от нашей руки
    {
        if (!life)
            return;

        _mainScr.enabled = false;
        _controller.enabled = false;
        
        if (Mathf.Abs(_rb.linearVelocity.y) < 0.025f)
        {
            anim.Play("DieFromBullet");
        }
       else if (_deadExp != null)
        {
            Instantiate(_deadExp, transform.position, Quaternion.identity);
            gameObject.SetActive(false);
            EndInfection();
        }
        else
            anim.Play("FlyDead");
        gameObject.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeAll;
        gameObject.GetComponent<Collider2D>().isTrigger = true;

        GetComponent<InfectionGo>().enabled = false;
        gameObject.tag = "Untagged";
        if (FreezScr != null)
        {
            FreezScr.gameObject.SetActive(false);
            Pautinka.gameObject.SetActive(false);
        }
        life = false;
    }
    public void Respawn()//когда активна смерть и он должен возродиться (анимация)
    {
        Player.SetActive(true);
        Player.gameObject.GetComponent<PlayerController>().EndInf();//включение игрока
        gameObject.GetComponent<Collider2D>().isTrigger = false;
        gameObject.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeRotation;

        anim.SetInteger("Dead", 0);
        _controller.Respawn();
        // The controller is reset through its own Respawn and then switched off, so the body comes
        // back with no player inside.
        _controller.enabled = false;
        _mainScr.enabled = true;

        transform.position = StartPos.transform.position;

        _isInfected = false;
        TargetForMissle = false;
        life = true;
    }
    void CanvasSetActive(bool active)//отключение и включение нужного нам канваса
    {
        if (_canvasCircle == null)
        {
            return;
        }
        else
        {
            _canvasCircle.gameObject.SetActive(active);
        }
    }
    void Start()
    {
        anim = GetComponent<Animator>();
        _rb = GetComponent<Rigidbody2D>();

        _mainScr = GetComponent<EnemyBasik>();
        _controller = GetComponent<EnemyController>();

        if (StartPos != null)
        {
            // Moves the StartPos object itself to this body's starting position, which Respawn
            // later returns to.
            StartPos.transform.position = this.transform.position;
        }

    }
    void FixedUpdate()
    {
        // Places the player 0.3 units above the body, using the body's z.
        if (_controller.enabled)
            Player.transform.position = new Vector3(transform.position.x, transform.position.y + 0.3f, transform.position.z);
    }
}
