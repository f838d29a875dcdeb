/*
 * Stores the chosen language code under the PlayerPrefs key "lang".
 */
using UnityEngine;
using UnityEngine.UI;

public class LangChanger : MonoBehaviour
{
    public void ChangeLang(string lng)
    {
        PlayerPrefs.SetString("lang", lng);
        print(PlayerPrefs.GetString("lang"));
    }

    
}
