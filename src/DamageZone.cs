/*
 * Tells any Health entering this trigger to start taking _damage and to stop on exit. Health
 * decides the timing of the damage.
 */
using UnityEngine;

public class DamageZone : MonoBehaviour
{
    [SerializeField] private int _damage;
    [SerializeField] private bool _oneTimeDamage;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.GetComponent<Health>())
        {
            collision.GetComponent<Health>().EnterDamageTrigger(_damage);
            // Logs this zone's name on each qualifying entry.
            print(gameObject.name);
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.GetComponent<Health>())
        {
            collision.GetComponent<Health>().ExitDamageTrigger();
        }
    }
}
