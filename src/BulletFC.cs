/*
 * A player-side bullet. Touching a non-trigger collider damages any Health on it and turns an
 * EnemyBasik toward Shooter, making it aggressive.
 */
using UnityEngine;

public class BulletFC : Bullet
{
    public GameObject Shooter;

    public override void Start()
    {
        base.Start();
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Trigger colliders are passed through. Any other collider destroys the bullet, even one
        // that has neither component.
        if (collision.isTrigger == false)
        {
            if (collision.gameObject.GetComponent<Health>())
            {
                collision.gameObject.GetComponent<Health>().ApplyDamage(Damage);
                _onDeadEvents.Invoke();
            }
            // The enemy turns on Shooter. A target with both Health and EnemyBasik invokes
            // _onDeadEvents once.
            if (collision.gameObject.GetComponent<EnemyBasik>())
            {
                var enemy = collision.gameObject.GetComponent<EnemyBasik>();
                enemy.ChangeTarget(Shooter);
                enemy.StartAgred();
                enemy.Wait = false;

                if (!collision.gameObject.GetComponent<Health>()) _onDeadEvents.Invoke();
            }

            Destroy(gameObject);
        }
    }
}
