/*
 * When the object is enabled, opens steamUrl through the system and then asks the application to
 * quit. The public method can also be called from other code.
 */
using UnityEngine;

public class SteamRedirectAndQuit : MonoBehaviour
{
    [Header("Настройки")]
    [Tooltip("Вставь сюда ссылку на свою страницу Steam или игру")]
    public string steamUrl = "https://store.steampowered.com/app/APP_ID/Bio_Fail/?beta=1";

    private void OnEnable()
    {
        RedirectAndClose();
    }

    public void RedirectAndClose()
    {
        Application.OpenURL(steamUrl);

        Debug.Log("Переход в Steam и закрытие игры...");

        Application.Quit();
    }
}
