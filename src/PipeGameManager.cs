/*
 * Runs a pipe-rotation puzzle: while enabled it hides the objects tagged Player and InfGo and
 * gives UI focus to the first pipe. CheckWinCondition succeeds only when every listed PipeSegment
 * reports correct rotation; then onWin fires and, three seconds later, the hidden objects are
 * shown again and this object is destroyed.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class PipeGameManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so it points to the most recently awakened manager.
    /// </summary>
    public static PipeGameManager instance;

    [Header("Настройки уровня")]
    public List<PipeSegment> allPipes = new List<PipeSegment>();
    public GameObject firstSelectedPipe;
    List<GameObject> hiddenUnits = new List<GameObject>();

    [Header("Событие победы")]
    public UnityEvent onWin;

    void Awake()
    {
        instance = this;
    }

    void OnEnable()
    {
        if (firstSelectedPipe != null && EventSystem.current != null)
        {
            // Clearing first makes the selection take effect even when the pipe was already
            // selected.
            EventSystem.current.SetSelectedGameObject(null);
            EventSystem.current.SetSelectedGameObject(firstSelectedPipe);
        }
        ToggleUnits(false);
    }

    void OnDisable()
    {
        ToggleUnits(true);
    }

    /// <summary>
    /// FindGameObjectsWithTag returns only active objects, so the list is rebuilt only when hiding
    /// and is then reused to show the same objects again.
    /// </summary>
    void ToggleUnits(bool state)
    {
        if (!state)
        {
            hiddenUnits.Clear();
            hiddenUnits.AddRange(GameObject.FindGameObjectsWithTag("Player"));
            hiddenUnits.AddRange(GameObject.FindGameObjectsWithTag("InfGo"));
        }

        foreach (var unit in hiddenUnits)
        {
            if (unit != null)
            {
                unit.SetActive(state);
            }
        }
    }

    /// <summary>
    /// Stops at the first wrong pipe; with an empty list the puzzle counts as solved.
    /// </summary>
    public void CheckWinCondition()
    {
        foreach (PipeSegment pipe in allPipes)
        {
            if (!pipe.IsCorrectlyRotated()) return;
        }

        Win();
    }

    void Win()
    {
        Debug.Log("<color=cyan>Пазл собран!</color>");
        onWin.Invoke();
        StartCoroutine(DestroyAfterDelay(3.0f));
    }

    IEnumerator DestroyAfterDelay(float delay)
    {
        yield return new WaitForSeconds(delay);
        ToggleUnits(true);
        Destroy(gameObject);
    }
}
