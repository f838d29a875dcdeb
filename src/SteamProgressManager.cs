using System.Collections.Generic;
using UnityEngine;
using Steamworks;

/// <summary>
/// Counts activations per item type, once per source id, and grants a goal's achievement when its
/// total is reached. Totals are kept in PlayerPrefs. The first instance wins.
/// </summary>
public class SteamProgressManager : MonoBehaviour
{
    [System.Serializable]
    public class ProgressGoal
    {
        public string ItemType;
        public int Count;
        public string AchievementID;
    }

    public static SteamProgressManager Instance;

    [Header("Цели")]
    [SerializeField] private List<ProgressGoal> _goals = new List<ProgressGoal>();

    private HashSet<string> _countedSources = new HashSet<string>();

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }

    public void RegisterItemActivation(string itemType, int amount, string sourceId)
    {
        // A source already counted adds nothing.
        if (!_countedSources.Add(itemType + "/" + sourceId)) return;

        int total = PlayerPrefs.GetInt("Progress_" + itemType) + amount;
        PlayerPrefs.SetInt("Progress_" + itemType, total);
        PlayerPrefs.Save();

        foreach (ProgressGoal goal in _goals)
        {
            if (goal.ItemType == itemType && total >= goal.Count && SteamManager.Initialized)
            {
                SteamUserStats.SetAchievement(goal.AchievementID);
                SteamUserStats.StoreStats();
            }
        }
    }
}
