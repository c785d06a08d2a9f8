using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using Steamworks;

/// <summary>
/// Scene-spanning manager reached through gMaster. It drives scene loading, death and restart
/// respawns, screen fades, HUD and clock, settings and save files.
/// </summary>
public class GameMaster : MonoBehaviour
{
    // Used for built in unity editor player controls
    // Has to be at global scope so it can be accessed
    public static GameMaster gMaster;
    public GameObject refHUD;

    public bool bLevelTesting, bDebugMode, bInvincible;
    public Timer hTimer;
    public LevelInfo levInfo;

    private CharMotion cMotion;
    public MultiCamController playerCam;

    private bool bLevelLoaded, bDelayLoadWorldMap;

    // This is used to show the name of the level when they get
    // into an area
    public Text levelNameFront, levelNameShadow;
    private bool bLevelName;
    private bool bPlayerInPortTrigger;


    public float respawnDelay = 0.25f;
    public bool bLoading;
    private bool bRespawn;
    private Enemy enemyList;
    private bool bRespawnSkip;

    // Checkpoint information
    public bool bCheckpointAssigned;

    // Screen settings for transforming screen
    public bool bFading;
    private string sLevel;
    private string levelName;
    public CircleIn circleFade;

    // Loading screen variables
    public GameObject lsPrefab;
    private GameObject loadingScreen;
    private AsyncOperation asyncLoading;
    // For the class to assign the text
    private LoadingScreenText lScreen;

    // To mark loading screen to disable
    public bool bLoadingFaded;
    public bool bLevelSync;
    public bool bRespawning, bDelayLoadingScreen;
    private bool bCircleFade, bCutscene;

    // Used to delay fading screens
    private int iFadeDelay;

    // Input variables
    public bool bWiiU, bGamepad, bKeyboard, bInputActive;
    public PlayerInput gInput;
    public bool bReturnButton, bLeftTrigger;
    private bool bRightTrigger;
    public bool bTokens, bCrystalRun;

    // Music manager
    private LevelMusic levelMusic;

    // Level settings
    public float musicVol, sfxVol = 1f, mainVol, brightness;
    private PlayerConfig pConfig = new PlayerConfig();

    // Game menus
    public GameObject pauseMenu, consolePauseMenu;
    private GameObject pauseMenuLink, goPlayer;

    // Endgame detection
    private bool bEndgame;

    // Player variables and information
    private Transform player, crystalTarget;
    private bool bCrystalTarg, bMagVolume;

    // Level Cam positions
    private Vector3 vLevelCamPos;
    private Quaternion qLevelCamRot;
    private bool bLevelCam, bLevelToWorld;

    // Turn Off move flag
    private bool bMotion;

    // Keeps track of actors in the game that need to be reste
    // at respawn or restart. 
    private Revert[] items = new Revert[10];
    private int iItemSize;
    public bool bLevelComplete;
    private bool bWorldInputMode;

    // Porus ID and data
    private PorusHandler pHandler;

    // reset variables to revert the level to default state
    private Vector3 captureCamPos;
    private bool bTimerReset;
    public bool bHardReset;
    private Checkpoint respawnLocation;
    public Vector3 vWorldLevelPOS;
    public int shardCount;
    public bool bLevelReset;

    // Timer variables
    private int iTimer;
    private bool bTimer;

    // Checkpoint collectible counter
    public int crystalsCollectedAtCP;
    private CollectibleCounter collectCounter;

    // Save File
    public GameData gameSave;
    public string memoryName;

    // Button actions
    private bool bJumpButton, bBackButton, bRunButton;

    // First time pause menu
    public GameObject pcInGame, consoleInGame;
    private GameObject activeMenu;

    // Camera constraints
    public bool bLookBack;
    public Vector2 xCamConstraint, yCamConstraint;
    private Vector2 xCheckCamConstraint, yCheckCamConstraint;
    public bool bSkipCounter, bScoreCard, bLoadScreenLoaded;

    // Level broadcaster
    private Broadcaster levelBC;

    // Basic level settings
    public bool bOtherLevel;

    // keycodes for configuration settings
    public KeyCode kcJump, kcRun, kcTransform, kcAltTrans, kcStart, kcSelect,
        kcJump2, kcRun2, kcTransform2, kcAltTrans2, kcStart2, kcSelect2, kcBack;

    // Back button transparency
    public Image backImage;

    // Camera ocntrol
    public bool bConstrained;
    public bool bPause;
    public bool bLevelRestarting;

    // Input delay handler
    public bool bInputDelay;

    //Variables for the cutscene
    IntroHandler cutscene;
    int controllerCount, levelIndex;
    bool bControllerChecker;

    // Portal Showing
    private bool bPortalShowing;

    // UI HUD elements
    [Tooltip("Animation text for the manual build version of the game.1.0.0")]
    public Text buildVersion;

    public Image powerGel;
    public Image crystal, crystalShard, clock;
    public Text powerGelCountShadow, powerGelCount, clockTextShadow, clockText, crystalTextShadow,
        crystalText, shardTextEndShadow, shardTextEnd, shardTextShadow, shardText;

    // Specify which HUD visuals to show. 
    public int hudIndex;

    // Stem UI elements
    public Text activeUser;
    public Image gradientBack;

    // prompt variables
    public Text promptText, deleteText;
    public Image promptButton, deleteButton;
    private bool bPulseText, bFlipText, bButton;

    // Clock times
    public Sprite goldClock, silverClock, bronzeClock, defaultClock;
    private bool bLevelEndTriggered;
    public int levelTime, levelGold, levelCrystal, levelToken;


    #region SteamStuff
    void OnEnable()
    {
        // The CallResult is created only here and only while Steam is up. The Save methods use it
        // only inside SteamManager.Initialized checks.
        if (SteamManager.Initialized)
        {
            SteamAPI.Init();
            SteamUserStats.RequestCurrentStats();

            OnRemoteStorageFileWriteAsyncCompleteCallResult = CallResult<RemoteStorageFileWriteAsyncComplete_t>.Create(new CallResult<RemoteStorageFileWriteAsyncComplete_t>.APIDispatchDelegate(OnRemoteStorageFileWriteAsyncComplete));
        }
    }
    #endregion SteamStuff

    // Use this for initialization
    void Awake()
    {
        // Time.timeScale survives scene loads, so a value left at 0 by a pause is cleared whenever
        // a master wakes.
        Time.timeScale = 1f;
        Application.targetFrameRate = 60;

        // If the global game master has a value, do not allow this
        // one to overwrite
        if (gMaster != null)
        {
            // Destroy takes effect at the end of the frame, so this duplicate still subscribes
            // below. Its OnDestroy removes that handler again, leaving only gMaster's.
            Destroy(gameObject);
        }
        else
        // This level becomes the new master game master
        {
            gMaster = this;
        }
        SceneManager.sceneLoaded += LevelLoaded;
    }

    void OnDestroy()
    {
        SceneManager.sceneLoaded -= LevelLoaded;
    }

    void Start()
    {
        // LoadConfig must run first. It fills pConfig from PlayerConfig.dat or writes defaults.
        // LoadPlayerPrefs then also applies resolution and quality level, which LoadConfig does
        // not.
        LoadConfig();
        LoadPlayerPrefs();


        // Used for testing
        bGamepad = true;
        bMotion = false;
        bRespawn = false;
        bLevelCam = false;
        bLevelToWorld = false;
        bWorldInputMode = false;
        DeactivateInput();

        // Game save
        gameSave = new GameData();

        // Test function
        if (bLevelTesting)
        {
            bMotion = false;
            LoadPlayer();
            goPlayer = player.gameObject;
            bMotion = true;

            if (GameObject.FindGameObjectWithTag("Player"))
            {
                cMotion = GameObject.FindGameObjectWithTag("Player").GetComponent<CharMotion>();
            }

            gInput.ConnectPlayer();
            playerCam.PlayerConnect();
            bRespawn = true;
            RestartLevel();
        }
    }

    public void StartGame()
    {
        levelName = string.Empty;
        AsyncLoadLevel("MainMenu", false);
        sLevel = "MainMenu";
    }

    public void OnApplicationFocus(bool focus)
    {
        // Losing focus pauses only scenes past index 3, excluding 56. Every other focus change,
        // including focus loss in other scenes, hides the cursor.
        if (!focus && SceneManager.GetActiveScene().buildIndex > 3 && SceneManager.GetActiveScene().buildIndex != 56)
        {
            Cursor.visible = true;
            PauseGame();
        }
        else
        {
            Cursor.visible = false;
        }
    }

    // Coroutine Respawn
    IEnumerator RespawnFade()
    {
        while (bFading)
        {
            yield return new WaitForSecondsRealtime(Time.unscaledDeltaTime);
        }

        // Calling DisablePlayerControl during the fade sets bRespawnSkip and clears bRespawn,
        // which cancels the respawn. bRespawn is cleared here so one death starts one
        // ResetLevelSeq.
        if (!bRespawnSkip && bRespawn)
        {
            bRespawn = false;
            StartCoroutine("ResetLevelSeq");
        }
    }

    #region Loading Screen Controller
    // Delay the loading screen to entire in front of the level intro camera
    public void DelayLoadingScreen()
    {
        bDelayLoadingScreen = true;
    }

    // Enable the loading screen after the delay is finished, 
    // it will open from the center of the camera.
    public void EnableLoadingScreen()
    {
        bDelayLoadingScreen = false;
    }
    #endregion Loading Screen Controller

    
    // This method delays the movement until the scene has completed loading
    IEnumerator DelayInput(int iValue)
    {
        while (!bLevelLoaded)
        {
            yield return new WaitForSecondsRealtime(Time.unscaledDeltaTime);
        }

        while (bFading)
        {
            yield return new WaitForSecondsRealtime(Time.unscaledDeltaTime);
        }


    }

    // Delay loading menus in case the player loads too soon.
    IEnumerator DelayWorldMapLoading()
    {
        yield return new WaitForSecondsRealtime(1.5f);
        bDelayLoadWorldMap = false;
    }

    // Check to see if a controller becomes disconnected while
    // a player is playing a level
    IEnumerator ControllerChecker()
    {
        // Runs until a scene with an index below 4 is loaded.
        while (levelIndex >= 4)
        {
            // Pause if the controller is disconnected
            if (Input.GetJoystickNames().Length < controllerCount && bControllerChecker)
            {
                bControllerChecker = false;
                PauseGame();
            }

            if (Input.GetJoystickNames().Length > controllerCount)
            {
                controllerCount = Input.GetJoystickNames().Length;
            }
            yield return new WaitForSecondsRealtime(Time.unscaledDeltaTime);
        }
    }

