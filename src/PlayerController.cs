/*
 * Player avatar built on LifeCreature: keyboard-driven walking and jumping, shooting that depends
 * on MutationNum, and handing camera focus to an infected object. _playerState gates input: Shot
 * sets Shooting, which blocks Move, Jump and AnimLogic until Fire sets Idle again. Infection runs
 * in steps: PlayerInfection sets infecting and freezes the body, then StartInf hides the player,
 * and EndInf gives camera focus back.
 */
using UnityEngine;

public class PlayerController : LifeCreature
{
    [SerializeField] public float JumpForce;

    [Header("SHOT_SETTINGS")]
    [SerializeField] private GameObject BulletGo;
    [SerializeField] private Transform ShotPos;
    [SerializeField] private GameObject HelperGo;

    [HideInInspector]
    public Transform InfectionPos;
    [HideInInspector]
    public InfectionGo InfGo;
    [HideInInspector]
    public InfectionItem InfItem;
    [HideInInspector]
    public bool onEart = true;
    [HideInInspector]
    public bool infecting;

    [SerializeField] private AudioSource[] AUDIO = new AudioSource[2];

    public PlayerCamera cam;
    /// <summary>
    /// PlayerMutation advances and wraps this; 1 fires bullets, 2 plays the shoot animation without
    /// a bullet and cannot jump or pick up infection targets.
    /// </summary>
    public int MutationNum;
    private bool right = true;

    private enum States
    {
        Idle,
        Moving,
        Dead,
        Shooting,
        Infecting
    }
    private States _playerState;
    private int _maxBullet = 5;
    private PauseManagerCustom _pause;
    public void StartInf()
    {
        // Drops the position freeze set by PlayerInfection, so only rotation stays locked.
        rb.constraints = RigidbodyConstraints2D.FreezeRotation;
        if (InfGo != null)
        {
            InfGo.gameObject.GetComponent<Animator>().Play("vselyaetsa");
            cam.ChangeTarget(InfGo.transform);
        }
        else
        {
            InfItem.isInfected = true;
            cam.ChangeTarget(InfItem.transform);
        }
        infecting = false;
        // Deactivating the player means GameObject.Find no longer returns it, so homing shots
        // switch to an InfectionGo target.
        gameObject.SetActive(false);
    }
    public void EndInf()
    {
        cam.ChangeTarget(transform);
        infecting = false;
    }
    public void Move()
    {
        if (_pause.IsPaused) return;

        if (!infecting && Life == true && _playerState != States.Shooting)
        {
            var move = Input.GetAxis("Horizontal");

            rb.linearVelocity = new Vector2(move * Speed, rb.linearVelocity.y);

            _playerState = States.Moving;

            if (right == true)
            {
                if (Input.GetAxis("Horizontal") < 0)
                {
                    Flip();
                    FlipHelper();

                    right = false;
                }
            }
            else
            {
                if (Input.GetAxis("Horizontal") > 0)
                {
                    Flip();
                    FlipHelper();

                    right = true;
                }
            }
        }
    }
    public void Shot()
    {
        if (MutationNum == 1 || MutationNum == 2)
        {
            anim.Play("shoot");
             _playerState = States.Shooting;
        }        
    }
    public void Fire()
    {
        if (MutationNum == 1)
        {
            if (right == true)
            {
                Instantiate(BulletGo, ShotPos.transform.position, Quaternion.Euler(0f, 0f, 0f));
            }
            else
            {
                Instantiate(BulletGo, ShotPos.transform.position, Quaternion.Euler(0f, 180f, 0f));
            }
        }

        // Reached for every mutation, so it also ends the Shooting state for mutation 2, which
        // fires nothing.
        _playerState = States.Idle;
    }
    public void Jump()
    {
        if (_pause.IsPaused) return;

        if (onEart == true && Life == true && _playerState != States.Shooting && MutationNum != 2)
        {
            AUDIO[1].Play();
            onEart = false;

            // If Y alone is frozen, the jump key instead releases the freeze and clears flipY
            // without pushing up.
            if (rb.constraints != RigidbodyConstraints2D.FreezePositionY)
            {
                // Zeroing vertical speed first gives the same jump whether the player was rising
                // or falling.
                rb.linearVelocity = new Vector2(rb.linearVelocity.x, 0);
                rb.AddForce(transform.up * JumpForce);
            }
            else 
            { 
                rb.constraints = RigidbodyConstraints2D.FreezeRotation;
                spr.flipY = false;
            }
        }
    }

    private void Start()
    {
        Init();
        cam = GameObject.Find("CameraPlayer").GetComponent<PlayerCamera>();
        _pause = GameObject.Find("Pause").GetComponent<PauseManagerCustom>();
    }

    private void Update()
    {
        if (Life == true)
        {
            AnimLogic();
        }
    }

    public void Die()
    {
        Life = false;
    }

    private void FlipHelper()
    {
        // Reads the y component of the rotation quaternion, which is positive after a 180-degree
        // turn about y, and mirrors HelperGo to match.
        if (transform.rotation.y > 0)
        {
            HelperGo.transform.rotation = Quaternion.Euler(0, -180, 0);
        }
        else
        {
            HelperGo.transform.rotation = Quaternion.Euler(0, 0, 0);
        }
    }

    private void AnimLogic()
    {
        if (!infecting && _playerState != States.Shooting)
        {
            // Vertical speed within -4 to 4 while grounded counts as standing; anything else plays
            // the jump animation.
            if (rb.linearVelocity.y >= -4 && rb.linearVelocity.y <= 4 && onEart == true)
            {
                if (Input.GetAxis("Horizontal") > 0 || Input.GetAxis("Horizontal") < 0 || Mathf.Abs(Input.GetAxis("Horizontal")) > 0.3f)
                {
                    anim.Play("walk");

                    // AUDIO[0], the walking sound, is started only when silent, so it is not
                    // restarted every frame.
                    if (!AUDIO[0].isPlaying) AUDIO[0].Play();
                }
                else
                {
                    anim.Play("Stay");
                    AUDIO[0].Stop();
                }
            }
            else 
            {
                anim.Play("jump");
            }
        } 
    }
}
