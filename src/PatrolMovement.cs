/*
 * Moves the object back and forth between two assigned points and pauses at each one. Each frame,
 * Update either steps toward currentTarget or counts down a wait. Getting within 0.1 units of the
 * target sets isWaiting and loads the timer. When the timer runs out, the target switches to the
 * other point. The animator's isMoving flag and the sprite's horizontal flip follow the movement,
 * and the editor draws both points as gizmos.
 */
using UnityEngine;

public class PatrolMovement : MonoBehaviour
{
    [Header("Настройки движения")]
    public float speed = 2f;
    public float waitTime = 1.5f;

    [Header("Точки патрулирования")]
    public Transform point1;
    public Transform point2;
    
    private Transform currentTarget;
    private float waitTimer;
    private bool isWaiting;
    
    private Animator anim;
    private SpriteRenderer spriteRenderer;

    void Start()
    {
        anim = GetComponent<Animator>();
        spriteRenderer = GetComponent<SpriteRenderer>();

        // Patrol begins toward point1, but Update does nothing until both points are assigned.
        if (point1 != null) currentTarget = point1;
    }

    void Update()
    {
        if (point1 == null || point2 == null) return;

        if (isWaiting)
        {
            StopMovement();
            return;
        }

        MoveToTarget();
    }

    void MoveToTarget()
    {
        anim.SetBool("isMoving", true);
        transform.position = Vector2.MoveTowards(transform.position, currentTarget.position, speed * Time.deltaTime);

        // Facing uses the x offset still left after this frame's step, so the sprite turns toward
        // the target.
        FlipSprite(currentTarget.position.x - transform.position.x);
        // A 0.1 tolerance counts as arrival, so the object does not need to match the target
        // position exactly.
        if (Vector2.Distance(transform.position, currentTarget.position) < 0.1f)
        {
            isWaiting = true;
            waitTimer = waitTime;
        }
    }

    void StopMovement()
    {
        anim.SetBool("isMoving", false);
        // With waitTime 1.5 at 60 frames per second, about 90 frames pass before the target
        // switches.
        waitTimer -= Time.deltaTime;
        if (waitTimer <= 0)
        {
            currentTarget = (currentTarget == point1) ? point2 : point1;
            isWaiting = false;
        }
    }

    void FlipSprite(float directionX)
    {
        // Very small offsets are ignored, so the facing stays the same when the target is almost
        // straight above or below.
        if (Mathf.Abs(directionX) > 0.01f)
        {
            spriteRenderer.flipX = directionX < 0;
        }
    }

    private void OnDrawGizmos()
    {
        if (point1 != null && point2 != null)
        {
            Gizmos.color = Color.green;
            Gizmos.DrawLine(point1.position, point2.position);
            Gizmos.DrawWireSphere(point1.position, 0.3f);
            Gizmos.DrawWireSphere(point2.position, 0.3f);
        }
    }
}
