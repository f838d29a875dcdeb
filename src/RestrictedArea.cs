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
            var go = collision.gameObject.GetComponent<EnemyController>();
            go.CanDead = false;
            go.StopTimer = true;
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
            var go = collision.gameObject.GetComponent<EnemyController>();
            go.CanDead = true;
            go.StopTimer = false;
        }
    }
    private void OnTriggerStay2D(Collider2D collision)
    {
        if(collision.tag == "InfGo" && collision.gameObject.GetComponent<EnemyController>().CanDead == true)
        {
            var go = collision.gameObject.GetComponent<EnemyController>();
            go.CanDead = false;
            go.StopTimer = true;
        }
    }
}
