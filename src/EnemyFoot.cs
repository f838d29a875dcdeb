/*
 * A ground sensor for an EnemyController. A Platform-tagged contact sets _onEart, and touching a
 * MovingPlatform parents the enemy to it so the enemy rides along.
 */
using UnityEngine;

public class EnemyFoot : MonoBehaviour
{
    [SerializeField] private EnemyController _mainScr;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Platform")
        {
            _mainScr._onEart = true;
        }

        // Если объект — движущаяся платформа, делаем её родителем
        if (collision.gameObject.GetComponent<MovingPlatform>())
        {
            _mainScr.gameObject.transform.parent = collision.gameObject.transform;
        }
    }

    private void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.gameObject.GetComponent<MovingPlatform>())
        {
            // Reparenting every frame of contact keeps the enemy attached after it crosses from
            // one moving platform to another.
            _mainScr.gameObject.transform.parent = collision.gameObject.transform;
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.GetComponent<MovingPlatform>())
        {
            // Leaving sets the parent to none, not to any earlier parent.
            _mainScr.gameObject.transform.parent = null;
        }
    }
}
