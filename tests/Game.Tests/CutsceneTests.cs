using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class CutsceneTests : EngineTest
{
	GameMaster Scenes()
	{
		var names = new string[57];
		names[3] = "MainMenu";
		names[4] = "WorldLevel";
		names[56] = "Ending";
		SceneManager.SetBuildScenes(names);
		return MenuKit.GameMaster();
	}

	// A10: a new game starts the intro; after its first second, holding a key 2 s skips to the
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
		PlayerLoop.Step(120);
		Assert.True(intro.skipText.activeSelf);
		Assert.Null(gm.GetLoadedLevel());
		PlayerLoop.Step(110);
		Assert.Equal("WorldLevel", gm.GetLoadedLevel());
	}

	// A10: the crystal's transformation loads the ending; there the launcher fades in and starts
	// the cutscene, which shows "The End", runs its camera shots and ends on the credits.
	[Fact]
	public void EndingShowsTheEndRunsItsShotsAndRollsCredits()
	{
		GameMaster gm = Scenes();
		Make<CrystalTransformation>("Crystal", c => c.fDelay = 1f).Transformation();
		PlayerLoop.Step(250);
		Assert.Equal(56, SceneManager.GetActiveScene().buildIndex);

		var cutscene = new GameObject("Cutscene");
		cutscene.SetActive(false);
		cutscene.AddComponent<AudioSource>();
		EndGameHandler end = cutscene.AddComponent<EndGameHandler>();
		end.aListener = cutscene.AddComponent<AudioListener>();
		end.theEnd = cutscene.AddComponent<GUIText>();
		end.credits = MenuKit.Credits();
		Make<EndGameLauncher>("Launcher", l => l.go = cutscene);
		PlayerLoop.Step(30);
		Assert.True(cutscene.activeSelf);

		end.ShowEnd();
		SceneHandler shots = Make<SceneHandler>("Shots", s => s.cutscene = new[]
		{
			new SceneSequence { seqLength = 1f },
			new SceneSequence { seqLength = 1f, camLocation = new Vector3(5f, 2f, -10f), subTitles = "Home", textGUI = end.theEnd },
		});
		shots.ActivateCutScene();
		Assert.True(gm.CutsceneStat());
		PlayerLoop.Step(60);
		Assert.Equal(1f, end.theEnd.color.a, 1);
		Assert.Equal("Home", end.theEnd.text);
		Assert.Equal(new Vector3(5f, 2f, -10f), gm.playerCam.transform.position);
		PlayerLoop.Step(60);
		Assert.False(gm.CutsceneStat());

		end.FadeOut();
		PlayerLoop.Step(60);
		Assert.True(Object.FindObjectOfType<CreditsScroll>().bEnd);
	}
}
