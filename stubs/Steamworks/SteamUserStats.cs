// Stand-in for the Steam library's user stats (Steamworks.SteamUserStats): the achievements of the
// app, set or cleared locally and sent with StoreStats. Works on a list of achievement names that
// the host or a test fills (Achievements), and records what the game set and stored.
using System.Collections.Generic;

namespace Steamworks
{
    public static class SteamUserStats
    {
        // The stand-in's recording, read back by a run or a test.

        /// <summary>The app's achievement names, by index; the host or a test fills it.</summary>
        public static readonly List<string> Achievements = new List<string>();

        /// <summary>The achievements set and not cleared since, stored or not.</summary>
        public static readonly HashSet<string> Achieved = new HashSet<string>();

        /// <summary>The achievements as the last StoreStats sent them.</summary>
        public static readonly HashSet<string> Stored = new HashSet<string>();

        static SteamUserStats()
        {
            UnityEngine.Runtime.Resetting += () =>
            {
                Achievements.Clear();
                Achieved.Clear();
                Stored.Clear();
            };
        }

        /// <summary>False for a name the app doesn't have, as in the library.</summary>
        public static bool SetAchievement(string pchName)
        {
            if (!Achievements.Contains(pchName)) return false;
            Achieved.Add(pchName);
            return true;
        }

        public static bool ClearAchievement(string pchName)
        {
            if (!Achievements.Contains(pchName)) return false;
            Achieved.Remove(pchName);
            return true;
        }

        public static bool StoreStats()
        {
            Stored.Clear();
            Stored.UnionWith(Achieved);
            return true;
        }

        public static uint GetNumAchievements() => (uint)Achievements.Count;

        /// <summary>Empty for an index past the list, as in the library.</summary>
        public static string GetAchievementName(uint iAchievement) =>
            iAchievement < Achievements.Count ? Achievements[(int)iAchievement] : "";
    }
}
