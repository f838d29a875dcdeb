/*
 * Patrols between points until aggroed, then stands still in a scared animation state. Each Update
 * retries finding the player while no target is set, patrols when neither aggroed nor scared, sets
 * the Scary animator flag and stops horizontally while aggroed, and clears that flag once aggro
 * ends.
 */
using UnityEngine;

public class EnemyProfessor : EnemyBasik
{
    [SerializeField] private Transform[] PatrolPos = new Transform[2];
    public int NumPatrolPos = 0;
    private bool isScary = false;

    private void Start()
    {
        Init();
        PlayerInit();
    }

    private void Update()
    {
        if (TargetGo == null)
        {
            PlayerInit();
        }
        // isScary is cleared only by EndScary, which nothing in this class calls, so patrol
        // resumes only after something else invokes it; StopScary resets only the animator flag.
        if (Agred == false && PatrolPos.Length != 0 && !isScary)
        {
            Patrol();
        }
        if (Agred)
        {
            Scary();
        }
        if (isScary && !Agred)
        {
            StopScary(); 
        }
    }

    private void Patrol()
    {
        anim.Play("walk");
        if (transform.position.x < PatrolPos[NumPatrolPos].transform.position.x)
        {
            rb.linearVelocity = new Vector2(PatrolSpeed, rb.linearVelocity.y);
            LookAtPoint(PatrolPos[NumPatrolPos]);
        }
        else if (transform.position.x > PatrolPos[NumPatrolPos].transform.position.x)
        {
            rb.linearVelocity = new Vector2(-PatrolSpeed, rb.linearVelocity.y);
            LookAtPoint(PatrolPos[NumPatrolPos]);
        }

        // Arrival uses a window of 0.2 units around the point's X. The index then advances and
        // wraps to 0 after the last point, so with two points it alternates 0, 1, 0.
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
    }

    private void EndScary()
    {
        isScary = false;
    }

    private void StopScary()
    {
        anim.SetBool("Scary", false);
    }

    private void Scary()
    {
        anim.SetBool("Scary", true);
        rb.linearVelocity = new Vector2(0, rb.linearVelocity.y);
        isScary = true;
    }

    /// <summary>
    /// Resets the Scary flag whenever this behaviour is disabled, for example by FreezGo.
    /// </summary>
    private void OnDisable()
    {
        anim.SetBool("Scary", false);
    }
}
