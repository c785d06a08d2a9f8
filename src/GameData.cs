using UnityEngine;                      //needed for vector3, unity,  etc
using System;                           //needed for serialization

[Serializable]
public class GameData
{
    public string name;                                                 //who this data belongs to
    /// <summary>
    /// Fixed 60 slots, one per level index; the totals below skip indices 0 to 4.
    /// </summary>
    public LevelData[] gameInfo = new LevelData[60];                    //holds all level data
    public int collectTotal;                                            //counts all collectibles in the game
    public int gameCompletion;                                          //score -- percent complete in the game (see 586)

    //Player States in progress
    public bool bWater;                                                 //whether water form is unlocked       -- track current level and user state for all to track progress
    public bool bBalloon;                                               //whether balloon form is unlocked
    public bool bSpike;                                                 //whether spike form is unlocked
    public bool bMagnet;                                                //whether magnet form is unlocked
    public bool bIntro;                                                 //whether you've played through the introduction or not

    public float[] worldPos;                                            //most recent position of the player


    /// <summary>
    /// Every slot gets a LevelData, so a new GameData holds no null levels.
    /// </summary>
    public GameData()                              //inititalize all values
    {
        name = string.Empty;
        for (int stage = 0; stage < gameInfo.Length; stage++)                //for each level
        {
            gameInfo[stage] = new LevelData();
        }
        collectTotal = 0;                                                   //all the player's collected crystals
        gameCompletion = 0;                                                 //an arbitrary completion percent

        //player states
        bWater = false;
        bBalloon = false;
        bSpike = false;
        bMagnet = false;
        bIntro = false;

        worldPos = new float[3];                                            //for the most recent position within the game
    }


    /// <summary>
    /// Rebuilds the level score from its flags, so calling it twice gives the same result. A level
    /// earns at most 12: 9 for completion and 1 each for collectibles, gold and token.
    /// </summary>
    public void SumLevel(int index)                                         //score system
    {
        gameInfo[index].score = 0;                                          //reinitialize
        if (gameInfo[index].bComplete)                                      //if you complete the level
        {
            gameInfo[index].score += 9;                                     //give 9 points
        }

        //dont count anything for these levels
        if (index != 15 && index != 16 && index != 25 && index != 26 && index != 34 && index != 35 && index != 44 && index != 45 && index != 54 && index != 55)
        {
            if (gameInfo[index].bCollectible)                               //if you collect all of the collectibles
            {
                gameInfo[index].score += 1;                                 //1 point
            }
            if (gameInfo[index].bGold)                                      //if you achieve the gold time
            {
                gameInfo[index].score += 1;                                 //1 point
            }
        }

        //dont give points for tokens if they dodged it
        if (index != 16 && index != 26 && index != 35 && index != 45 && index != 55)
        {
            if (gameInfo[index].bToken)                                     //if you collect a token
            {
                gameInfo[index].score += 1;                                 //1 point as well
            }
        }
    }


    /// <summary>
    /// Keeps the best count of any run: stored 30 and a new 20 stays 30, a new 40 becomes 40.
    /// </summary>
    public void UpdateCollectibles(int index, int count)                    //determine how many collectibles you got
    {
        if (gameInfo[index].collectibleCount < count)                       //if you got it this run but not previously
        {
            gameInfo[index].collectibleCount = count;                       //add it
        }
        // The total is rebuilt on every call, even when the count did not change.
        UpdateCollectibleTotal();
    }


    /// <summary>
    /// The flag only goes from false to true; passing false never clears an earlier win.
    /// </summary>
    public void LevelComplete(int index, bool stat)                         //determine if you won the level
    {
        if (stat)                                                           //if you got a new win
        {
            gameInfo[index].bComplete = stat;                               //set 
        }
    }


    /// <summary>
    /// Same one-way rule: a false bTC leaves an earlier speed run set.
    /// </summary>
    public void TimeComplete(int index, bool bTC)                           //time trial complete for the level
    {
        if (bTC)                     //if you got a new speed run
        {
            gameInfo[index].bTime = bTC;                                    //set it
        }
    }


    public void UpdateTime(int index, int levelTime)                        //determine if you beat fastest time on this level
    {
        // A stored 0 means no time yet, so the first time is always taken; after that only a lower
        // one replaces it, e.g. 95 then 90 keeps 90.
        if (levelTime < gameInfo[index].time || gameInfo[index].time == 0)  //if the level time is better or there isn't any speed yet;
        {
            gameInfo[index].time = levelTime;                               //set it
        }
    }


