using UnityEngine;
using Xunit;

public class OptionsTests : EngineTest
{
	menuPane options, pane;

	// An options pane with a sub pane saving the config on the way back, as the menu prefab holds them.
	GameMaster OptionsScene()
	{
		GameMaster gm = MenuKit.GameMaster();
		options = MenuKit.Pane("Options");
		MenuKit.Entry<menuElement>(options, "Back");
		pane = MenuKit.Pane("Settings");
		pane.menuParent = options;
		pane.bSave = true;
		return gm;
	}

	// Leaves the sub pane with Escape, as its last swoop-in event left its input on.
	void Leave()
	{
		pane.InputOn();
		MenuKit.Press(KeyCode.Escape);
	}

	// The jump row listens, a key pressed on the secondary box becomes kcJump2 and its label,
	// and leaving the pane writes it into PlayerConfig.dat.
	[Fact]
	public void RebindKeyIsSavedWithTheConfig()
	{
		GameMaster gm = OptionsScene();
		InputElement jump = MenuKit.Entry<InputElement>(pane, "Jump");
		jump.mPane = pane;
		jump.bJump = true;
		jump.background1 = jump.gameObject.AddComponent<GUITexture>();
		jump.background2 = new GameObject("Box2").AddComponent<GUITexture>();
		jump.input1 = new GameObject("Input1").AddComponent<GUIText>();
		jump.input2 = new GameObject("Input2").AddComponent<GUIText>();
		jump.pulseText = new GameObject("Pulse").AddComponent<GUIText>();
		MenuKit.Show(options);
		MenuKit.Show(pane);
		PlayerLoop.Step(1);
		Assert.Equal("Space", jump.input2.text);

		pane.InputOn();
		MenuKit.Press(KeyCode.Return);
		PlayerLoop.Step(10);
		MenuKit.Press(KeyCode.RightArrow);
		MenuKit.Press(KeyCode.Return);
		PlayerLoop.Step(30);
		MenuKit.Press(KeyCode.J);
		Assert.Equal(KeyCode.J, gm.kcJump2);
		Assert.Equal("J", jump.input2.text);

		MenuKit.Press(KeyCode.Escape);
		Leave();
		gm.kcJump2 = KeyCode.Space;
		gm.LoadConfig();
		Assert.Equal(KeyCode.J, gm.kcJump2);

		// The binding row's boxes, designed at x 0, keep their size over two resizes.
		UserInputHandler row = Make<UserInputHandler>("Row", u =>
		{
			u.background1 = new GameObject("Left").AddComponent<GUITexture>();
			u.background2 = new GameObject("Right").AddComponent<GUITexture>();
			u.background1.pixelInset = u.background2.pixelInset = new Rect(0, 10, 100, 20);
		});
		row.Resize();
		row.Resize();
		Assert.Equal(150f, row.background1.pixelInset.width);
		Assert.Equal(150f, row.background2.pixelInset.width);
	}

	T Slider<T>(string name) where T : SliderUI
	{
		var go = new GameObject(name);
		go.transform.SetParent(pane.transform);
		go.AddComponent<GUITexture>().pixelInset = new Rect(0, 10, 200, 20);
		T s = go.AddComponent<T>();
		s.sliderTexture = new GameObject(name + "Fill").AddComponent<GUITexture>();
		s.sliderTexture.pixelInset = new Rect(0, 10, 200, 20);
		s.sliderSpeed = 150f;
		s.mPane = pane;
		return s;
	}

	// Opens the selected slider, holds Right for 20 frames and closes it with Return.
	void Slide()
	{
		pane.InputOn();
		MenuKit.Press(KeyCode.Return);
		Input.SetKey(KeyCode.RightArrow, true);
		PlayerLoop.Step(20);
		Input.SetKey(KeyCode.RightArrow, false);
		MenuKit.Press(KeyCode.Return);
	}