    // When a level is loaded, perform these actions
    void LevelLoaded(Scene scene, LoadSceneMode mode)
    {
        if (!bLevelTesting)
        {
            ResetCheckpointCount();
            iItemSize = 0;  // the level's Revert objects register anew
            controllerCount = Input.GetJoystickNames().Length;

            // Build indices up to 3 get no player. Index 3 shows the Steam user and build version,
            // and 55 and 56 get their own shadow distances.
            levelIndex = SceneManager.GetActiveScene().buildIndex;
            if (levelIndex > 3)
            {
                buildVersion.enabled = false;
            }

            if (Input.GetJoystickNames().Length > 0 && levelIndex >= 4)
            {
                bControllerChecker = true;
                StartCoroutine("ControllerChecker");
            }

            if (levelIndex > 4)
            {
                levelNameFront.enabled = false;
                levelNameShadow.enabled = false;
            }

            bScoreCard = false;
            if (levelIndex == 3)
            {
                ShowSteamUser();
                buildVersion.enabled = true;
                DisableHUD();
                playerCam.Reset();
                QualitySettings.shadowDistance = 100f;
            }
            else if (SceneManager.GetActiveScene().buildIndex == 55)
            {
                QualitySettings.shadowDistance = 70f;
            }
            else if (SceneManager.GetActiveScene().buildIndex == 56)
            {
                QualitySettings.shadowDistance = 80f;
            }
            else
            {
                QualitySettings.shadowDistance = 70f;
            }
            // Frees assets left from the previous scene once the new one is in.
            Resources.UnloadUnusedAssets();

            if (SceneManager.GetActiveScene().buildIndex <= 3)
            {
                DeactivateInput();
            }
            bLeftTrigger = false;

            // QuickLoad reports false for 1.5 real-time seconds after each load.
            StartCoroutine("DelayWorldMapLoading");
            bLevelLoaded = true;
            bEndgame = false;
            // Skipped in level testing, where Start sets up the player instead.
            LoadLevelDefaults();
        }
    }

    void FixedUpdate()
    {
        // Controls the movement of the player
        if (bMotion)
        {
            // Movement runs in FixedUpdate to stay in step with physics; it is skipped while the
            // body is kinematic.
            if (!cMotion.GetKinematicStat())
            {
                cMotion.Movement();
            }
        }
    }

    // Handles camera movement after player movement
    void LateUpdate()
    {
        // LateUpdate runs after every Update, so the camera follows this frame's final position.
        if (playerCam.GetCamMotionStat())
        {
            playerCam.CameraMotion();
        }
    }

    #region Input Updater
    // Controls Gamepad or keyboard mode
    void Update()
    {
        InputHandler();
    }
    #endregion Input Updater

    #region Checkpoints
    // Get new checkpoint
    public void Checkpoint( Checkpoint checkpoint)
    {
        // AsyncLevelLoad waits on bCheckpointAssigned, so a level scene cannot finish loading
        // until a checkpoint calls this.
        bCheckpointAssigned = true;
        respawnLocation = checkpoint;
    }

    // Reset all checkpoints back to 0
    private void RestartCheckpoint()
    {
        if (GameObject.FindGameObjectWithTag("SpawnPoint"))
        {
            GameObject[] spawnPoints = GameObject.FindGameObjectsWithTag("SpawnPoint");
            foreach (GameObject spawnPoint in spawnPoints)
            {
                // Every SpawnPoint-tagged object must carry a Checkpoint here, because
                // GetComponent is not null-checked as it is in LoadPlayer. Priority 0 becomes the
                // respawn point and every other checkpoint is reset.
                if (spawnPoint.GetComponent<Checkpoint>().priority == 0)
                {
                    Checkpoint(spawnPoint.GetComponent<Checkpoint>());
                }
                else
                    spawnPoint.GetComponent<Checkpoint>().Reset();
            }
        }
    }
    #endregion Checkpoints

    // Lock the cam position 
    public void LockCamLimits()
    {
        playerCam.LockCamConstraints();
    }

    // To check is a checkpoint exist or not
    public bool CheckPointStat()
    {
        return bCheckpointAssigned;
    }

    public Vector3 GetRespawnLocation()
    {
        // Needs a checkpoint, since respawnLocation is null until Checkpoint() has run once.
        return respawnLocation.GetPosition();
    }

    // Basic respawn
    public void KillPlayer()
    {
        // Deaths while a scene is loading are ignored.
        if (!bLoading)
        {
            SteamStats("Death", 1);
            bHardReset = false;
            DisableGameInput();
            bInvincible = true;
            bLevelRestarting = false;
            bRespawn = true;
            // FadeOut(1) delays the black fade by one real-time second. RespawnFade waits on
            // bFading, so the respawn runs only once the screen is black.
            bFading = true;
            if (levelMusic != null)
            {
                levelMusic.Pause();
            }
            FadeOut(1);
            StartCoroutine("RespawnFade");
        }
    }

    #region Level Restart
    // Restart level for fun
    public void RestartLevel()
    {
        if (!bLoading)
        {
            // Clearing the checkpoint count makes SoftResetHUD show 0 crystals after the restart.
            crystalsCollectedAtCP = 0;
            bMotion = false;
            bRespawn = true;
            bFading = true;
            if (levelMusic != null)
            {
                levelMusic.Pause();
            }
            StartCoroutine("RestartLevelSeq");
        }
    }

    // If player died, the screen will fade, once the fade is complete
    // the game will proceed to respawn the player
    IEnumerator ResetLevelSeq()
    {
        DeactivateInput();
        bLevelRestarting = false;

        while (bFading)
            yield return new WaitForSecondsRealtime(Time.unscaledDeltaTime);

        bInputDelay = true;
        Respawn();
        yield return new WaitForSecondsRealtime(0.5f);
        bInputDelay = false;
        FadeIn();
    }

    // If player choses to restart level, the screen will fade to
    // black, once complete, the game will respawn the player
    IEnumerator RestartLevelSeq()
    {
        DeactivateInput();
        // gameInfo is indexed by build index, so it needs an entry for every level scene. bTokens
        // is cleared when this level's token is not yet saved.
        if (!gameSave.gameInfo[SceneManager.GetActiveScene().buildIndex].bToken)
        {
            bTokens = false;
        }

        // Fade screen and respawn the player, restarting the level.
        FadeToBlack();
        while (bFading)
        {
            yield return new WaitForSecondsRealtime(Time.unscaledDeltaTime);
        }

        // bLevelRestarting is true from the black screen until the fade-in finishes.
        bLevelRestarting = true;
        playerCam.UnlockCheckpoint();
        playerCam.LoadLevelSettings();
        bInputDelay = true;
        Respawn();
        yield return new WaitForSecondsRealtime(0.5f);
        bInputDelay = false;
        FadeIn();

        while (bFading)
        {
            yield return new WaitForSecondsRealtime(Time.unscaledDeltaTime);
        }
        bLevelRestarting = false;
    }
    #endregion Level Restart

    #region Character Spawning
    // respawn the player to the last checkpoint
    // Revert all enemies to their default states and reset
    // player variables. Do not reset game record.
    public void Respawn()
    {

        SoftResetHUD();
        ReloadHUD();
        Time.timeScale = 1f;
        
        // Close or open anim
        respawnLocation.CloseAnim();

        // Default respawn values
        bRespawning = true;
        // bTimerReset is set by ResetTimeOnSpawn and consumed here. The clock returns to 0, and
        // RestartCheckpoint makes the priority-0 checkpoint the respawn location before the
        // position below is computed.
        if (bTimerReset)
        {
            bLevelReset = true;
            RestartCheckpoint();
            iTimer = 0;
            clockText.text = "0";
            clockTextShadow.text = "0";
            bTimerReset = false;
        }

        ResetGameVariables();
        playerCam.LoadLevelSettings();
        cMotion.DisableMovement();
        cMotion.colDirection = 0f;
        CharAttrib.cAttrib.DeactivateMegaMode();
        CharAttrib.cAttrib.ActivateDefaultForm();
        CharAttrib.cAttrib.BeIdle();
        CharAttrib.cAttrib.trail.time = -1f; 
        DisableJumpHandicap();
        gInput.SetAnalog(Vector2.zero);
        player.localScale = new Vector3(1f, 1f, 1f);

        // In scene 4 a stored world position takes precedence over the checkpoint, and an x of
        // exactly 0 counts as none stored. Example: vWorldLevelPOS (12, 3, 7) places the player at
        // (12, 3, 0).
        if ((SceneManager.GetActiveScene().buildIndex == 4) && vWorldLevelPOS.x != 0)
        {
            player.position = new Vector3(vWorldLevelPOS.x, vWorldLevelPOS.y, 0f);
        }
        else
        {
            // The spawn point is lifted one collider radius along the checkpoint's up axis.
            // Example: radius 0.5 with up (0, 1, 0) puts the player 0.5 above the point.
            player.position = respawnLocation.GetPosition() + respawnLocation.GetTransUp() * cMotion.GetColliderRadius();
        }

        cMotion.DisabledForceMegaMode();
        playerCam.ResetCam();
        cMotion.JumpDisabled();

        // Revert enemies
        if (enemyList != null)
        {
            enemyList.Reset();
        }

        CharAttrib.cAttrib.Reset();

        if (levelMusic != null)
        {
            levelMusic.Play();
        }
        cMotion.DefaultDir();
        ResetLevel();
        SetBallVolumeState(false);
        CharAttrib.cAttrib.trail.time = 0.5f;
        gInput.bPause = false;
        bLevelReset = false;
        // Motion resumes now. Input waits in DelayRespawnInput until the caller clears bInputDelay
        // and the fade-in ends.
        bMotion = true;
        StartCoroutine("DelayRespawnInput");
    }

    // This method shortens the look at state by waiting till the player is respawned and faded
    // back in. Then input is enabled and the player is free to move about again.
    IEnumerator DelayRespawnInput()
    {

        // bInputDelay is set by ResetLevelSeq, RestartLevelSeq or AsyncLevelLoad and cleared half
        // a second after Respawn. If a caller never sets it, this wait passes at once.
        while (bInputDelay)
        {
            yield return new WaitForSecondsRealtime(Time.unscaledDeltaTime);
        }

        yield return new WaitForSecondsRealtime(Time.unscaledDeltaTime);
        respawnLocation.OpenAnim();
        if (levelIndex != 4)
            respawnLocation.ActivateParticleEffect();

        while (bFading)
        {
            yield return new WaitForSecondsRealtime(Time.unscaledDeltaTime);
        }

        // Motion calculation is not re-enabled while a portal is showing.
        if (!bPortalShowing)
        {
            EnableMotionCalculation();
        }
        bPause = false;

        
        // Input is not restored while a cutscene is active.
        if (!bCutscene)
        {
            ActivateInput();
                 
        }

        bRespawning = false;
    }
    #endregion Character Spawning

    #region Player and Input
    // Create a player functions
    void CreatePlayer()
    {
        if (GameObject.FindGameObjectWithTag("Player"))
        {
            Destroy(GameObject.FindGameObjectWithTag("Player"));

            // The existing player is replaced. The new one spawns at the prefab's own position and
            // is moved later by Respawn. Resources.Load needs "Squish" under a Resources folder.
            goPlayer = Instantiate(Resources.Load("Squish")) as GameObject;
            goPlayer.name = "Squish";
            player = goPlayer.transform;
            cMotion = player.GetComponent<CharMotion>();
        }
        else
        {
            // respawnLocation must already be set here; LoadPlayer assigns it from a priority-0
            // checkpoint before calling this.
            goPlayer = Instantiate(Resources.Load("Squish"), respawnLocation.GetPosition(), Quaternion.identity) as GameObject;
            goPlayer.name = "Squish";
            player = goPlayer.transform;
            cMotion = player.GetComponent<CharMotion>();
        }
    }

    // For burnout and any functions that need squish to go 
    // forward no matter what direction the object it is engaging with is.
    public void ForcePlayerForward()
    {
        cMotion.DefaultDir();
    }

    // Returns the current position of squish
    public Transform GetPlayerTransform()
    {
        return player;
    }

    // Mainly used for setting up the camera system
    public Rigidbody GetPlayerRigidBody()
    {
        return player.GetComponent<Rigidbody>();
    }

    // Used to disable squish's main body, including trail for temporary
    // mode switching, like go kart
    public void DisablePlayerTrans()
    {
        player.gameObject.SetActive(false);
    }

