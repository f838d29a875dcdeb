/*
 * Claw hitbox: each DesWall-tagged collider it touches is destroyed through DestroyingGo, and each
 * InfGo-tagged one with an InfectionGo is killed through DieFromOther.
 */
using UnityEngine;

public class PlayerClaw : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "DesWall")
        {
            collision.gameObject.GetComponent<DestroyingGo>().DestroyGo();
        }

        if (collision.tag == "InfGo" && collision.gameObject.GetComponent<InfectionGo>())
        {
            collision.gameObject.GetComponent<InfectionGo>().DieFromOther();
        }
    }

    /// <summary>
    /// Repeats the enter checks on every physics step of overlap, so a target is hit again for as
    /// long as contact lasts.
    /// </summary>
    private void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.tag == "DesWall")
        {
            collision.gameObject.GetComponent<DestroyingGo>().DestroyGo();
        }

        if (collision.tag == "InfGo" && collision.gameObject.GetComponent<InfectionGo>())
        {
            collision.gameObject.GetComponent<InfectionGo>().DieFromOther();
        }
    }
}
