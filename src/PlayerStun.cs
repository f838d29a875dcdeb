/*
 * Works as a stun switch: enabling this component disables each listed script and can zero the
 * velocity of a 2D or 3D body on this object, and disabling it turns those scripts back on.
 */
using UnityEngine;

public class PlayerStun : MonoBehaviour
{
    [Header("Список всех скриптов для отключения")]
    public MonoBehaviour[] playerScripts;

    [Header("Настройки физики")]
    public bool stopVelocity = true;

    private Rigidbody2D rb2d;
    private Rigidbody rb3d;

    void Awake()
    {
        rb2d = GetComponent<Rigidbody2D>();
        rb3d = GetComponent<Rigidbody>();
    }

    void OnEnable()
    {
        // A null array also skips the velocity reset below.
        if (playerScripts == null) return;

        foreach (var script in playerScripts)
        {
            if (script != null)
            {
                script.enabled = false;
            }
        }

        if (stopVelocity)
        {
            if (rb2d != null) rb2d.linearVelocity = Vector2.zero;
            if (rb3d != null) rb3d.linearVelocity = Vector3.zero;
        }
    }

    void OnDisable()
    {
        if (playerScripts == null) return;

        // Every listed script is enabled again, whatever its state before the stun.
        foreach (var script in playerScripts)
        {
            if (script != null)
            {
                script.enabled = true;
            }
            
        }
    }
}
