/*
 * Reveals a Text one character at a time whenever other code puts new text into it. LateUpdate
 * spots the change and starts the TypeText coroutine, and while typing it writes the current
 * prefix back after other scripts have updated.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class TypewriterEffect : MonoBehaviour
{
    [Header("Настройки")]
    public float delayBetweenChars = 0.05f;

    private Text _uiText;
    private string _lastFullText = ""; 
    private string _currentDisplayedText = "";
    private Coroutine _typeRoutine;
    private bool _isTyping = false;

    void Awake()
    {
        _uiText = GetComponent<Text>();
    }

    void LateUpdate()
    {
        string currentText = _uiText.text;

        // Text equal to the last full string, such as the same string set again each frame, does
        // not restart typing; neither does the prefix this script wrote itself.
        if (currentText != _lastFullText && currentText != _currentDisplayedText)
        {
            _lastFullText = currentText;
            StartTyping(_lastFullText);
        }
        
        if (_isTyping)
        {
            _uiText.text = _currentDisplayedText;
        }
    }

    void StartTyping(string fullText)
    {
        if (_typeRoutine != null) StopCoroutine(_typeRoutine);
        _typeRoutine = StartCoroutine(TypeText(fullText));
    }

    IEnumerator TypeText(string fullText)
    {
        _isTyping = true;
        _currentDisplayedText = "";

        // Runs to Length inclusive so the last step shows the whole string; a text of n characters
        // takes n + 1 delays.
        for (int i = 0; i <= fullText.Length; i++)
        {
            _currentDisplayedText = fullText.Substring(0, i);
            _uiText.text = _currentDisplayedText;
            yield return new WaitForSeconds(delayBetweenChars);
        }

        _isTyping = false;
        _typeRoutine = null;
    }
}
