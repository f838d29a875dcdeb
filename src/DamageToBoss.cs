/*
 * Damages a BossHitBox-tagged collider once in this object's lifetime and passes _needWait on to
 * the hit box.
 */
using UnityEngine;

public class DamageToBoss : MonoBehaviour
{
    [SerializeField] private bool _needWait = true;
    [SerializeField] private int _damage;
    private bool _wasDamage;

    private void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "BossHitBox" && _wasDamage == false)
        {
            collision.gameObject.GetComponent<BossHitBox>().GetDamage(_damage, _needWait);
            _wasDamage = true;
        }
    }
}
