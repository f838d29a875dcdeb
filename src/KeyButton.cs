/*
 * A switch pressed with F or joystick button 1 while the player, or an enemy body with an enabled
 * EnemyController, is inside its trigger. A press fires OnPressEvent and can damage the pressing
 * body. Unless UnSaveable, it also stores 1 under the parent's name in PlayerPrefs, and Start
 * reads that key back to fire OnLoadEvent and restore the pressed state. A one-time button
 * disables itself after its press. HelperGo is a hint shown while a valid presser is in range.
 * Each button adds itself to GameManager.Instance.Buttons.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class KeyButton : MonoBehaviour
{

    [SerializeField] bool OneTimeButton;
    [SerializeField] bool PlayerButton;
    [SerializeField] bool UnSaveable;

    [Header("Penalty Settings")]
    [SerializeField] bool DamageInfGoOnPress;
    [SerializeField] int DamageAmount = 5;

    [SerializeField] string NpcTag = "InfGo";

    [SerializeField] UnityEvent OnPressEvent;
    [SerializeField] UnityEvent OnLoadEvent;

    [SerializeField] GameObject HelperGo;

    /// <summary>
    /// stay is true only while a valid presser is in range. currentCollider is the collider that
    /// Update and PressButton check.
    /// </summary>
    bool stay = false;
    bool _wasPressed;
    private Collider2D currentCollider;

    public void DeleteKey()
    {
        if (transform.parent != null)
        {
            // The save key is the parent's name, so buttons under parents with the same name share
            // one entry.
            PlayerPrefs.DeleteKey(transform.parent.name);
            PlayerPrefs.Save();
        }
    }

    public void ResetButton()
    {
        _wasPressed = false;
        stay = false;
        currentCollider = null;
        // Re-enables a one-time button that disabled itself after a press or a load.
        this.enabled = true;

        if (HelperGo != null)
            HelperGo.SetActive(false);

        if (!UnSaveable && transform.parent != null)
        {
            PlayerPrefs.DeleteKey(transform.parent.name);
            PlayerPrefs.Save();
        }
    }

    void Start()
    {
        if (GameManager.Instance != null)
            GameManager.Instance.Buttons.Add(this);

        if (!UnSaveable)
            if (transform.parent != null)
                if (PlayerPrefs.GetInt(transform.parent.name, 0) == 1)
                {
                    OnLoadEvent.Invoke();
                    _wasPressed = true;
                    if (OneTimeButton)
                    {
                        // A disabled component skips Update, so a loaded one-time button cannot be
                        // pressed again.
                        this.enabled = false;
                    }
                }

        if (HelperGo != null)
            HelperGo.SetActive(false);
    }

    void Update()
    {
        if (stay && currentCollider != null)
        {
            // Checks again every frame, since a body's EnemyController may be switched off while
            // the body stands in range.
            bool isCorrectTarget = false;

            if (currentCollider.CompareTag("Player"))
            {
                isCorrectTarget = true;
            }
            else if (currentCollider.CompareTag(NpcTag)) // Проверка тега NPC
            {
                EnemyController infGo = currentCollider.GetComponent<EnemyController>();
                if (infGo != null && infGo.enabled) //enabled:1 означает что в тушке есть игрок
                    isCorrectTarget = true;
            }

            if (isCorrectTarget)
            {
                if (Input.GetKeyDown(KeyCode.F) || Input.GetKeyDown(KeyCode.JoystickButton1))
                {
                    if (EventSystem.current != null)
                        EventSystem.current.SetSelectedGameObject(null);

                    PressButton();
                }
            }
            else
            {
                // An invalid target leaves the hint hidden and the key ignored.
                if (HelperGo != null && HelperGo.activeSelf)
                    HelperGo.SetActive(false);
            }
        }
    }

    void PressButton()
    {
        if (OneTimeButton && _wasPressed) return;

        // The penalty applies only when the presser carries NpcTag and never to the player.
        // DamageAmount defaults to 5.
        if (DamageInfGoOnPress && currentCollider != null && currentCollider.CompareTag(NpcTag))
        {
            Health targetHealth = currentCollider.GetComponent<Health>();
            if (targetHealth != null)
            {
                targetHealth.ApplyDamage(DamageAmount);
                Debug.Log("<color=red>PUNISHMENT:</color> " + currentCollider.name + " получил урон.");
            }
        }

        Debug.Log("<color=green>АКТИВАЦИЯ:</color> " + gameObject.name);

        if (!UnSaveable && transform.parent != null)
            PlayerPrefs.SetInt(transform.parent.name, 1);

        if (OnPressEvent != null)
            OnPressEvent.Invoke();

        _wasPressed = true;

        if (OneTimeButton)
        {
            if (HelperGo != null)
                HelperGo.SetActive(false);
            this.enabled = false;
        }
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player") || collision.CompareTag(NpcTag))
        {
            // Stored even for a body with no player inside, so Update keeps hiding the hint for
            // it, unless a target already stays in range.
            if (!stay || collision.CompareTag("Player"))
                currentCollider = collision;

            // A body with no player inside stops here, so stay remains false and no hint appears.
            if (collision.CompareTag(NpcTag))
            {
                EnemyController infGo = collision.GetComponent<EnemyController>();
                if (infGo == null || !infGo.enabled)
                    return;
            }

            stay = true;

            if (HelperGo != null)
            {
                // A one-time button that has already been pressed shows no hint.
                if (!OneTimeButton || !_wasPressed)
                    HelperGo.SetActive(true);
            }
        }
    }

    void OnTriggerStay2D(Collider2D collision)
    {
        // Shows the hint again after Update hid it, once the body in range has a player again.
        // This needs stay, so a body that entered empty gets no hint.
        if (HelperGo != null && !HelperGo.activeSelf && stay && (!OneTimeButton || !_wasPressed))
        {
            if (collision.CompareTag("Player"))
                HelperGo.SetActive(true);
            else
            {
                EnemyController infGo = collision.GetComponent<EnemyController>();
                if (infGo != null && infGo.enabled)
                {
                    if (!_wasPressed || !OneTimeButton)
                        HelperGo.SetActive(true);
                }
            }
        }
    }

    void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.CompareTag("Player") || collision.CompareTag(NpcTag))
        {
            // Any player or NpcTag collider leaving clears the state, even if another one is still
            // in range.
            stay = false;
            currentCollider = null;

            if (HelperGo != null)
                HelperGo.SetActive(false);
        }
    }
    void OnApplicationQuit()
    {
        // Removes the saved press on quit, without calling Save as DeleteKey does.
        if (transform.parent != null)
        {
            PlayerPrefs.DeleteKey(transform.parent.name);
        }
    }
}
