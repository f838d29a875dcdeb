/*
 * Patrolling ranged enemy that, once aggroed, walks toward its target until it is within shot
 * distance, then stands and plays its attack animation. With NeedWait set, Wait starts true and
 * every patrol step sets it again, so an aggroed enemy stands idle until EnemyWarning.StartAttakc
 * clears the flag; meanwhile Wait feeds EnemyBasik.SetWarningActive. PlayClip and FIIIIRE are
 * public and play sound or deal damage when called.
 */
using UnityEngine;

public class EnemyRange : EnemyBasik
{
    [SerializeField] private Transform[] PatrolPos = new Transform[2]; 
    [Header("AUDIO:")]
    [SerializeField] private AudioSource[] AS = new AudioSource[2];
    [SerializeField] private float AttackDistnace;
    private bool Shooting = false;
    public int NumPatrolPos = 0;

    /// <summary>
    /// NumClip indexes AS directly, so it must be within the array bounds.
    /// </summary>
    public void PlayClip(int NumClip)
    {
        AS[NumClip].Play();
    }

    public void FIIIIRE()
    {
        FireZone.DamageToPlayer();
    }
    
    private void Start()
    {
        Init();
        PlayerInit();
        if (NeedWait)
        {
            Wait = true;
        }
        // The integer Random.Range excludes its upper bound, giving 0 to 9998, and different
        // enemies can still end up with the same name.
        gameObject.name = "Enemy " + Random.Range(0, 9999).ToString();
    }

    private void Update()
    {
        if (Agred == false && PatrolPos.Length != 0) //Если не агрен и есть пачрульный пост - патрулируем
        {
            Patrol();
        }
        // Aggro actions run only when no wait is required or the wait has been cleared; being
        // within shot distance takes priority over walking in.
        if (!NeedWait || !Wait)
        {
            if (Agred) //Если агрен и не стоми в ожидании - агримся
            {
                if (Agred && ShotDistance == false) //Подходим к игроку пока не агримся
                {
                    AttackWalk();
                }
                if (ShotDistance) //Агримся
                {
                    Attack();
                }
            }
        }
        if (NeedWait && Wait && Agred) //Если нужно подойти - подходим
        {
            WaitForAgred();
        }
    }

    private void Patrol() //Патруль
    {
        anim.Play("walk"); //Включаем анимацию
        if (transform.position.x < PatrolPos[NumPatrolPos].transform.position.x) //Если мы находимся левее точки
        {
            rb.linearVelocity = new Vector2(PatrolSpeed, rb.linearVelocity.y);
            LookAtPoint(PatrolPos[NumPatrolPos]);
        }
        else if (transform.position.x > PatrolPos[NumPatrolPos].transform.position.x) //Если мы находимся правее точки
        {
            rb.linearVelocity = new Vector2(-PatrolSpeed, rb.linearVelocity.y);
            LookAtPoint(PatrolPos[NumPatrolPos]);
        }

        // Within 0.2 units of the point's X, the next index is chosen, wrapping to 0 after the
        // last point.
        if (transform.position.x >= PatrolPos[NumPatrolPos].transform.position.x - 0.2f && transform.position.x <= PatrolPos[NumPatrolPos].transform.position.x + 0.2f) //Если наш враг достиг точки патруля
        {
            if (NumPatrolPos < PatrolPos.Length - 1)//Если точка не является последней
            {
                NumPatrolPos++;
            }
            else
            {
                NumPatrolPos = 0;
            }
        }
        // Set on every patrol step, so each time aggro is lost the enemy must be released from
        // waiting again before it attacks; when NeedWait is false the flag has no effect.
        Wait = true;

    }

    private void AttackWalk()
    {
        anim.Play("walk");
        if (transform.position.x < TargetGo.transform.position.x)
        {
            rb.linearVelocity = new Vector2(Speed, rb.linearVelocity.y);
        }
        else if (transform.position.x > TargetGo.transform.position.x)
        {
            rb.linearVelocity = new Vector2(-Speed, rb.linearVelocity.y);
        }
        LookAtPlayer();
    }

    /// <summary>
    /// Zeroes both velocity components, unlike Attack, which keeps the vertical speed.
    /// </summary>
    private void WaitForAgred()
    {
        anim.Play("Stay");
        rb.linearVelocity = new Vector2(0, 0);
    }

    private void Attack() //Аттаким
    {
        anim.Play("attack");
        rb.linearVelocity = new Vector2(0, rb.linearVelocity.y);
        LookAtPlayer();
    }


}
