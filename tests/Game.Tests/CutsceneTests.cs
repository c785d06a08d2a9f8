/*
 * Runs the intro and ending cutscenes frame by frame. Each test first sets up the scene table and
 * game master through Scenes, wires the cutscene components by hand, and then alternates calls and
 * PlayerLoop.Step counts with checks on what is shown and which level the game master has loaded.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class CutsceneTests : EngineTest
{
	/// <summary>
	/// Fills the build scene table with the array index as the build index. Only 3, 4 and 56 get
	/// names, so the ending's buildIndex 56 and the loaded name "WorldLevel" both come from here;
	/// 57 is the smallest length that holds index 56.
	/// </summary>
	GameMaster Scenes()
	{
		var names = new string[57];
		names[3] = "MainMenu";
		names[4] = "WorldLevel";
		names[56] = "Ending";
		SceneManager.SetBuildScenes(names);
		return MenuKit.GameMaster();
	}

	// A new game starts the intro; after its first second, holding a key 2 s skips to the
	// new game's world map.
	[Fact]
	public void IntroSkipsToNewGameWhenAKeyIsHeld()
	{
		GameMaster gm = Scenes();
		IntroHandler intro = MenuKit.Intro();
		gm.EnableCutscene();
		Assert.True(intro.comet.activeSelf);
		Assert.True(intro.camAC.enabled);
		Assert.True(intro.acControllers[0].GetBool("bStart"));

		Input.SetKey(KeyCode.K, true);
		// The key is held from the first frame. After 120 steps the skip prompt shows but no level
		// is requested yet, and the further 110 steps carry the hold past its end.
		PlayerLoop.Step(120);
		Assert.True(intro.skipText.activeSelf);
		Assert.Null(gm.GetLoadedLevel());
		PlayerLoop.Step(110);
		Assert.Equal("WorldLevel", gm.GetLoadedLevel());
	}

	/// <summary>
	/// Passes the parent's transform on, so callers can hand in the GameObject itself.
	/// </summary>
	static T Part<T>(GameObject parent, string name) where T : Component
	{
		return TestScenes.Part<T>(parent.transform, name);
	}

	// The other intro cutscenes, run by their animation events: Play fades to their shots,
	// listener and music; a key held 2 s once input is allowed skips both to the new game.
	[Fact]
	public void IntroCutscenesPlayOnTheirEventsAndSkipOnAHeldKey()
	{
		GameMaster gm = Scenes();
		var go = new GameObject("Intro");
		// The object stays inactive while the fields are filled, so the components' start-up runs
		// only once it is activated, with every reference already set.
		go.SetActive(false);
		IntroCutscene intro = go.AddComponent<IntroCutscene>();
		intro.aListener = go.AddComponent<AudioListener>();
		intro.levelMusic = go.AddComponent<AudioSource>();
		intro.cutsceneMusic = go.AddComponent<AudioSource>();
		intro.gText = go.AddComponent<GUIText>();
		intro.camAnim = go.AddComponent<Animation>();
		intro.characters = new[] { new GameObject("Gulock") };
		intro.characters[0].SetActive(false);
		CutsceneFunctions shots = go.AddComponent<CutsceneFunctions>();
		shots.cutsceneCam = go.AddComponent<Camera>();
		shots.aListener = Part<AudioListener>(go, "Ears");
		shots.rays = Part<MeshRenderer>(go, "Rays");
		shots.crystalMesh = Part<MeshRenderer>(go, "Crystal");
		shots.lMusic = Part<LevelMusic>(go, "Music");
		shots.lMusic.levelMusic = shots.lMusic.gameObject.AddComponent<AudioSource>();
		shots.lMusic.levelMusic2 = shots.lMusic.gameObject.AddComponent<AudioSource>();
		shots.lMusic.levelMusic2.volume = 0f;
		shots.aClip = new AudioClip();
		shots.introGulock = new GameObject("IntroGulock");
		shots.animatedElements = new GameObject("Elements");
		shots.animatedElements.SetActive(false);
		shots.animAC = go.AddComponent<Animator>();
		shots.animAC.enabled = false;
		shots.skipText = new GameObject("Skip");
		shots.skipText.SetActive(false);
		go.SetActive(true);
		// Activation leaves both listeners off; only the Play calls below turn them on.
		Assert.False(intro.aListener.enabled || shots.aListener.enabled);

		intro.Play();
		shots.Play();
		// 120 steps let both fades finish before the shots, the music clip and the first take are
		// checked.
		PlayerLoop.Step(120);
		Assert.True(intro.aListener.enabled && intro.characters[0].activeSelf && intro.camAnim.IsPlaying("Take01"));
		Assert.True(shots.aListener.enabled && shots.animatedElements.activeSelf && shots.animAC.enabled);
		Assert.Same(shots.aClip, shots.lMusic.levelMusic2.clip);
		intro.PlayClip();
		Assert.True(intro.camAnim.IsPlaying("Take02"));

		// The hold counts only after AllowInput. After 60 steps both skip prompts show; after 160
		// in all the game has skipped and both prompts are hidden again.
		intro.AllowInput();
		Input.SetKey(KeyCode.K, true);
		PlayerLoop.Step(60);
		Assert.True(intro.gText.enabled && shots.skipText.activeSelf);
		Assert.Null(gm.GetLoadedLevel());
		PlayerLoop.Step(100);
		Assert.False(intro.gText.enabled || shots.skipText.activeSelf);
		Assert.Equal("WorldLevel", gm.GetLoadedLevel());
	}

	// The crystal's transformation loads the ending; there the launcher fades in and starts
	// the cutscene, which shows "The End", runs its camera shots and ends on the credits.
	[Fact]
	public void EndingShowsTheEndRunsItsShotsAndRollsCredits()
	{
		GameMaster gm = Scenes();
		Make<CrystalTransformation>("Crystal", c => c.fDelay = 1f).Transformation();
		// With fDelay 1, 250 steps are enough for the transformation to load build index 56, the
		// ending.
		PlayerLoop.Step(250);
		Assert.Equal(56, SceneManager.GetActiveScene().buildIndex);

		var cutscene = new GameObject("Cutscene");
		cutscene.SetActive(false);
		cutscene.AddComponent<AudioSource>();
		EndGameHandler end = cutscene.AddComponent<EndGameHandler>();
		end.aListener = cutscene.AddComponent<AudioListener>();
		end.theEnd = cutscene.AddComponent<GUIText>();
		end.credits = MenuKit.Credits();
		EndCutsceneHandler events = cutscene.AddComponent<EndCutsceneHandler>();
		events.charactersAC = new[] { cutscene.AddComponent<Animator>() };
		events.crystalAnim = Part<Animator>(cutscene, "Crystal");
		events.crystalAnim.enabled = false;
		events.credits = end.credits;
		Make<EndGameLauncher>("Launcher", l => l.go = cutscene);
		// Within 30 steps the launcher activates the inactive cutscene, and that starts its
		// characters' animators.
		PlayerLoop.Step(30);
		Assert.True(cutscene.activeSelf);
		Assert.True(events.charactersAC[0].GetBool("bStart"));
		events.TransformCrystal();
		Assert.True(events.crystalAnim.enabled);

		end.ShowEnd();
		// There are two one-second sequences. After 60 steps the second has taken over and set its
		// subtitle and camera position; after 120 the cutscene flag clears.
		SceneHandler shots = Make<SceneHandler>("Shots", s => s.cutscene = new[]
		{
			new SceneSequence { seqLength = 1f },
			new SceneSequence { seqLength = 1f, camLocation = new Vector3(5f, 2f, -10f), subTitles = "Home", textGUI = end.theEnd },
		});
		shots.ActivateCutScene();
		Assert.True(gm.CutsceneStat());
		PlayerLoop.Step(60);
		// A precision of 1 compares alpha to one decimal place, so the fade only has to be all but
		// done.
		Assert.Equal(1f, end.theEnd.color.a, 1);
		Assert.Equal("Home", end.theEnd.text);
		Assert.Equal(new Vector3(5f, 2f, -10f), gm.playerCam.transform.position);
		PlayerLoop.Step(60);
		Assert.False(gm.CutsceneStat());

		// FadeOut sets the end flag on the first scroll; Credits then brings a second
		// CreditsScroll.
		end.FadeOut();
		PlayerLoop.Step(60);
		Assert.True(Object.FindObjectOfType<CreditsScroll>().bEnd);
		events.Credits();
		PlayerLoop.Step(60);
		Assert.Equal(2, Object.FindObjectsOfType<CreditsScroll>().Length);
	}
}
