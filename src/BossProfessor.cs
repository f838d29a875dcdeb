/*
 * Four-attack boss driven by a state machine in FixedUpdate. While Idle with _waitAttack set, it
 * counts _timeBtwAttacks physics steps, then StartAttack picks the next state from _attackNum and
 * the health phase. Attack states set animator triggers. The shots come from public methods called
 * outside this class (PlasmaShot, KogtiShot, BulletShot, SpawnElectricity), and the plasma and
 * electricity report back through OnPlasmaHit and OnElectricityEnd. Every attack ends in
 * EndAttack, which returns to Idle, rearms the wait and freezes the body; StartFight arms the
 * first wait.
 */
using UnityEngine;

public class BossProfessor : Boss
{
    enum State
    {
        Idle,
        FirstAttack,
        SecondAttack,
        ThirdAttack,
        FourthAttack,
        Run
    }

    [Header("AUDIO")]
    [SerializeField] private AudioSource[] _AS = new AudioSource[3];

    [Header("SETTINGS")]
    [SerializeField] private int _timeBtwAttacks;
    [SerializeField] private float _moveSpeed;


    [Header("PREFUBS")]
    [SerializeField] private Plasma _plasma;
    [SerializeField] private EnemyBullet _claw;
    [SerializeField] private GameObject _electricity;
    [SerializeField] private GameObject _bulletsLeft;
    [SerializeField] private GameObject _bulletsRight;

    [Header("POSES")]
    [SerializeField] private Transform _rightPos;
    [SerializeField] private Transform _leftPos;
    [SerializeField] private Transform _plasmaPos;
    /// <summary>
    /// Indexed by BulletShot's posNum; a value outside the array throws.
    /// </summary>
    [SerializeField] private Transform[] _bulletsPos = new Transform[3];
    [SerializeField] private ProjectileSpawnPositions _kogtiHor;


    LookSide _side = LookSide.Left;
    enum LookSide
    {
        Right,
        Left,
    }

    /// <summary>
    /// Cycles from 0 to 3 and is kept across the health phase change, so only slot 0 differs
    /// between phases.
    /// </summary>
    int _attackNum = 0;
    int _timeLastAttack;

    /// <summary>
    /// True while idle and counting toward the next attack. WaitAttack clears it when it starts
    /// one, and EndAttack sets it again. SecondAttack and FourthAttack fire only while it is clear.
    /// </summary>
    bool _waitAttack;


    /// <summary>
    /// Half the starting Health by integer division: 101 gives 50, and the second phase begins once
    /// Health drops below 50.
    /// </summary>
    int _healthSecond;
    int _firstAttackNum;
    bool _wasShoot;

    int _secondAttackNum;
    int _secondAttackValue;


    bool _runing;




    State _state;

    public void StartFight()
    {
        _waitAttack = true;
    }




    /// <summary>
    /// Above half health the cycle is FirstAttack, ThirdAttack, FourthAttack, Run; below it,
    /// SecondAttack takes FirstAttack's place.
    /// </summary>
    public void StartAttack()
    {
        if (Health >= _healthSecond)
        {
            switch (_attackNum)
            {
                case 0:
                    _state = State.FirstAttack;
                    _attackNum++;
                    break;
                case 1:
                    _state = State.ThirdAttack;
                    _attackNum++;
                    break;
                case 2:
                    _state = State.FourthAttack;
                    _attackNum++;
                    break;
                case 3:
                    _state = State.Run;
                    _attackNum = 0;
                    break;
                default:
                    break;
            }
        }
        else
        {
            switch (_attackNum)
            {
                case 0:
                    _state = State.SecondAttack;
                    _attackNum++;
                    break;
                case 1:
                    _state = State.ThirdAttack;
                    _attackNum++;
                    break;
                case 2:
                    _state = State.FourthAttack;
                    _attackNum++;
                    break;
                case 3:
                    _state = State.Run;
                    _attackNum = 0;
                    break;
                default:
                    break;
            }
        }
    }

    #region PLASMA
    /// <summary>
    /// Going Idle here with _waitAttack still clear keeps the countdown off until the plasma
    /// answers through OnPlasmaHit.
    /// </summary>
    public void PlasmaShot()
    {
        Plasma plasma = Instantiate(_plasma, _plasmaPos.transform.position, transform.rotation);
        plasma.Boss = this;
        _AS[0].Play();
        _state = State.Idle;
    }

    /// <summary>
    /// The plasma reports back here and hands back to FirstAttack, which fires the next shot or,
    /// after three hits, ends the attack.
    /// </summary>
    public void OnPlasmaHit()
    {
        _wasShoot = false;
        _firstAttackNum++;
        _state = State.FirstAttack;
    }
    #endregion

    #region ELECTRICITY
    /// <summary>
    /// Once this object is active, ThirdAttack stops setting Attack3 again; OnElectricityEnd then
    /// closes the attack.
    /// </summary>
    public void SpawnElectricity()
    {
        _electricity.gameObject.SetActive(true);
        _electricity.GetComponent<ElectricityMain>().StartAttack();
    }

    public void OnElectricityEnd()
    {
        EndAttack();
    }
    #endregion

