/*
 * A platform with three states handled in FixedUpdate. stay does nothing, patrol loops through
 * PatrolPos in order, and moveTo heads for the single target given to StartMove and halts there.
 * It starts in stay unless MoveOnStart begins patrolling.
 */
using UnityEngine;

public class MovingPlatform : MonoBehaviour
{
    [SerializeField] float PatrolSpeed;
    [SerializeField]Transform[] PatrolPos = new Transform[2];
    [SerializeField] bool MoveOnStart;

    /// <summary>
    /// Defaults to stay, the first value of the enum.
    /// </summary>
    States _platformState;
    

    int NumPatrolPos;

    [HideInInspector] Transform PosForMoving;


    public void StartMove(Transform movingPos)
    {
        PosForMoving = movingPos;
        _platformState = States.moveTo;
    }
    public void StartPatrol()
    {
        _platformState = States.patrol;
    }
    void Start()
    {
        if (MoveOnStart)
        {
            StartPatrol();
        }
    }

    void FixedUpdate()
    {
        switch (_platformState)
        {
            case States.patrol:
                Patrol();
                break;
            case States.moveTo:
                MoveTo(PosForMoving);
                break;
            case States.stay:
                break;
        }
    }     

    void Patrol()
    {
        // PatrolSpeed is a distance per physics step, not per second.
        transform.position = Vector3.MoveTowards(transform.position, PatrolPos[NumPatrolPos].transform.position, PatrolSpeed);
        // Being within 0.1 on both x and y counts as arrived. For example, with three points the
        // index runs 0, 1, 2, 0.
        if (transform.position.x >= PatrolPos[NumPatrolPos].transform.position.x - .1f && transform.position.x <= PatrolPos[NumPatrolPos].transform.position.x + .1f && transform.position.y >= PatrolPos[NumPatrolPos].transform.position.y - .1f && transform.position.y <= PatrolPos[NumPatrolPos].transform.position.y + .1f)
        {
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

    void MoveTo(Transform movingPos)
    {
        transform.position = Vector3.MoveTowards(transform.position, movingPos.transform.position, PatrolSpeed);
    }

    enum States { stay, patrol, moveTo };
}
