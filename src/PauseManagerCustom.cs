/*
 * A single pause manager toggled with Escape. Pausing hides the player, disables its collider and
 * PlayerController, and freezes its Rigidbody2D, and resuming undoes these in reverse order. Time
 * is not stopped, so other objects keep running, and scripts such as KeyboardController read
 * IsPaused instead.
 */
using UnityEngine;

public class PauseManagerCustom : MonoBehaviour
{
    public static PauseManagerCustom Instance;

    [SerializeField] GameObject playerGo; // Сюда перетащить игрока в инспекторе

    private MonoBehaviour _playerMovementScript;
    private Rigidbody2D _playerRb;
    private Renderer _playerRenderer;
    private Collider2D _playerCollider;

    public bool IsPaused { get; private set; }

    void Awake()
    {
        // A second instance destroys its own object and returns before touching the player,
        // leaving the first one as Instance.
        if (Instance == null) { Instance = this; }
        else { Destroy(gameObject); return; }

        // Without an inspector reference, the player is looked up by the Player tag.
        if (playerGo == null) { playerGo = GameObject.FindWithTag("Player"); }

        if (playerGo != null)
        {
            _playerRb = playerGo.GetComponent<Rigidbody2D>();
            _playerRenderer = playerGo.GetComponent<Renderer>();
            _playerCollider = playerGo.GetComponent<Collider2D>();
            // Stored as a MonoBehaviour, since only enabled is toggled.
            _playerMovementScript = playerGo.GetComponent<PlayerController>();
        }
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (IsPaused) ResumeGame();
            else PauseGame();
        }
    }

    public void PauseGame()
    {
        IsPaused = true;

        if (playerGo != null)
        {
            // 1. Отключаем управление
            if (_playerMovementScript != null) _playerMovementScript.enabled = false;

            // 2. Скрываем игрока
            if (_playerRenderer != null) _playerRenderer.enabled = false;
            if (_playerCollider != null) _playerCollider.enabled = false;

            // 3. ПРИНУДИТЕЛЬНО замираем
            if (_playerRb != null)
            {
                _playerRb.linearVelocity = Vector2.zero; // Гасим скорость инерции
                // A Static body ignores forces and gravity, and the velocity was cleared above, so
                // resume starts from rest.
                _playerRb.bodyType = RigidbodyType2D.Static; // ВАЖНО: Отключаем физику и гравитацию
            }
        }
    }

    public void ResumeGame()
    {
        IsPaused = false;

        if (playerGo != null)
        {
            // 1. ПРИНУДИТЕЛЬНО возвращаем физику в рабочее состояние и возвращаем гравитацию
            if (_playerRb != null)
            {
                // Resume always sets Dynamic, whatever body type the player had before pausing.
                _playerRb.bodyType = RigidbodyType2D.Dynamic;
            }

            // 2. Включаем коллизии
            if (_playerCollider != null) _playerCollider.enabled = true;

            // 3. Возвращаем видимость
            if (_playerRenderer != null) _playerRenderer.enabled = true;

            // 4. Отдаем управление
            if (_playerMovementScript != null) _playerMovementScript.enabled = true;
        }
    }
}
