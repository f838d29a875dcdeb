/*
 * Shared state and helpers for a living creature. Init caches the sprite, Animator and
 * Rigidbody2D, and must run before ChangeColor or FlipSpr uses them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LifeCreature : MonoBehaviour
{
    [HideInInspector] public bool Life = true;

    public float Speed;
    [HideInInspector]public SpriteRenderer spr;
    [HideInInspector] public Rigidbody2D rb;
    [HideInInspector] public Animator anim;
    public bool Damaged;

    public void Init()
    {
        Life = true;
        spr = GetComponent<SpriteRenderer>();
        anim = GetComponent<Animator>();
        rb = GetComponent<Rigidbody2D>();
    }
    /// <summary>
    /// Run as a coroutine. It tints the sprite for Timer seconds, then sets DefaultColor rather
    /// than the color that was there before.
    /// </summary>
    public IEnumerator ChangeColor(Color NewColor, Color DefaultColor, float Timer)
    {
        spr.color = NewColor;
        yield return new WaitForSeconds(Timer);
        spr.color = DefaultColor;
    }
    public void Flip()
    {
        // rotation.y is a quaternion component, not an angle. It is nonzero only when the object
        // is turned about y, so this toggles between 0 and -180 degrees.
        if (transform.rotation.y != 0)
            transform.rotation = Quaternion.Euler(0, 0, 0);
        else
            transform.rotation = Quaternion.Euler(0, -180, 0);
    }
    public void FlipSpr()
    {
        if (spr.flipX)
        {
            spr.flipX = false;
        }
        else
        {
            spr.flipX = true;
        }
    }
    public void DamageFalse()
    {
        Damaged = false;
    }
    public void DestroyGo()
    {
        Destroy(this.gameObject);
    }
}
