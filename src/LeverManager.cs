using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class LeverManager : MonoBehaviour
{
    /// <summary>
    /// Holds the last manager that ran Awake. Levers report only to that one.
    /// </summary>
    public static LeverManager instance;

    [Header("Стартовый объект")]
    // Сюда перетащи самый ПЕРВЫЙ рычаг в списке
    public GameObject firstSelectedLever;

    [Header("Логика порядка")]
    public List<int> correctOrder = new List<int>();
    public List<Lever> allLevers = new List<Lever>();

    [Header("Звук победы")]
    public AudioSource winAudioSource; // Положи сюда компонент AudioSource

    [Header("События")]
    public UnityEvent onWin;
    public UnityEvent onReset;

    private int currentStep = 0;

    void Awake()
    {
        instance = this;
    }
    void OnEnable()
    {
        if (firstSelectedLever != null && EventSystem.current != null)
        {
            // 1. Сбрасываем фокус в никуда
            EventSystem.current.SetSelectedGameObject(null);

            // 2. Принудительно ставим выделение на рычаг
            EventSystem.current.SetSelectedGameObject(firstSelectedLever);

            // 3. ХАК: Эмулируем событие выделения на рычаге (OnSelect)
            PointerEventData eventData = new PointerEventData(EventSystem.current);
            ExecuteEvents.Execute(firstSelectedLever, eventData, ExecuteEvents.selectHandler);
        }
    }

    /// <summary>
    /// Advances the step on the expected ID and resets everything on any other ID. correctOrder
    /// must not be empty, and presses after Win are ignored.
    /// </summary>
    public void OnLeverPressed(int id)
    {
        if (!enabled) return;
        if (correctOrder[currentStep] == id)
        {
            currentStep++;
            Debug.Log("Правильный шаг: " + currentStep);

            if (currentStep >= correctOrder.Count)
            {
                Win();
            }
        }
        else
        {
            Debug.Log("Ошибка! Порядок сброшен.");
            ResetAllLevers();
        }
    }

    void ResetAllLevers()
    {
        currentStep = 0;
        onReset.Invoke();

        foreach (Lever lever in allLevers)
        {
            lever.ResetLever();
        }

        // После наказания возвращаем фокус на первый рычаг
        if (firstSelectedLever != null)
        {
            EventSystem.current.SetSelectedGameObject(firstSelectedLever);
        }
    }

    void Win()
    {
        Debug.Log("Загадка решена!");

        if (winAudioSource != null)
        {
            winAudioSource.Play(); // Проигрываем звук победы
        }

        onWin.Invoke();
        // Disables only this component, so OnEnable's focus logic runs again if it is re-enabled.
        // currentStep stays at its final value.
        this.enabled = false;
    }
}
