/*
 * Caches the sprite, damage zone and collider of one electricity segment for ElectricityMain. Each
 * segment starts fully transparent with its collider off.
 */
using UnityEngine;

public class Electricity : MonoBehaviour
{
    [HideInInspector] public SpriteRenderer Sprite;
    [HideInInspector] public DamageZone DamageZone;
    [HideInInspector] public BoxCollider2D Collider;

    private void Start()
    {
        Sprite = GetComponent<SpriteRenderer>();
        DamageZone = GetComponent<DamageZone>();
        Collider = GetComponent<BoxCollider2D>();

        Sprite.color = new Color(1f, 1f, 1f, 0);
        Collider.enabled = false;
    }
}
