/*
 * Tracks hit points, tinting the sprite on non-lethal hits and turning off physics and collision
 * on death. Damage arrives directly through ApplyDamage, or repeatedly while EnterDamageTrigger is
 * active, at most once per _damageTime seconds. Die takes effect once: it zeroes hit points, stops
 * the Rigidbody2D, disables the collider, reports a Death activation to SteamProgressManager when
 * an instance exists, then fires the death event.
 */
using UnityEngine;
using UnityEngine.Events;
using Steamworks;

public class Health : MonoBehaviour
{
    [SerializeField] public int HitPoints;
    [SerializeField] private float _damageTime;
    [Header("COLOR SETTINGS")]
    [SerializeField] private Color _damageColor = new Color(1f, 1f, 1f, 1f);
    private Color _defaultColor = new Color(1f, 1f, 1f, 1f);
    [SerializeField] private float _coloredTime;
    private int _damage;
    private bool _damageTrigger;
    private bool _wait;
    private bool _life = true;
    [Header("EVENTS")]
    [SerializeField] private UnityEvent _onDamageEvent;
    [SerializeField] private UnityEvent _onDeadEvent;

    private SpriteRenderer _spriteRenderer;

    public void ApplyDamage(int damage)
    {
        if (!_life)
        {
            return;
        }
        // Damage that brings hit points to zero or below goes straight to Die; for example, 3 HP
        // minus 5 dies. The tint is reverted after _coloredTime seconds through Invoke by method
        // name.
        HitPoints -= damage;
        if (HitPoints > 0)
        {
            _onDamageEvent.Invoke();
            ChangeColorDamage();
            Invoke("ChangeColorDefault", _coloredTime);
        }
        else
        {
            Die();

        }
    }
    private void Die()
    {
        if (!_life) return;
        
        _life = false;
        HitPoints = 0;
        
        Debug.Log("<color=red>[Health]</color> Die() вызван.");

        Rigidbody2D rb = GetComponent<Rigidbody2D>();
        if (rb != null)
        {
            rb.linearVelocity = Vector2.zero;
            rb.simulated = false;
        }

        Collider2D col = GetComponent<Collider2D>();
        if (col != null)
        {
            col.enabled = false;
        }

        // Регистрация смерти
        if (SteamProgressManager.Instance != null)
        {
            // Using the current tick count gives each death its own source id.
            string sourceId = "death_" + System.DateTime.Now.Ticks;
            SteamProgressManager.Instance.RegisterItemActivation("Death", 1, sourceId);
        }

        _onDeadEvent.Invoke();
    }
    void Update()
    {
        if (!_life)
        {
            return;
        }
        // Also catches hit points lowered through the public field without ApplyDamage.
        if (HitPoints <= 0)
        {
            Die();
            return;
        }
        // While the trigger stays set, damage repeats every _damageTime seconds, because _wait
        // blocks further hits until DamageFalse runs.
        if (_damageTrigger && !_wait)
        {
            ApplyDamage(_damage);
            _wait = true;
            Invoke("DamageFalse", _damageTime);
        }
    }
    /// <summary>
    /// Checked again after all Update calls, so a HitPoints change made later in the frame still
    /// reaches Die.
    /// </summary>
    private void LateUpdate()
    {
        if (HitPoints <= 0 && _life)
        {
            Die();
        }
    }
    public void EnterDamageTrigger(int damage)
    {
        if (_life)
        {
            _damageTrigger = true;
            _damage = damage;
        }
    }
    public void ExitDamageTrigger()
    {
        _damageTrigger = false;
    }
    private void ChangeColorDamage()
    {
        if (_spriteRenderer != null)
        {
            _spriteRenderer.color = _damageColor;
        }
    }
    private void ChangeColorDefault()
    {
        if (_spriteRenderer != null)
        {
            _spriteRenderer.color = _defaultColor;
        }
    }
    private void DamageFalse()
    {
        _wait = false;
    }
    /// <summary>
    /// Captures the sprite's starting color as the default that the damage tint reverts to.
    /// </summary>
    private void Start()
    {
        _spriteRenderer = GetComponent<SpriteRenderer>();

        if (_spriteRenderer != null)
        {
            _defaultColor = _spriteRenderer.color;
        }
    }
}
