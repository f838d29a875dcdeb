/*
 * Moves a highlight across an array of SelectedButton items from axis input, as a vertical list, a
 * horizontal row or a grid of _comboPower columns. Update reads the axes and moves the index once,
 * then blocks further moves until the stick is back inside 0.75 or FixedUpdate has counted ten
 * steps, so a held stick repeats the move. Each move repaints all buttons through SelectButton and
 * copies the index to linked controllers so they highlight the same position. Start selects
 * _firstSelectNum unless a button already reports being selected.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MenuController : MonoBehaviour
{
    public enum ControlType
    {
        Horizontal,
        Vertical,
        Combo
    }

    public ControlType Type = ControlType.Vertical;
    [SerializeField] private int _firstSelectNum;
    [SerializeField] private SelectedButton[] _menuButtons = new SelectedButton[4];
    [SerializeField] private MenuController[] _otherControllers = new MenuController[4];
    [SerializeField] private int _comboPower = 3;
    /// <summary>
    /// Set on every move and cleared by a neutral stick or by ControlCooldown; while it is set, no
    /// move happens.
    /// </summary>
    private bool _controlCooldown;
    /// <summary>
    /// Counts FixedUpdate steps since the last move, not seconds.
    /// </summary>
    private float _controlCooldownTimer;

    /// <summary>
    /// Current highlighted index; public so linked controllers can write it in ChangeButtonNum.
    /// </summary>
    [HideInInspector] public int _buttonNum;

    private void VerticalControl()
    {
        // A positive vertical axis moves up the list, toward index 0.
        if (Input.GetAxis("Vertical") >= 0.75f && _controlCooldown == false)
        {
            // Returning at the edge ends the whole method for this frame.
            if (_buttonNum <= 0)
                return;
            _controlCooldownTimer = 0;
            _controlCooldown = true;
            _buttonNum--;
            SelectButton(_buttonNum);
            ChangeButtonNum();
        }

        if (Input.GetAxis("Vertical") <= -0.75f && _controlCooldown == false)
        {
            if (_buttonNum >= _menuButtons.Length - 1)
                return;
            _controlCooldownTimer = 0;
            _controlCooldown = true;
            _buttonNum++;
            SelectButton(_buttonNum);
            ChangeButtonNum();
        }

        if (Mathf.Abs(Input.GetAxis("Vertical")) < 0.75f)
            _controlCooldown = false;
    }

    private void HorizontalControl()
    {
        if (Input.GetAxis("Horizontal") >= 0.75f && _controlCooldown == false)
        {
            if (_buttonNum >= _menuButtons.Length - 1)
                return;
            _controlCooldownTimer = 0;
            _controlCooldown = true;
            _buttonNum++;
            SelectButton(_buttonNum);
            ChangeButtonNum();
        }

        if (Input.GetAxis("Horizontal") <= -0.75f && _controlCooldown == false)
        {
            if (_buttonNum <= 0)
                return;
            _controlCooldownTimer = 0;
            _controlCooldown = true;
            _buttonNum--;
            SelectButton(_buttonNum);
            ChangeButtonNum();
        }

        if (Mathf.Abs(Input.GetAxis("Horizontal")) < 0.75f)
            _controlCooldown = false;
    }

    /// <summary>
    /// Treats the buttons as rows of _comboPower: vertical moves jump a whole row, horizontal moves
    /// step by one and run from the end of one row into the next. With six buttons and _comboPower
    /// 3, from index 4 down is refused because 4 &gt;= 6 - 3, up gives 4 - 3 = 1, and right from 2
    /// gives 3.
    /// </summary>
    private void ComboControl()
    {
        if (Input.GetAxis("Vertical") >= 0.75f && _controlCooldown == false)
        {
            // Refused on the top row, indices 0 to _comboPower - 1; returning here also skips the
            // horizontal checks below.
            if (_buttonNum <= _comboPower - 1)
                return;
            _controlCooldownTimer = 0;
            _controlCooldown = true;
            _buttonNum -= _comboPower;
            SelectButton(_buttonNum);
            ChangeButtonNum();
        }

        if (Input.GetAxis("Vertical") <= -0.75f && _controlCooldown == false)
        {
            if (_buttonNum >= _menuButtons.Length - _comboPower)
                return;
            _controlCooldownTimer = 0;
            _controlCooldown = true;
            _buttonNum += _comboPower;
            SelectButton(_buttonNum);
            ChangeButtonNum();
        }

        if (Input.GetAxis("Horizontal") >= 0.75f && _controlCooldown == false)
        {
            if (_buttonNum >= _menuButtons.Length - 1)
                return;
            _controlCooldownTimer = 0;
            _controlCooldown = true;
            _buttonNum++;
            SelectButton(_buttonNum);
            ChangeButtonNum();
        }

        if (Input.GetAxis("Horizontal") <= -0.75f && _controlCooldown == false)
        {
            if (_buttonNum <= 0)
                return;
            _controlCooldownTimer = 0;
            _controlCooldown = true;
            _buttonNum--;
            SelectButton(_buttonNum);
            ChangeButtonNum();
        }

        // The cooldown is released only when both axes are back inside the dead zone.
        if (Mathf.Abs(Input.GetAxis("Horizontal")) < 0.75f &&
            Mathf.Abs(Input.GetAxis("Vertical")) < 0.75f)
            _controlCooldown = false;
    }

    /// <summary>
    /// Unselects every button before selecting one, so every slot of _menuButtons must be filled
    /// and buttonNum must be in range.
    /// </summary>
    public void SelectButton(int buttonNum)
    {
        for (int i = 0; i < _menuButtons.Length; i++)
            _menuButtons[i].UnSelect();
        _menuButtons[buttonNum].Select();
    }

    private void ChangeButtonNum()
    {
        // An empty first slot means no linked controllers; any later null slot is skipped.
        if (_otherControllers[0] == null)
            return;
        for (int i = 0; i < _otherControllers.Length; i++)
        {
            if (_otherControllers[i] == null)
                continue;
            // Each linked controller needs a button at this index, since its SelectButton indexes
            // its own array with it.
            _otherControllers[i]._buttonNum = _buttonNum;
            _otherControllers[i].SelectButton(_otherControllers[i]._buttonNum);
        }
    }

    /// <summary>
    /// Lets Start keep a selection that already exists, such as one set by a linked controller or a
    /// button serialized with _selected on.
    /// </summary>
    private bool CheckSelected()
    {
        for (int i = 0; i < _menuButtons.Length; i++)
            if (_menuButtons[i]._selected)
                return true;
        return false;
    }

    /// <summary>
    /// Runs from FixedUpdate, so with a held stick the move repeats every ten physics steps.
    /// </summary>
    private void ControlCooldown()
    {
        _controlCooldownTimer++;
        if (_controlCooldownTimer >= 10)
        {
            _controlCooldown = false;
            _controlCooldownTimer = 0;
        }
    }

    private void Start()
    {
        // When a selection already exists, _buttonNum is left as it is.
        if (CheckSelected())
            return;
        _menuButtons[_firstSelectNum].Select();
        _buttonNum = _firstSelectNum;
    }

    private void Update()
    {
        if (Type == ControlType.Vertical)
            VerticalControl();
        if (Type == ControlType.Horizontal)
            HorizontalControl();
        if (Type == ControlType.Combo)
            ComboControl();
    }

    private void FixedUpdate()
    {
        if (_controlCooldown == true)
            ControlCooldown();
    }

    /// <summary>
    /// Clears every PlayerPrefs key, including the light setting read by resolution_slider.
    /// </summary>
    public void DeleteAllKeys()
    {
        PlayerPrefs.DeleteAll();
    }
}
