/*
 * Highlights a menu entry by text colour and an optional icon, either from the pointer or from
 * MenuController calling Select and UnSelect. While highlighted it presses its Button on joystick
 * button 0 and, when tied to a SliderMenu, nudges that slider by _changeStep with the horizontal
 * axis.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SelectedButton : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    [SerializeField] private Text _text;
    [SerializeField] private Color _defaultColor;
    [SerializeField] private Color _selectedColor;

    [Header("Настройки Иконки Выделения")]
    [SerializeField] private GameObject _selectionIcon;

    [Header("Slider Settings")]
    [SerializeField] private SliderMenu _attachedSliderMenu;
    [SerializeField] private float _changeStep = 0.1f;

    /// <summary>
    /// Read by MenuController to decide whether an initial selection is needed.
    /// </summary>
    [SerializeField] public bool _selected = false;
    private bool _stickPressed = false;

    public void OnPointerEnter(PointerEventData eventData)
    {
        Select();
        EventSystem.current.SetSelectedGameObject(this.gameObject);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        UnSelect();
    }

    public void Select()
    {
        _selected = true;
        ChangeColor(_selectedColor);

        if (_selectionIcon != null)
        {
            _selectionIcon.SetActive(true);
        }
    }

    public void UnSelect()
    {
        _selected = false;
        ChangeColor(_defaultColor);
        
        if (_selectionIcon != null)
        {
            _selectionIcon.SetActive(false);
        }
    }

    /// <summary>
    /// Needs a Button component on the same object; its onClick listeners run as they would for a
    /// click.
    /// </summary>
    private void OnPress()
    {
        GetComponent<Button>().onClick.Invoke();
    }

    void Update()
    {
        if (_selected == true)
        {
            if (Input.GetKeyDown(KeyCode.JoystickButton0))
            {
                OnPress();
            }

            HandleSliderJoystickControl();
        }
    }

    private void HandleSliderJoystickControl()
    {
        if (_attachedSliderMenu == null) return;

        float horizontalInput = Input.GetAxisRaw("Horizontal");

        // A push past 0.75 changes the value once, and the next change needs the stick below 0.2
        // first; between 0.2 and 0.75 the state stays as it is. With the default step, pushing
        // right adds 0.1 once however long it is held.
        if (Mathf.Abs(horizontalInput) >= 0.75f)
        {
            if (!_stickPressed)
            {
                _stickPressed = true;
                
                if (horizontalInput > 0)
                {
                    _attachedSliderMenu.ChangeValue(_changeStep);
                }
                else
                {
                    _attachedSliderMenu.ChangeValue(-_changeStep);
                }
            }
        }
        else if (Mathf.Abs(horizontalInput) < 0.2f)
        {
            _stickPressed = false;
        }
    }

    private void ChangeColor(Color color)
    {
        if (_text != null)
        {
            _text.color = color;
        }
    }
}
