// Stand-in for Steamworks.NET (SteamUserStats): stats and achievements are kept in memory. Every
// stat name is accepted; one never set reads 0.
using System.Collections.Generic;

namespace Steamworks
{
	public static class SteamUserStats
	{
		static readonly Dictionary<string, int> s_Stats = new Dictionary<string, int>();
		static readonly HashSet<string> s_Achievements = new HashSet<string>();

		public static bool RequestCurrentStats()
		{
			return true;
		}

		public static bool StoreStats()
		{
			return true;
		}

		public static bool GetStat(string pchName, out int pData)
		{
			s_Stats.TryGetValue(pchName, out pData);
			return true;
		}

		public static bool SetStat(string pchName, int nData)
		{
			s_Stats[pchName] = nData;
			return true;
		}

		public static bool SetAchievement(string pchName)
		{
			s_Achievements.Add(pchName);
			return true;
		}

		// Not called by the scripts: lets a test or the host read an achievement back.
		public static bool GetAchievement(string pchName, out bool pbAchieved)
		{
			pbAchieved = s_Achievements.Contains(pchName);
			return true;
		}

		public static bool ClearAchievement(string pchName)
		{
			s_Achievements.Remove(pchName);
			return true;
		}

		public static bool ResetAllStats(bool bAchievementsToo)
		{
			s_Stats.Clear();
			if (bAchievementsToo)
				s_Achievements.Clear();
			return true;
		}

		internal static void Reset()
		{
			ResetAllStats(true);
		}
	}
}
