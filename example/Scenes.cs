// The engine's part at the start: the scene list of the build and the objects the scenes hold, as blank
// placeholders wired the way the game's scripts read them. Shared by the console host and the tests.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Scenes
{
	// 0 the boot scene, 3 the main menu, 4 the world map, 5..55 the levels (a portal loads the level its
	// parent object is named after), 56 the ending.
	public static readonly string[] Names = Enumerable.Range(0, 57).Select(i =>
		i == 0 ? "Boot" : i == 3 ? "MainMenu" : i == 4 ? "WorldLevel" : i == 56 ? "Ending" : i < 3 ? "Scene" + i : "Level" + i).ToArray();

	/// <summary>Hands in the scene list and the builder, and loads scene 0.</summary>
	public static void Boot(Action<Scene> onLoaded = null)
	{
		SceneManager.SetBuildScenes(Names);
		SceneManager.BuildScene = Build;
		if (onLoaded != null) SceneManager.sceneLoaded += (s, m) => onLoaded(s);
		SceneManager.Load(0);
	}

	// Runs frames until the main menu (3) is active and loaded, or 5000 frames have passed.
	public static void StepUntilMainMenu()
	{
		for (int i = 0; i < 5000 && (SceneManager.GetActiveScene().buildIndex != 3 || GameMaster.gMaster.bLoading); i++) PlayerLoop.Step();
	}

	public static void Build(Scene scene)
	{
		if (scene.buildIndex == 0) BuildBoot();
		else if (scene.buildIndex == 3) BuildMainMenu();
		else if (scene.buildIndex == 4) BuildWorldMap();
	}

	// Scene 0: the kept game master with its input, HUD, camera rig and fades; the splash; the loading screen.
	static void BuildBoot()
	{
		GameObject root = Inactive("GameMaster", "GameMaster");
		GameMaster gm = root.AddComponent<GameMaster>();
		gm.gInput = root.AddComponent<PlayerInput>();
		root.AddComponent<MakePermanent>().bPermanent = true;
		root.AddComponent<SteamManager>();
		gm.refHUD = Child("HUD", root.transform);
		// Every HUD text, image and clock sprite of the game master gets its own blank.
		foreach (FieldInfo f in typeof(GameMaster).GetFields())
			if (f.GetValue(gm) == null && (f.FieldType == typeof(Text) || f.FieldType == typeof(Image) || f.FieldType == typeof(Sprite)))
				f.SetValue(gm, Blank(f.FieldType, f.Name, gm.refHUD.transform));
		gm.buildVersion.gameObject.AddComponent<SetBuildVersion>();
		GameObject cam = Child("MainCamera", root.transform, typeof(Camera), typeof(AudioListener), typeof(AudioSource));
		cam.tag = "MainCamera";
		gm.playerCam = cam.AddComponent<MultiCamController>();
		gm.circleFade = Child("CircleFade", root.transform).AddComponent<CircleIn>();
		gm.circleFade.circle = (Image)Blank(typeof(Image), "Circle", gm.circleFade.transform);
		FadeScreen fade = Child("Fade", root.transform).AddComponent<FadeScreen>();
		fade.fadeTexture = fade.gameObject.AddComponent<GUITexture>();
		fade.speed = 0.05f;

		GameObject ls = Inactive("LoadingScreen", "LoadingScreen");
		LoadingScreenText lst = ls.AddComponent<LoadingScreenText>();
		lst.levelName = Child("LevelName", ls.transform).AddComponent<GUIText>();
		lst.crystalRun = Child("CrystalRun", ls.transform).AddComponent<GUIText>();
		lst.squish = Child("Squish", ls.transform).transform;
		lst.squishGeo = new[] { Child("SquishMesh", lst.squish, typeof(MeshRenderer)).transform };
		gm.lsPrefab = Prefab(ls);

		// The splash: one logo on a timer (any key skips it); the logo fader leaves the loading to the game master.
		GameObject splash = Inactive("Splash", "Logo");
		LogoHandler logo = splash.AddComponent<LogoHandler>();
		logo.logos = new[] { new Texture2D { name = "Logo" } };
		logo.fadeMat = new Material { name = "LogoFade" };
		logo.movieMesh = splash.AddComponent<MeshRenderer>();
		LogoFades fades = splash.AddComponent<LogoFades>();
		fades.logos = new GUITexture[0];
		fades.bMasterFade = true;
		fades.sLevel = "MainMenu";

		root.SetActive(true);
		splash.SetActive(true);
	}

	// Scene 3: the title with its menu loader, the menu prefab (main pane, save slots, delete question), the intro.
	static void BuildMainMenu()
	{
		GameObject menu = Inactive("Menu", "GUI");
		menuPane main = Pane(menu, typeof(menuPane));
		main.bMainMenu = true;
		menuElement play = Child("Play", menu.transform).AddComponent<menuElement>();
		play.gText = play.gameObject.AddComponent<GUIText>();
		play.gText.text = "New Game";
		play.altName = "Continue";
		play.bAltText = true;
		play.bMenuLinker = true;
		main.menuElements = new[] { play };

		MemorySlotsMenu slots = (MemorySlotsMenu)Pane(Child("Slots", menu.transform), typeof(MemorySlotsMenu));
		slots.menuParent = main;
		play.mPane = slots;
		slots.menuElements = new menuElement[3];
		for (int i = 0; i < 3; i++)
		{
			LoadGameElement slot = Child("Slot" + (char)('A' + i), slots.transform).AddComponent<LoadGameElement>();
			slot.gText = slot.gameObject.AddComponent<GUIText>();
			slot.gText.text = slot.name;
			slot.mPane = slots;
			slots.menuElements[i] = slot;
		}
		menuPane question = Pane(Child("Question", menu.transform), typeof(menuPane));
		question.menuParent = slots;
		slots.mQuestion = question;
		slots.question = question.gameObject.AddComponent<GUIText>();
		slots.dSave = Child("Yes", question.transform).AddComponent<DeleteSave>();
		slots.dSave.mPane = slots;
		menuElement no = Child("No", question.transform).AddComponent<menuElement>();
		no.bMenuLinker = true;
		no.mPane = slots;
		question.menuElements = new menuElement[] { slots.dSave, no };
		GameObject menuPrefab = Prefab(menu);

		GameObject loader = Inactive("MenuLoader", null, typeof(AudioSource));
		MenuLoader ml = loader.AddComponent<MenuLoader>();
		ml.title = Child("Title", loader.transform).AddComponent<MeshRenderer>();
		ml.titleTrans = new Material { name = "TitleTrans" };
		ml.titleTrans.SetFloat("_HeadVis", 1f);
		ml.titleOpaque = new Material { name = "TitleOpaque" };
		ml.sfx = new AudioClip { name = "MenuSfx" };
		ml.mainMenu = menuPrefab;

		GameObject intro = Inactive("Intro", null);
		IntroHandler ih = intro.AddComponent<IntroHandler>();
		ih.lMusic = Child("Music", intro.transform).AddComponent<LevelMusic>();
		ih.lMusic.levelMusic = (AudioSource)Blank(typeof(AudioSource), "Track1", ih.lMusic.transform);
		ih.lMusic.levelMusic2 = (AudioSource)Blank(typeof(AudioSource), "Track2", ih.lMusic.transform);
		ih.lMusic.levelMusic2.volume = 0f;	// the track it crossfades into starts silent
		ih.lMusic.fadeRate = 1f;
		ih.acControllers = new[] { (Animator)Blank(typeof(Animator), "Actor", intro.transform) };
		ih.camAC = (Animator)Blank(typeof(Animator), "IntroCam", intro.transform);
		ih.sfx = new[] { new AudioClip { name = "Impact" }, new AudioClip { name = "IntroTrack" } };
		ih.flower = (Animation)Blank(typeof(Animation), "Flower", intro.transform);
		ih.rays = (MeshRenderer)Blank(typeof(MeshRenderer), "Rays", intro.transform);
		ih.crystalMesh = (MeshRenderer)Blank(typeof(MeshRenderer), "Crystal", intro.transform);
		ih.darkcrystal = (MeshRenderer)Blank(typeof(MeshRenderer), "DarkCrystal", intro.transform);
		ih.aSource = intro.AddComponent<AudioSource>();
		foreach (string n in new[] { "comet", "dustCloud", "pulse", "overShadow", "skipText" })
		{
			GameObject go = Child(n, intro.transform);
			go.SetActive(false);
			typeof(IntroHandler).GetField(n).SetValue(ih, go);
		}

		loader.SetActive(true);
		intro.SetActive(true);
	}

	// Scene 4: the world map's start point.
	static void BuildWorldMap()
	{
		GameObject spawn = Inactive("Start", "SpawnPoint");
		Checkpoint cp = spawn.AddComponent<Checkpoint>();
		cp.anim = spawn.AddComponent<Animator>();
		cp.particle = spawn.AddComponent<ParticleSystem>();
		spawn.SetActive(true);
	}

	/// <summary>The host's world geometry for the rays the scripts cast: planes, each given by a point, the normal
	/// of its open side, its object and the height of its top.</summary>
	public static void World(params (Vector3 point, Vector3 normal, Component solid, float top)[] planes)
	{
		Physics.hostGeometry = (o, d, max) =>
		{
			RaycastHit? best = null;
			foreach (var p in planes)
			{
				float dn = Vector3.Dot(d, p.normal), dist = Vector3.Dot(p.point - o, p.normal) / dn;
				Vector3 at = o + d * dist;
				if (dn < 0f && dist >= 0f && dist <= max && at.y <= p.top && (best == null || dist < best.Value.distance))
					best = new RaycastHit(at, p.normal, dist, p.solid.transform);
			}
			return best;
		};
	}

	static menuPane Pane(GameObject go, Type type)
	{
		menuPane pane = (menuPane)go.AddComponent(type);
		pane.menuAnim = go.AddComponent<Animator>();
		pane.sfx = new[] { new AudioClip { name = "Switch" }, new AudioClip { name = "Select" }, new AudioClip { name = "Back" } };
		return pane;
	}

	static GameObject Inactive(string name, string tag, params Type[] components)
	{
		var go = new GameObject(name);
		go.SetActive(false);
		if (tag != null) go.tag = tag;
		foreach (Type t in components) go.AddComponent(t);
		return go;
	}

	static GameObject Child(string name, Transform parent, params Type[] components)
	{
		var go = new GameObject(name);
		go.transform.SetParent(parent, false);
		foreach (Type t in components) go.AddComponent(t);
		return go;
	}

	// An object built inactive becomes an asset that Instantiate clones active.
	static GameObject Prefab(GameObject go)
	{
		PlayerLoop.MakePrefab(go);
		go.SetActive(true);
		return go;
	}

	/// <summary>A blank placeholder of a field's type: an object (under the parent) holding the component, an
	/// asset, a GameObject, a plain value, or an array of count of them.</summary>
	public static object Blank(Type type, string name, Transform parent, int count = 0)
	{
		if (type.IsArray)
		{
			Array a = Array.CreateInstance(type.GetElementType(), count);
			for (int i = 0; i < count; i++) a.SetValue(Blank(type.GetElementType(), name + i, parent), i);
			return a;
		}
		if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
		{
			GameObject go = parent != null ? Child(name, parent) : new GameObject(name);
			if (type == typeof(GameObject)) return go;
			return go.AddComponent(type);
		}
		object o = type == typeof(string) ? "" : Activator.CreateInstance(type, true);
		if (o is UnityEngine.Object uo) uo.name = name;
		return o;
	}
}
