using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The boot through the game's code, on the scene 0 the console host builds.
public class BootTests : EngineTest
{
	static List<int> Boot()
	{
		var loaded = new List<int>();
		Scenes.Boot(s => loaded.Add(s.buildIndex));
		return loaded;
	}

	[Fact]
	public void BootWritesConfigThenSplashOrAnyKeyLoadsMainMenuAndALaterBootReadsConfig()
	{
		// First run: defaults written; the splash timer starts the game; the load keeps only the permanent object.
		List<int> loaded = Boot();
		PlayerLoop.Step();
		Assert.True(File.Exists(Path.Combine(dataPath, "PlayerConfig.dat")));
		Assert.Equal(0.5f, GameMaster.gMaster.sfxVol);
		GameObject master = GameMaster.gMaster.gameObject, splash = GameObject.Find("Splash");
		Scenes.StepUntilMainMenu();
		Assert.Equal(new[] { 0, 3 }, loaded);
		Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
		Assert.False(splash);
		Assert.True(master);
		Assert.NotNull(Object.FindObjectOfType<MenuLoader>());
		HideOnLoad guide = Make<HideOnLoad>("Guide", h => h.gameObject.AddComponent<MeshRenderer>());	// an editor-only marker
		PlayerLoop.Step();
		Assert.False(guide.GetComponent<MeshRenderer>());
		GameMaster.gMaster.sfxVol = 0.25f;
		GameMaster.gMaster.SaveConfig();
		// The fade screen's fade to black ends black with the fade flag down.
		FadeScreen fade = Object.FindObjectOfType<FadeScreen>();
		fade.fadeTexture.texture = new Texture2D();
		fade.FadeToBlack();
		PlayerLoop.Step(60);
		Assert.Equal(1f, fade.fadeTexture.color.a);
		Assert.False(GameMaster.gMaster.bFading);

		// Later run: the config is read; any key skips the splash to the loading screen and the main menu.
		PlayerLoop.Reset();
		Application.SetPersistentDataPath(dataPath);
		loaded = Boot();
		PlayerLoop.Step();
		Assert.Equal(0.25f, GameMaster.gMaster.sfxVol);
		Input.SetKey(KeyCode.Space, true);
		PlayerLoop.Step(10);
		Input.SetKey(KeyCode.Space, false);
		PlayerLoop.Step(30);
		Assert.NotNull(Object.FindObjectOfType<LoadingScreenText>());
		Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
		Scenes.StepUntilMainMenu();
		Assert.Equal(new[] { 0, 3 }, loaded);
		Assert.True(Time.frameCount < 150);
	}

	// A scene's own game master meets the kept one: the newcomer goes, the kept one stays and alone
	// answers the loads.
	[Fact]
	public void ASecondGameMasterGoesAndTheKeptOneAloneAnswersLoads()
	{
		GameMaster gm = TestScenes.Level(5);
		GameObject second = MenuKit.GameMaster().gameObject;
		Assert.True(GameMaster.gMaster);
		Assert.False(second);
		SceneManager.Load(5);
		PlayerLoop.Step();
		Assert.True(gm.GetCharRBody());	// its own player, not one the gone master spawned over it
	}
}
