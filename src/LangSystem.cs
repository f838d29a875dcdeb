/*
 * On Awake, reads a JSON file from StreamingAssets/language, chosen by the "lang" PlayerPrefs
 * value, and parses it into a lang object with JsonUtility.
 */
using System.IO;
using UnityEngine;

public class langSystem : MonoBehaviour
{
    public string json;
    public lang lng = new lang();

    void Awake()
    {
        LangLoad();
    }

    public void LangLoad()
    {
        // An unset key reads as an empty string and falls back to English; a code other than RU or
        // EN leaves json as it was before parsing.
        if (PlayerPrefs.GetString("lang").Length > 0)
        {
            if (PlayerPrefs.GetString("lang") == "RU")
            {
                json = File.ReadAllText(Application.streamingAssetsPath + "/language/ru-RU.json");
            }
            if (PlayerPrefs.GetString("lang") == "EN")
            {
                json = File.ReadAllText(Application.streamingAssetsPath + "/language/en-EN.json");
            }
        }
        else
        {
            json = File.ReadAllText(Application.streamingAssetsPath + "/language/en-EN.json");
        }
        lng = JsonUtility.FromJson<lang>(json);
    }
}

public class lang
{
    public string[] Interface = new string[1];
    public string[] Guide = new string[1];
}