    // Sets a specific target for squish when the crystal gauge is charged
    // up. Initially this will send squish to the next area, but can also
    // be used to transport him to any point that you want.
    public void SetCrystalTarget( Transform tCrystal)
    {
        crystalTarget = tCrystal;
    }

    public Transform GetCrystalTarget()
    {
        return crystalTarget;
    }

    // Search for the first player in the scene and
    // assume that is player's start position
    void LoadPlayer()
    {
        // Look for a checkpoint for the player.
        if (GameObject.FindGameObjectWithTag("SpawnPoint"))
        {
            GameObject[] spawnPoints = GameObject.FindGameObjectsWithTag("SpawnPoint");

            for (int i = 0; i < spawnPoints.Length; i++)
            {
                if (spawnPoints[i].GetComponent<Checkpoint>())
                {
                    // If several spawn points have priority 0, the last one returned by
                    // FindGameObjectsWithTag becomes the respawn location.
                    if (spawnPoints[i].GetComponent<Checkpoint>().priority == 0)
                    {
                        Checkpoint(spawnPoints[i].GetComponent<Checkpoint>());
                    }
                }
                
            }
            CreatePlayer();
        }
        else
        {
            print("Player not found, entering GUI mode");
        }
    }

    // Enabled player movement
    public void EnablePlayerControl()
    {
        bMotion = true;
        bRespawn = true;
        bRespawnSkip = false;
    }

    // Disable player movement
    public void DisablePlayerControl()
    {
        bMotion = false;
        bRespawn = false;
        bRespawnSkip = true;
    }
    #endregion Player and Input

    // Handles Input for gamepad and keyboard
    void InputHandler()
    {
        if (bInputActive)
        {
            gInput.GameInput();
        }
    }

    // Delay Input
    public void SwitchInputOnLevelLoad(int iValue)
    {
        bLevelLoaded = false;
        // bLevelLoaded stays false until the next sceneLoaded event sets it.
        StartCoroutine("DelayInput", iValue);
    }

    #region Input Status / Camera + Check
    // Used when paused
    public void ActivateInput()
    {
        gInput.GameInputActivate();
        bInputActive = true;
    }

    // Used when paused
    public void DeactivateInput()
    {
        gInput.GameInputDeactivate();
        bInputActive = false;
    }


    // Sets a level's 3rd person look at direction
    public void SetLevelCam(Transform lCam)
    {
        bLevelCam = true;
        vLevelCamPos = lCam.position;
        qLevelCamRot = lCam.rotation;
    }

    public void SetLevelToWorld( bool bLtoW)
    {
        bLevelToWorld = bLtoW;
    }

    public bool GetLevelToWorld()
    {
        return bLevelToWorld;
    }

    public bool IsLevelCamSet()
    {
        return bLevelCam;
    }

    public void ResetCam()
    {
        playerCam.ResetCam();
    }

    public void SetCamLocation( Vector3 newLocation)
    {
        playerCam.SetCamPosition(newLocation);
    }

    // Update the camera
    public void UpdateCamLocation( Vector3 position, Quaternion rotation)
    {
        playerCam.SetCamLocation(position, rotation);
    }

    // Used to move the camera auto move it and set it for
    // level panning
    public void SnapCam(Vector3 position, Quaternion rotation)
    {
        playerCam.SnapCam(position, rotation);
    }

    public void SnapCam()
    {
        playerCam.SnapCam(vLevelCamPos, qLevelCamRot);
    }

    // Used for Level Start, Moves the camera between the 2 reference
    // locations.
    public void SaveCamPos( Transform newPos)
    {
        playerCam.SaveCamPos(newPos);
    }

    // Used to constrain the camera to a specific area on the level
    public void SetCamYMax( float max)
    {
        playerCam.SetYMax(max);
    }

    public void SetCamYMin( float min)
    {
        playerCam.SetYMin(min);
    }

    public void SetCamXMin( float min)
    {
        playerCam.SetXMin(min);
    }

    public void SetCamXMax( float max)
    {
        playerCam.SetXMax(max);
    }

    public float GetCamYMax()
    {
        return(playerCam.yMax);
    }

    public float GetCamYMin()
    {
        return (playerCam.yMin);
    }

    public float GetCamXMin()
    {
        return (playerCam.xMin);
    }

    public float GetCamXMax()
    {
        return (playerCam.xMax);
    }

    // Get the cam's position
    public Vector3 GetCamLocation()
    {
        return playerCam.GetCamPosition();
    }

    // Get camtransform
    public Transform GetCamTransform()
    {
        return playerCam.GetCamTransform();
    }
    #endregion Input Status / Camera + check

    #region World_Level_Loader
    // To work with level complete logic
    IEnumerator DelayWorldLoad()
    {
        // bSkipCounter is a public flag set elsewhere; the world map loads only once it is true.
        while (!bSkipCounter)
        {
            yield return new WaitForSecondsRealtime(Time.unscaledDeltaTime);
        }

        WorldMap();
    }

    public void DelayWorldMap()
    {
        StartCoroutine("DelayWorldLoad");
    }

    // Loads the world map level, for testing purposes. This is a 
    // suppossed to be a central location to go back to.
    public void WorldMap()
    {
        levelName = "Diacris";
        AsyncLoadLevel("WorldLevel", true);
    }

    public void WorldMap(bool bStat)
    {
        // true holds the loading screen until EnableLoadingScreen is called.
        bDelayLoadingScreen = bStat;
        levelName = "Diacris";
        AsyncLoadLevel("WorldLevel", true);
    }

    // Sets input mode to explore what the world has to offer
    public void SetWorldInputMode( bool mode)
    {
        bWorldInputMode = mode;
    }

    // Gets the current input mode
    public bool GetWorldInputMode()
    {
        return bWorldInputMode;
    }

    // Loading screen is used to stop actions from be enabled
    // when it is loaded.
    public bool LoadingScreen()
    {
        // Unity's == null is also true once the loading screen object has been destroyed.
        if(loadingScreen == null)
        {
            return false;
        }
        return true;
    }

    public void ResumeGame()
    {
        bCircleFade = false;
        levelName = "Diacris";
        AsyncLoadLevel("WorldLevel");
    }

    public void NewGame()
    {
        // bCircleFade false makes AsyncLevelLoad use the black fade.
        bCircleFade = false;
        levelName = "Diacris";
        AsyncLoadLevel("WorldLevel");
    }
    #endregion World_Level_Loader

    #region level_loader
    
    // Without loading screen!
    public void AsyncLoadLevel(string levelName)
    {
        HideLevelName();
        bPortalShowing = false;
        DeactivateInput();

        // Prepare cam settings for world map level.
        if (SceneManager.GetActiveScene().buildIndex == 4)
        {
            // Leaving scene 4 stores the camera limits and position for SetWorldCamConstraints.
            CaptureWorldCamConst();
            playerCam.SaveCamPos();
        }
        bLoading = true;
        PauseSound();
        sLevel = levelName;
        bDelayLoadingScreen = false;
        
        asyncLoading = SceneManager.LoadSceneAsync(sLevel);
        // Activation is held back so the new scene appears only after AsyncLevelLoad has faded to
        // the loading screen. AsyncLevelLoad sets it back to true.
        asyncLoading.allowSceneActivation = false;
        StartCoroutine("AsyncLevelLoad");
    }

    // With loading screen
    public void AsyncLoadLevel(string levelName, bool bZoom)
    {
        HideLevelName();
        bPortalShowing = false;
        DeactivateInput();

        bLoading = true;
        PauseSound();
        sLevel = levelName;
        bCircleFade = bZoom;

        asyncLoading = SceneManager.LoadSceneAsync(sLevel);
        // Same hold as the other overload; AsyncLevelLoad releases it.
        asyncLoading.allowSceneActivation = false;
        StartCoroutine("AsyncLevelLoad");
    }

    // Instead of doing what load main does, go through the levels
    // to kill audio
    public void LoadMain()
    {
        DisableHUD();
        levelName = string.Empty;
        AsyncLoadLevel("MainMenu", false);
        sLevel = "MainMenu";

        // Turn off music and sound
        bLoading = true;
        PauseSound();
    }

    // Courtesy of the above loader
    IEnumerator AsyncLevelLoad()
    {
        // When LevelEndTriggered() was called, the player is left as is. The flag is consumed
        // here, so it affects only this one load.
        if (player != null && !bLevelEndTriggered)
        {
            DisablePlayer();
        }
        else
        {
            bLevelEndTriggered = false;
        }

        // Disable HUD and stop its timer from running
        bTimer = false;
        StopCoroutine("HUDTimer");
        DisableHUD();

        // Stop the coroutine, so it does not interfear
        StopCoroutine("DelayWorldMapLoading");

        // Check Bool for loading screen delay
        if (bDelayLoadingScreen)
        {
            // WaitForSeconds counts scaled time, so this two-second hold only elapses while
            // Time.timeScale is above zero. EnableLoadingScreen then releases the wait below.
            yield return new WaitForSeconds(2f);
            while (bDelayLoadingScreen)
            {
                yield return new WaitForEndOfFrame();
            }
        }

        // Hiding names
        bFading = false;
        levelNameFront.enabled = false;
        levelNameShadow.enabled = false;

        if (bCircleFade)
        {
            if (playerCam.IsExtraCamEnabled())
            {
                circleFade.SetScreenForExtra();
            }
            else
            {
                circleFade.SetScreenForDefault();
            }
            circleFade.Activate(true);
            bCircleFade = false;
        }
        else if (SceneManager.GetActiveScene().buildIndex != 56)
        {
            // An opaque black back image means an earlier fade already finished, so it is not
            // faded again. Scene 56 skips this fade entirely.
            if (backImage.color != Color.black)
            {
                FadeOut();
            }
                
        }
        

        // Reset the checkpoint respawn bool
        bCheckpointAssigned = false;
        // bDelayLoadWorldMap stays true until 1.5 real-time seconds after the next scene loads.
        bDelayLoadWorldMap = true;
        bLevelLoaded = false;

        // Check for bool to fade out
        while (bFading)
        {
            yield return new WaitForEndOfFrame();
        }

        // Do not report on the screen unless
        // the right flag is set.
        bLoadingFaded = false;
        bLevelSync = false;
        if (!GameObject.FindGameObjectWithTag("LoadingScreen"))
        {
            // A new loading screen is created only when no LoadingScreen-tagged object exists.
            // lScreen below is taken from the loadingScreen field either way.
            loadingScreen = Instantiate(lsPrefab, Vector3.zero, Quaternion.identity);
        }

        // Text assignment
        lScreen = loadingScreen.GetComponent<LoadingScreenText>();
        lScreen.SetName(levelName);
        bLoadScreenLoaded = false;

        lScreen.ZeroFade();
        // bLoadScreenLoaded is a public flag that must be set from outside this method. Until then
        // FadeIn is called every frame and the load does not go on.
        while (!bLoadScreenLoaded)
        {
            lScreen.FadeIn();
            yield return new WaitForEndOfFrame();
        }

        // Check for 90% loaded
        while (asyncLoading.progress < 0.9f)
        {
            yield return new WaitForEndOfFrame();
        }

        // Fade the screen in
        while (!bLoadingFaded)
        {
            lScreen.FadeOut();
            yield return new WaitForEndOfFrame();
        }

        // Set the level
        asyncLoading.allowSceneActivation = true;
        // The clock text is cleared as the new scene activates; iTimer returns to 0 when loading
        // ends.
        clockText.text = "0";
        clockTextShadow.text = "0";

        // Wait until ready
        while (!asyncLoading.isDone)
        {
            yield return new WaitForEndOfFrame();
        }

        // Check for player and level scene
        if (SceneManager.GetActiveScene().buildIndex > 3)
        {
            // Check for player
            while (!bCheckpointAssigned)
            {
                yield return new WaitForEndOfFrame();
            }

            bInputDelay = true;

            while (player == null)
            {
                yield return new WaitForEndOfFrame();
            }
            

            // Respawn sets Time.timeScale to 1, so the scaled half-second wait below cannot stall
            // on a pause left from before.
            Respawn();
            yield return new WaitForSeconds(0.5f);
            bInputDelay = false;
            
            FadeIn();
        }

        // If not level or player, put the screen back
        else
        {
            FadeIn();
            while (bFading)
            {
                yield return new WaitForEndOfFrame();
            }

            // Activate Input again
            if (SceneManager.GetActiveScene().buildIndex > 3)
            {
                ActivateInput();
            }
        }

        //Finish the loading process
        bLoading = false;
        iTimer = 0;
    }

