/*
 * Fire zone that does its work each time it is enabled. It damages the object named Player once if
 * that object is within _range, then kills one Barrel found in the scene if that barrel is also
 * within range, and switches itself off so it runs again when re-enabled. While active, its
 * trigger kills any collider named Barrel(Clone).
 */
using UnityEngine;

public class Boss1FireZone : MonoBehaviour
{
    [SerializeField] private float _range;
    [SerializeField] private int _damage;
    [SerializeField] private GameObject _playerGo;
    private Health _playerHealth;
    private Barrel _barrel;

    private void Awake()
    {
        _playerGo = GameObject.Find("Player");
        _playerHealth = _playerGo.GetComponent<Health>();  
    }
    private void OnEnable()
    {
        if (_playerGo != null)
        {
            if (Vector2.Distance(transform.position, _playerGo.transform.position) <= _range)
            {
                _playerHealth.ApplyDamage(_damage);
            }
        }

        _barrel = FindObjectOfType<Barrel>();
        if (_barrel == null)
        {
            return;
        }
        

        if (Vector2.Distance(transform.position, _barrel.gameObject.transform.position) > _range)
        {
            return;
        }
        _barrel.Dead();
        this.gameObject.SetActive(false);
    }
    private void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.gameObject.name == "Barrel(Clone)")
        {
            collision.GetComponent<Barrel>().Dead();
        }
    }
}
