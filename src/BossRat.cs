/*
 * Two-attack boss that alternates FirstAttack and SecondAttack, with _timeBtwAttacks physics steps
 * of Idle between them, once StartFight arms the wait. FirstAttack sets Attack1; the shot comes
 * from RvotaShot, called outside this class, and the Rvota calls OnRvotaHit to request the next
 * shot. Three hits end that attack. SecondAttack sets Attack2 until KogtiShot has fired five claw
 * pairs and ends it.
 */
using UnityEngine;

public class BossRat : Boss
{
    enum State
    {
        Idle,
        FirstAttack,
        SecondAttack,
    }

    [Header("AUDIO")]
    [SerializeField] private AudioSource[] _AS = new AudioSource[3];

    [Header("SETTINGS")]
    [SerializeField] private int _timeBtwAttacks;

    [Header("POSES")]
    [SerializeField] private Transform _rvotaPos;
    [SerializeField] private ProjectileSpawnPositions _kogtiHor;

    [Header("PREFUBS")]
    [SerializeField] private Rvota _rvota;
    [SerializeField] private EnemyBullet _claw;



    State _state;
    int _attackNum = 0;

    /// <summary>
    /// Counts rvota hits in the current attack; FirstAttack ends the attack and resets the count
    /// once it reaches 3.
    /// </summary>
    int _firstAttackNum;
    bool _wasShoot;

    int _secondAttackNum;
    int _secondAttackValue;

    /// <summary>
    /// Clear until StartFight, so Idle never counts toward an attack before the fight starts.
    /// </summary>
    bool _waitAttack;
    int _timeLastAttack;




    public void StartFight()
    {
        _waitAttack = true;
    }


    #region ATTACK

    public void StartAttack()
    {
        switch (_attackNum)
        {
            case 0:
                _state = State.FirstAttack;
                _attackNum++;
                break;
            case 1:
                _state = State.SecondAttack;
                _attackNum = 0;
                break;
            default:
                break;
        }
    }

    #region RVOTA
    /// <summary>
    /// Idle is set without _waitAttack, so no new attack starts while the rvota flies; OnRvotaHit
    /// hands back to FirstAttack.
    /// </summary>
    public void RvotaShot()
    {
        Rvota rvota = Instantiate(_rvota, _rvotaPos.transform.position, transform.rotation);
        // This link lets the rvota call OnRvotaHit on this boss.
        rvota.Boss = this;
        _state = State.Idle;

        _AS[0].Play();
    }

    /// <summary>
    /// Clearing _wasShoot lets FirstAttack set Attack1 again on the next step. After the third call
    /// the count is 3, and that step ends the attack instead.
    /// </summary>
    public void OnRvotaHit()
    {
        _wasShoot = false;
        _firstAttackNum++;
        _state = State.FirstAttack;
    }
    #endregion

    #region KOGTI
    /// <summary>
    /// Calls one to five each spawn a pair and raise _secondAttackValue to 5. The sixth call ends
    /// the attack and toggles _secondAttackNum, so the next volley uses the other diagonal.
    /// </summary>
    public void KogtiShot()
    {
        if (_secondAttackValue == 5)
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
        }
        _secondAttackValue++;
    }

    #endregion

    #region ANIM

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
    /// Sets Attack2 on every step while the attack lasts; Idle resets the trigger once EndAttack
    /// switches the state.
    /// </summary>
    private void SecondAttack()
    {
        anim.SetTrigger("Attack2");
    }

    private void Idle()
    {
        anim.SetBool("Idle", true);

        anim.ResetTrigger("Attack1");
        anim.ResetTrigger("Attack2");
    }
    #endregion

    #endregion


    private void EndAttack()
    {
        _state = State.Idle;
        _waitAttack = true;
    }
    /// <summary>
    /// Starts an attack once the step count reaches _timeBtwAttacks, then clears _waitAttack so
    /// counting stops until EndAttack.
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




    /// <summary>
    /// A dead boss stays idle, as the other bosses do.
    /// </summary>
    private void FixedUpdate()
    {
        if (!Alive)
        {
            Idle();
            return;
        }
        // Separate ifs let a state ended by FirstAttack run Idle and one WaitAttack tick in the
        // same step.
        if (_state == State.FirstAttack)
        {
            FirstAttack();
        }
        if (_state == State.SecondAttack)
        {
            SecondAttack();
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
}