    // Returns from World map level to main menu
    IEnumerator LoadMainMenu()
    {
        // Stop the coroutine, so it does not interfear
        StopCoroutine("DelayWorldMapLoading");

        bCheckpointAssigned = false;
        bDelayLoadWorldMap = true;
        bLevelLoaded = false;

        // Check for bool to fade out
        while (bFading)
        {
            yield return new WaitForEndOfFrame();
        }

        // Do not report on the screen unless
        // the right flag is set.
        bLoadingFaded = false;
        bLevelSync = false;
        loadingScreen = Instantiate(lsPrefab, Vector3.zero, Quaternion.identity);

        // Text assignment
        loadingScreen.GetComponent<LoadingScreenText>().SetName(levelName);
        lScreen = loadingScreen.GetComponent<LoadingScreenText>();

        // Check for 90% loaded
        while (asyncLoading.progress < 0.9f)
        {
            yield return new WaitForEndOfFrame();
        }

        // Set the level
        asyncLoading.allowSceneActivation = true;

        // Wait to make sure the screen is faded in before
        // turning off flag to hide screen
        while (!bLoadingFaded)
        {
            lScreen.FadeOut();
            yield return new WaitForEndOfFrame();
        }

        // Turn off load menu flag and fade back in
        bLevelLoaded = false;
        FadeIn();

        // Keep the loading screen enabled, so player cannot pause.
        // Check this boolean to know if this method has finished
        while (!bLoadingFaded)
        {
            yield return new WaitForEndOfFrame();
        }
        bLoading = false;
    }
    #endregion level_loader

    #region Room_Reset_Functions
    // Populate item array
    public void ResetItems(Revert entities)
    {
        // The array holds 10 entries, so an eleventh registration in one scene throws
        // IndexOutOfRangeException. iItemSize returns to 0 on each scene load.
        items[iItemSize] = entities;
        iItemSize++;

    }

    // Game variable resets
    public void ResetGameVariables()
    {
        // Go through list of object that assigned themselves to the game master
        // variable list.
        for (int i = 0; i < items.Length; i++)
        {
            // Make sure the list has objects
            if (items[i] != null)
            {
                // Empty slots are skipped, since scenes may register fewer than 10 objects.
                items[i].GameReset();
            }
        }
        // Reset local variables for the gamemaster
        shardCount = 0;
    }
    #endregion Room_Reset_Functions

    #region Default_Methods
    public void InputActive(bool status)
    {
        bInputActive = status;
    }

    // Retrieve information from the level info object
    public void LoadLevelDefaults()
    {
        if (GameObject.FindGameObjectWithTag("LevelInfo"))
        {
            levInfo = GameObject.FindGameObjectWithTag("LevelInfo").GetComponent<LevelInfo>();
        }

        if (SceneManager.GetActiveScene().buildIndex > 3 && SceneManager.GetActiveScene().buildIndex != 56)
        {
            // Only scenes past index 3, other than 56, get a player; all others run with motion
            // off.
            LoadPlayer();
            gInput.ConnectPlayer();
            EnablePlayerControl();
            bMotion = true;
            playerCam.PlayerConnect();
        }
        else
        {
            bMotion = false;
        }
    }
    #endregion Default_Methods

    #region Player_Character_Resources
    // Getter for checking the camera deceleration rate
    public MultiCamController GetPlayerCam()
    {
        return playerCam;
    }

    // Get grounded status from character motion
    public bool IsGrounded()
    {
        return cMotion.GetIsGrounded();
    }

    // Get player speed from input controller
    public bool IsRunning()
    {
        return gInput.IsRunning();
    }

    // Get player jumping
    public bool IsJumping()
    {
        return gInput.IsJumping();
    }

    // Disabled player control and disable input controller
    // so no vertical or horizontal value that it takes
    // in
    public void DisablePlayer()
    {
        DeactivateInput();
        cMotion.DisableMovement();
        gInput.GameInputDeactivate();
    }

    // Stop the player to an absolute stop
    public void DisableMovement()
    {
        CharAttrib.cAttrib.ActivateDefaultForm();
        // Velocity is only written while the body is non-kinematic; the body is made kinematic
        // afterwards either way.
        if (!player.GetComponent<Rigidbody>().isKinematic)
        {
            player.GetComponent<Rigidbody>().velocity = Vector3.zero;
        }
        
        player.GetComponent<Rigidbody>().isKinematic = true;
    }

    // Enable move of the y-axis without turning on kinematic to
    // use in the second seal level 
    public void EnableRigidY()
    {
        CharAttrib.cAttrib.ActivateDefaultForm();
        if (!player.GetComponent<Rigidbody>().isKinematic)
        {
            player.GetComponent<Rigidbody>().velocity = Vector3.zero;
        }
        CharAttrib.cAttrib.BeIdle();
        DeactivateInput();
        player.GetComponent<Rigidbody>().isKinematic = false;
        // Only vertical motion remains: X and Z positions and rotation are frozen.
        player.GetComponent<Rigidbody>().constraints =
                RigidbodyConstraints.FreezeRotation |
                RigidbodyConstraints.FreezePositionZ |
                RigidbodyConstraints.FreezePositionX;
    }

    // Switch back to the original method used to apply
    // force to the player
    public void EnableDefaultRigid()
    {
        ActivateInput();
        player.GetComponent<Rigidbody>().isKinematic = false;
        // X movement is freed again, while Z position and rotation stay frozen.
        player.GetComponent<Rigidbody>().constraints =
                RigidbodyConstraints.FreezeRotation |
                RigidbodyConstraints.FreezePositionZ;
    }

    // Turn on kinematic so that characmotion handles the motion,
    // rather than the rigidbody. Rigidbody is used as a physics anchor.
    public void EnableMovement()
    {
        cMotion.ResetContraints();
        ActivateInput();
        CharAttrib.cAttrib.SetKinematic(false);
        bInvincible = false;
    }

    // Turn on motion but disable kinematic, rigidbody handles motion
    public void EnableMotionCalculation()
    {
        // Time.timeScale is reset as well, so this also ends a pause.
        Time.timeScale = 1;
        cMotion.ResetContraints();
        CharAttrib.cAttrib.SetKinematic(false);
        player.GetComponent<Rigidbody>().isKinematic = false;
        player.GetComponent<Rigidbody>().velocity = Vector3.zero;
        bInvincible = false;
    }

    // For Scoring crawl
    public void Walk()
    {
        cMotion.AnalogInput(new Vector2(1f, 0));
    }
    #endregion Player_Character_Resources

    #region Lasting_Default_Methods
    // Fade the Screen in or out.
    public void FadeScreen( bool bIn)
    {
        if (bIn)
        {
            FadeIn();
        }
        else
        {
            FadeToBlack();
        }
    }

    // Clear the room before loading it up.
    void ResetLevel()
    {
        bEndgame = false;
        if (levelBC != null)
        {
            levelBC.Broadcast();
        }
    }
    #endregion Lasting_Default_Methods


    #region Mode_Operations

    #region Bio_Tunnel_Operation
    public bool GetBTunnel()
    {
        return cMotion.GetBTunnel();
    }

    public bool GetBallVolumeState()
    {
        return gInput.GetBallVolumeState();
    }

    public void SetBallVolumeState( bool state)
    {
        gInput.SetBallVolumeState(state);
    }

    public void SetCMotionTunnel(bool status)
    {
        cMotion.SetBTunnel(status);
    }
    #endregion Bio_Tunnel_Operation

    #endregion Mode_Operations



    #region end_game_operatoion
    // Prevent the mega mode camera from blowing up the fovy when flying
    // fast during an endgame cinscene. This maxes out at 55. 
    public void EndGameCameraCap(float cap)
    {
        playerCam.EndGameCap(cap);
    }
    #endregion


    #region Level Music and SFX

    // Level manager finds he
    public void GetLevelAudio(LevelMusic levelM)
    {
        levelMusic = levelM;
    }

    // Used by cinematics to swap to a different track
    public void SwapMusic(AudioClip incomingMusic)
    {
        if(levelMusic != null)
        {
            levelMusic.FadeInTrack(incomingMusic);
        }
    }

    public void UpdateLevelMusic()
    {
        if (levelMusic != null)
        {
            levelMusic.UpdateVolume();
        }
        else if (levelMusic == null && GameObject.FindGameObjectWithTag("Music") != null)
        {
            levelMusic = GameObject.FindGameObjectWithTag("Music").GetComponent<LevelMusic>();
            levelMusic.UpdateVolume();
        }
    }
    #endregion Level Music and SFX


    public bool JumpStatus()
    {
        return cMotion.GetJumpStatus();
    }

    public bool JumpSuccess()
    {
        return cMotion.JumpSuccess();
    }

    // After level complete trigger complete
    public void LevelComplete()
    {
        bLevelComplete = true;
    }


    #region Jump_Special_Boost
    // Increase the player jump and make the player lighter
    public void EnableJumpHandicap()
    {
        if (cMotion != null)
        {
            cMotion.EnableJumpHandicap();
        }
    }

    // Reset player jump and player weight
    public void DisableJumpHandicap()
    {
        if (cMotion != null)
        {
            cMotion.DisableJumpHandicap();
        }
    }

    // For Player Crystal Arc and Boss Jump Orb
    public void SetJumpHandicapValue(float handicap)
    {
        cMotion.SetJumpHandicap(handicap);
    }
    #endregion Jump_Special_Boost



    #region Burnout_Operation
    public bool GetRightTriggerStat()
    {
        return bRightTrigger;
    }

    public void SetRightTrigger(bool stat)
    {
        bRightTrigger = stat;
    }
    #endregion Burnout_Operation

    // Used by checkpoint trigger to determin respawn
    public bool IsAlive()
    {
        // Zero health counts as dead.
        if (CharAttrib.cAttrib.GetHealth() > 0)
        {
            return true;
        }
        else
            return false;
    }

    // To revert level back to default if respawn is active
    public void SetEnemyList( Enemy list)
    {
        enemyList = list;
    }

    public int GetTimeLimit()
    {
        return levInfo.iTimeGoal;
    }

    public void PauseSound()
    {
        if (levelMusic != null)
        {
            levelMusic.Pause();
        }
    }

    public void ResumeSound()
    {
        if (levelMusic != null)
        {
            levelMusic.Play();
        }
    }

    public void StopHUDUpdate()
    {
        StopCoroutine("HUDTimer");
    }

    public bool GetFadeStat()
    {
        return bFading;
    }

    public string GetLoadedLevel()
    {
        return sLevel;
    }

    public void DisableGameInput()
    {
        gInput.GameInputDeactivate();
    }