	// The sound slider sets sfxVol on closing (a sound made after takes it), the brightness
	// slider lights the scene as it moves; leaving the pane keeps both in PlayerConfig.dat.
	[Fact]
	public void SlidersSetVolumeAndBrightnessAndSaveThem()
	{
		GameMaster gm = OptionsScene();
		VolumeElement sound = MenuKit.Entry<VolumeElement>(pane, "Sound");
		sound.vSlider = Slider<VolumeSlider>("SfxSlider");
		((VolumeSlider)sound.vSlider).bSFX = true;
		VibranceElement light = MenuKit.Entry<VibranceElement>(pane, "Brightness");
		light.vSlider = Slider<VibranceSlider>("BrightSlider");
		GUITexture backdrop = ((VibranceSlider)light.vSlider).backdrop = new GameObject("Backdrop").AddComponent<GUITexture>();
		MenuKit.Show(options);
		MenuKit.Show(pane);
		PlayerLoop.Step(1);

		float saved = gm.sfxVol;
		pane.InputOn();
		MenuKit.Press(KeyCode.Return);
		MenuKit.Press(KeyCode.Return);	// closed unmoved: the volume the bar shows
		Assert.Equal(saved, gm.sfxVol);
		Slide();
		Assert.InRange(gm.sfxVol, 0.65f, 0.75f);
		Assert.Equal(gm.sfxVol, Make<SetVolume>("Sfx", v => v.aSource = v.gameObject.AddComponent<AudioSource>()).aSource.volume);
		MenuKit.Press(KeyCode.DownArrow);
		Slide();
		Assert.InRange(gm.brightness, 2.25f, 2.75f);
		Assert.Equal(gm.brightness * 0.1f, RenderSettings.ambientLight.r, 4);
		float fill = light.vSlider.sliderTexture.pixelInset.width;
		pane.Resize();	// the bar keeps the fill the brightness was read from
		Assert.Equal(fill, light.vSlider.sliderTexture.pixelInset.width, 3);
		PlayerLoop.Step(30);
		MenuKit.Press(KeyCode.Return);
		MenuKit.Press(KeyCode.Return);	// opened and closed at once: the backdrop fades back in
		PlayerLoop.Step(30);
		Assert.True(backdrop.color.a >= 1f);

		float vol = gm.sfxVol;
		Screen.SetResolution(1280, 720, true);
		pane.Resize();
		MenuKit.Press(KeyCode.UpArrow);
		MenuKit.Press(KeyCode.Return);
		MenuKit.Press(KeyCode.Return);	// closed unmoved on the rescaled bar
		Assert.Equal(vol, gm.sfxVol, 3);

		Leave();
		float sfx = gm.sfxVol, bright = gm.brightness;
		gm.sfxVol = gm.brightness = 0f;
		gm.LoadConfig();
		Assert.Equal(sfx, gm.sfxVol);
		Assert.Equal(bright, gm.brightness);

		// A later boot on that config lights the first level it plays.
		PlayerLoop.Reset();
		Application.SetPersistentDataPath(dataPath);
		TestScenes.Level(5);
		Assert.Equal(bright * 0.1f, RenderSettings.ambientLight.r, 4);
	}

	// A display entry; the toggles show their state in gState.
	T Toggle<T>(string name) where T : ResolutionElement
	{
		T e = MenuKit.Entry<T>(pane, name);
		e.gTexts = new GUIText[0];
		e.mPane = pane;
		typeof(T).GetField("gState").SetValue(e, e.gameObject.AddComponent<GUIText>());
		return e;
	}

	ResolutionElement Resolution()
	{
		ResolutionElement rez = MenuKit.Entry<ResolutionElement>(pane, "Resolution");
		rez.gTexts = new GUIText[0];
		var picker = new GameObject("Picker");
		picker.transform.SetParent(pane.transform);
		rez.rPicker = picker.AddComponent<ResolutionPicker>();
		rez.rPicker.mPane = pane;
		rez.rPicker.gtResolutions = picker.AddComponent<GUIText>();
		return rez;
	}

	// The resolution list starts at the current one, moves on and applies, fullscreen, vsync
	// and quality switch on Return; leaving the pane keeps them in PlayerConfig.dat.
	[Fact]
	public void DisplaySettingsApplyAndSave()
	{
		GameMaster gm = OptionsScene();
		ResolutionElement rez = Resolution();
		Toggle<FullscreenElement>("Fullscreen");
		Toggle<VsyncElement>("Vsync");
		QualityElement quality = Toggle<QualityElement>("Quality");
		MenuKit.Show(options);
		MenuKit.Show(pane);
		PlayerLoop.Step(1);

		pane.InputOn();
		MenuKit.Press(KeyCode.Return);
		MenuKit.Press(KeyCode.Return);	// confirmed unmoved: the resolution shown
		Assert.Equal(1920, Screen.width);
		MenuKit.Press(KeyCode.Return);
		MenuKit.Press(KeyCode.LeftArrow);
		Assert.Equal("1600x900", rez.rPicker.gtResolutions.text);
		MenuKit.Press(KeyCode.Return);
		Assert.Equal(1600, Screen.width);
		MenuKit.Press(KeyCode.DownArrow);
		MenuKit.Press(KeyCode.Return);
		Assert.False(Screen.fullScreen);
		MenuKit.Press(KeyCode.DownArrow);
		MenuKit.Press(KeyCode.Return);
		Assert.Equal(0, QualitySettings.vSyncCount);
		MenuKit.Press(KeyCode.DownArrow);
		MenuKit.Press(KeyCode.Return);
		MenuKit.Press(KeyCode.LeftArrow);
		MenuKit.Press(KeyCode.Return);
		Assert.Equal(1, QualitySettings.GetQualityLevel());
		Assert.Equal("Medium", quality.gState.text);

		Leave();
		Screen.fullScreen = true;
		QualitySettings.vSyncCount = 1;
		gm.LoadConfig();
		Assert.False(Screen.fullScreen);
		Assert.Equal(0, QualitySettings.vSyncCount);
	}

	// In a 1920x900 window: 1920x1080, of the same width, rescales the menu for its height.
	[Fact]
	public void SameWidthResolutionRescalesTheMenu()
	{
		Screen.SetResolution(1920, 900, false);
		OptionsScene();
		ResolutionElement rez = Resolution();
		rez.gText.fontSize = 20;
		MenuKit.Show(options);
		MenuKit.Show(pane);
		PlayerLoop.Step(1);

		pane.InputOn();
		MenuKit.Press(KeyCode.Return);
		MenuKit.Press(KeyCode.LeftArrow);
		MenuKit.Press(KeyCode.Return);
		PlayerLoop.Step(2);
		Assert.Equal(1080, Screen.height);
		Assert.Equal(30, rez.gText.fontSize);
	}
}
