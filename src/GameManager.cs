using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the scene's saved buttons so they can all be reset at once. The first instance wins.
/// </summary>
public class GameManager : MonoBehaviour
{
    public static GameManager Instance;

    public List<KeyButton> Buttons = new List<KeyButton>();

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }

    /// <summary>
    /// Resets every registered button: saved key deleted, unpressed, prompt hidden.
    /// </summary>
    public void DeleteDoor()
    {
        foreach (KeyButton button in Buttons)
        {
            if (button != null)
                button.ResetButton();
        }
    }
}
