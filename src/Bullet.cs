/*
 * A base projectile that launches along its local right axis at Speed on start. On a hit through
 * OnHitEnemy it damages the target's Health, invokes _onDeadEvents, and then ends itself in the
 * way DeathType selects.
 */
using UnityEngine;
using UnityEngine.Events;

public class Bullet : MonoBehaviour
{
    [Header("PARAMS")]
    public int Damage;
    public float Speed;

    [Header("DESTROY SETTINGS")]
    public DeathTypes DeathType;
    public GameObject DeathPrefub;

    public enum DeathTypes
    {
        Default, Animation, Prefub
    }

    [Header("EVENTS")]
    public UnityEvent _onDeadEvents;

    [HideInInspector] public Rigidbody2D rb;
    public virtual void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        // Because transform.right is used, the spawn rotation sets the flight direction.
        rb.linearVelocity = transform.right * Speed;
    }

    public void OnHitEnemy(Health enemy)
    {
        enemy.ApplyDamage(Damage);
        _onDeadEvents.Invoke();

        if (DeathType == DeathTypes.Default)
        {
            Destroy(gameObject);
        }
        // Animation leaves the object alive but stopped, with this script disabled, so the Death
        // clip can play. Default and Prefub destroy the object instead.
        if (DeathType == DeathTypes.Animation)
        {
            GetComponent<Animator>().Play("Death");
            GetComponent<Rigidbody2D>().linearVelocity = new Vector2(0, 0);
            GetComponent<Bullet>().enabled = false;
        }
        if (DeathType == DeathTypes.Prefub)
        {
            Instantiate(DeathPrefub, transform.position, transform.rotation);
            Destroy(gameObject);
        }
    }
}
