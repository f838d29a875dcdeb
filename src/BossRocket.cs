/*
 * Drives a boss that cycles through three attacks: a rocket launch, a run to the left point and a
 * run to the right point. Update runs whichever attack _state names, once per frame. Between
 * attacks a coroutine holds wait true for a pause, then steps _attackNum through 0, 1, 2 and back
 * to 0 and calls StartAttack to set the next state. While Alive is false, the boss is held in Idle
 * every frame.
 */
using System.Collections;
using UnityEngine;

public class BossRocket : Boss
{
    [Header("PARAMMETERS")]
    [SerializeField] private float _moveSpeed;

    [SerializeField] private GameObject _fireZone;

    [Header("POSES")]
    [SerializeField] private Transform _leftPos;
    [SerializeField] private Transform _rightPos;
    [SerializeField] private Transform _startPos;
    [SerializeField] private Transform _rocketPos;

    [Header("PREFUBS")]
    [SerializeField] private HomingRocket _rocket;

    [Header("AUDIO")]
    [SerializeField] private AudioSource[] _AS = new AudioSource[3];

    private enum LookSide
    {
        Left, Right
    }

    public enum State
    {
        Idle, FirstAttack, SecondAttack, ThirdAttack, Shooting
    }

    public State _state;

    private LookSide _side;

    /// <summary>
    /// StartAttack maps 0, 1 and 2 to FirstAttack, SecondAttack and ThirdAttack. Any other value
    /// leaves _state unchanged.
    /// </summary>
    [SerializeField] private int _attackNum;

    [HideInInspector] public bool _pauseAttack;
    [HideInInspector] public int _shotValue;
    /// <summary>
    /// FirstAttack sends the Rocket trigger only while this is false and then sets it, so the
    /// trigger goes out once until something clears the flag.
    /// </summary>
    [HideInInspector] public bool _wasShoot;

    /// <summary>
    /// True while TimeBtwAttacks or TimeBtwShooting is counting down. StartShooting only has an
    /// effect during such a pause.
    /// </summary>
    private bool wait;

    public void Fire()
    {
        HomingRocket rocket = Instantiate(_rocket, _rocketPos.transform.position, transform.rotation);
        rocket.MainBoss = this;

        _AS[0].Play(); 
        _state = State.Idle;
    }

    public void StartShooting()
    {
        // Shooting can start only during a pause. The state check keeps a repeated call from
        // re-entering it.
        if (wait == true && _state != State.Shooting) 
        {
            _state = State.Shooting;
        }
    }
    public void StopShooting()
    {
        anim.Play("idle");
        _state = State.Idle; 
        // Shooting stopped all coroutines before _attackNum was advanced, so this pause restarts
        // the same attack. For example, shooting during the pause after SecondAttack leaves
        // _attackNum at 1, and SecondAttack runs again.
        StartCoroutine(TimeBtwShooting(1)); 
    }
    public void ActivateFireZone()
    {
        _fireZone.gameObject.SetActive(true);
        _AS[1].Play();
    }
    public void DeactivateFireZone()
    {
        _fireZone.gameObject.SetActive(false);
    }

    public void StartAttack()
    {
        switch (_attackNum)
        {
            case 0:
                _state = State.FirstAttack;
                break;
            case 1:
                _state = State.SecondAttack;
                break;
            case 2:
                _state = State.ThirdAttack;
                break;
        }
    }
    public void StartWait(float waitTime)
    {
        StartCoroutine(TimeBtwAttacks(waitTime));
    }

    public override void Start()
    {
        base.Start();
    }

    private void Update()
    {
        // These are separate ifs, not else-ifs. When an attack switches to Idle, Idle also runs in
        // that same frame and zeroes the velocity at once.
        if (Alive == true)
        {
            if (_state == State.FirstAttack)
            {
                FirstAttack();
            }
            if (_state == State.SecondAttack)
            {
                SecondAttack();
            }
            if (_state == State.ThirdAttack)
            {
                ThirdAttack();
            }
            if (_state == State.Shooting)
            {
                Shooting();
            }
            if (_state == State.Idle)
            {
                Idle();
            }
        }
        else
        {
            Idle();
        }
    }

    private void FirstAttack()
    {
        if (_wasShoot == false)
        {
            anim.SetTrigger("Rocket");
            _wasShoot = true;
        }
    }

    private void SecondAttack()
    {
        anim.SetTrigger("Run");
        anim.ResetTrigger("Idle");

        // Keeps the current vertical velocity so gravity still acts. Crossing _leftPos ends the
        // run and starts a one-second pause.
        rb.linearVelocity = new Vector2(-_moveSpeed, rb.linearVelocity.y);
        if (transform.position.x <= _leftPos.transform.position.x)
        {
            _state = State.Idle;
            StartCoroutine(TimeBtwAttacks(1f));
        }
    }
    private void ThirdAttack()
    {
        // _side starts as Left, the enum default. The boss flips to face right for the run and
        // flips back on reaching _rightPos.
        if(_side == LookSide.Left) 
        {
            Flip();
            _side = LookSide.Right;
        }

        anim.SetTrigger("Run");
        anim.ResetTrigger("Idle");

        rb.linearVelocity = new Vector2(_moveSpeed, rb.linearVelocity.y);
        if (transform.position.x >= _rightPos.transform.position.x)
        {
            _state = State.Idle;
            StartCoroutine(TimeBtwAttacks(1f));
            if (_side == LookSide.Right)
            {
                Flip();
                _side = LookSide.Left;
            }
        }
    }

    private void Shooting()
    {
        rb.linearVelocity = new Vector2(0, 0);
        // Runs every frame while shooting, so any pause in progress is cancelled and its
        // StartAttack never fires.
        StopAllCoroutines();

        anim.ResetTrigger("Idle");
        anim.ResetTrigger("Run");
        anim.ResetTrigger("Rocket");

        anim.SetTrigger("Shooting");
    }

    private void Idle()
    {
        anim.SetTrigger("Idle");
        anim.ResetTrigger("Run");
        anim.ResetTrigger("Rocket");
        anim.ResetTrigger("Shooting");

        rb.linearVelocity = new Vector2(0, 0);
    }

    private IEnumerator TimeBtwAttacks(float time)
    {
        wait = true;
        yield return new WaitForSeconds(time);
        wait = false;
        // Steps 0 to 1, 1 to 2 and 2 back to 0.
        if (_attackNum <= 1)
        {
            _attackNum++;
        }
        else
        {
            _attackNum = 0;
        }
        StartAttack();
    }

    private IEnumerator TimeBtwShooting(float time)
    {
        wait = true;
        yield return new WaitForSeconds(time);
        wait = false;
        StartAttack();
    }
}
