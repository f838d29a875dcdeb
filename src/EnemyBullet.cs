/*
 * An enemy projectile. It damages the player through the player's non-trigger BoxCollider2D, and
 * damages an InfGo-tagged object only while its InfectionGo is infected.
 */
using UnityEngine;

public class EnemyBullet : Bullet
{
    Health _playerHealth;

    public override void Start()
    {
        base.Start();
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Player" && collision.gameObject.GetComponent<BoxCollider2D>().isTrigger == false)
        {
            OnHitEnemy(collision.gameObject.GetComponent<Health>());
        }
        if (collision.tag == "InfGo" && collision.gameObject.GetComponent<InfectionGo>() && collision.gameObject.GetComponent<InfectionGo>()._isInfected == true)
        {
            OnHitEnemy(collision.gameObject.GetComponent<Health>());
        }
    }
}
