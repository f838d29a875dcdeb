using UnityEngine;

public class EnemyKillTrigger : MonoBehaviour
{
    [Header("Настройки")]
    [SerializeField] private bool destroyTriggerAfterKill = false;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Пытаемся получить компонент EnemyController
        EnemyController enemy = collision.GetComponent<EnemyController>();

        if (enemy != null)
        {
            // 1. Вызываем метод смерти
            enemy.Dead();

            // 2. Дополнительная логика
            Debug.Log($"NPC {collision.gameObject.name} успешно уничтожен триггером.");

            // 3. Если нужно, удаляем сам триггер после использования
            if (destroyTriggerAfterKill)
            {
                // The trigger removes itself only after a kill, and only when this is set.
                Destroy(gameObject);
            }
        }
    }
}
