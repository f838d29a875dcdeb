using UnityEngine;

/// <summary>
/// Follow camera. In Player mode it snaps to the target's x and eases toward its y. In Boss mode it
/// eases in x and y. Cutscene mode leaves it still.
/// </summary>
public class PlayerCamera : MonoBehaviour
{
    [SerializeField] private Transform Target;

    [SerializeField] private float Speed;
    [SerializeField] private float MinY;
    public State _camState;

    private Vector3 targetVector;

    public enum State
    {
        Player,
        Boss,
        Cutscene,
    }
    public void ChangeTarget(Transform NewTarget)
    {
        // In Boss mode the camera stays locked on the arena, and retarget requests are ignored.
        if(_camState != State.Boss) Target = NewTarget;
    }
    public void ChangePosition(Transform newPosition)
    {
        if (_camState != State.Boss) transform.position = new(newPosition.transform.position.x, newPosition.transform.position.y, transform.position.z);
    }
    private void Start()
    {
        if(Target != null)
            transform.position = Target.transform.position;

        // Whatever was assigned in the inspector is replaced by the hero after the initial snap.
        Target = GameObject.Find("Player").transform;
    }

    private void FixedUpdate()
    {
        if (Target == null) return;

        targetVector = Target.transform.position;
        
        if(_camState == State.Player)
        {
            PlayerMoving();
        }
        
        if(_camState == State.Boss)
        {
            BossMoving();
        }
    }

    private void PlayerMoving()
    {
        // x snaps instantly and the camera sits 10 units behind the target on z. Only y is
        // smoothed below.
        transform.position = new Vector3(targetVector.x, transform.position.y, targetVector.z - 10);

        if (transform.position.y >= MinY)
        {
            transform.position = Vector3.MoveTowards(transform.position, new Vector3(targetVector.x, targetVector.y, targetVector.z - 10), Time.deltaTime * Speed);
        }

        // Clamps the view so it never drops below MinY. A target below MinY pins the camera there.
        if (transform.position.y <= MinY)
        {
            transform.position = new(targetVector.x, MinY, targetVector.z - 10);
        }
    }

    private void BossMoving()
    {
        // Movement stops within 0.01 units of the target, or once the camera is below MinY. The
        // camera keeps its own z.
        if(Vector2.Distance(transform.position, targetVector) > 0.01f && transform.position.y >= MinY)
            transform.position = Vector3.MoveTowards(transform.position, new Vector3(targetVector.x, targetVector.y, transform.position.z), Time.deltaTime * Speed);
    }
}
