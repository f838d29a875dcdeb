using UnityEngine;
using UnityEngine.Events;

public class KeyPressEvent : MonoBehaviour
{
    [Header("Настройки клавиш")]
    public KeyCode keyboardKey = KeyCode.F;

    // Обычно Button 0 - это A(Xbox) или X(PS), Button 1 - это B или O
    [Tooltip("Обычно Button 0 - это A(Xbox) или X(PS), Button 1 - это B или O")]
    public KeyCode joystickKey = KeyCode.JoystickButton0;

    [Header("Событие")]
    public UnityEvent onKeyPress; // То, что произойдет после нажатия

    /// <summary>
    /// Either binding fires the event, once per press frame.
    /// </summary>
    void Update()
    {
        // Проверяем нажатие любой из настроенных клавиш
        if (Input.GetKeyDown(keyboardKey) || Input.GetKeyDown(joystickKey))
        {
            // Запускаем событие
            onKeyPress?.Invoke();
        }
    }
}
