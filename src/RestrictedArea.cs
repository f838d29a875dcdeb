using UnityEngine;

/// <summary>
/// Zone that keeps tagged enemies from dying and pauses their timer while they are inside.
/// </summary>
public class RestrictedArea : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Every tagged collider is expected to carry EnemyController. Items with the tag would
        // throw here.
        if(collision.tag == "InfGo")
        {
            var enemy = collision.gameObject.GetComponent<EnemyController>();
            enemy.CanDead = false;
            enemy.StopTimer = true;
        }
    }
    /// <summary>
    /// Leaving restores dying and the timer; another restricted zone that still overlaps takes
    /// them back on its next Stay.
    /// </summary>
    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.tag == "InfGo")
        {
            var enemy = collision.gameObject.GetComponent<EnemyController>();
            enemy.CanDead = true;
            enemy.StopTimer = false;
        }
    }
    private void OnTriggerStay2D(Collider2D collision)
    {
        if(collision.tag == "InfGo" && collision.gameObject.GetComponent<EnemyController>().CanDead == true)
        {
            var enemy = collision.gameObject.GetComponent<EnemyController>();
            enemy.CanDead = false;
            enemy.StopTimer = true;
        }
    }
}