    public void EnableGameInput()
    {
        gInput.GameInputActivate();
    }
    public bool EndGame()
    {
        return bEndgame;
    }

    public void SetEndGame(bool stat)
    {
        CharAttrib.cAttrib.InvincibleOn();
        bEndgame = stat;
    }

    public void SetLevelName( string levName)
    {
        levelName = levName;
    }

    

    #region HUB
    // Checks to see if the world is loaded, for delay in menu loading.
    public bool QuickLoad()
    {
        return !bDelayLoadWorldMap;
    }
    #endregion HUB

    public bool GetRespawnStat()
    {
        return bRespawn;
    }

    public bool GetJump()
    {
        return bJumpButton;
    }

    public void SetJump(bool stat)
    {
        bJumpButton = stat;
    }

    public bool GetRun()
    {
        return bRunButton;
    }

    public void SetRun(bool stat)
    {
        bRunButton = stat;
    }

    public bool IsCMotionRunOn()
    {
        return cMotion.GetRun();
    }

    public void DisableRun()
    {
        cMotion.ForceRunOffEnabled();
    }

    public void RunOn()
    {
        cMotion.RunOn();
    }

    public void RunOff()
    {
        cMotion.RunOff();
    }

    public bool GetBack()
    {
        return bBackButton;
    }

    public void SetBack(bool stat)
    {
        bBackButton = stat;
    }

    // For Porus emu and quit button
    public void SetPorus(PorusHandler porus)
    {
        pHandler = porus;
    }

    public void MakeTrigger()
    {
        if(pHandler != null)
        {
            pHandler.MakeTrigger();
        }
    }

    public void MakeSolid()
    {
        if(pHandler != null)
        {
            pHandler.MakeSolid();
        }
    }


    #region Lookback_Functions

    public void ActivateCamAudio()
    {
        playerCam.SetAudioListener(true);
    }

    public void DeactivateCamAudio()
    {
        playerCam.SetAudioListener(false);
    }

    public void DisablePlayerGrav()
    {
        cMotion.DisableGravity();
    }

    public void EnablePlayerGrav()
    {
        cMotion.ResetGravity();
    }

    // Used to check for wallslide status in character motion
    public bool WallSlideStat()
    {
        return cMotion.WallSlideStat();
    }

    public void ForceRunOffEnabled()
    {
        cMotion.ForceRunOffEnabled();
    }

    public void ForceRunOffDisabled()
    {
        cMotion.ForceRunOffDisabled();
    }

    // Mag Rail Location setup.
    public void SetMagLocation( Transform magLoc)
    {
        cMotion.SetMagLocation(magLoc);
    }

    public Transform GetMagLocation()
    {
        return cMotion.GetMagLocation();
    }

    public void SetMagField(bool stat)
    {
        cMotion.SetMagField(stat);
    }

    public void SetMagVolume(bool stat)
    {
        bMagVolume = stat;
    }

    public bool GetMagVolume()
    {
        return bMagVolume;
    }
    #endregion Lookback_Functions

    #region Menu_Controller
    // Unload Menu from GOB
    void UnloadMenu()
    {
        Destroy(activeMenu);
    }

    // Copy Active Menu GOB
    public void AssignMenu(GameObject gOB)
    {
        activeMenu = gOB;
    }
    #endregion Menu_Controller

    #region Setting
    // Anything that needs to be controled at the beginning of the game
    // load player prefs
    void LoadPlayerPrefs()
    {
        // Load config settings for game settings
        if (pConfig != null)
        {
            // LoadConfig has already filled pConfig, so its values are applied again here together
            // with resolution and quality level.
            sfxVol = pConfig.sfxVolume;
            musicVol = pConfig.musicVolume;
            brightness = pConfig.vibrance;

            kcJump = pConfig.kcFaceBottom;
            kcJump2 = pConfig.kcFaceBottom2;
            kcRun = pConfig.kcFaceLeft;
            kcRun2 = pConfig.kcFaceLeft2;
            kcTransform = pConfig.kcRightTrigger;
            kcTransform2 = pConfig.kcRightTrigger2;
            kcAltTrans = pConfig.kcLeftTrigger;
            kcAltTrans2 = pConfig.kcLeftTrigger2;
            kcStart = pConfig.kcStart;
            kcStart2 = pConfig.kcStart2;
            kcSelect = pConfig.kcSelect;
            kcSelect2 = pConfig.kcSelect2;
            kcBack = pConfig.kcBack;

            // Setup screen
            Screen.SetResolution(pConfig.screenWidth, pConfig.screenHieght, pConfig.bFullscreen);
            if (pConfig.bVsync)
            {
                QualitySettings.vSyncCount = 1;
            }
            else
            {
                QualitySettings.vSyncCount = 0;
            }

            
            QualitySettings.SetQualityLevel(pConfig.gQuality);
            

        }

        else
        {
            sfxVol = 0.5f;
            musicVol = 0.5f;
            Screen.fullScreen = true;

            pConfig = new PlayerConfig();
            pConfig.sfxVolume = sfxVol;
            pConfig.musicVolume = musicVol;
            pConfig.bFullscreen = true;
            pConfig.screenWidth = Screen.width;
            pConfig.screenHieght = Screen.height;

            kcJump = KeyCode.Joystick1Button0;
            kcJump2 = KeyCode.Space;
            kcRun = KeyCode.Joystick1Button2;
            kcRun2 = KeyCode.X;
            kcTransform = KeyCode.Joystick1Button5;
            kcTransform2 = KeyCode.LeftShift;
            kcAltTrans = KeyCode.Joystick1Button4;
            kcAltTrans2 = KeyCode.S;
            kcStart = KeyCode.Joystick1Button7;
            kcStart2 = KeyCode.Escape;
            kcSelect = KeyCode.Joystick1Button6;
            kcSelect2 = KeyCode.A;
            kcBack = KeyCode.Joystick1Button1;

        }
        
    }

    public void ResizeUI()
    {
        GameObject[] uiMenus = GameObject.FindGameObjectsWithTag("Menu");
        for(int i =0; i < uiMenus.Length; i++)
        {
            // Every Menu-tagged object needs a menuPane component.
            uiMenus[i].GetComponent<menuPane>().Resize();
        }
    }


    public bool VsyncStat()
    {
        return pConfig.bVsync;
    }

    public void SetPlayerConfigVSync(bool stat)
    {
        pConfig.bVsync = stat;
    }

    // Write the gSettings to a dat file called PlayerConfig
    public void SaveConfig()
    {
        // Audio
        pConfig.vibrance = brightness;
        pConfig.sfxVolume = sfxVol;
        pConfig.musicVolume = musicVol;
        pConfig.bFullscreen = Screen.fullScreen;

        // Controller buttons
        pConfig.kcFaceBottom = kcJump;
        pConfig.kcFaceBottom2 = kcJump2;
        pConfig.kcFaceLeft = kcRun;
        pConfig.kcFaceLeft2 = kcRun2;
        pConfig.kcRightTrigger = kcTransform;
        pConfig.kcRightTrigger2 = kcTransform2;
        pConfig.kcLeftTrigger = kcAltTrans;
        pConfig.kcLeftTrigger2 = kcAltTrans2;
        pConfig.kcStart = kcStart;
        pConfig.kcStart2 = kcStart2;
        pConfig.kcSelect = kcSelect;
        pConfig.kcSelect2 = kcSelect2;
        pConfig.kcBack = kcBack;

        // VSYNC and Screen setting
        pConfig.gQuality = QualitySettings.GetQualityLevel();
        if (QualitySettings.vSyncCount == 1)
        {
            pConfig.bVsync = true;
        }
        else
        {
            pConfig.bVsync = false;
        }
        pConfig.screenHieght = Screen.height;
        pConfig.screenWidth = Screen.width;

        // FileMode.Create truncates the file, so every save replaces the whole config.
        BinaryFormatter bf = new BinaryFormatter();
        using FileStream file = File.Open(Application.persistentDataPath + "/PlayerConfig.dat", FileMode.Create);

        bf.Serialize(file, pConfig);
        file.Close();
    }

    // Load Config file if it exists. Used for resolution settings in game
    public void LoadConfig()
    {
        // PlayerConfig.dat lives in Application.persistentDataPath and is written with
        // BinaryFormatter by SaveConfig.
        if (File.Exists(Application.persistentDataPath + "/PlayerConfig.dat"))
        {
            BinaryFormatter bf = new BinaryFormatter();
            using FileStream file = File.Open(Application.persistentDataPath + "/PlayerConfig.dat", FileMode.Open);

            pConfig = (PlayerConfig)bf.Deserialize(file);
            file.Close();

            // Audio
            sfxVol = pConfig.sfxVolume;
            musicVol = pConfig.musicVolume;

            // VSYNC
            if (pConfig.bVsync)
            {
                QualitySettings.vSyncCount = 1;
            }
            else
            {
                QualitySettings.vSyncCount = 0;
            }
            brightness = pConfig.vibrance;
            Screen.fullScreen = pConfig.bFullscreen;

            // Controller buttons
            kcJump = pConfig.kcFaceBottom;
            kcJump2 = pConfig.kcFaceBottom2;
            kcRun = pConfig.kcFaceLeft;
            kcRun2 = pConfig.kcFaceLeft2;
            kcTransform = pConfig.kcRightTrigger;
            kcTransform2 = pConfig.kcRightTrigger2;
            kcAltTrans = pConfig.kcLeftTrigger;
            kcAltTrans2 = pConfig.kcLeftTrigger2;
            kcStart = pConfig.kcStart;
            kcStart2 = pConfig.kcStart2;
            kcSelect = pConfig.kcSelect;
            kcSelect2 = pConfig.kcSelect2;
            kcBack = pConfig.kcBack;
        }

        else
        {
            // On first run the defaults are applied and saved straight away, so the next launch
            // finds a config file.
            sfxVol = 0.5f;
            musicVol = 0.5f;
            QualitySettings.vSyncCount = 1;
            brightness = 0.5f;
            Screen.fullScreen = true;
            pConfig = new PlayerConfig();
            pConfig.sfxVolume = sfxVol;
            pConfig.musicVolume = musicVol;
            pConfig.vibrance = brightness;
            pConfig.bFullscreen = true;
            pConfig.bVsync = true;
            pConfig.screenWidth = Screen.width;
            pConfig.screenHieght = Screen.height;

            kcJump = KeyCode.Joystick1Button0;
            kcJump2 = KeyCode.Space;
            kcRun = KeyCode.Joystick1Button2;
            kcRun2 = KeyCode.X;
            kcTransform = KeyCode.Joystick1Button5;
            kcTransform2 = KeyCode.LeftShift;
            kcAltTrans = KeyCode.Joystick1Button4;
            kcAltTrans2 = KeyCode.S;
            kcStart = KeyCode.Joystick1Button7;
            kcStart2 = KeyCode.Escape;
            kcSelect = KeyCode.Joystick1Button6;
            kcSelect2 = KeyCode.A;
            kcBack = KeyCode.Joystick1Button1;
            SaveConfig();
        }
    }
    #endregion Settings

    #region save_Load_Operation

