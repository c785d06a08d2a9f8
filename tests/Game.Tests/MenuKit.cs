using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

// What scene 0 and the menu prefabs hold, built as a scene load would: inactive, fields set, then activated.
static class MenuKit
{
	// The kept GameMaster object with its PlayerInput, the main camera rig, the fade and blank HUD texts and images.
	public static GameMaster GameMaster(Action<GameMaster> setup = null)
	{
		var go = new GameObject("GameMaster");
		go.SetActive(false);
		go.tag = "GameMaster";
		GameMaster gm = go.AddComponent<GameMaster>();
		go.AddComponent<MakePermanent>().bPermanent = true;
		gm.gInput = go.AddComponent<PlayerInput>();
		gm.playerCam = Child<MultiCamController>(go, "Main Camera");
		gm.playerCam.gameObject.AddComponent<Camera>();
		gm.playerCam.tag = "MainCamera";
		gm.circleFade = Child<CircleIn>(go, "CircleIn");
		gm.circleFade.circle = gm.circleFade.gameObject.AddComponent<Image>();
		var ls = new GameObject("LoadingScreen");
		ls.SetActive(false);
		LoadingScreenText lst = ls.AddComponent<LoadingScreenText>();
		lst.levelName = Child<GUIText>(ls, "LevelName");
		lst.crystalRun = Child<GUIText>(ls, "CrystalRun");
		lst.squish = Child<MeshRenderer>(ls, "Squish").transform;
		lst.squishGeo = new Transform[0];
		gm.lsPrefab = Prefab(ls);
		foreach (FieldInfo f in typeof(GameMaster).GetFields())
			if (f.FieldType == typeof(Text) || f.FieldType == typeof(Image))
				f.SetValue(gm, Child(go, f.Name, f.FieldType));
		setup?.Invoke(gm);
		go.SetActive(true);
		PlayerLoop.Step(1);
		return gm;
	}

	static Component Child(GameObject parent, string name, Type type)
	{
		var go = new GameObject(name);
		go.transform.SetParent(parent.transform);
		return go.AddComponent(type);
	}

	static T Child<T>(GameObject parent, string name) where T : Component
	{
		return (T)Child(parent, name, typeof(T));
	}

	// The intro scene's cutscene object, with its music, registered with the GameMaster on Awake.
	public static IntroHandler Intro()
	{
		var go = new GameObject("Intro");
		go.SetActive(false);
		var music = new GameObject("Music");
		music.tag = "Music";
		music.transform.SetParent(go.transform);
		IntroHandler intro = go.AddComponent<IntroHandler>();
		intro.lMusic = music.AddComponent<LevelMusic>();
		intro.lMusic.levelMusic = music.AddComponent<AudioSource>();
		intro.lMusic.levelMusic2 = music.AddComponent<AudioSource>();
		intro.lMusic.fadeRate = 1f;
		intro.acControllers = new[] { go.AddComponent<Animator>() };
		intro.camAC = Child<Animator>(go, "Cam");
		intro.camAC.enabled = false;
		intro.comet = new GameObject("Comet");
		intro.comet.SetActive(false);
		intro.comet.transform.SetParent(go.transform);
		intro.skipText = new GameObject("Skip");
		intro.skipText.SetActive(false);
		intro.skipText.transform.SetParent(go.transform);
		intro.rays = Child<MeshRenderer>(go, "Rays");
		intro.crystalMesh = Child<MeshRenderer>(go, "Crystal");
		intro.sfx = new[] { new AudioClip(), new AudioClip() };
		go.SetActive(true);
		return intro;
	}

	// The credits prefab: its music and the names that scroll up.
	public static GameObject Credits()
	{
		var roll = new GameObject("Credits");
		roll.SetActive(false);
		roll.AddComponent<AudioSource>();
		CreditsScroll scroll = roll.AddComponent<CreditsScroll>();
		scroll.credits = new GameObject("Names").transform;
		scroll.credits.SetParent(roll.transform);
		scroll.creditsEnd = 1000f;
		scroll.speed = 10f;
		return Prefab(roll);
	}

	// A pane with its sounds and animator; entries are added as children with Entry.
	public static menuPane Pane(string name, Transform parent = null, Type type = null)
	{
		var go = new GameObject(name);
		go.SetActive(false);
		if (parent != null) go.transform.SetParent(parent);
		var pane = (menuPane)go.AddComponent(type ?? typeof(menuPane));
		pane.sfx = new[] { new AudioClip(), new AudioClip(), new AudioClip() };
		pane.menuAnim = go.AddComponent<Animator>();
		pane.menuElements = new menuElement[0];
		return pane;
	}

	public static T Entry<T>(menuPane pane, string name) where T : menuElement
	{
		var go = new GameObject(name);
		go.SetActive(false);
		go.transform.SetParent(pane.transform);
		T e = go.AddComponent<T>();
		e.gText = go.AddComponent<GUIText>();
		pane.menuElements = Append(pane.menuElements, e);
		return e;
	}

	// Activates a pane built by Pane and its entries.
	public static void Show(menuPane pane)
	{
		foreach (menuElement e in pane.menuElements) e.gameObject.SetActive(true);
		pane.gameObject.SetActive(true);
	}

	// Hands an object built inactive (as Pane does) to the assets, active, as a prefab.
	public static GameObject Prefab(GameObject go)
	{
		PlayerLoop.MakePrefab(go);
		foreach (Transform t in go.GetComponentsInChildren<Transform>(true)) t.gameObject.SetActive(true);
		return go;
	}

	public static void Press(KeyCode key)
	{
		Input.SetKey(key, true);
		PlayerLoop.Step(1);
		Input.SetKey(key, false);
		PlayerLoop.Step(1);
	}

	static menuElement[] Append(menuElement[] a, menuElement e)
	{
		var r = new menuElement[a.Length + 1];
		a.CopyTo(r, 0);
		r[a.Length] = e;
		return r;
	}
}
