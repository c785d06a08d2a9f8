using UnityEngine;
using UnityEngine.Rendering;
using Xunit;

public class MenuTests : EngineTest
{
	// Any key fades the title and brings in the menu prefab; arrows wrap the highlight, the
	// second jump key opens a linked pane, Escape goes back to the parent, then to the title.
	[Fact]
	public void TitleOpensMenuThatNavigatesAndGoesBack()
	{
		MenuKit.GameMaster();
		menuPane main = MenuKit.Pane("MainMenu");
		main.gameObject.tag = "GUI";
		main.background = main.gameObject.AddComponent<GUITexture>();
		main.background.pixelInset = new Rect(0, 0, 1280, 720);
		menuPane options = MenuKit.Pane("Options", main.transform);
		MenuKit.Entry<menuElement>(options, "Sound");
		options.menuParent = main;
		MenuKit.Entry<menuElement>(main, "Play");
		MenuKit.Entry<SwitchUserElement>(main, "User");
		menuElement link = MenuKit.Entry<menuElement>(main, "Options");
		link.bMenuLinker = true;
		link.mPane = options;
		MenuKit.Prefab(main.gameObject);

		var title = new Material();
		title.SetFloat("_HeadVis", 1f);
		MenuLoader loader = Make<MenuLoader>("Title", l =>
		{
			l.gameObject.AddComponent<AudioSource>();
			l.title = l.gameObject.AddComponent<MeshRenderer>();
			l.titleTrans = title;
			l.titleOpaque = new Material();
			l.mainMenu = main.gameObject;
		});
		PlayerLoop.Step(1);

		MenuKit.Press(KeyCode.K);
		PlayerLoop.Step(20);
		menuPane pane = loader.mPane;
		Assert.NotNull(pane);
		Assert.Equal(ShadowCastingMode.Off, loader.title.shadowCastingMode);
		menuPane sub = pane.menuElements[2].mPane;
		pane.InputOn(); // the swoop-in animation's event

		MenuKit.Press(KeyCode.UpArrow);
		Assert.Equal(2, pane.menuIndex);
		MenuKit.Press(KeyCode.DownArrow);
		Assert.Equal(0, pane.menuIndex);
		MenuKit.Press(KeyCode.UpArrow);
		MenuKit.Press(KeyCode.Space);
		Assert.True(pane.menuAnim.GetBool("SwoopOut"));
		Assert.True(sub.menuAnim.GetBool("SwoopIn"));

		pane.InputOff();
		sub.InputOn();
		MenuKit.Press(KeyCode.Escape);
		Assert.True(sub.menuAnim.GetBool("SwoopOut"));
		Assert.True(pane.menuAnim.GetBool("SwoopIn"));
		PlayerLoop.Step(25);	// back within 0.4 s: the entries stay on, the background at screen size
		Assert.True(pane.menuElements[0].gText.enabled);
		Assert.Equal(1920f, pane.background.pixelInset.width);

		sub.InputOff();
		pane.InputOn();
		MenuKit.Press(KeyCode.Escape);
		Assert.True(pane.menuAnim.GetBool("SwoopOut"));
		PlayerLoop.Step(20);
		Assert.Equal(ShadowCastingMode.On, loader.title.shadowCastingMode);
	}

	static SwitchIcon Icon(string name)
	{
		SwitchIcon icon = new GameObject(name).AddComponent<SwitchIcon>();
		icon.keyboardIcon = new GameObject(name + "Key");
		icon.gamepadIcon = new GameObject(name + "Pad");
		return icon;
	}

