/*
 * Every frame calls lng.LangLoad and writes entry _jsonNumber of its Interface or Guide array into
 * the Text on this object.
 */
using UnityEngine;
using UnityEngine.UI;

public class TranslatedText : MonoBehaviour
{
    [SerializeField] private int _jsonNumber;

    public enum TypeText
    {
        Interface,
        Guide
    }
        
    public TypeText Type = TypeText.Interface;
    private Text _text;
    langSystem lng = new langSystem();

    void Start()
    {
        _text = GetComponent<Text>();
    }

    void Update()
    {
        lng.LangLoad();
        if (Type == TypeText.Interface)
            _text.text = lng.lng.Interface[_jsonNumber];
        if (Type == TypeText.Guide)
            _text.text = lng.lng.Guide[_jsonNumber];
    }
}
