/*
 * DamageToPlayer applies _damage to the object named Player only while that object is inside this
 * trigger; the stay and exit callbacks keep _stay matching its presence.
 */
using UnityEngine;

public class ShootZone : MonoBehaviour
{
    [SerializeField]
    private int _damage;

    private bool _stay;

    private Health _playerHealth;

    public GameObject TargetGo;

    public void DamageToPlayer()
    {
        if(_stay == false)
        {
            return;
        }
        else
        {
            TargetGo.GetComponent<Health>().ApplyDamage(_damage);
        }
    }

    private void Start()
    {
        TargetGo = GameObject.Find("Player");
    }
    private void OnTriggerStay2D(Collider2D collision)
    {
        if(TargetGo == null)
        {
            return;
        }
        
        // Compares against the cached object, so other colliders in the zone never change _stay.
        if (collision.gameObject == TargetGo.gameObject)
        {
            _stay = true;
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (TargetGo == null)
        {
            return;
        }

        if (collision.gameObject == TargetGo.gameObject)
        {
            _stay = false;
        }
    }
}
