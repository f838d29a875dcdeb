using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// One pipe of the pipe puzzle. While selected, a press turns it a quarter turn and asks the manager
/// for the win check.
/// </summary>
public class PipeSegment : MonoBehaviour
{
    [Header("Настройки")]
    [Tooltip("Углы по Z, при которых труба стоит верно; у прямой трубы их два")]
    [SerializeField] private float[] _correctAngles = new float[1];

    void Update()
    {
        if (EventSystem.current != null && EventSystem.current.currentSelectedGameObject == gameObject)
        {
            if (Input.GetKeyDown(KeyCode.E) || Input.GetKeyDown(KeyCode.F) || Input.GetKeyDown(KeyCode.JoystickButton0) || Input.GetKeyDown(KeyCode.JoystickButton1) || Input.GetButtonDown("Submit"))
            {
                RotatePipe();
            }
        }
    }

    public void RotatePipe()
    {
        transform.Rotate(new Vector3(0, 0, 90));

        if (PipeGameManager.instance != null)
            PipeGameManager.instance.CheckWinCondition();
    }

    public bool IsCorrectlyRotated()
    {
        foreach (float angle in _correctAngles)
        {
            if (Mathf.Abs(Mathf.DeltaAngle(transform.eulerAngles.z, angle)) < 1f)
                return true;
        }
        return false;
    }
}