	// A key shows the keyboard icons, the stick a second later the gamepad ones; a sign
	// shown afterwards picks the version of the device used last.
	[Fact]
	public void HelpIconsFollowTheInputDevice()
	{
		GameMaster gm = MenuKit.GameMaster();
		SwitchIcon help = Icon("Help");
		Make<HelpInfoHandler>("HelpInfo", h => h.iconList = new[] { help });

		Input.SetKey(KeyCode.LeftArrow, true);
		PlayerLoop.Step(2);
		Input.SetKey(KeyCode.LeftArrow, false);
		Assert.True(help.keyboardIcon.activeSelf);
		Assert.False(help.gamepadIcon.activeSelf);

		Input.SetAxis("Horizontal", 0.5f);
		PlayerLoop.Step(60);
		Input.SetAxis("Horizontal", 0f);
		Assert.False(help.keyboardIcon.activeSelf);
		Assert.True(help.gamepadIcon.activeSelf);

		Input.SetKey(KeyCode.Space, true);
		PlayerLoop.Step(60);
		Assert.True(gm.bShowKeyboard);
		gm.gameSave.gameInfo[0].bComplete = true;
		SwitchIcon[] alt = { Icon("Sign0"), Icon("Sign1") };
		Make<SignToggle>("Sign", t =>
		{
			t.altInfo = alt;
			t.mesh = t.gameObject.AddComponent<MeshRenderer>();
			t.defaultMat = new Material();
		});
		Assert.True(alt[0].keyboardIcon.activeSelf);
		Assert.False(alt[0].gamepadIcon.activeSelf);
		Assert.False(alt[1].gameObject.activeSelf);
	}

	// Escape pauses (time stops, pause menu in), Resume goes on; paused again, Main Menu saves
	// the slot and loads the main menu.
	[Fact]
	public void PauseMenuResumesThenSavesToMainMenu()
	{
		UnityEngine.SceneManagement.SceneManager.SetBuildScenes(new[] { "Boot", "", "", "MainMenu", "WorldLevel" });
		menuPane pause = MenuKit.Pane("Pause");
		pause.bPauseMenu = true;
		pause.background = pause.gameObject.AddComponent<GUITexture>();
		MenuKit.Entry<ResumeElement>(pause, "Resume");
		MenuKit.Entry<MainMenuElement>(pause, "MainMenu").backdrop = pause.background;
		MenuKit.Prefab(pause.gameObject);
		GameMaster gm = MenuKit.GameMaster(g => g.pauseMenu = pause.gameObject);
		gm.gameSave.name = "SlotA";
		gm.ActivateInput();

		MenuKit.Press(KeyCode.Escape);
		Assert.Equal(0f, Time.timeScale);
		menuPane shown = Object.FindObjectOfType<menuPane>();
		shown.InputOn();
		MenuKit.Press(KeyCode.Return);
		Assert.Equal(1f, Time.timeScale);
		Assert.False(gm.bPause);

		shown.InputOff();
		MenuKit.Press(KeyCode.Escape);
		Assert.Equal(0f, Time.timeScale);
		shown = Object.FindObjectOfType<menuPane>();
		shown.InputOn();
		MenuKit.Press(KeyCode.DownArrow);
		MenuKit.Press(KeyCode.Return);
		PlayerLoop.Step(40);
		Assert.True(System.IO.File.Exists(System.IO.Path.Combine(dataPath, "SlotA.dat")));
		Assert.Equal("MainMenu", gm.GetLoadedLevel());
	}

