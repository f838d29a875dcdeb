using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Homing boss projectile. It works the same as Plasma but reports to BossRat and also fires
/// OnDeadEvents.
/// </summary>
public class Rvota : MonoBehaviour
{
    [HideInInspector]
    public BossRat Boss;

    /// <summary>
    /// Set when Dead() runs, so later triggers before destruction are ignored.
    /// </summary>
    [HideInInspector]
    public bool IsDestroy;
    [Header("STATS")]
    [SerializeField] private float _speed;
    [SerializeField] private float _rotateSpeed;
    [SerializeField] private int _damage;
    [SerializeField] private float _timeForDestroy;
    [Header("PREFUBS")]
    [SerializeField] private GameObject _explosion;
    [SerializeField] private GameObject _target;
    [Header("EVENTS")]
    [SerializeField] UnityEvent OnDeadEvents;
    private Rigidbody2D _rb;
    private GameObject _player;

    private void Start()
    {
        _rb = GetComponent<Rigidbody2D>();
        SearchTarget();

        StartCoroutine(TimerForDestroy(_timeForDestroy));
    }

    private void FixedUpdate()
    {
        SearchTarget();

        TargetMoving();
    }
    private void TargetMoving()
    {
        // Velocity uses last step's heading. The new rotation applies from the next step.
        _rb.linearVelocity = transform.right * _speed;

        // With no target found, the shot faces world left.
        var vectorToTarget = -Vector3.right;
        if (_target != null)
        {
            vectorToTarget = _target.transform.position - transform.position;
        }
        vectorToTarget.Normalize();

        // For example, a target directly left gives atan2(0,-1) = 3.1416 rad, which is 180 degrees.
        var rotZ = Mathf.Atan2(vectorToTarget.y, vectorToTarget.x) * Mathf.Rad2Deg;
        transform.rotation = Quaternion.Euler(0, 0, rotZ);
    }
    private void SearchTarget()
    {
        _player = GameObject.Find("Player");

        // Prefers the active hero. During a takeover it searches for the flagged object, and the
        // last flagged one wins.
        if (_player != null && _player.gameObject.active)
        {
            _target = _player;
        }
        else
        {
            var go = GameObject.FindGameObjectsWithTag("InfGo");
            for(int i = 0; i < go.Length; i++)
            {
                if(go[i].GetComponent<InfectionGo>() && go[i].GetComponent<InfectionGo>().TargetForMissle)
                {
                    _target = go[i];
                }
            }
        }
    }

    private void Dead()
    {
        if (_explosion != null)
        {
            Instantiate(_explosion, transform.position, Quaternion.identity);
        }

        // The flag is raised before the callbacks and Destroy, so no repeated hit can occur.
        IsDestroy = true;
        Boss.OnRvotaHit();
        OnDeadEvents.Invoke();
        Destroy(gameObject);
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (IsDestroy) return;

        if (collision.gameObject.tag == "Player")
        {
            collision.gameObject.GetComponent<Health>().ApplyDamage(_damage);
            Dead();
        }
        if (collision.gameObject.tag == "InfGo")
        {
            // Items with the tag but without InfectionGo are passed through.
            if (!collision.gameObject.GetComponent<InfectionGo>()) return;

            collision.gameObject.GetComponent<Health>().ApplyDamage(_damage);
            Dead();
        }
    }

    private IEnumerator TimerForDestroy(float time)
    {
        yield return new WaitForSeconds(time);

        Dead();
    }
}
