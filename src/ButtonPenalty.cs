using UnityEngine;
using System.Collections;
using UnityEngine.Events;

/// <summary>
/// Once enabled, damages the first npcTag object with Health inside its box within timeout seconds,
/// then fires onDamageApplied.
/// </summary>
public class ButtonPenalty : MonoBehaviour
{
    [Header("Настройки урона")]
    public int damageAmount = 5;
    public string npcTag = "InfGo"; // Тег, урон по которому засчитывается

    [Header("Настройки времени")]
    public float timeout = 10f;     // Сколько секунд ждать попадания

    [Header("Событие после удара")]
    public UnityEvent onDamageApplied;

    private Collider2D triggerCollider;
    private bool damageDealt = false;

    void Awake()
    {
        triggerCollider = GetComponent<Collider2D>();
    }

    void OnEnable()
    {
        // Reset so that enabling again can deal damage again.
        damageDealt = false;

        // 1. Сначала проверяем, вдруг враг уже попал в зону до активации скрипта
        CheckAndDamageImmediate();

        // 2. Если не нашли, ждём попадания до истечения времени
        if (!damageDealt)
        {
            // Only this coroutine path ends in FinishScript. An immediate hit leaves the component
            // in place.
            StartCoroutine(WaitAndDamage());
        }
    }

    // Проверка для объектов, которые уже в зоне на момент активации
    void CheckAndDamageImmediate()
    {
        // triggerCollider is used only as a presence check.
        if (triggerCollider == null) return;

        // The box size is the object's localScale, not the collider size, and rotation is ignored.
        // Scale (2,1) checks a 2x1 unit box.
        Collider2D[] hits = Physics2D.OverlapBoxAll(transform.position, transform.localScale, 0);

        foreach (var hit in hits)
        {
            if (hit.CompareTag(npcTag))
            {
                if (ApplyDamage(hit.gameObject)) break;
            }
        }
    }

    IEnumerator WaitAndDamage()
    {
        float timer = 0f;

        // timer uses scaled frame time, so with timeScale 0 it never reaches timeout.
        while (!damageDealt && timer < timeout)
        {
            // В цикле проверяем ТОЛЬКО активные объекты
            CheckAndDamageImmediateActiveOnly();

            if (damageDealt) break;

            timer += Time.deltaTime;
            yield return null;
        }

        FinishScript();
    }

    // Та же проверка, что и выше, но только для активных объектов
    void CheckAndDamageImmediateActiveOnly()
    {
        Collider2D[] hits = Physics2D.OverlapBoxAll(transform.position, transform.localScale, 0);

        foreach (var hit in hits)
        {
            if (hit.CompareTag(npcTag) && hit.gameObject.activeInHierarchy)
            {
                if (ApplyDamage(hit.gameObject)) break;
            }
        }
    }

    bool ApplyDamage(GameObject target)
    {
        Health health = target.GetComponent<Health>();

        if (health != null)
        {
            // Changes HitPoints directly instead of going through Health.ApplyDamage.
            health.HitPoints -= damageAmount;
            if (health.HitPoints < 0) health.HitPoints = 0; // Чтобы не было отрицательного HP

            Debug.Log($"<color=red>[Penalty]</color> {target.name} получил урон. Активирую следующее событие...");

            damageDealt = true;
            onDamageApplied?.Invoke();
            return true;
        }
        return false;
    }

    void FinishScript()
    {
        // Removes only this component, not the GameObject.
        Destroy(this);
    }
}
