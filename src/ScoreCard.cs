/*
 * Animated end-of-level results card. Awake picks the token mesh from the scene's build index, and
 * Start places the card in front of the main camera at zero scale, fills in the medal target times
 * and starts StartAnimation. That coroutine grows the card and counts the displayed time up. It
 * then awards the time medal, followed by the token and collectible medals at one-second steps,
 * writing the earned flags into the save data. At the end it sets bScoreCardComplete on the
 * ScoreCounter passed in through SetScoreCounter, which that counter waits on; once the final time
 * is on screen, Update lets any key set bSkipCounter early.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ScoreCard : MonoBehaviour
{
    public MeshFilter tokenMesh;
    public Mesh[] tokens;

    public AudioSource ticker;
    public AudioClip[] sfx;

    public Transform backDrop;
    public Transform mainClock;

    public GameObject[] confetti;
    public Material[] clockMat;

    public Transform goldMedal, silverMedal, bronzeMedal;

    public TextMesh goldText, silverText, bronzeText;
    public TextMesh yTimeText;

    public TextMesh scoreText, scoreShadowText;

    Transform localTrans;

    public GameObject[] auras;
    public MeshRenderer[] medals;
    public Material[] medalMats;

    LevelInfo linfo;

    bool bTriggerOnce;

    bool bInput;
    AudioSource aSource;

    ScoreCounter scoreC;

    int levelIndex;

    private void Awake()
    {
        // The build index also serves as the index into gameSave.gameInfo for this level's save
        // entry; outside 5 to 55, tokenMesh keeps the mesh the prefab gave it.
        levelIndex = SceneManager.GetActiveScene().buildIndex;

        if (levelIndex >= 5 && levelIndex <= 26)
        {
            tokenMesh.mesh = tokens[0];
        }
        else if (levelIndex >= 27 && levelIndex <= 35)
        {
            tokenMesh.mesh = tokens[1];
        }
        else if (levelIndex >= 36 && levelIndex <= 45)
        {
            tokenMesh.mesh = tokens[2];
        }
        else if (levelIndex >= 46 && levelIndex <= 55)
        {
            tokenMesh.mesh = tokens[3];
        }
    }

    // Use this for initialization
    void Start()
    {
        scoreText.text = "0";
        scoreShadowText.text = "0";

        aSource = GetComponent<AudioSource>();

        localTrans = transform;

        // This is a world-space offset, not a camera-relative one: 2 units below the camera and 10
        // along world z, whichever way the camera faces.
        localTrans.position = Camera.main.transform.position + new Vector3(0, -2, 10);
        // The card starts invisible, and StartAnimation grows it to full size.
        localTrans.localScale = Vector3.zero;

        // Needs an object tagged LevelInfo that has a LevelInfo component; its medal times drive
        // both the labels and the medal checks in StartAnimation.
        linfo = GameObject.FindGameObjectWithTag("LevelInfo").GetComponent<LevelInfo>();

        ShowMedalTimes(linfo);

        StartCoroutine("StartAnimation");
    }

    void ShowMedalTimes(LevelInfo info)
    {
        goldText.text = info.goldTime.ToString();
        silverText.text = info.silverTime.ToString();
        bronzeText.text = info.bronzeTime.ToString();
    }

    IEnumerator StartAnimation()
    {
        Vector3 increment = new Vector3(1, 1, 1);

        GameMaster.gMaster.ScoreCardHUDDisable();

        // bSkipCounter stays false while the card plays, and becomes true at the end or on the
        // first key press after the final time shows.
        GameMaster.gMaster.bSkipCounter = false;

        // The card sits on layer 13 while animating and goes back to layer 0 when done or skipped.
        localTrans.gameObject.layer = 13;

        while (localTrans.localScale.x < 1)
        {
            // Scale grows by 4 per second, so reaching 1 takes about a quarter second; the last
            // step can leave x slightly above 1.
            localTrans.localScale += increment * Time.deltaTime * 4;

            yield return new WaitForEndOfFrame();
        }

        int counter = 1;

        ticker.Play();

        while (counter < GameMaster.gMaster.GetLevelTime())
        {
            scoreText.text = counter.ToString();
            scoreShadowText.text = scoreText.text;

            // The counter doubles each tick instead of counting by one: for a level time of 20 it
            // shows 1, 2, 4, 8, 16 and then the exact 20 below, with one step every 0.025 seconds.
            counter += counter;

            yield return new WaitForSeconds(0.025f);
        }

        // Snaps to the exact time, since the doubled values jump past it.
        counter = GameMaster.gMaster.GetLevelTime();

        

        ticker.Stop();

        scoreText.text = counter.ToString();
        scoreShadowText.text = scoreText.text;

        //  Clock time checker

        if (counter <= linfo.goldTime)
        {
            // Tiers are tested best first, so a time gets the tightest limit it meets: with gold
            // 30, silver 45 and bronze 60, a time of 50 fails gold and silver and earns bronze;
            // above 60 there is no medal, confetti or clock change.
            aSource.PlayOneShot(sfx[0], aSource.volume * GameMaster.gMaster.sfxVol);
            // Confetti and clockMat share indices: 2 gold, 1 silver, 0 bronze; confetti 4 is the
            // token and 3 the collectible.
            confetti[2].SetActive(true);
            mainClock.GetComponent<Renderer>().material = clockMat[2];

            // These save flags are only set here, never cleared, so a worse later run keeps an
            // earlier medal.
            GameMaster.gMaster.gameSave.gameInfo[levelIndex].bGold = true;

        }
        else if (counter <= linfo.silverTime)
        {
            aSource.PlayOneShot(sfx[0], aSource.volume * GameMaster.gMaster.sfxVol);
            confetti[1].SetActive(true);
            mainClock.GetComponent<Renderer>().material = clockMat[1];

            GameMaster.gMaster.gameSave.gameInfo[levelIndex].bSilver = true;

        }
        else if (counter <= linfo.bronzeTime)
        {
            aSource.PlayOneShot(sfx[0], aSource.volume * GameMaster.gMaster.sfxVol);
            confetti[0].SetActive(true);
            mainClock.GetComponent<Renderer>().material = clockMat[0];

            GameMaster.gMaster.gameSave.gameInfo[levelIndex].bBronze = true;

        }

        // From here on Update accepts a key press to skip, and the medal reveals below keep
        // running either way.
        bInput = true;

        yield return new WaitForSeconds(1f);

        // The token medal shows if a token was picked up this run or one is already saved for this
        // level.
        if (GameMaster.gMaster.bTokens || GameMaster.gMaster.gameSave.gameInfo[levelIndex].bToken)
        {
            aSource.PlayOneShot(sfx[0], aSource.volume * GameMaster.gMaster.sfxVol);
            confetti[4].SetActive(true);

            medals[0].material = medalMats[0];
            auras[0].SetActive(true);
        }

        yield return new WaitForSeconds(1f);

        // Reads the collectible count held in this level's save entry; a value of exactly 50 marks
        // the collectible badge and shows its medal.
        if (GameMaster.gMaster.gameSave.gameInfo[SceneManager.GetActiveScene().buildIndex].collectibleCount == 50)
        {
            if (!GameMaster.gMaster.gameSave.gameInfo[levelIndex].bCollectible)
            {
                GameMaster.gMaster.gameSave.gameInfo[levelIndex].bCollectible = true;
            }

            aSource.PlayOneShot(sfx[0], aSource.volume * GameMaster.gMaster.sfxVol);
            confetti[3].SetActive(true); 

            medals[1].material = medalMats[1];
            auras[1].SetActive(true);
        }

        yield return new WaitForSeconds(1f);

        // Releases ScoreCounter.DelayScoreCard, which polls this flag every frame before it
        // enables the loading screen.
        scoreC.bScoreCardComplete = true;


        GameMaster.gMaster.bSkipCounter = true;

        localTrans.gameObject.layer = 0;
    }

    // Update is called once per frame
    void Update()
    {
        // input triggered by player
        if (Input.anyKey && bInput && !bTriggerOnce)
        {
            // bTriggerOnce limits the skip to one press.
            bTriggerOnce = true;

            GameMaster.gMaster.bSkipCounter = true;

            localTrans.gameObject.layer = 0;
        }
    }

    /// <summary>
    /// ScoreCounter calls this straight after Instantiate, when Awake has run but Start has not, so
    /// the reference is in place before StartAnimation can reach its end.
    /// </summary>
    public void SetScoreCounter(ScoreCounter sCounter)
    {
        scoreC = sCounter;
    }
}
