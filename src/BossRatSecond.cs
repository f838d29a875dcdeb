/*
 * Boss that alternates a jump attack and a claw volley, with _timeBtwAttacks physics steps of Idle
 * between them. In FirstAttack it plays the jump animation for its facing on each step, until
 * EndJump, called outside this class, ends the attack and turns the boss around. KogtiShot fires
 * five claw pairs and ends the volley on its next call. After death the state machine keeps
 * running until any jump in progress ends.
 */
using UnityEngine;
using UnityEngine.Events;

public class BossRatSecond : Boss
{
    enum State
    {
        Idle,
        FirstAttack,
        SecondAttack
    }

    [Header("AUDIO")]
    [SerializeField] private AudioSource[] _AS = new AudioSource[3];

    [Header("SETTINGS")]
    [SerializeField] private int _timeBtwAttacks;

    [Header("POSES")]
    [SerializeField] private ProjectileSpawnPositions _kogtiHor;

    [Header("PREFUBS")]
    [SerializeField] private EnemyBullet _claw;
    [SerializeField] private GameObject _deadRat;
    [SerializeField] private UnityEvent OnDeath;


    State _state;
    int _attackNum = 0;

    bool _jumping;
    /// <summary>
    /// Facing: true plays Attack2-2, EndJump sets flipX to match, and each jump reverses it.
    /// </summary>
    bool _right;

    /// <summary>
    /// Toggled on every KogtiShot call, so the diagonal alternates within a volley and carries over
    /// to the next one.
    /// </summary>
    bool _secondAttackRight;
    int _secondAttackValue;

    /// <summary>
    /// This class has no StartFight; attacks begin once this is true, either from the Inspector or
    /// from EndAttack.
    /// </summary>
    [SerializeField]bool _waitAttack;
    int _timeLastAttack;




    public void SpawnDeadRat()
    {
        Instantiate(_deadRat, transform.position, transform.rotation);
    }




    #region FIRST ATTACK
    public void EndJump()
    {
        EndAttack();

        if (_right)
        {
            _right = false;
            spr.flipX = false;
        }
        else
        {
            _right = true;
            spr.flipX = true;
        }

        _jumping = false;
    }
    #endregion

    #region SECOND ATTACK
    /// <summary>
    /// Starting from false, five calls spawn TopLeft/DownRight, then TopRight/DownLeft, and so on,
    /// ending on true. The next volley therefore opens with the TopRight pair, and the sixth call
    /// only ends the attack.
    /// </summary>
    public void KogtiShot()
    {
        if (_secondAttackValue == 5)
        {
            EndAttack();
            _secondAttackValue = 0;
            return;
        }

        if (_secondAttackRight == false)
        {
            Instantiate(_claw, _kogtiHor.TopLeftPos, _kogtiHor.TopLeftRot);
            Instantiate(_claw, _kogtiHor.DownRightPos, _kogtiHor.DownRightRot);
            _secondAttackRight = true;
        }
        else
        {
            Instantiate(_claw, _kogtiHor.TopRightPos, _kogtiHor.TopRightRot);
            Instantiate(_claw, _kogtiHor.DownLeftPos, _kogtiHor.DownLeftRot);
            _secondAttackRight = false;
        }

        _secondAttackValue++;
    }
    #endregion


    /// <summary>
    /// Returns while dead, so a jump begun before death is not replayed, yet FixedUpdate keeps
    /// calling it until EndJump clears _jumping.
    /// </summary>
    private void FirstAttack()
    {
        if (!Alive)
        {
            return;
        }

        if (_right)
        {
            anim.Play("Attack2-2");
        }  else
        {
            anim.Play("Attack2");
        }
        _jumping = true;
    }

    private void SecondAttack()
    {
        anim.SetTrigger("Attack1");
    }

    private void Idle()
    {
        anim.SetBool("Idle", true);
    }





    /// <summary>
    /// The Idle bool is cleared here; Idle only ever sets it.
    /// </summary>
    public void StartAttack()
    {
        anim.SetBool("Idle", false);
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




    private void EndAttack()
    {
        _state = State.Idle;
        _waitAttack = true;
    }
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




    private void FixedUpdate()
    {
        // A boss killed mid-jump skips this until EndJump, so the jump finishes before the boss
        // settles into Idle.
        if(Alive == false && _jumping == false)
        {
            Idle();
            return;
        }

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

            if(_waitAttack == true)
            {
                WaitAttack();
            }
        }
    }
}
