using Steamworks;
using UnityEngine;
using UnityEngine.UI;

public class SteamHandler : MonoBehaviour
{
    public bool bTest, bClear;
    private int count;

    void OnEnable()
    {
        if (SteamManager.Initialized)
        {
            Debug.Log(SteamFriends.GetPersonaName());
            Debug.Log(SteamUtils.GetAppID());
        }

    }

    void Update()
    {
        // One-shot inspector toggle: reads Count, adds one and stores it.
        if (bTest)
        {
            SteamUserStats.GetStat("Count", out count);     //give it a different name if you aren't just testing it
            print(count);
            bTest = false;
            SteamUserStats.SetStat("Count", count + 1);
            SteamUserStats.StoreStats();
        }

        if(bClear)
        {
            bClear = false;
            SteamUserStats.ClearAchievement("Test");
            // Passing true resets achievements as well as stats.
            SteamUserStats.ResetAllStats(true);
            SteamUserStats.StoreStats();
            SteamUserStats.GetStat("Count", out count);     //give it a different name if you aren't just testing it
            print(count);
        }
    }
}
