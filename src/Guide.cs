/*
 * Shows a guide once per KeyName: the first run records the key in PlayerPrefs and freezes the
 * object tagged Player, and later runs destroy the guide at once. F or joystick button 0 or 1
 * hides the guide, and OnDisable then unfreezes the player.
 */
using UnityEngine;

public class Guide : MonoBehaviour
{
    /// <summary>
    /// PlayerPrefs key that marks this guide as shown; only its presence is checked, never the
    /// stored value.
    /// </summary>
    [SerializeField]
    private string KeyName;

    private GameObject _player;
    private MonoBehaviour _playerMovement;
    private Rigidbody2D _playerRb;
    private Vector2 _savedVelocity;

    private void Start()
    {
        // 1. Проверяем, запускали ли мы гайд раньше
        if (PlayerPrefs.HasKey(KeyName))
        {
            // Если запускали - удаляем себя навсегда
            Destroy(gameObject);
            return;
        }
        else
        {
            // Если не запускали - ставим отметку, что гайд показан
            PlayerPrefs.SetInt(KeyName, 1);
            PlayerPrefs.Save();
        }

        // 2. Ищем игрока и замораживаем его
        _player = GameObject.FindWithTag("Player");
        if (_player != null)
        {
            // Takes whichever MonoBehaviour GetComponent finds first on the player, and only that
            // one is switched off.
            _playerMovement = _player.GetComponent<MonoBehaviour>();
            _playerRb = _player.GetComponent<Rigidbody2D>();

            if (_playerMovement != null)
            {
                _playerMovement.enabled = false;
            }

            if (_playerRb != null)
            {
                _savedVelocity = _playerRb.linearVelocity;
                _playerRb.linearVelocity = Vector2.zero;
                _playerRb.isKinematic = true;
            }
        }
    }

    private void Update()
    {
        // 3. Ждем ввода (кнопка 0 или 1 контроллера или клавиша F)
        if (Input.GetKeyDown(KeyCode.JoystickButton1) || Input.GetKeyDown(KeyCode.JoystickButton0) || Input.GetKeyDown(KeyCode.F))
        {
            EnablePlayer();
            gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// SetActive(false) in Update also triggers this, so the restore runs twice with the same
    /// values; after the early Destroy, _player is still null and nothing changes.
    /// </summary>
    private void OnDisable()
    {
        EnablePlayer();
    }

    private void EnablePlayer()
    {
        if (_player != null)
        {
            if (_playerMovement != null)
            {
                _playerMovement.enabled = true;
            }

            if (_playerRb != null)
            {
                _playerRb.isKinematic = false;
                _playerRb.linearVelocity = _savedVelocity;
            }
        }
    }
}
