/*
 * Resets Steam data when Delete is pressed or ResetSteamStats is called. It clears either every
 * stat and achievement or only the one named by achievementID, then calls StoreStats to send the
 * change.
 */
using UnityEngine;
using Steamworks;

public class SteamResetter : MonoBehaviour
{
    [Header("Настройки")]
    [Tooltip("Если включено, сбросит ВСЕ достижения игры. Если выключено — только одно конкретное.")]
    public bool resetEverything = true;

    [Tooltip("API Name достижения (нужно, если resetEverything выключен)")]
    public string achievementID = "NEW_ACHIEVEMENT_0_0";
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Delete))
        {
            ResetSteamStats();
        }
    }

    public void ResetSteamStats()
    {
        if (!SteamManager.Initialized)
        {
            Debug.LogError("[Steam] Ошибка: SteamManager не инициализирован!");
            return;
        }

        if (resetEverything)
        {
            // Passing true makes ResetAllStats clear achievements as well as stats.
            bool success = SteamUserStats.ResetAllStats(true);
            SteamUserStats.StoreStats();

            if (success)
                Debug.Log("<color=red>[Steam] ПОЛНЫЙ СБРОС выполнен. Все достижения удалены.</color>");
        }
        else
        {
            bool success = SteamUserStats.ClearAchievement(achievementID);
            SteamUserStats.StoreStats();

            if (success)
                Debug.Log($"<color=yellow>[Steam] Достижение {achievementID} стерто.</color>");
        }

        // This closing message is logged whenever Steam is initialized, even when the reset or
        // clear did not report success.
        Debug.Log("[Steam] Данные отправлены на сервер. Если в клиенте Steam всё еще горит ачивка — перезапусти Steam.");
    }
}
