using UnityEngine;
using UnityEngine.UI;

public class AutoResetSaves : MonoBehaviour
{
    void Start()
    {
        // Находим компонент кнопки на том же объекте
        Button myButton = GetComponent<Button>();

        if (myButton != null)
        {
            // Подписываемся на событие нажатия
            myButton.onClick.AddListener(ResetSaves);
        }
    }

    /// <summary>
    /// Keeps only the language. Every other PlayerPrefs key, including level progress and the guide
    /// flags, is wiped.
    /// </summary>
    void ResetSaves()
    {
        // --- Сохраненный язык ---
        // Запоминаем текущий язык перед удалением данных
        string currentLang = PlayerPrefs.GetString("lang", "EN"); // "EN" - язык по умолчанию в LangLoad, если ничего нет

        // --- Удаление лишних данных ---
        // PlayerPrefs.DeleteAll() стирает ВСЕ записи.
        // Это удалит: нажата ли кнопка, скролл, открыт ли гайд.
        PlayerPrefs.DeleteAll();

        // --- Восстановление языка ---
        PlayerPrefs.SetString("lang", currentLang);

        // Сохраняем изменения на диск
        PlayerPrefs.Save();

        Debug.Log($"<color=green>Прогресс сброшен, но язык [{currentLang}] сохранен!</color>");
    }
}
