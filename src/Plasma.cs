/*
 * Homing projectile for BossProfessor. Start caches the Rigidbody2D, picks a target and starts a
 * lifetime timer, and every physics step picks the target again and turns toward it while moving
 * forward. A hit on the player or an InfectionGo, or the end of the timer, goes through Dead,
 * which reports to the boss and destroys the shot.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Plasma : MonoBehaviour
{
    [HideInInspector]
    public BossProfessor Boss;

    [HideInInspector]
    public bool IsDestroy;
    [Header("SETTINGS")]
    [SerializeField] private float _speed;
    [SerializeField] private float _rotateSpeed;
    [SerializeField] private int _damage;
    [SerializeField] private float _timeForDestroy;
    [SerializeField] private GameObject _explosion;
    [SerializeField] private GameObject _target;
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
        // Velocity follows the current facing before the rotation is updated, so each step moves
        // along the heading chosen in the previous step.
        _rb.linearVelocity = transform.right * _speed;

        var vectorToTarget = -Vector3.right;
        if (_target != null)
        {
            vectorToTarget = _target.transform.position - transform.position;
        }
        vectorToTarget.Normalize();

        // For example, a target straight above gives atan2(1,0) = 1.5708 rad, which is 90 degrees.
        var rotZ = Mathf.Atan2(vectorToTarget.y, vectorToTarget.x) * Mathf.Rad2Deg;
        transform.rotation = Quaternion.Euler(0, 0, rotZ);
    }
    private void SearchTarget()
    {
        _player = GameObject.Find("Player");

        if (_player != null && _player.gameObject.active)
        {
            _target = _player;
        }
        else
        {
            var go = GameObject.FindGameObjectsWithTag("InfGo");
            // A later match overwrites an earlier one, so the last flagged object in the returned
            // array wins; if none is flagged, _target keeps its previous value.
            for (int i = 0; i < go.Length; i++)
            {
                if (go[i].GetComponent<InfectionGo>() && go[i].GetComponent<InfectionGo>().TargetForMissle)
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

        IsDestroy = true;
        Boss.OnPlasmaHit();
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
            if(!collision.gameObject.GetComponent<InfectionGo>()) return;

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