    public void TokenCollect(int index, bool bTC)
    {
        if (bTC)                     //if the person got the token
        {
            gameInfo[index].bToken = bTC;                                    //set it
        }
    }


    /// <summary>
    /// Sums collectibleCount over levels 5 to 59 and marks a level fully collected only when it
    /// holds exactly 50.
    /// </summary>
    public void UpdateCollectibleTotal()                    //each level can store 50, helps with percentages and unlocks
    {
        int numCollect = 0;                                 //temporary counter
        for (int stage = 5; stage < gameInfo.Length; stage++)       //dont counter the intro room
        {
            numCollect += gameInfo[stage].collectibleCount;         //accumulate all the collectibles
            
            if(gameInfo[stage].collectibleCount == 50)            //if you unlock the bonus level for that area
            {
                gameInfo[stage].bCollectible = true;              //unlock it
            }
        }
        collectTotal = numCollect;                              //set to overall to all the collectibles i the game
        // 2050 equals 41 levels of 50; the event fires only on an exact match, and again on every
        // later call while the total stays there.
        if (collectTotal == 2050)
        {
            GameMaster.gMaster.SteamEvent("CrystalMagic");
        }
    }


    public void UpdateCollectAll(int index, bool stat)                         //determine if you got all the collectibles on this level
    {
        if (stat)                         //if you completed all the collectibles
        {
            gameInfo[index].bCollectible = stat;                            //set it
        }
    }


    /// <summary>
    /// Recomputes every level score from 5 to 59 before summing, so stale score fields are
    /// overwritten.
    /// </summary>
    public void GameTotal()                                                 //all the levels
    {
        int gameScore = 0;                                                  //for all level scores
        for (int i = 5; i < gameInfo.Length; i++)                   //dont count the intro level
        {
            SumLevel(i);                                                    //check if all have been achieved
            gameScore += gameInfo[i].score;                                 //collect the scores
        }
        gameCompletion = gameScore;                                         //overal game completion percent (586 acheivable) out of 587
    }

    //accumulate all data to be used for the game's completion later
    public void UpdateLevel(int index, int collectibles, int newtime, bool bCompletion, bool bTokenCollect, bool bSpeedRun, bool bFullCollect)
    {
        UpdateCollectibles(index, collectibles);                //for each level
        UpdateTime(index, newtime);                             //keep track of fastest time
        UpdateCollectAll(index, bFullCollect);                  //determine if you got all the collectibles
        LevelComplete(index, bCompletion);                      //determine if you won
        TimeComplete(index, bSpeedRun);                         //track speedrun to save a trophy
        TokenCollect(index, bTokenCollect);                     //track the tokens
        SumLevel(index);                                        //score was handled by boolean logic
        AreaCompletionTrigger();                                //easter eggs
        TokenTotal();
        TimeMaster();
    }


    /// <summary>
    /// Counts tokens on all 60 levels, including 0 to 4 and the five excluded from scoring; the
    /// event needs exactly 46.
    /// </summary>
    void TokenTotal()
    {
        int tokens = 0;
        for(int i = 0; i < gameInfo.Length; i++)
        {
            if (gameInfo[i].bToken)
            {
                tokens += 1;
            }
        }
        if(tokens == 46)
            GameMaster.gMaster.SteamEvent("TokenHorder");
    }

    /// <summary>
    /// Counts gold flags on all 60 levels; the event needs exactly 41.
    /// </summary>
    void TimeMaster()
    {
        int golds = 0;
        for (int i = 0; i < gameInfo.Length; i++)
        {
            if (gameInfo[i].bGold)
            {
                golds += 1;
            }
        }
        if (golds == 41)
            GameMaster.gMaster.SteamEvent("Goldman");
    }

    /// <summary>
    /// Example: a gameCompletion of 293 gives 293 / 587 * 100, about 49.9.
    /// </summary>
    public float PercentComplete()              //get the percent complete
    {
        GameTotal();                            //determine how complete you are
        // A float avoids integer division, which would give 0 for any score below 587.
        float completion = gameCompletion;
        return (completion / 587) * 100;   //convert the decimal
    }


