using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class Lever : MonoBehaviour, ISelectHandler, IDeselectHandler
{
    [Header("Настройки")]
    public int leverID;
    public bool isOn = false;

    [Header("Спрайты")]
    public Sprite offSprite;
    public Sprite onSprite;

    // Приватные ссылки
    private Image leverImage;
    private AudioSource audioSource;

    void Awake()
    {
        leverImage = GetComponent<Image>();
        audioSource = GetComponent<AudioSource>();

        // Устанавливаем спрайт "Выкл" при старте
        if (leverImage != null && offSprite != null)
            leverImage.sprite = offSprite;
    }

    // Мы объединили логику клика и клавиш в Update, 
    // так надежнее всего работает с геймпадами.
    void Update()
    {
        // Проверяем, является ли этот рычаг ТЕКУЩИМ выделенным
        // И дёрнул ли игрок кнопку действия (обычно Submit - это Enter или Xbox A)
        if (EventSystem.current != null && EventSystem.current.currentSelectedGameObject == gameObject)
        {
            // A lever that is already on ignores presses until ResetLever runs, so one lever
            // cannot be counted twice within an attempt.
            if (!isOn)
                if (Input.GetKeyDown(KeyCode.E) || Input.GetKeyDown(KeyCode.F) || Input.GetKeyDown(KeyCode.JoystickButton0) || Input.GetKeyDown(KeyCode.JoystickButton1) || Input.GetButtonDown("Submit"))
                {
                    ToggleLever();
                }
        }
    }

    /// <summary>
    /// Always switches the lever on, never off, and reports its ID to the manager, which checks the
    /// order.
    /// </summary>
    public void ToggleLever()
    {
        isOn = true;
        UpdateVisual();

        Debug.Log($"<color=yellow>[Lever]</color> Рычаг {leverID} активирован!");

        // Звук
        if (audioSource != null && audioSource.clip != null)
            audioSource.PlayOneShot(audioSource.clip);

        // Уведомляем менеджер
        if (LeverManager.instance != null)
            LeverManager.instance.OnLeverPressed(leverID);
    }

    public void ResetLever()
    {
        isOn = false;
        UpdateVisual();
    }

    void UpdateVisual()
    {
        if (leverImage != null)
        {
            leverImage.sprite = isOn ? onSprite : offSprite;
        }
    }

    // Методы обязательны для интерфейсов
    public void OnSelect(BaseEventData eventData) { }
    public void OnDeselect(BaseEventData eventData) { }
}
