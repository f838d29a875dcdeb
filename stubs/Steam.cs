// Stand-in for the Steam client: the game's SteamManager set-up script and Steamworks.SteamUserStats.
using System.Collections.Generic;
using UnityEngine;

/// <summary>Initialized once a SteamManager in the scene has started, as after a successful client start.</summary>
public class SteamManager : MonoBehaviour
{
    public static bool Initialized { get; private set; }

    private void Start() => Initialized = true;
    private void OnDestroy() => Initialized = false;

    /// <summary>Host: forgets the client and every achievement (between tests).</summary>
    public static void ResetState()
    {
        Initialized = false;
        Steamworks.SteamUserStats.Clear();
    }
}

namespace Steamworks
{
    /// <summary>Achievements in memory. The stand-in's app defines every non-empty id.</summary>
    public static class SteamUserStats
    {
        private static readonly HashSet<string> achieved = new HashSet<string>();
        private static readonly HashSet<string> stored = new HashSet<string>();

        /// <summary>The achieved ids as last sent by StoreStats (what the server holds).</summary>
        public static IReadOnlyCollection<string> Stored => stored;

        private static bool Ready(string id) => SteamManager.Initialized && !string.IsNullOrEmpty(id);

        public static bool GetAchievement(string id, out bool achievedNow)
        {
            achievedNow = Ready(id) && achieved.Contains(id);
            return Ready(id);
        }

        public static bool SetAchievement(string id)
        {
            if (!Ready(id)) return false;
            achieved.Add(id);
            return true;
        }

        public static bool ClearAchievement(string id)
        {
            if (!Ready(id)) return false;
            achieved.Remove(id);
            return true;
        }

        public static bool StoreStats()
        {
            if (!SteamManager.Initialized) return false;
            stored.Clear();
            stored.UnionWith(achieved);
            return true;
        }

        /// <summary>This app keeps no stats but achievements: true clears those.</summary>
        public static bool ResetAllStats(bool achievementsToo)
        {
            if (!SteamManager.Initialized) return false;
            if (achievementsToo) achieved.Clear();
            return true;
        }

        internal static void Clear()
        {
            achieved.Clear();
            stored.Clear();
        }
    }
}
