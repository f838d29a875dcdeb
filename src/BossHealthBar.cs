/*
 * Drives a Slider from a Boss. Start takes the boss's current Health as the maximum, so it must
 * run before any damage. Each physics step eases the value toward Health by SmoothStep, with
 * _ValueChangeSpeed as the factor clamped to 0..1, where 1 snaps straight to the target.
 */
using UnityEngine;
using UnityEngine.UI;

public class BossHealthBar : MonoBehaviour
{
    [SerializeField] private Slider _sl;
    [SerializeField] private Boss _boss;
    [SerializeField] private float _ValueChangeSpeed;

    int _maxHealth;
    int _health;

    public void ChangeBoss(Boss boss)
    {
        _boss = boss;
    }

    private void Start()
    {
        _sl = GetComponent<Slider>();
        _maxHealth = _boss.Health;
        _health = _maxHealth;

        _sl.maxValue = _maxHealth;
        _sl.value = _health;
    }

    private void FixedUpdate()
    {
        _sl.value = Mathf.SmoothStep(_sl.value, _boss.Health, _ValueChangeSpeed);
    }
}
