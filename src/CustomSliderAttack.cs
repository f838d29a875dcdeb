using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

/// <summary>
/// Timing strike: the handle bounces between point1 and point2, and a press counts as a hit when
/// the handle's X is within half the zone width plus hitTolerance.
/// </summary>
public class CustomSliderAttack : MonoBehaviour
{
    [Header("Движение")]
    public RectTransform handle;     // Наш ползунок
    public RectTransform point1;    // Точка А (UIPoint_A)
    public RectTransform point2;    // Точка Б (UIPoint_B)
    public float speed = 400f;      // Скорость в пикселях в секунду

    [Header("Цель")]
    public RectTransform targetZone; // Рамка [TargetZone]
    public float hitTolerance = 10f; // Допуск в пикселях (насколько можно промазать мимо края рамки)

    [Header("Логика")]
    public int neededHits = 3;       // Сколько ударов нужно до финала
    private int currentHits = 0;

    [Header("Анимация")]
    public Animator characterAnimator; // Аниматор персонажа
    public string attackTriggerName = "Attack"; // Имя Trigger в Animator

    [Header("Звуки")]
    public AudioSource audioSource;  // Источник звука
    public AudioClip hitSound;       // Звук удара по рамке
    public AudioClip missSound;      // Звук промаха мимо рамки

    [Header("События")]
    public UnityEvent onFinish;      // Ивент в самом конце

    private float t = 0;            // Текущее значение интерполяции (0.0 - 1.0)
    private bool movingToPoint2 = true;
    private bool isActive = true;   // Можно ли нажимать?

    void Update()
    {
        if (!isActive) return;

        if (handle == null || point1 == null || point2 == null) return;

        // 1. ДВИЖЕНИЕ ПОЛЗУНКА
        // Считаем сколько проходить от времени (Distance / Speed * DeltaTime)
        float distance = Vector2.Distance(point1.anchoredPosition, point2.anchoredPosition);
        if (distance == 0) return; // Избегаем деления на ноль

        // t is normalised along the path, so the step is speed divided by distance. For example,
        // 400 px/s over an 800 px path gives 0.5 per second, about 2 s per one-way pass.
        float moveStep = (speed / distance) * Time.deltaTime;

        if (movingToPoint2)
        {
            t += moveStep;
        }
        else
        {
            t -= moveStep;
        }

        // Проверка разворота
        if (t >= 1)
        {
            movingToPoint2 = false;
        }
        else if (t <= 0)
        {
            movingToPoint2 = true;
        }

        // Перемещаем ручку
        handle.anchoredPosition = Vector2.Lerp(point1.anchoredPosition, point2.anchoredPosition, t);

        // 2. ОБРАБОТКА НАЖАТИЙ
        if (Input.GetKeyDown(KeyCode.E) || Input.GetKeyDown(KeyCode.JoystickButton0) || Input.GetButtonDown("Submit"))
        {
            CheckHit();
        }
    }

    void CheckHit()
    {
        if (targetZone == null) return;

        // 3. ПРОВЕРКА ПОПАДАНИЯ
        // Сравниваем X координаты ползунка и центра рамки
        float handleX = handle.anchoredPosition.x;
        float targetX = targetZone.anchoredPosition.x;
        float distanceFromCenter = Mathf.Abs(handleX - targetX);

        // Ширина рамки / 2 + дополнительный допуск (hitTolerance)
        float targetHalfWidth = targetZone.rect.width / 2f + hitTolerance;

        if (distanceFromCenter <= targetHalfWidth)
        {
            // --- ПОПАДАНИЕ (ХИТ) ---
            currentHits++;

            // Звук: Один резкий удар по рамке
            if (audioSource != null && hitSound != null)
                audioSource.PlayOneShot(hitSound);

            // Анимация удара
            if (characterAnimator != null)
                characterAnimator.SetTrigger(attackTriggerName);

            // Проверка финала
            if (currentHits >= neededHits)
            {
                // Stops movement and input so no extra hits count while the final sequence waits.
                // isActive is never set back to true here, so the minigame runs only once per
                // instance.
                isActive = false; // Блокируем игру для анимации
                StartCoroutine(FinalSequence());
            }
        }
        else
        {
            // --- ПРОМАХ ---
            if (audioSource != null && missSound != null)
                audioSource.PlayOneShot(missSound);

            Debug.Log("Промах!");
        }
    }

    /// <summary>
    /// The 0.8 s wait gives the last attack animation time to play before onFinish fires.
    /// </summary>
    IEnumerator FinalSequence()
    {
        // Ждем 0.8 секунды, чтобы последняя анимация успела проиграться
        yield return new WaitForSeconds(0.8f);

        Debug.Log("Анимация завершена. Финальный ивент!");

        // Вызываем финальный ивент
        onFinish.Invoke();        
    }

    
}