	// In a level: losing focus pauses; Restart Level fades and puts the player back at the
	// start with time running; paused again, World Map loads the world map.
	[Fact]
	public void PauseInALevelRestartsItThenGoesToTheWorldMap()
	{
		string[] names = new string[6];
		names[3] = "MainMenu";
		names[4] = "WorldLevel";
		UnityEngine.SceneManagement.SceneManager.SetBuildScenes(names);
		UnityEngine.SceneManagement.SceneManager.BuildScene = s => TestScenes.SpawnPoint("Start", new Vector3(0f, 1f, 0f));
		TestScenes.Squish();
		menuPane pause = MenuKit.Pane("Pause");
		pause.background = pause.gameObject.AddComponent<GUITexture>();
		MenuKit.Entry<RestartLevelElement>(pause, "Restart").backdrop = pause.background;
		MenuKit.Entry<WorldMapElement>(pause, "WorldMap");
		MenuKit.Prefab(pause.gameObject);
		GameMaster gm = MenuKit.GameMaster(g => g.pauseMenu = pause.gameObject);
		gm.gameSave.name = "SlotA";
		UnityEngine.SceneManagement.SceneManager.Load(5);
		PlayerLoop.Step(1);
		gm.Respawn();
		PlayerLoop.Step(1);
		Transform player = CharAttrib.cAttrib.transform;
		player.position = new Vector3(8f, 1f, 0f);

		gm.OnApplicationFocus(false);
		Assert.Equal(0f, Time.timeScale);
		menuPane shown = Object.FindObjectOfType<menuPane>();
		shown.InputOn();
		MenuKit.Press(KeyCode.Return);
		PlayerLoop.Step(150);
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(0f, player.position.x, 3);

		gm.OnApplicationFocus(false);
		PlayerLoop.Step(1);	// the first pause menu, unloaded, goes at the frame's end
		shown = Object.FindObjectOfType<menuPane>();
		shown.InputOn();
		MenuKit.Press(KeyCode.DownArrow);
		MenuKit.Press(KeyCode.Return);
		PlayerLoop.Step(40);
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal("WorldLevel", gm.GetLoadedLevel());
	}

	// Credits scrolls the credits with their music while the menu music pauses; a key in the
	// first second is ignored, a later one fades out and brings the menu and its music back.
	[Fact]
	public void CreditsScrollAndReturnToTheMenuOnAKey()
	{
		MenuKit.GameMaster();
		LevelMusic music = Make<LevelMusic>("Music", m =>
		{
			m.levelMusic = m.gameObject.AddComponent<AudioSource>();
			m.levelMusic2 = m.gameObject.AddComponent<AudioSource>();
			m.fadeRate = 1f;
		}, "Music");
		menuPane main = MenuKit.Pane("MainMenu");
		CreditsElement credits = MenuKit.Entry<CreditsElement>(main, "Credits");
		credits.mPane = main;
		credits.credits = MenuKit.Credits();
		MenuKit.Show(main);
		PlayerLoop.Step(1);
		music.levelMusic.Play();

		main.InputOn();
		MenuKit.Press(KeyCode.Return);
		CreditsScroll shown = Object.FindObjectOfType<CreditsScroll>();
		Assert.False(music.levelMusic.isPlaying);
		Assert.True(main.menuAnim.GetBool("SwoopOut"));
		MenuKit.Press(KeyCode.K);
		PlayerLoop.Step(50);
		Assert.True(shown.credits.position.y > 0f);
		Assert.True(shown.credits.gameObject.activeSelf);

		MenuKit.Press(KeyCode.K);
		PlayerLoop.Step(60);
		Assert.True(shown == null);
		Assert.True(main.menuAnim.GetBool("SwoopIn"));
		Assert.True(music.levelMusic.isPlaying);
	}

	// The ending's credits, skipped by a key shortly before they end, stop scrolling: one
	// fade-out of their music, one return to the main menu.
	[Fact]
	public void EndCreditsSkippedNearTheirEndFadeOutOnce()
	{
		var names = new string[57];
		names[3] = "MainMenu";
		UnityEngine.SceneManagement.SceneManager.SetBuildScenes(names);
		MenuKit.GameMaster();
		UnityEngine.SceneManagement.SceneManager.Load(56);
		GameObject prefab = MenuKit.Credits();
		prefab.GetComponent<CreditsScroll>().creditsEnd = 10f;	// ends 1.5 s in on the 1920 wide screen
		CreditsScroll roll = Object.Instantiate(prefab).GetComponent<CreditsScroll>();
		roll.bEnd = true;
		AudioSource music = roll.GetComponent<AudioSource>();
		PlayerLoop.Step(55);
		MenuKit.Press(KeyCode.K);
		float y = roll.credits.position.y;
		PlayerLoop.Step(20);
		float volume = music.volume;
		PlayerLoop.Step();
		Assert.Equal(y, roll.credits.position.y);
		Assert.Equal(volume - 0.015f, music.volume, 4);
		PlayerLoop.Step(200);
		Assert.Equal(3, UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex);
	}
}
