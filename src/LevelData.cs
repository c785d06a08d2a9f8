using UnityEngine;                  //not needed
using System;                       //needed for serialization

[Serializable]
public class LevelData
{
    public bool bSecret;                //for secret levels -- no effect on game
    public string levelName;            //for saving purposes to identify betterif
    public bool bComplete;              //if the game has been completed eh?
    public bool bTime;                  //track the speedrun achievement
    public bool bToken;                 //used to track all tokens
    public bool bCollectible;           //used to track if all collectibles were gathered
    /// <summary>
    /// GameData marks bCollectible once this reaches exactly 50.
    /// </summary>
    public int collectibleCount;        //to track individual collectibles
    /// <summary>
    /// Rebuilt from the flags by GameData.SumLevel, so a stored value is overwritten on the next
    /// scoring pass.
    /// </summary>
    public int score;                   //a bit redundent, but who cares a point here, a point there adds up in the long run, think progressive jackpot slot machines
    /// <summary>
    /// Best time; 0 means none recorded yet, as GameData.UpdateTime treats it.
    /// </summary>
    public int time;                    //I may ned this bad boy yet, and the advantage no real need to convert from smallest float within level load
    public bool bLevelUnlocked;         //if the level is available
    public bool bGold;                  //if the level time is gold
    public bool bSilver;                //if the level time is silver
    public bool bBronze;                //if the level time is bronze
    public bool bShown;                 //if the greyed out level is seen

    /// <summary>
    /// All flags start false and counts at 0, so a new level is locked, with no progress.
    /// </summary>
    public LevelData()                  //initialize the variables
    {
        bSecret = false;
        levelName = string.Empty;
        bComplete = false;
        bTime = false;
        bToken = false;
        bCollectible = false;
        collectibleCount = 0;
        score = 0;
        time = 0;
        bLevelUnlocked = false;
        bGold = false;
        bSilver = false;
        bBronze = false;
        bShown = false;        
    }
}
