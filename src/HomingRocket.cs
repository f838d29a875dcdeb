/*
 * Flies forward along its own right axis while turning to face a target chosen again each physics
 * step: the object named Player if it is active, otherwise an InfGo-tagged object whose
 * InfectionGo marks it as a missile target. Touching such a target applies damage and explodes the
 * rocket, and it also explodes after _timeForDestroy seconds. Exploding clears the owning
 * BossRocket's _wasShoot flag and calls its StartWait with 1.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

public class HomingRocket : MonoBehaviour
{

    [HideInInspector] public BossRocket MainBoss;
    [HideInInspector] public bool IsDestroy;
    [SerializeField] float _speed;
    [SerializeField] float _rotateSpeed;
    [SerializeField] int _damage;
    [SerializeField] float _timeForDestroy;
    [SerializeField] GameObject _explosion;
    [SerializeField] GameObject _target;
    private Health _playerHealth;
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
        // Velocity uses the facing from before this step's turn, so a new heading shows up in
        // movement on the next step; the rotation snaps straight to the target direction.
        _rb.linearVelocity = transform.right * _speed;
        // With no target the direction stays negative X, which Atan2 turns into 180 degrees.
        Vector3 direction = -Vector3.right;

        if (_target != null)
        {
            direction = _target.transform.position - transform.position;
        }
        direction.Normalize();

        float rotZ = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
        transform.rotation = Quaternion.Euler(0f, 0f, rotZ);
    }

    private void SearchTarget()
    {
        _player = GameObject.Find("Player");
        if(_player != null && _player.gameObject.active == true)
        {
            _target = _player;
            _playerHealth = _target.GetComponent<Health>();
        }
        else
        {
            // If several InfGo objects qualify, the last one in the array wins; if none qualify,
            // the previous target is kept.
            GameObject[] fcGos = GameObject.FindGameObjectsWithTag("InfGo");
            for(int i = 0; i < fcGos.Length; i++)
            {
                if (fcGos[i].GetComponent<InfectionGo>() && fcGos[i].GetComponent<InfectionGo>().TargetForMissle)
                {
                    _target = fcGos[i];
                }
            }
        }
    }

    private void Dead()
    {
        IsDestroy = true;
        MainBoss._wasShoot = false;
        MainBoss.StartWait(1);
        Instantiate(_explosion, transform.position, Quaternion.identity);
        Destroy(gameObject);
    }

    private void OnTriggerStay2D(Collider2D collision)
    {
        // Guards against a second hit before the deferred Destroy removes the object.
        if (IsDestroy) return;
        if(collision.gameObject.tag == "Player")
        {
            collision.gameObject.GetComponent<Health>().ApplyDamage(_damage);
            Dead();
        }
        if (collision.gameObject.tag == "InfGo")
        {
            if (!collision.gameObject.GetComponent<InfectionGo>() || !collision.gameObject.GetComponent<InfectionGo>().TargetForMissle)
            {
                return;
            }
            collision.gameObject.GetComponent<Health>().ApplyDamage(_damage);
            Dead();
            
        }
    }

    /// <summary>
    /// WaitForSeconds runs on scaled time, so the lifetime stretches if Time.timeScale is lowered.
    /// </summary>
    private IEnumerator TimerForDestroy(float time)
    {
        yield return new WaitForSeconds(time);
        Dead();
    }
}