    public void Save(string name)
    {
        // Collect world location
        if (name != null)
        {
            // In scene 4 the live player x and y are stored; elsewhere the last stored world
            // position is kept. z always comes from vWorldLevelPOS. worldPos needs at least three
            // elements.
            if (SceneManager.GetActiveScene().buildIndex == 4)
            {
                gameSave.worldPos[0] = player.position.x;
                gameSave.worldPos[1] = player.position.y;
            }
            else
            {
                gameSave.worldPos[0] = vWorldLevelPOS.x;
                gameSave.worldPos[1] = vWorldLevelPOS.y;
            }
            gameSave.worldPos[2] = vWorldLevelPOS.z;
        }

       
        // Save game save for local storage
        if (name != null && name.Length > 0)
        {
            gameSave = new GameData();
            gameSave.name = name;
            BinaryFormatter bf = new BinaryFormatter();
            using FileStream file = File.Open(Application.persistentDataPath + "/" + name + ".dat", FileMode.Create);
            bf.Serialize(file, gameSave);
            file.Close();
        }

        // The JSON goes to Steam remote storage under the given name. A local .dat copy is written
        // only when name is non-empty.
        if (SteamManager.Initialized)
        {
            string updateString = JsonUtility.ToJson(gameSave);
            byte[] data = System.Text.Encoding.ASCII.GetBytes(updateString);
            SteamAPICall_t writeCall = SteamRemoteStorage.FileWriteAsync(name, data, (uint)data.Length);
            OnRemoteStorageFileWriteAsyncCompleteCallResult.Set(writeCall);
        }
        
    }
    /// <summary>
    /// With Steam initialised the save goes only to remote storage under gameSave.name. Otherwise
    /// only the local .dat file is written.
    /// </summary>
    public void Save()
    {
        // Collect world location
        if (gameSave.name != null )
        {
            if (SceneManager.GetActiveScene().buildIndex == 4)
            {
                gameSave.worldPos[0] = player.position.x;
                gameSave.worldPos[1] = player.position.y;
            }
            else
            {
                gameSave.worldPos[0] = vWorldLevelPOS.x;
                gameSave.worldPos[1] = vWorldLevelPOS.y;
            }
            gameSave.worldPos[2] = vWorldLevelPOS.z;
        }

        // Conditional is only here for testing
        if (SteamManager.Initialized)
        {
            string updateString = JsonUtility.ToJson(gameSave);
            byte[] data = System.Text.Encoding.ASCII.GetBytes(updateString);
            SteamAPICall_t writeCall = SteamRemoteStorage.FileWriteAsync(gameSave.name, data, (uint)data.Length);
            OnRemoteStorageFileWriteAsyncCompleteCallResult.Set(writeCall);
        }
        else
        {
            
            // Save game save for local storage
            BinaryFormatter bf = new BinaryFormatter();
            using FileStream file = File.Open(Application.persistentDataPath + "/" + gameSave.name + ".dat", FileMode.Create);
            bf.Serialize(file, gameSave);
            file.Close();
        }
    }

    // Method used to load file information
    public void Load( string name)
    {
        // Skip if condition. Was only here for testing
        if (SteamManager.Initialized)
        {
            // With Steam up the remote file is read; otherwise the local .dat is read. If neither
            // path is taken, gameSave is left as it was.
            byte[] data = new byte[SteamRemoteStorage.GetFileSize(name)];
            SteamRemoteStorage.FileRead(name, data, data.Length);
            string json = System.Text.Encoding.ASCII.GetString(data);

            // Save information
            gameSave = JsonUtility.FromJson<GameData>(json);
            vWorldLevelPOS = new Vector3(gameSave.worldPos[0], gameSave.worldPos[1], gameSave.worldPos[2]);
        }
        
        else if (File.Exists(Application.persistentDataPath + "/" + name + ".dat"))
        {
            BinaryFormatter bf = new BinaryFormatter();
            using FileStream file = File.Open(Application.persistentDataPath + "/" + name + ".dat", FileMode.Open);
            gameSave = (GameData)bf.Deserialize(file);
            file.Close();
            
            // Check save name and name.
            if (gameSave.name != name)
            {
                gameSave.name = name;
            }
            memoryName = gameSave.name;
            vWorldLevelPOS = new Vector3(gameSave.worldPos[0], gameSave.worldPos[1], gameSave.worldPos[2]);
        } 
    }

    public GameData ReadFile( string name)
    {
        // This is returned unchanged when no save is found, so callers get a default GameData in
        // that case.
        GameData saveData = new GameData();

        if (SteamManager.Initialized)
        {
            if (SteamRemoteStorage.FileExists(name))
            {
                byte[] data = new byte[SteamRemoteStorage.GetFileSize(name)];
                SteamRemoteStorage.FileRead(name, data, data.Length);
                string json = System.Text.Encoding.ASCII.GetString(data);

                // Save information
                return JsonUtility.FromJson<GameData>(json);
            }
        }
        
        else if (File.Exists(Application.persistentDataPath + "/" + name + ".dat"))
        {
            BinaryFormatter bf = new BinaryFormatter();
            using FileStream file = File.Open(Application.persistentDataPath + "/" + name + ".dat", FileMode.Open);
            saveData = (GameData)bf.Deserialize(file);
            file.Close();
        }

        return saveData;
    }

    // Used for background save to 1-3 to save across levels
    public bool SaveExist( string name)
    {
        // Only the local .dat file is checked, not Steam remote storage.
        if (File.Exists(Application.persistentDataPath + "/" + name + ".dat"))
        {
            return true;
        }
        else
        {
            return false;
        }
    }
    #endregion save_Load_Operation


    public void EnableGravity()
    {
        cMotion.GravityOn();
    }

    public void DisableGravity()
    {
        cMotion.GravityOff();
    }

    public void ShakeCamera()
    {
        playerCam.ShakeCamera();
    }

    #region Pause_Menu
    public void PauseGame()
    {
        // Disable any debugging texts
        HideImmediateLevelName();

        // Disable cam extra cam on pause
        playerCam.DisableExtraCam();
        bPause = true;
        DeactivateInput();
        PauseSound();
        PauseHUD();
        // With timeScale 0, FixedUpdate stops and scaled waits stall, which halts player movement
        // and the HUD clock. Realtime fades keep running.
        Time.timeScale = 0.0f;
        if (pauseMenuLink == null)
        {
            // Any previous pause menu is destroyed and a fresh instance shown.
            pauseMenuLink = Instantiate(pauseMenu, Vector3.zero, Quaternion.identity);
        }
        else
        {
            Destroy(pauseMenuLink);
            pauseMenuLink = Instantiate(pauseMenu, Vector3.zero, Quaternion.identity);
        }

        // Enable genric canvas and turn basic camera's motion off
        pauseMenuLink.gameObject.SetActive(true);
        gameObject.SetActive(true);
        playerCam.gameObject.SetActive(true);
    }

    // Doesnt stop the music
    public void PauseGameLite()
    {
        Time.timeScale = 0f;
    }

    // Enable extra cam after pausing
    public void EnableExtraCam()
    {
        playerCam.EnableExtraCam();
    }

    public void ForceExtraCam()
    {
        playerCam.ForceExtraCam();
    }

    public void DisableExtraCam()
    {
        playerCam.DisableExtraCam();
    }

    public void UnPauseGame()
    {
        // The level name returns only in scene 4, and only if it was showing when the pause hid
        // it.
        if (bLevelName && levelIndex == 4)
        {
            ShowLevelName();
        }
        // Enable cam extra cam on unpause
        playerCam.EnableExtraCam();
        bPause = false;

        // While the score card is up, input, sound, HUD and time scale stay as the pause left
        // them.
        if (!bScoreCard)
        {
            ActivateInput();
        
            gInput.bPause = false;
            ResumeSound();
            UnPauseHUD();
            Time.timeScale = 1f;
        }
    }

    public void UnPauseGameLite()
    {
        Time.timeScale = 1f;
    }

    public void ResetPause()
    {
        gInput.bPause = false;
        Time.timeScale = 1f;
    }
    #endregion Pause_Menu

    #region Camera_Constraint_Settings
    // Perform a camera constriant capture
    private void StoreCurrentXCamConstraint( Vector2 xCons)
    {
        xCamConstraint = xCons;
    }
    private void StoreCurrentYCamConstraint( Vector2 yCons)
    {
        yCamConstraint = yCons;
    }
    public void CaptureWorldCamConst()
    {
        // AsyncLoadLevel calls this when leaving scene 4, so SetWorldCamConstraints can put these
        // limits back.
        xCamConstraint.x = playerCam.xMin;
        xCamConstraint.y = playerCam.xMax;
        yCamConstraint.x = playerCam.yMin;
        yCamConstraint.y = playerCam.yMax;
    }

    public void SetWorldCamConstraints()
    {
        // Save default constriants on the x
        if (xCamConstraint.x != 0)
        {
            playerCam.xMin = xCamConstraint.x;
            playerCam.xMinCache = xCamConstraint.x;
        }
        if (xCamConstraint.y != 0)
        {
            playerCam.xMax = xCamConstraint.y;
            playerCam.xMaxCache = xCamConstraint.y;
        }

        
        // Save default constraints on the y
        if (yCamConstraint.x != 0)
        {
            playerCam.yMin = yCamConstraint.x;
            playerCam.yMinCache = yCamConstraint.x;
        }
        if(yCamConstraint.y != 0)
        {
            playerCam.yMax = yCamConstraint.y;
            playerCam.yMaxCache = yCamConstraint.y;
        }
    }

    public void CaptureChkPointCamConst()
    {
        xCheckCamConstraint.x = playerCam.xMin;
        xCheckCamConstraint.y = playerCam.xMax;
        yCheckCamConstraint.x = playerCam.yMin;
        yCheckCamConstraint.y = playerCam.yMax;
        captureCamPos = this.GetCamLocation();
    }

    /// <summary>
    /// This applies unconditionally, so CaptureChkPointCamConst must run first. Otherwise every
    /// limit and the camera position are set from zero vectors.
    /// </summary>
    public void SetChkPointCamConstraints()
    {
        // Save default constriants on the x
        playerCam.SetCamPosition(captureCamPos);

        // Save default constriants on the x
        playerCam.xMin = xCheckCamConstraint.x ;
        playerCam.xMinCache = xCheckCamConstraint.x;

        playerCam.xMax = xCheckCamConstraint.y;
        playerCam.xMaxCache = xCheckCamConstraint.y;

        // Save default constraints on the y
        playerCam.yMin = yCheckCamConstraint.x;
        playerCam.yMinCache = yCheckCamConstraint.x;

        playerCam.yMax = yCheckCamConstraint.y;
        playerCam.yMaxCache = yCheckCamConstraint.y;
    }
    #endregion Camera_Constraint_Settings

    #region Score_Screen Actions
    // Disable score
    public void ScoreCardHUDDisable()
    {
        bScoreCard = true;
        DisableHUD();
    }

    // Reset the timer when the player restarts the level
    public void ResetTimeOnSpawn()
    {
        bTimerReset = true;
    }

    public void ResetVariableMMenu()
    {
        SetLevelName(string.Empty);
        vWorldLevelPOS = Vector3.zero;
        playerCam.MainMenuReset();
    }

    public void SetFullscreen( bool stat)
    {
        // Only the stored preference and the cursor change here; Screen.fullScreen is not touched.
        pConfig.bFullscreen = stat;
        if (stat)
        {
            Cursor.visible = false;
        }
        else
        {
            Cursor.visible = true;
        }
        
    }

    public bool GetFullScreenConfig()
    {
        // Without a config, fullscreen is reported, matching the defaults.
        if (pConfig != null)
        {
            return pConfig.bFullscreen;
        }
        else
            return true;
    }
    #endregion

    #region Fade_Methods
    // Fade In methods
    public void FadeIn()
    {
        StartCoroutine("FadeInStandard");
    }

    // Fade out methods
    public void FadeOut()
    {
        StartCoroutine("FadeOutBlack");
    }

