/*
 * Base for boss enemies: keeps Health, flashes the sprite on each accepted change, and raises
 * damage, heal and death UnityEvents that scene objects hook into. After a waited hit, Damaged
 * blocks every further change for 0.8 s, until DamageFalse clears it through Invoke. Subclasses
 * that override Start must call base.Start, which fetches the components and sets Alive.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

public class Boss : MonoBehaviour
{
    public int Health;
    public Color _damageColor = new Color(1, 1, 1, 1);
    public Color _defaultColor = new Color(1, 1, 1, 1);

    [Header("COLOR SETTINGS")]
    public float _coloredTime;

    [Header("EVENTS")]
    public UnityEvent OnGetDamageEvent;
    public UnityEvent OnHealEvent;
    public UnityEvent OnDeadEvent;


    [HideInInspector]
    public Animator anim;
    [HideInInspector]
    public Rigidbody2D rb;
    [HideInInspector]
    public SpriteRenderer spr;

    [HideInInspector]
    public bool Damaged;
    [HideInInspector]
    public bool Alive;

    /// <summary>
    /// Negative values damage, positive values heal, and zero only flashes the sprite. With
    /// NeedWait false a hit opens no blocking window, so rapid hits all count.
    /// </summary>
    public virtual void ChangeHealth(int ChangeValue, bool NeedWait = true)
    {
        if(!Damaged)
        {
            Health += ChangeValue;
            StartCoroutine(ChangeColor(_damageColor, _defaultColor, _coloredTime));

            // Both this call and the coroutine restore _defaultColor, so the flash lasts the
            // shorter of 0.4 s and _coloredTime.
            Invoke("SetDefaultColor", 0.4f);

            if (ChangeValue < 0)
            {
                OnGetDamageEvent.Invoke();
                if (NeedWait)
                {
                    Damaged = true;
                    // DamageFalse is invoked by name, so renaming that method would leave Damaged
                    // set for good.
                    Invoke("DamageFalse", 0.8f);
                }
            }

            if (ChangeValue > 0)
            {
                OnHealEvent.Invoke();
            }
        }


        // OnDeadEvent fires once, on the change that brings Health to zero or below.
        if(Health <= 0 && Alive)
        {
            OnDeadEvent.Invoke();
            Alive = false;
        }
    }

    public IEnumerator ChangeColor(Color NewColor, Color DefaultColor , float Timer)
    {
        print("ехиде");
        spr.color = NewColor;
        yield return new WaitForSeconds(Timer);
        spr.color = DefaultColor;
    }

    public void Dead(GameObject deadGo) 
    {
        var Go = Instantiate(deadGo, transform.position, transform.rotation);
        Go.transform.localScale = transform.localScale;
    }


    public void ZeroSpeed()
    {
        rb.linearVelocity = new Vector2(0, 0);
    }

    public void Flip()
    {
        // Negating x mirrors the sprite and its children. Dead copies this scale, so the spawned
        // remains face the same way.
        transform.localScale = new Vector3(transform.localScale.x * -1, transform.localScale.y, transform.localScale.z);
    }

    public void DamageFalse()
    {
        Damaged = false;
    }

    public virtual void Start()
    {
        anim = GetComponent<Animator>();
        rb = GetComponent<Rigidbody2D>();
        spr = GetComponent<SpriteRenderer>();

        Alive = true;
    }

    private void SetDefaultColor()
    {
        spr.color = _defaultColor;
    }


}