    #region KOGTI
    /// <summary>
    /// Each call spawns one diagonal pair of claws. Calls one to five raise _secondAttackValue to
    /// 5. The sixth call ends the attack, resets the count and switches the diagonal for the next
    /// volley.
    /// </summary>
    public void KogtiShot()
    {
        if(_secondAttackValue == 5)
        {
            EndAttack();
            _secondAttackValue = 0;

            switch (_secondAttackNum)
            {
                case 0:
                    _secondAttackNum++;
                    break;

                case 1:
                    _secondAttackNum = 0;
                    break;
                default:
                    break;
            }

            return;
        }

        switch (_secondAttackNum)
        {
            case 0:
                Instantiate(_claw, _kogtiHor.TopLeftPos, _kogtiHor.TopLeftRot);
                Instantiate(_claw, _kogtiHor.DownRightPos, _kogtiHor.DownRightRot);
                break;

            case 1:
                Instantiate(_claw, _kogtiHor.TopRightPos, _kogtiHor.TopRightRot);
                Instantiate(_claw, _kogtiHor.DownLeftPos, _kogtiHor.DownLeftRot);
                break;
            default:
                break;
        }
        _secondAttackValue++;
    }
    #endregion

    public void BulletShot(int posNum)
    {
        Transform pos = _bulletsPos[posNum];

        // _side changes only in Run, so the bullet prefab follows the side set by the last run.
        if (_side == LookSide.Left)
        {
            Instantiate(_bulletsLeft, pos.transform.position, pos.rotation);
        }
        if (_side == LookSide.Right)
        {
            Instantiate(_bulletsRight, pos.transform.position, pos.rotation);
        }
    }








    /// <summary>
    /// _wasShoot keeps Attack1 from being set again on every step; only OnPlasmaHit clears it.
    /// </summary>
    private void FirstAttack()
    {
        if (_firstAttackNum == 3)
        {
            EndAttack();
            _firstAttackNum = 0;
            return;
        }

        if (!_wasShoot)
        {
            anim.SetTrigger("Attack1");
            _wasShoot = true;
        }
    }

    /// <summary>
    /// Sets Attack2 on each step until KogtiShot's EndAttack sets _waitAttack.
    /// </summary>
    private void SecondAttack()
    {
        if (_waitAttack == true)
        {
            anim.ResetTrigger("Attack2");
            return;
        }

        anim.SetTrigger("Attack2");
        anim.SetBool("Idle", false);
    }

    private void ThirdAttack()
    {
        if (_electricity.gameObject.active == true)
        {
            anim.ResetTrigger("Attack3");
            return;
        }

        anim.SetTrigger("Attack3");
        anim.SetBool("Idle", false);
    }

    /// <summary>
    /// Fires Attack4 once and ends the attack at once, so the wait for the next attack runs while
    /// that animation plays.
    /// </summary>
    private void FourthAttack()
    {
        if (_waitAttack == true)
        {
            anim.ResetTrigger("Attack4");
            return;
        }

        anim.SetTrigger("Attack4");
        anim.SetBool("Idle", false);
        EndAttack();
    }





    /// <summary>
    /// Releases the position freeze from EndAttack so the body can move, then heads for the edge on
    /// its side. Reaching _leftPos or _rightPos flips the sprite, swaps _side and ends the run, so
    /// successive runs alternate direction.
    /// </summary>
    private void Run()
    {
        anim.SetBool("Run", true);
        anim.SetBool("Idle", false);
        rb.constraints = RigidbodyConstraints2D.FreezeRotation;

        if (_side == LookSide.Left)
        {
            if (transform.position.x <= _leftPos.transform.position.x)
            {
                Flip();
                _side = LookSide.Right;

                EndAttack();
            }
            else
            {
                rb.linearVelocity = new Vector2(-_moveSpeed, rb.linearVelocity.y);
            }
        }
        if (_side == LookSide.Right)
        {
            if (transform.position.x >= _rightPos.transform.position.x)
            {
                Flip();
                _side = LookSide.Left;

                EndAttack();
            }
            else
            {
                rb.linearVelocity = new Vector2(_moveSpeed, rb.linearVelocity.y);
            }
        }
    }

    private void Idle()
    {
        anim.SetBool("Idle", true);
        anim.SetBool("Run", false);

        anim.ResetTrigger("Attack1");
        anim.ResetTrigger("Attack2");
        anim.ResetTrigger("Attack3");
    }   






    /// <summary>
    /// FreezeAll pins the boss between attacks; Run is the one place that releases it.
    /// </summary>
    private void EndAttack()
    {
        _state = State.Idle;
        _waitAttack = true;
        rb.constraints = RigidbodyConstraints2D.FreezeAll;
    }
    /// <summary>
    /// Counts physics steps, not seconds: a _timeBtwAttacks of 100 at a 0.02 s fixed step waits two
    /// seconds.
    /// </summary>
    private void WaitAttack()
    {
        _timeLastAttack++;
        if (_timeLastAttack >= _timeBtwAttacks && _waitAttack == true)
        {
            StartAttack();
            _waitAttack = false;
            _timeLastAttack = 0;
        }
    }




    public override void Start()
    {
        base.Start();
        _healthSecond = Health / 2;
        _side = LookSide.Left;
    }

    /// <summary>
    /// Separate ifs rather than else-if mean that a handler calling EndAttack lets Idle and one
    /// WaitAttack tick run in the same step.
    /// </summary>
    private void FixedUpdate()
    {
        if (Alive)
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
            if (_state == State.FourthAttack)
            {
                FourthAttack();
            }

            if (_state == State.Run)
            {
                Run();
            }
            if (_state == State.Idle)
            {
                Idle();

                if (_waitAttack == true)
                {
                    WaitAttack();
                }
            }
        }
        else 
        {
            Idle();
        }  
    }
}
