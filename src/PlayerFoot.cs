/*
 * Feet trigger: touching a Platform-tagged collider marks the player grounded, and a
 * MovingPlatform becomes the player's parent, so it carries the player until the feet leave it.
 */
using UnityEngine;

public class PlayerFoot : MonoBehaviour
{
    [SerializeField] private PlayerController Player;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Platform")
        {
            Player.onEart = true;
        }

        if (collision.gameObject.GetComponent<MovingPlatform>())
        {
            Player.gameObject.transform.parent = collision.gameObject.transform;
        }
    }
    /// <summary>
    /// Re-parents on each step, restoring the link if something such as PlayerMutation.SetSize
    /// cleared it while the player stands there.
    /// </summary>
    private void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.gameObject.GetComponent<MovingPlatform>())
        {
            Player.gameObject.transform.parent = collision.gameObject.transform;
        }
    }
    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.GetComponent<MovingPlatform>())
        {
            Player.gameObject.transform.parent = null;
        }
    }
}
