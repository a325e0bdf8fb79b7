// Stand-in for Steamworks (Steamworks.NET) and its sample's SteamManager: plain replacement so the
// game's scripts run without the Steam client. Achievements are kept in memory for the session.
using System.Collections.Generic;
using UnityEngine;

namespace Steamworks
{
    public static class SteamUserStats
    {
        private static readonly List<string> achieved = new List<string>();

        public static bool GetAchievement(string pchName, out bool pbAchieved)
        {
            pbAchieved = achieved.Contains(pchName);
            return true;
        }

        /// <summary>Records the achievement and logs "achievement: NAME".</summary>
        public static bool SetAchievement(string pchName)
        {
            if (!achieved.Contains(pchName))
            {
                achieved.Add(pchName);
            }
            Debug.Log("achievement: " + pchName);
            return true;
        }
    }

    public static class SteamUtils
    {
        /// <summary>The host's Steam language (SteamManager.HostLanguage).</summary>
        public static string GetSteamUILanguage()
        {
            return SteamManager.HostLanguage;
        }
    }
}

public class SteamManager : MonoBehaviour
{
    /// <summary>Stand-in only: the Steam client's language the host runs with (--steam); null: no Steam.</summary>
    public static string HostLanguage;

    public static bool Initialized
    {
        get { return HostLanguage != null; }
    }
}
