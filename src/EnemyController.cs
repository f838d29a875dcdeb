/*
 * Moves a 2D body from keyboard and joystick input through a small state machine (idle, moving,
 * jumping, shooting) and runs a countdown that ends it. TimerInf drops by one each physics step
 * unless StopTimer is set, and its ratio to the starting value fills the _circle image. When the
 * timer reaches zero, or E or joystick button 2 is pressed while CanDead holds, OnEndEvent fires
 * and the component disables itself. Shot, Dead and Respawn are public entry points for other
 * code.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class EnemyController : MonoBehaviour {
    [SerializeField] private bool right = true;
    [Header("STATES")]
    [SerializeField] private float JumpForce;
    [SerializeField] private float TimerInf;
    [SerializeField] private float Speed;
    [SerializeField] private bool _canShoot = false;
    [Header("SETTINGS")]
    [SerializeField] private GameObject Bullet;
    [SerializeField] Transform FirePos;
    [SerializeField] Image _circle;
    [Header("EVENTS")]
    [SerializeField] private UnityEvent OnEndEvent;


    
    [HideInInspector] private bool isDead = false;
    public bool CanDead = false;
    [HideInInspector] public bool StopTimer = false;
    [HideInInspector] public bool _onEart = false;
    /// <summary>
    /// Captured in Awake before any countdown, so the fill ratio starts at 1; TimerInf must start
    /// above zero for the ratio to be meaningful.
    /// </summary>
    private float startedValue;
    private Animator anim;
    private Rigidbody2D rb;
    private PauseManagerCustom _pause;
    private State _state;



    /// <summary>
    /// Zeroing the timer and allowing death makes the next Update take the end branch.
    /// </summary>
    public void Dead()
    {
        TimerInf = 0;
        CanDead = true;
    }
    
    public void Shot()
    {
        GameObject Fireball = Instantiate(Bullet, FirePos.transform.position, transform.rotation);
        Fireball.GetComponent<BulletFC>().Shooter = gameObject;
    }
    /// <summary>
    /// Sets the countdown to 1000 physics steps against the unchanged startedValue; with a
    /// startedValue of 500 the ratio is 2, which the Image clamps to a full circle until the timer
    /// falls below 500.
    /// </summary>
    public void Respawn()
    {
        TimerInf = 1000;
        isDead = false;
    }
    private void Awake()
    {
        anim = GetComponent<Animator>();
        rb = GetComponent<Rigidbody2D>();

        // The quaternion's y component is 0 for the unrotated pose and nonzero after a 180-degree
        // turn around Y, so this reads the initial facing from the scene.
        if (transform.rotation.y == 0)
        {
            right = false;
        }
        else
        {
            right = true;
        }
        
        startedValue = TimerInf;
        CanDead = true;
        _onEart = true;
        _pause = GameObject.Find("Pause").GetComponent<PauseManagerCustom>();
    }
    private void FixedUpdate()
    {
        if (!StopTimer)
        {
            // Counts physics steps rather than seconds; for example, 1000 at a 0.02 s fixed step
            // lasts 20 seconds.
            TimerInf--;
        }
    }
    private void Update()
    {
        if (_circle != null)
        {
            _circle.fillAmount = TimerInf  / startedValue;
        }
        
        // The pause check applies only to the joystick button. Disabling this component stops
        // further Update calls, so the end event fires once unless the component is re-enabled.
        if (((Input.GetKeyDown(KeyCode.E)) || (Input.GetKeyDown(KeyCode.JoystickButton2) && _pause.IsPaused == false)) || TimerInf <= 0)
        {
            if (CanDead)
            {
                OnEndEvent.Invoke();
                isDead = true;
                GetComponent<EnemyController>().enabled = false;
            }
        }

        if (isDead)
        {
            return;
        }

        // States are chosen only while vertical speed is near zero and the grounded flag is set.
        // Later checks override earlier ones, so shooting input wins over moving or idle; anything
        // else counts as airborne.
        if (Mathf.Abs(rb.linearVelocity.y) < 0.1f && _onEart)
        {
            if (Input.GetAxis("Horizontal") != 0)
            {
                _state = State.Moving;
            }
            if (Input.GetAxis("Horizontal") == 0)
            {
                _state = State.Idle;
            }
            if (Input.GetKey(KeyCode.Mouse0) || Input.GetKey(KeyCode.JoystickButton4) || Input.GetKey(KeyCode.JoystickButton5))
            {
                _state = State.Shooting;
            }
            if (Input.GetKeyDown(KeyCode.Space) || Input.GetKey(KeyCode.JoystickButton0))
            {
                Jump();
            }
        }
        else
        {
            _state = State.Jumping;
        }

        // Idle and Shooting zero the velocity, while Moving and Jumping keep the vertical speed
        // and take the horizontal speed from input.
        if (_state == State.Shooting)
        {
            Shooting();
        }
        if (_state == State.Idle)
        {
            Idle();
        }
        if (_state == State.Moving)
        {
            Moving();
        }
        if (_state == State.Jumping)
        {
            Jumping();
        }
        // Facing follows the latest horizontal input even while airborne or shooting; no input
        // keeps the last facing.
        if (Input.GetAxis("Horizontal") < 0)
        {
            transform.rotation = Quaternion.Euler(0f, 0f, 0f);
            right = false;
        }
        if (Input.GetAxis("Horizontal") > 0)
        {
            transform.rotation = Quaternion.Euler(0f, -180f, 0f);
            right=true;
        }

    }

    private void Shooting()
    {
        // Without _canShoot the state is still Shooting, but nothing plays and the velocity is
        // left as it was.
        if(!_canShoot)
        {
            return;
        }
        anim.Play("attackFC");
        rb.linearVelocity = new Vector2(0, 0);
    }
    private void Moving()
    {
        anim.Play("walk");
        MoveLogic();
    }
    private void Idle()
    {
        anim.Play("Stay");
        rb.linearVelocity = new Vector2(0, 0);
    }
    /// <summary>
    /// Clearing the grounded flag sends the following frames into the airborne branch.
    /// </summary>
    private void Jump()
    {
        rb.AddForce(Vector2.up * JumpForce);
        _onEart = false;
    }
    private void Jumping()
    {
        anim.Play("jump");
        MoveLogic();
    }
    private void MoveLogic()
    {
        float h = Input.GetAxis("Horizontal");
        rb.linearVelocity = new Vector2(h * Speed, rb.linearVelocity.y);
    }
    /// <summary>
    /// Toggles between the two facings with the same quaternion y test as Awake; right is not
    /// updated here.
    /// </summary>
    public void Flip()
    {
        if (transform.rotation.y != 0)
        {
            transform.rotation = Quaternion.Euler(0f, 0f, 0f);
        }
        else
        {
            transform.rotation = Quaternion.Euler(0f, -180f, 0f);
        }
    }
    private enum State
    {
        Idle,
        Moving,
        Jumping,
        Shooting,
    }
}
