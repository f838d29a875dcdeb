/*
 * Raises OnStartEvent at Start and OnEnterEvent when a collider tagged TagGo enters: on every
 * entry if Loop is set, otherwise only the first time. Three public methods raise OnEnterEvent
 * directly.
 */
using UnityEngine;
using UnityEngine.Events;

public class TriggerEvent : MonoBehaviour
{
    [SerializeField]
    private string TagGo;

    [SerializeField]
    private bool Loop;

    public UnityEvent OnStartEvent;
    public UnityEvent OnEnterEvent;

    private bool _wasEntered;

    /// <summary>
    /// These direct calls ignore Loop and never set _wasEntered, so they don't use up the one-time
    /// trigger entry.
    /// </summary>
    public void OnAnimationTrigger()
    {
        OnEnterEvent.Invoke();
    }

    public void SendTrigger()
    {
        OnEnterEvent.Invoke();
    }

    public void CallEvent()
    {
        OnEnterEvent.Invoke();
    }

    private void Start()
    {
        OnStartEvent.Invoke();
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag(TagGo))
        {
            if (Loop)
            {
                OnEnterEvent.Invoke();
            }
            else if (!_wasEntered)
            {
                OnEnterEvent.Invoke();
                _wasEntered = true;
            }
        }
    }
}
