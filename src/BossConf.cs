/*
 * Starts a boss fight once the player enters this object's BoxCollider2D. PreStartFight runs, the
 * camera moves to _camPos in Boss state, and after _waitTime seconds OnStartFight fires.
 * ChangeCamState lets events switch the camera between Boss and Player states later.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

public class BossConf : MonoBehaviour
{
    [SerializeField] private PlayerCamera _camera;
    [SerializeField] private GameObject _player;
    [SerializeField] private Transform _camPos;
    [SerializeField] private float _waitTime;


    [SerializeField] private UnityEvent PreStartFight;
    [SerializeField] private UnityEvent OnStartFight;

    private BoxCollider2D _agredZone;

    public void ChangeCamState(bool boss)
    {
        if (boss)
        {
            _camera._camState = PlayerCamera.State.Boss;
        }
        else
        {
            _camera._camState = PlayerCamera.State.Player;
        }
    }

    private void Awake()
    {
        _agredZone = GetComponent<BoxCollider2D>();
    }

    private void OnAgred()
    {
        PreStartFight.Invoke();
        _camera.ChangeTarget(_camPos);
        _camera._camState = PlayerCamera.State.Boss;
        // Disabling the zone makes the entry a one-time event; otherwise each re-entry would
        // restart the camera move and the wait.
        _agredZone.enabled = false;
        StartCoroutine(WaitFight(_waitTime));
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.gameObject.tag == "Player")
        {
            OnAgred();
        }
    }

    private IEnumerator WaitFight(float time)
    {
        yield return new WaitForSeconds(time);
        OnStartFight.Invoke();
    }
}
