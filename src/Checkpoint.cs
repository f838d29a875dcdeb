/*
 * Reports player contact, with this checkpoint's NumPoint, to the CheckpointManager on its parent.
 * Spawn and Activate run events set up in the inspector.
 */
using UnityEngine;
using UnityEngine.Events;

public class Checkpoint : MonoBehaviour
{
    public int NumPoint;
    public UnityEvent OnSpawnEvents;
    public UnityEvent OnActivateEvents;

    CheckpointManager _manager;
    
    public void Spawn()
    {
        OnSpawnEvents.Invoke();
    }
    
    public void Activate()
    {
        OnActivateEvents.Invoke();
    }

    private void Start()
    {
        // The manager is read from the direct parent only, so each checkpoint must sit under the
        // CheckpointManager object.
        _manager = transform.parent.GetComponent<CheckpointManager>();
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.gameObject.tag == "Player")
        {
            _manager.ActivateCheckpoint(NumPoint);
        }
    }
}
