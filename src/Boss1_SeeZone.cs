/*
 * Trigger that tells _bossMain to start shooting when a collider tagged Platform or Player enters
 * it, and again on every physics step that collider stays inside.
 */
using UnityEngine;

public class Boss1_SeeZone : MonoBehaviour
{
    [SerializeField] private BossRocket _bossMain;

    private void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Platform" || collision.gameObject.tag == "Player")
        {
            print(")))");
            _bossMain.StartShooting();
        }
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Platform" || collision.gameObject.tag == "Player")
        {
            print(")))");
            _bossMain.StartShooting();
        }
    }
}