    public void FadeOut( int delay)
    {
        iFadeDelay = delay;
        StartCoroutine("FadeOutBlack");
    }

    // Fade out white
    public void FadeToWhite()
    {
        StartCoroutine("FadeOutWhite");
    }

    public void FadeToBlack()
    {
        StartCoroutine("FadeOutBlack");
    }
    #endregion Fade_Methods

    #region Cutscene

    // Linked from cutscene trigger.
    public void CutsceneCam()
    {
        // Set cam to default postion
        playerCam.MainMenuReset();
    }

    // Call the intro handler
    public void EnableCutscene()
    {
        cutscene.StartCutscene();
    }

    // From the intro handler after coroutine has been prepared.
    public void RegisterCutsceneHandler(IntroHandler ic)
    {
        cutscene = ic;
    }

    // Free the camera
    public void FreeCam()
    {
        playerCam.FreeCam();
    }

    // Used in ending, to turn it off.
    public void SideScrollerCam()
    {
        playerCam.SideScrollerCam();
    }

    public void SetPlayerCam(Transform reference)
    {
        playerCam.SetEverything(reference);
    }
    #endregion Cutscene

    #region Steam_Logic
    // Award achievements by their name
    public void SteamEvent(string eventName)
    {
        if (SteamManager.Initialized)
        {
            SteamUserStats.SetAchievement(eventName);
            SteamUserStats.StoreStats();
        }
    }

    // Set stats on steam
    public void SteamStats(string aName, int aValue)
    {
        // Deaths is read, incremented and stored before the named stat is set.
        int deaths = 0;
        if (SteamManager.Initialized)
        {
            SteamUserStats.GetStat("Deaths", out deaths);
            if (aName == "Death")
            {
                SteamUserStats.SetStat("Deaths", deaths + 1);
                SteamUserStats.StoreStats();
            }
            SteamUserStats.SetStat(aName, aValue);
            SteamUserStats.StoreStats();
        }
    }
    #endregion Steam_Logic

    #region Forces
    // Used for cloud effect in air zone
    public Rigidbody GetCharRBody()
    {
        if (cMotion != null)
        {
            return cMotion.GetRigidBody();
        }
        else
            return null;
    }
    #endregion Forces

    #region Brightness
    // Change the ambient light only, changing the emission of
    // the skybox won't work.
    public void SetBrightness( float brightnessValue)
    {
        playerCam.SetBrightness(brightnessValue);
        brightness = brightnessValue;
    }
    #endregion Brightness

    #region Plant_Operations
    public void SpringPlantGroundDelay()
    {
        cMotion.SpringPlantTrigger();
    }
    #endregion Plant_Operations

    // For Cutscene Camera changes
    public void SetCameraType( int cType)
    {
        playerCam.SetCameraType(cType);
    }

    #region Ending_Cinematic
    // Display the portal on the player hud
    public void ShowPortal()
    {
        bPortalShowing = true;
    }

    // Called after the level is done
    public void DisablePortalShowing()
    {
        bPortalShowing = false;
    }

    // Get status of portal
    public bool GetPortalShowingStat()
    {
        return bPortalShowing;
    }

    // Activates or deactivates cutscenes
    public void CutsceneActive()
    {
        bCutscene = true;
    }

    public void CutsceneDone()
    {
        bCutscene = false;
    }

    // Load Ending Cinematic
    public void LoadEndScene()
    {
        bMotion = false;
        // High background priority speeds the load while the white fade runs. It returns to Normal
        // once the scene activates.
        Application.backgroundLoadingPriority = ThreadPriority.High;
        FadeToWhite();
        asyncLoading = SceneManager.LoadSceneAsync(56);
        asyncLoading.allowSceneActivation = false;
        StartCoroutine("EndSceneHandler");
    }

    IEnumerator EndSceneHandler()
    {
        // Same 0.9 hold as in AsyncLevelLoad. The 3 s WaitForSeconds after it counts scaled time.
        while (asyncLoading.progress < 0.9f)
        {
            yield return new WaitForEndOfFrame();
        }

        yield return new WaitForSeconds(3f);

        asyncLoading.allowSceneActivation = true;

        yield return new WaitForEndOfFrame();
        Application.backgroundLoadingPriority = ThreadPriority.Normal;
        FadeIn();
    }
    #endregion Ending_Cinematic



    public int CurrentScene()
    {
        return SceneManager.GetActiveScene().buildIndex;
    }

    public bool BOtherLevelStat()
    {
        return bOtherLevel;
    }

    public bool GetCrystalTargStat()
    {
        return bCrystalTarg;
    }

    public void SetCrystalTarg(bool stat)
    {
        bCrystalTarg = stat;
    }

    public void ShowLevelName( string lName)
    {
        StopCoroutine("FadeInLevelName");
        StopCoroutine("FadeOutLevelName");
        levelNameFront.enabled = true;
        levelNameShadow.enabled = true;
        levelNameFront.text = lName;
        levelNameShadow.text = lName;
        StartCoroutine("FadeInLevelName");
    }

    public void ShowLevelName()
    {
        StopCoroutine("FadeInLevelName");
        StopCoroutine("FadeOutLevelName");
        levelNameFront.enabled = true;
        levelNameShadow.enabled = true;
        StartCoroutine("FadeInLevelName");
    }

    public void HideLevelName()
    {
        levelNameFront.enabled = false;
        levelNameShadow.enabled = false;
    }

    private void HideImmediateLevelName()
    {
        levelNameFront.enabled = false;
        levelNameShadow.enabled = false;
    }

    IEnumerator FadeInLevelName()
    {
        while (bFading)
        {
            yield return new WaitForEndOfFrame();
        }
        // bLevelName marks the name as shown, so UnPauseGame can bring it back in scene 4.
        bLevelName = true;
        while (levelNameFront.color.a < 1)
        {
            // Time.deltaTime is scaled, so at 5 per second the name fades in within about 0.2 s,
            // and it does not advance while the game is paused.
            levelNameFront.color = new Vector4(levelNameFront.color.r, levelNameFront.color.g, levelNameFront.color.b, levelNameFront.color.a + (Time.deltaTime * 5));
            yield return new WaitForEndOfFrame();
        }
    }

    IEnumerator FadeOutLevelName()
    {
        while (levelNameFront.color.a > 0)
        {
            levelNameFront.color = new Vector4(levelNameFront.color.r, levelNameFront.color.g, levelNameFront.color.b, levelNameFront.color.a - (Time.deltaTime * 5));

            if (bPlayerInPortTrigger)
            {
                ShowLevelName();
                break;
            }
            yield return new WaitForEndOfFrame();
        }
        levelNameFront.enabled = false;
        levelNameShadow.enabled = false;
        bLevelName = false;
    }

    public void PlayerInPortTrigger(bool stat)
    {
        bPlayerInPortTrigger = stat;
    }

    IEnumerator FadeOutBlack()
    {
        bFading = true;
        yield return new WaitForSecondsRealtime(iFadeDelay);
        // The delay from FadeOut(int) applies once and is cleared here, so later fades start
        // immediately.
        iFadeDelay = 0;

        backImage.enabled = true;
        backImage.color = Vector4.zero;
        Vector4 newColor = Vector4.zero;
        // Alpha rises 0.05 per real-time frame, so opaque takes about 20 steps, roughly a third of
        // a second at 60 fps. The realtime waits keep fades running while timeScale is 0.
        while (backImage.color.a < 1)
        {
            newColor.w += 0.05f;
            backImage.color = newColor;
            yield return new WaitForSecondsRealtime(Time.unscaledDeltaTime);
        }

        // Delay until the correct scene is loaded
        yield return new WaitForEndOfFrame();
        // Waiters see bFading drop only after the opaque frame has been drawn.
        bFading = false;
    }

    IEnumerator FadeOutWhite()
    {
        bFading = true;
        yield return new WaitForSecondsRealtime(iFadeDelay);
        iFadeDelay = 0;

        backImage.enabled = true;
        backImage.color = Vector4.one;
        Vector4 newColor = backImage.color;
        newColor.w = 0;
        while (backImage.color.a < 1)
        {
            newColor.w += 0.05f;
            backImage.color = newColor;
            yield return new WaitForSecondsRealtime(Time.unscaledDeltaTime);
        }

        // Delay until the correct scene is loaded
        yield return new WaitForEndOfFrame();
        bFading = false;
    }

    IEnumerator FadeInStandard()
    {
        backImage.enabled = true;
        Vector4 newColor = backImage.color;
        newColor.w = 1;
        bFading = true;
        // The fade restarts from full alpha in the image's current colour. If the image is already
        // clear, the loop never runs and the image is simply disabled.
        while (backImage.color.a > 0)
        {
            newColor.w -= 0.05f;
            backImage.color = newColor;
            yield return new WaitForSecondsRealtime(Time.unscaledDeltaTime);
        }

        bFading = false;
        backImage.enabled = false;
    }

    public void BackScreenEnable()
    {
        backImage.enabled = true;
    }

    public void BackScreenEnableBlack()
    {
        backImage.color = new Vector4(0, 0, 0, 1);
        backImage.enabled = true;
    }

    public void BackScreenDisable()
    {
        backImage.enabled = false;
    }

    public void LoadDefaultHUD()
    {
        powerGel.enabled = true;
        crystal.enabled = true;
        clock.enabled = true;
        powerGelCount.enabled = true;
        powerGelCountShadow.enabled = true;
        clockText.enabled = true;
        clockTextShadow.enabled = true;
        crystalText.enabled = true;
        crystalTextShadow.enabled = true;
        bOtherLevel = false;

        if (!bTimer)
        {
            // The bTimer guard keeps a single HUDTimer running.
            StartCoroutine("HUDTimer");
        }
    }

    public void LoadCrystalRunHUD()
    {
        powerGel.enabled = true;
        crystal.enabled = true;
        clock.enabled = true;
        crystalShard.enabled = true;

        powerGelCount.enabled = true;
        powerGelCountShadow.enabled = true;
        clockText.enabled = true;
        clockTextShadow.enabled = true;
        crystalText.enabled = true;
        crystalTextShadow.enabled = true;
        shardText.enabled = true;
        shardTextShadow.enabled = true;
        shardTextEnd.enabled = true;
        shardTextEndShadow.enabled = true;
        bOtherLevel = false;

        if (!bTimer)
        {
            StartCoroutine("HUDTimer");
        }
    }

    public void LoadLightRunHUD()
    {
        powerGel.enabled = true;
        clock.enabled = true;
        powerGelCount.enabled = true;
        powerGelCountShadow.enabled = true;
        clockText.enabled = true;
        clockTextShadow.enabled = true;
        bOtherLevel = true;

        if (!bTimer)
        {
            StartCoroutine("HUDTimer");
        }
    }

    public void LoadBossHUD()
    {
        powerGel.enabled = true;
        clock.enabled = true;
        powerGelCount.enabled = true;
        powerGelCountShadow.enabled = true;
        clockText.enabled = true;
        clockTextShadow.enabled = true;
        bOtherLevel = true;
        if (!bTimer)
        {
            StartCoroutine("HUDTimer");
        }
    }

    public void LoadWorldHUD()
    {
        // Load collectible count
        crystal.enabled = true;
        crystalText.enabled = true;
        crystalTextShadow.enabled = true;
        crystalText.text = gameSave.collectTotal.ToString();
        crystalTextShadow.text = crystalText.text;
    }

