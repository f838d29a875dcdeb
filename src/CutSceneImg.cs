using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

/// <summary>
/// Fades the image in, holds it, then fades it out, fires OnEndEvent and disables itself. Speed is
/// the fade time in seconds; with Speed 2, alpha goes from 0 to 1 in about 2 s.
/// </summary>
public class CutSceneImg : MonoBehaviour
{
    private enum States
    {
        GoUp,
        GoDown,
        Stay
    }

    [SerializeField]
    private float Speed;

    [SerializeField]
    private float TimerWaitMax;

    [Header("Обязательное время (нельзя пропустить)")]
    [SerializeField]
    private float MinStayTime;

    [SerializeField]
    private UnityEvent OnEndEvent;

    private Image Img;

    private float _timerWait;
    private float _minTimerCounter;

    private bool _isSkipped;

    private States ImgState;

    // Start is called before the first frame update
    void Start()
    {
        Img = GetComponent<Image>();
    }

    // Update is called once per frame
    void Update()
    {
        // A click or press made during the fade-in is remembered and ends the hold as soon as
        // MinStayTime has passed.
        if (Input.GetKeyDown(KeyCode.Mouse0) || Input.GetKeyDown(KeyCode.JoystickButton0))
        {
            _isSkipped = true;
        }

        if (ImgState == States.GoUp)
        {
            float alpha = Img.color.a;

            if (alpha < 1f)
            {
                // Setting this colour forces RGB to white, so any tint on the Image is lost.
                Img.color = new Color(1f, 1f, 1f, alpha + Time.deltaTime / Speed);
            }
            else
            {
                ImgState = States.Stay;
            }
        }

        if (ImgState == States.Stay)
        {
            // --- ЛОГИКА ТАЙМЕРОВ ---

            // 1. Считаем обязательное время
            if (_minTimerCounter < MinStayTime)
            {
                _minTimerCounter += Time.deltaTime;
            }

            // 2. Считаем таймер ожидания (общий)
            _timerWait += Time.deltaTime;

            // --- УСЛОВИЕ ВЫХОДА ---
            // Мы уходим ТОЛЬКО если:
            // (Прошло обязательное время) 
            // И (Прошло время ожидания ИЛИ нажата кнопка)

            if (_minTimerCounter >= MinStayTime)
            {
                if (_timerWait >= TimerWaitMax || _isSkipped)
                {
                    ImgState = States.GoDown;
                    _timerWait = 0; // Сбрасываем, чтобы потом не мешал
                }
            }
        }

        if (ImgState == States.GoDown)
        {
            float alpha = Img.color.a;

            // Once alpha reaches 0 or below, the end event fires and the object is disabled.
            // Disabling stops Update, so the event fires only once.
            if (alpha > 0)
            {
                Img.color = new Color(1f, 1f, 1f, alpha - Time.deltaTime / Speed);
            }
            else
            {
                // КОНЕЦ
                OnEndEvent.Invoke();
                gameObject.SetActive(false);
            }
        }
    }
}
