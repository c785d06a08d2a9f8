/*
 * Level-exit trigger that records a level's results and hands off to the results screen. When the
 * player enters, OnTriggerEnter takes one of two paths. The end-game path saves a zeroed result
 * and starts the crystal transformation. The normal path works out the completion, collectible,
 * gold-time and token badges, saves them through UpdateLevel, mirrors them into GameMaster's level
 * fields and fires SteamEvent achievements. It then runs the crystal effects and starts either
 * DelayScoreCard, which spawns a ScoreCard and waits for bScoreCardComplete, or DelayExit, which
 * just waits; both end by enabling the loading screen.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
public class ScoreCounter : MonoBehaviour {

    public bool bBossLevel;
    public int bossIndex;

    public bool bAlternateExit;
    public string exitName;
    public bool bCrystalRun;

    public bool bBonus;

    public bool bEndGame;

    public AudioClip[] endJingle;
    public CrystalTransformation cTransform;

    public GameObject scoreCard;

    public Material deadCrystal;
    public Material aliveCrystal;

    public GameObject backCrystals;
    public Transform tCrystal;
    public Animator crystal;
    public ParticleSystem pulse;
    public ParticleSystem aura;

    public MeshRenderer crystalMesh;

    public int secretIndex; // for finding all bonus levels

    /// <summary>
    /// Reset in Awake and set by the ScoreCard that DelayScoreCard spawns; that coroutine waits on
    /// it.
    /// </summary>
    public bool bScoreCardComplete;

    /// <summary>
    /// Badge results for the current run, filled in by OnTriggerEnter and passed to UpdateLevel.
    /// </summary>
    bool bToken;
    bool bTime;
    bool bComplete;
    bool bCollect;

    int collectibleCount;
    int completionTime;

    AudioSource aSource;
    float baseVolume;

    private void Awake()
    {
        aSource = GetComponent<AudioSource>();
        bScoreCardComplete = false;

        // Volume is taken once from the inspector, so each jingle scales from it by sfxVol or
        // musicVol without compounding.
        baseVolume = aSource.volume;
    }

    private void OnTriggerEnter(Collider collider)
    {
        // Player health is checked too; with bEndGame set, a player entering at zero health
        // matches neither branch, so nothing happens.
        if (bEndGame && collider.CompareTag("Player") && CharAttrib.cAttrib.GetHealth() > 0) // end game hack
        {
            GameMaster.gMaster.DisableGameInput();

            bComplete = true;

            // The end-game path records no token or collectible badge, and bTime and
            // completionTime are passed with whatever values the fields already hold.
            bToken = false;
            bCollect = false;

            collectibleCount = CharAttrib.cAttrib.GetCollectibeCount();

            GameMaster.gMaster.StopHUDUpdate();
            GameMaster.gMaster.DisableHUD();

            // The count read above is replaced with 0 before saving, so UpdateLevel records zero
            // collectibles for this level.
            collectibleCount = 0;

            GameMaster.gMaster.gameSave.UpdateLevel(SceneManager.GetActiveScene().buildIndex, collectibleCount, completionTime, bComplete, bToken, bTime, bCollect);

            // Crystal targeting is switched off here, whereas the normal path switches it on.
            GameMaster.gMaster.SetCrystalTarg(false);
            GameMaster.gMaster.SetCrystalTarget(tCrystal);

            GameMaster.gMaster.SetEndGame(true); // your in the end game bat pad now

            GameMaster.gMaster.PauseSound();

            pulse.Play();
            transform.GetComponent<AudioSource>().Play();
            crystalMesh.enabled = false;

            cTransform.Transformation();

            GameMaster.gMaster.Save();
        }
        else if (!bEndGame && collider.CompareTag("Player")) // normal
        {
            GameMaster.gMaster.ResetCheckpointCount();
            GameMaster.gMaster.LevelEndTriggered();

            GameMaster.gMaster.DelayLoadingScreen();

            // didnt want a steam event here (the gMaster does need to call it at least once before) and since
            // this is called once to go to the world map, it should be fine here in this spot

            GameMaster.gMaster.WorldMap();

            if (bAlternateExit)
            {
                GameMaster.gMaster.SteamEvent(exitName);
            }

            // make invincible

            GameMaster.gMaster.bInvincible = true;

            GameMaster.gMaster.DisableGameInput();

            bComplete = true;

            // A collectible badge already saved is kept; otherwise this run earns it only when the
            // count equals the cap exactly.
            if (GameMaster.gMaster.gameSave.gameInfo[SceneManager.GetActiveScene().buildIndex].bCollectible)
            {
                bCollect = true;
            }
            else if (CharAttrib.cAttrib.GetCollectibleCap() == CharAttrib.cAttrib.GetCollectibeCount())
            {
                bCollect = true;
            }
            else
            {
                bCollect = false;
            }


            collectibleCount = CharAttrib.cAttrib.GetCollectibeCount();

            GameMaster.gMaster.StopHUDUpdate();

            // The level time as an int, the same value ScoreCard later counts up to.
            completionTime = GameMaster.gMaster.GetLevelTime();

            // A gold badge already saved is kept; otherwise this run must be at or under gold
            // time, as ScoreCard uses.
            if (GameMaster.gMaster.gameSave.gameInfo[SceneManager.GetActiveScene().buildIndex].bTime)
            {
                bTime = true;
            }
            else if (completionTime <= GameMaster.gMaster.levInfo.goldTime)
            {
                bTime = true;
            }
            else
            {
                bTime = false;
            }


            // The token badge either carries over from the save or comes from bTokens, this run's
            // pickup flag, which is cleared further down.
            if (GameMaster.gMaster.gameSave.gameInfo[SceneManager.GetActiveScene().buildIndex].bToken)
            {
                bToken = true;
            }
            else if (GameMaster.gMaster.bTokens)
            {
                bToken = true;
            }
            else
            {
                bToken = false;
            }


            // Saving before the achievement checks lets NumberOfTokens and PercentComplete include
            // this run's results.
            GameMaster.gMaster.gameSave.UpdateLevel(SceneManager.GetActiveScene().buildIndex, collectibleCount, completionTime, bComplete, bToken, bTime, bCollect);

            // These events fire on every completion that meets the condition, not only on the
            // first one.
            if (SceneManager.GetActiveScene().buildIndex == 5)
            {
                GameMaster.gMaster.SteamEvent("CompletedFirstLevel");
            }

            if (GameMaster.gMaster.gameSave.NumberOfTokens() > 0)
            {
                GameMaster.gMaster.SteamEvent("TokenFirst");
            }

            // Uses this run's raw count, so a run with fewer than 50 does not fire it even if an
            // earlier run reached 50.
            if (collectibleCount == 50)
            {
                GameMaster.gMaster.SteamEvent("Collector");
            }


            // Results are mirrored into GameMaster as 0 or 1 ints, plus the completion time.
            if (bCollect)
            {
                GameMaster.gMaster.levelCrystal = 1;
            }
            else
            {
                GameMaster.gMaster.levelCrystal = 0;
            }

            if (bTime)
            {
                GameMaster.gMaster.levelGold = 1;
            }
            else
            {
                GameMaster.gMaster.levelGold = 0;
            }

            GameMaster.gMaster.levelTime = completionTime;

            if (bToken)
            {
                GameMaster.gMaster.levelToken = 1;
            }
            else
            {
                GameMaster.gMaster.levelToken = 0;
            }

            // bossIndex 1 to 4 selects the event; any other value fires none.
            if (bBossLevel)
            {
                if (bossIndex == 1)
                {
                    GameMaster.gMaster.SteamEvent("MajiRule");
                }
                else if (bossIndex == 2)
                {
                    GameMaster.gMaster.SteamEvent("MwibaRule");
                }
                else if (bossIndex == 3)
                {
                    GameMaster.gMaster.SteamEvent("UpepoRule");
                }
                else if (bossIndex == 4)
                {
                    GameMaster.gMaster.SteamEvent("UliziniRule");
                }
            }

            // Fires for a completion time of 12 or less.
            if (completionTime <= 12)
            {
                GameMaster.gMaster.SteamEvent("TimeStopper");
            }

            if (GameMaster.gMaster.gameSave.PercentComplete() == 100)
            {
                GameMaster.gMaster.SteamEvent("Completionist");
            }


            // A bonus level marks only its own secret slot; a normal level with a nonzero
            // secretIndex marks that slot and then checks whether all nine listed slots are set.
            if (bBonus)
            {
                GameMaster.gMaster.gameSave.gameInfo[secretIndex].bSecret = true;
            }
            else if (secretIndex != 0)
            {
                GameMaster.gMaster.gameSave.gameInfo[secretIndex].bSecret = true;

                if (GameMaster.gMaster.gameSave.gameInfo[9].bSecret &&
                GameMaster.gMaster.gameSave.gameInfo[15].bSecret &&
                GameMaster.gMaster.gameSave.gameInfo[24].bSecret &&
                GameMaster.gMaster.gameSave.gameInfo[25].bSecret &&
                GameMaster.gMaster.gameSave.gameInfo[23].bSecret &&
                GameMaster.gMaster.gameSave.gameInfo[43].bSecret &&
                GameMaster.gMaster.gameSave.gameInfo[44].bSecret &&
                GameMaster.gMaster.gameSave.gameInfo[54].bSecret &&
                GameMaster.gMaster.gameSave.gameInfo[34].bSecret)
                {
                    GameMaster.gMaster.SteamEvent("FoundThemAll");
                }

            }

            // Cleared after use, so the next level starts without a picked-up token.
            GameMaster.gMaster.bTokens = false;

            // the crystal turns on and starts a yellow aura and leaves trail to player

            GameMaster.gMaster.SetCrystalTarg(true);  //crystal run
            GameMaster.gMaster.SetCrystalTarget(tCrystal);

            GameMaster.gMaster.SetEndGame(true);
            GameMaster.gMaster.PauseSound();

            crystal.enabled = true;
            aura.Play();
            pulse.Play();
            backCrystals.SetActive(true);

            // jingle the levels jingle

            aSource.PlayOneShot(endJingle[0], baseVolume * GameMaster.gMaster.sfxVol);

            // adjust camera if end camera is further left than player

            if (GameMaster.gMaster.levInfo.iCameraEndMax > transform.position.x)
            {
                // this script follows the players x axis to the cap

                GameMaster.gMaster.EndGameCameraCap(transform.position.x + 1f);
            }

            // force mega mode

            CharAttrib.cAttrib.ForceMegaMode(3f, false);

            // crystal is full color

            crystalMesh.material = aliveCrystal;

            // BOtherLevelStat chooses the exit: false shows the score card, while true skips it
            // and leaves after two seconds.
            if (!GameMaster.gMaster.BOtherLevelStat())
            {
                StartCoroutine("DelayScoreCard");
            }
            else
            {
                StartCoroutine("DelayExit");
            }
        }
    }

    IEnumerator DelayScoreCard()
    {
        // Saving first means the save already holds this run's results when the card reads them.
        GameMaster.gMaster.Save();

        // Jingle 1 is scaled by musicVol, whereas jingle 0 in OnTriggerEnter uses sfxVol.
        aSource.PlayOneShot(endJingle[1], baseVolume * GameMaster.gMaster.musicVol);

        yield return new WaitForSeconds(1f);

        // The card spawns at the camera position, but ScoreCard.Start moves it to its own offset;
        // SetScoreCounter gives the card the reference it needs to signal back.
        Instantiate(scoreCard, Camera.main.transform.position, Quaternion.identity).GetComponent<ScoreCard>().SetScoreCounter(this);

        // Polled once per frame until the card reaches the end of its animation.
        while (!bScoreCardComplete)
        {
            yield return new WaitForEndOfFrame();
        }

        yield return new WaitForSeconds(0.25f);

        GameMaster.gMaster.EnableLoadingScreen();
    }

    IEnumerator DelayExit()
    {
        // A fixed two-second pause replaces the score card on this path.
        yield return new WaitForSeconds(2f);

        GameMaster.gMaster.EnableLoadingScreen();
    }
}
