/*
 * Blows up a barrel when it touches an object named FireZone, and frees the spawner that made it,
 * if there is one, to spawn again.
 */
using UnityEngine;

public class Barrel : MonoBehaviour
{
    public BarrelSpawner Spawner;

    [SerializeField] GameObject _explosion;

    public void Dead()
    {
        Instantiate(_explosion, transform.position, Quaternion.identity);
        
        Destroy(gameObject);

        // Destroy takes effect at the end of the frame, so the method still reaches the spawner
        // below.
        if (Spawner == null)
        {
            return;
        }
        else
        {
            Spawner.CanSpawn = true;
        }
    }
    private void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.gameObject.name == "FireZone")
        {
            print("иди нахуй");
            Dead();
        }
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.name == "FireZone")
        {
            print("иди нахуй");
            Dead();
        }
    }
}
