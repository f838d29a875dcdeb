/*
 * Each time the object is enabled, unlocks one Steam achievement. It first asks SteamUserStats
 * whether the achievement is already unlocked, and only if it is not does it set and store it,
 * with optional log messages.
 */
using UnityEngine;
using Steamworks;

public class SteamAchievementOnEnable : MonoBehaviour
{
    [Header("Настройки Steam")]
    [SerializeField] private string achievementID = "NEW_ACHIEVEMENT_0_0";

    [Header("Дополнительно")]
    [SerializeField] private bool showLog = true;
    private void OnEnable()
    {
        GiveAchievement();
    }
    private void GiveAchievement()
    {
        if (!SteamManager.Initialized)
        {
            if (showLog) Debug.LogWarning($"[Steam] Не удалось выдать {achievementID}, SteamManager не инициализирован.");
            return;
        }
        // If the achievement lookup returns false, nothing is set and nothing is logged.
        if (SteamUserStats.GetAchievement(achievementID, out bool isAchieved))
        {
            if (!isAchieved)
            {
                bool success = SteamUserStats.SetAchievement(achievementID);
                // StoreStats runs after SetAchievement whatever it returned, but success is only
                // logged when SetAchievement returned true.
                SteamUserStats.StoreStats();

                if (success && showLog)
                {
                    Debug.Log($"<color=green>[Steam]</color> Достижение <b>{achievementID}</b> успешно выдано!");
                }
            }
            else if (showLog)
            {
                Debug.Log($"[Steam] Достижение {achievementID} уже было получено ранее.");
            }
        }
    }
}