    public void DisableHUD()
    {
        powerGel.enabled = false;
        crystal.enabled = false;
        crystalShard.enabled = false;
        clock.enabled = false;
        powerGelCountShadow.enabled = false;
        powerGelCount.enabled = false;
        clockTextShadow.enabled = false;
        clockText.enabled = false;
        crystalTextShadow.enabled = false;
        crystalText.enabled = false;
        shardTextEndShadow.enabled = false;
        shardTextEnd.enabled = false;
        shardTextShadow.enabled = false;
        shardText.enabled = false;
    }

    // Updates powergel counter
    public void UpdatePowerGelCount( int pCount)
    {
        powerGelCount.text = pCount.ToString();
        powerGelCountShadow.text = powerGelCount.text;
    }

    public void UpdateCollectibelCount( int cCount)
    {
        // The counter always shows a total of 50, e.g. 12 gives "12/50".
        crystalText.text = cCount + "/50";
        crystalTextShadow.text = crystalText.text;
    }

    // Reset the HUD back to zero.
    void ResetHUD()
    {
        powerGelCount.text = "0";
        powerGelCountShadow.text = powerGelCount.text;
        crystalText.text = "0/50";
        crystalTextShadow.text = crystalText.text;
        // Clock
        clockText.text = powerGelCount.text;
        clockTextShadow.text = clockText.text;
    }

    // Used when the character is respawned
    private void SoftResetHUD()
    {
        powerGelCount.text = "0";
        powerGelCountShadow.text = powerGelCount.text;

        // A hard reset clears the crystals. Otherwise the count saved at the last checkpoint is
        // restored on screen and in CharAttrib, e.g. 8 shows "8/50".
        if (bHardReset)
        {
            crystalText.text = "0/50";
        }
        else
        {
            crystalText.text = crystalsCollectedAtCP + "/50";
            CharAttrib.cAttrib.SetCrystalCount(crystalsCollectedAtCP);
        }

        crystalTextShadow.text = crystalText.text;
        shardText.text = "0";
        shardTextShadow.text = shardText.text;
    }

    // Disable HUD and stop timer when the pause goes on
    private void PauseHUD()
    {
        DisableHUD();
        bTimer = false;
        StopCoroutine("HUDTimer");
    }

    // Enable hud base on the index value.
    private void UnPauseHUD()
    {
        // hudIndex 0 is default, 1 light run, 2 crystal run, 3 boss and 4 world. Any other value
        // shows no HUD.
        if (hudIndex == 0)
            LoadDefaultHUD();
        else if (hudIndex == 1)
            LoadLightRunHUD();
        else if (hudIndex == 2)
            LoadCrystalRunHUD();
        else if (hudIndex == 3)
            LoadBossHUD();
        else if (hudIndex == 4)
            LoadWorldHUD();

        // Help from a rare bug where the hud doesn't refresh 
        // after pause.
        if (!bTimer)
        {
            StartCoroutine("HUDTimer");
        }
    }

    private void ReloadHUD()
    {
        if (hudIndex == 0)
        {
            LoadDefaultHUD();
            if (!bTimer)
            {
                StartCoroutine("HUDTimer");
            }
        }

        else if (hudIndex == 1)
        {
            LoadLightRunHUD();
            if (!bTimer)
            {
                StartCoroutine("HUDTimer");
            }
        }

        else if (hudIndex == 2)
        {
            LoadCrystalRunHUD();
            if (!bTimer)
            {
                StartCoroutine("HUDTimer");
            }
        }

        else if (hudIndex == 3)
        {
            LoadBossHUD();
            if (!bTimer)
            {
                StartCoroutine("HUDTimer");
            }
        }
        else if (hudIndex == 4)
        {
            // The world HUD has no clock, so no timer is started for it.
            LoadWorldHUD();
        }
    }

    // Used when the scene changes, called from any scene
    public void SetHUDIndex( int value)
    {
        hudIndex = value;
    }

    // Updates and resets the shard count
    public void UpdateShardCount()
    {
        shardCount ++;

        shardText.text = shardCount.ToString();
        shardTextShadow.text = shardText.text;
    }

    // Timer counter for UI
    IEnumerator HUDTimer()
    {
        // bTimer is set before the first yield, so the Load*HUD guards see it at once and start no
        // second timer. Whoever stops this coroutine must clear bTimer, as PauseHUD does.
        bTimer = true;
        while (true)
        {
            // WaitForSeconds uses scaled time, so the clock stops while Time.timeScale is 0.
            // Seconds spent fading are not counted.
            yield return new WaitForSeconds(1);
            // Don't iterate if the level is loading.
            if (!bFading)
            {
                iTimer++;
            }

            // Only Allow 999 seconds
            if(iTimer > 999)
            {
                iTimer = 999;
            }
            UpdateClockUI();
            clockText.text = iTimer.ToString();
            clockTextShadow.text = clockText.text;
        }
    }

    // Simple acceessor for castinig particles out for trail failure.
    public int GetLevelTime()
    {
        return iTimer;
    }

    public int GetLevelIndex()
    {
        return levelIndex;
    }

    // So this class can turn of motion when a cutscene is active
    public bool CutsceneStat()
    {
        return playerCam.CutsceneStat();
    }

    // Checks to see if the game timer has passed thair assigned times
    // and updates the clock icon.
    private void UpdateClockUI()
    {
        // Make sure level info was found
        if (levInfo != null)
        {
            // Thresholds are tested gold, then silver, then bronze, so they must rise in that
            // order. Example: gold 60, silver 90, bronze 120 gives the silver clock at 75 and the
            // default clock at 130.
            if (iTimer <= levInfo.goldTime)
            {
                clock.sprite = goldClock;
            }
            else if (iTimer <= levInfo.silverTime)
            {
                clock.sprite = silverClock;
            }
            else if (iTimer <= levInfo.bronzeTime)
            {
                clock.sprite = bronzeClock;
            }
            else
            {
                clock.sprite = defaultClock;
            }
        }
    }

    // So the game master will know that the level was successfully completed.
    public void LevelEndTriggered()
    {
        bLevelEndTriggered = true;
    }
    #region Steam_Controller
    private void ShowSteamUser()
    {
        if (SteamManager.Initialized)
        {
            activeUser.text = SteamFriends.GetPersonaName();
            activeUser.enabled = true;
            gradientBack.enabled = true;
        }
    }

    public void HideSteamName()
    {
        gradientBack.enabled = false;
        activeUser.enabled = false;
    }
    #endregion


    // Broadcaster messanger
    public void SetBroadCaster( Broadcaster bc)
    {
        levelBC = bc;
    }

    #region Prompt_Controller
    public void EnablePromptText(string label, bool stat)
    {
        if (stat)
        {
            // stat decides whether the button icon is shown and pulsed along with the text.
            bButton = true;
            promptButton.enabled = true;
        }
        else
        {
            bButton = false;
            promptButton.enabled = false;
        }
        promptText.text = label;
        promptText.enabled = true;
        // Each prompt starts fully visible and fades out first.
        bFlipText = false;
        bPulseText = false;
        PulsePrompt();
    }

    public void UpdatePromptText(string label)
    {
        promptText.text = label;
    }

    public void EnableDeleteText()
    {
        deleteText.text = "Press     or Delete key to delete save.";
        // deleteButton sits at a fixed x of -207 in the gap left inside the sentence above.
        // Rewording the text means moving the button.
        deleteButton.rectTransform.anchoredPosition = new Vector3(-207f, 0, 0);
        bButton = true;
        deleteButton.enabled = true;
        deleteText.enabled = true;
        bFlipText = false;
        bPulseText = false;
        PulseDelete();
    }

    public void DisablePromptText()
    {
        bPulseText = false;
        // Clearing bPulseText ends the pulse coroutine on its next frame.
        promptText.enabled = false;
        promptButton.enabled = false;
        deleteButton.enabled = false;
        deleteText.enabled = false;
    }

    public void PulsePrompt()
    {
        // bPulseText is shared with PulseDelete, so while either pulse is running the other will
        // not start.
        if (!bPulseText)
        {
            bPulseText = true;
            StartCoroutine("PulsePromptText");
        }
    }

    public void PulseDelete()
    {
        if (!bPulseText)
        {
            bPulseText = true;
            StartCoroutine("PulseDeleteText");
        }
    }

    // Animation for prompt text
    IEnumerator PulsePromptText()
    {
        Color tempColor = Color.white;
        while (bPulseText)
        {
            if (bFlipText)
            {
                // Alpha moves 1.5 per second of scaled time, so one fade takes about 0.67 s and a
                // full pulse about 1.33 s. The pulse starts at full and fades out first because
                // bFlipText is false.
                tempColor.a += Time.deltaTime * 1.5f;
                if (tempColor.a > 1)
                {
                    tempColor.a = 1;
                    bFlipText = false;
                }
                promptText.color = tempColor;
                if (bButton)
                {
                    promptButton.color = tempColor;
                }
            }
            else
            {
                tempColor.a -= Time.deltaTime * 1.5f;
                if (tempColor.a < 0)
                {
                    tempColor.a = 0;
                    bFlipText = true;
                }
                promptText.color = tempColor;
                if (bButton)
                {
                    promptButton.color = tempColor;
                }
            }
            yield return new WaitForEndOfFrame();
        }
    }

    // Animation for delete text
    IEnumerator PulseDeleteText()
    {
        Color tempColor = Color.white;
        while (bPulseText)
        {
            if (bFlipText)
            {
                tempColor.a += Time.deltaTime * 1.5f;
                if (tempColor.a > 1)
                {
                    tempColor.a = 1;
                    bFlipText = false;
                }
                deleteText.color = tempColor;
                if (bButton)
                {
                    deleteButton.color = tempColor;
                }
            }
            else
            {
                tempColor.a -= Time.deltaTime * 1.5f;
                if (tempColor.a < 0)
                {
                    tempColor.a = 0;
                    bFlipText = true;
                }
                deleteText.color = tempColor;
                if (bButton)
                {
                    deleteButton.color = tempColor;
                }
            }
            yield return new WaitForEndOfFrame();
        }
    }
    #endregion


    public void EnableAO()
    {
        playerCam.EnableAO();
    }

    public void DisableAO()
    {
        playerCam.DisableAO();
    }

    #region Steam
    // Steam Logic
    private CallResult<RemoteStorageFileWriteAsyncComplete_t> OnRemoteStorageFileWriteAsyncCompleteCallResult;
    void OnRemoteStorageFileWriteAsyncComplete(RemoteStorageFileWriteAsyncComplete_t pCallback, bool bIOFailure)
    {
        Debug.Log("[" + RemoteStorageFileWriteAsyncComplete_t.k_iCallback + " - RemoteStorageFileWriteAsyncComplete] - " + pCallback.m_eResult);
    }
    #endregion Steam

    public bool bShowKeyboard;

    #region Checkpoints
    // Checkpoint collectible count
    public void SaveCollectibleCount()
    {
        crystalsCollectedAtCP = CharAttrib.cAttrib.GetCollectibeCount();
    }

    // Clear the crystal count before loading the next level incase the player is re-entering
    // a previous run.
    public void ResetCheckpointCount()
    {
        crystalsCollectedAtCP = 0;
    }

    // Special script that check to see if a checkpoint
    // was hit and locks the value.
    public void SetCollectContainter( CollectibleCounter cc)
    {
        collectCounter = cc;
    }

    public void CheckpointLock()
    {
        // If collect counter is set, lock it down and perform the save.
        if(collectCounter != null)
        {
            // The count is captured before the counter is locked.
            SaveCollectibleCount();
            collectCounter.LockState();
        }
        else
        {
            print("collector not assigned");
        }
    }
    #endregion Checkpoints

}