    /// <summary>
    /// Skips 16, 26, 35, 45 and 55 like SumLevel but unlike TokenTotal, so the two counts can
    /// differ.
    /// </summary>
    public int NumberOfTokens()                 //get number of tokens collected
    {
        int tokens = 0;
        for (int i = 0; i < gameInfo.Length; i++)
        {
            if (i != 16 && i != 26 && i != 35 && i != 45 && i != 55 && gameInfo[i].bToken)
            {
                tokens += 1;
            }
        }
        return tokens;
    }


    /// <summary>
    /// Counts every index, including 0 to 4.
    /// </summary>
    public int NumberLevelsUnlocked()           //get how many levels are unlocked
    {
        int unlocks = 0;
        for (int i = 0; i < gameInfo.Length; i++)
        {
            if (gameInfo[i].bLevelUnlocked)
            {
                unlocks++;
            }
        }
        return unlocks;
    }

    /// <summary>
    /// Each area counts levels with token, all collectibles and gold set together, plus one for the
    /// second-to-last level's token and one for the last level's completion. Each event needs that
    /// exact count and fires again on every call while it matches.
    /// </summary>
    void AreaCompletionTrigger()                          //really this is for an achievement, but applies to game data nevertheless
    {
        int areaProgress = 0;
        // Grasslands 5 to 16: ten levels plus 15's token plus 16's completion make 12.
        for (int i = 5; i < 17; i++)                                       //grasslands from the very beginning
        {
            if (gameInfo[i].bToken && gameInfo[i].bCollectible && gameInfo[i].bGold)
            {
                areaProgress += 1;
            }
            if (i == 15 && gameInfo[i].bToken)
            {
                areaProgress += 1;
            }
            if (i == 16 && gameInfo[i].bComplete)
            {
                areaProgress += 1;
            }
        }
        if (areaProgress == 12)
            GameMaster.gMaster.SteamEvent("GrasslandsConquered");
        areaProgress = 0;
        // Woodlands 17 to 26: eight levels plus 25 and 26 make 10.
        for (int i = 17; i < 27; i++)                                       //Woodlands from the very beginning
        {
            if (gameInfo[i].bToken && gameInfo[i].bCollectible && gameInfo[i].bGold)
            {
                areaProgress += 1;
            }
            if (i == 25 && gameInfo[i].bToken)
            {
                areaProgress += 1;
            }
            if (i == 26 && gameInfo[i].bComplete)
            {
                areaProgress += 1;
            }
        }
        if (areaProgress == 10)
            GameMaster.gMaster.SteamEvent("WoodlandsCompleted");
        areaProgress = 0;
        // Canyon 27 to 35: seven levels plus 34 and 35 make 9.
        for (int i = 27; i < 36; i++)                                       //Canyon from the very beginning
        {
            if (gameInfo[i].bToken && gameInfo[i].bCollectible && gameInfo[i].bGold)
            {
                areaProgress += 1;
            }
            if (i == 34 && gameInfo[i].bToken)
            {
                areaProgress += 1;
            }
            if (i == 35 && gameInfo[i].bComplete)
            {
                areaProgress += 1;
            }
        }
        if (areaProgress == 9)
            GameMaster.gMaster.SteamEvent("CanyonCompleted");
        areaProgress = 0;
        // Cloud sea 36 to 45: eight levels plus 44 and 45 make 10.
        for (int i = 36; i < 46; i++)                                       //cloudsea from the very beginning
        {
            if (gameInfo[i].bToken && gameInfo[i].bCollectible && gameInfo[i].bGold)
            {
                areaProgress += 1;
            }
            if (i == 44 && gameInfo[i].bToken)
            {
                areaProgress += 1;
            }
            if (i == 45 && gameInfo[i].bComplete)
            {
                areaProgress += 1;
            }
        }
        if (areaProgress == 10)
            GameMaster.gMaster.SteamEvent("CloudSeaCompleted");
        areaProgress = 0;
        // Crystal core 46 to 55: eight levels plus 54 and 55 make 10.
        for (int i = 46; i < 56; i++)                                       //Crystal Core from the very beginning
        {
            if (gameInfo[i].bToken && gameInfo[i].bCollectible && gameInfo[i].bGold)
            {
                areaProgress += 1;
            }
            if (i == 54 && gameInfo[i].bToken)
            {
                areaProgress += 1;
            }
            if (i == 55 && gameInfo[i].bComplete)
            {
                areaProgress += 1;
            }
        }
        if (areaProgress == 10)
            GameMaster.gMaster.SteamEvent("CrystalCoreCompleted");
    }
}
