/*
 * Walks an EnemyBasik between its PatrolPos points each frame. It moves horizontally at
 * PatrolSpeed toward the current point, faces that point, and on arrival moves on to the next
 * point, wrapping back to the first.
 */
using UnityEngine;

public class EnemyMouse : EnemyBasik
{
    [SerializeField] private Transform[] PatrolPos = new Transform[2];

    public int NumPatrolPos;

    private void Start()
    {
        Init();
        PlayerInit();
    }

    private void Update()
    {
        Patrol();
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
        // Arrival uses a window of 0.2 units on each side. For a point at x = 5, anywhere from 4.8
        // to 5.2 counts as reached.
        if (transform.position.x >= PatrolPos[NumPatrolPos].transform.position.x - 0.2f
                && transform.position.x <= PatrolPos[NumPatrolPos].transform.position.x + 0.2f)
        {
            // With two points the index alternates 0, 1, 0. Any array length wraps the same way.
            if (NumPatrolPos < PatrolPos.Length - 1)
            {
                NumPatrolPos++;
            }
            else
            {
                NumPatrolPos = 0;
            }
        }
    }
}
