using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

// Parts of scenes shared by the test classes.
internal static class TestScenes
{
	internal static T Part<T>(Transform parent, string name, string tag = null) where T : Component
	{
		var go = new GameObject(name);
		if (tag != null) go.tag = tag;
		go.transform.SetParent(parent, false);
		return go.AddComponent<T>();
	}

	// A trigger contact between two objects (OnTriggerEnter unless another message is named).
	internal static void Touch(Component a, Component b, string message = "OnTriggerEnter")
	{
		PlayerLoop.Trigger(message, a.gameObject, b.gameObject);
	}

	// Form 2 water, 3 spike, 4 balloon, 5 magnet: a seed's form, taken at once as with the transform key held.
	internal static void Form(CharAttrib player, int form)
	{
		player.SetForm(form);
		player.SwitchForm();
	}

	internal static AudioClip[] Clips(int n) => Enumerable.Range(0, n).Select(i => new AudioClip()).ToArray();

	internal static T[] Parts<T>(Transform parent, int n) where T : Component
	{
		var parts = new T[n];
		for (int i = 0; i < n; i++) parts[i] = Part<T>(parent, typeof(T).Name + i);
		return parts;
	}

	// The player prefab "Squish" as the game's assets hold it, handed to Resources for
	// GameMaster.LoadPlayer to spawn.
	internal static GameObject Squish()
	{
		var go = new GameObject("Squish");
		go.SetActive(false);
		go.tag = "Player";
		Transform t = go.transform;
		go.AddComponent<Rigidbody>();
		var sphere = go.AddComponent<SphereCollider>();
		go.AddComponent<AudioSource>();
		var a = go.AddComponent<CharAttrib>();
		var m = go.AddComponent<CharMotion>();
		var pc = go.AddComponent<PCInterface>();
		pc.altForm = 2; pc.health = 3; pc.moveSpeed = 100; pc.walkClamp = 6; pc.runClamp = 12; pc.runMultiplier = 1.5f; pc.jumpIntensity = 300;
		a.mController = go.AddComponent<MecanimController>();
		a.animator = a.mController.animator = go.AddComponent<Animator>();
		a.mController.cMotion = m;
		a.cMotion = m;
		a.charCollider = go.AddComponent<CapsuleCollider>();
		a.aListener = go.AddComponent<AudioListener>();
		a.spikeBallDetector = Part<Transform>(t, "SpikeDetector");
		a.bcHeadTrigger = Part<BoxCollider>(t, "Head");
		a.bcHeadTrigger.gameObject.AddComponent<EdgeClimbTrigger>().cMotion = m;
		a.bcJumpTrigger = Part<BoxCollider>(t, "Feet").gameObject.AddComponent<BasicJumpTrigger>();
		a.bcJumpTrigger.cMotion = m;
		a.megaCollider = Part<SphereCollider>(t, "Mega", "Mega");
		a.soundSFX = new AudioClip[10];
		for (int i = 0; i < 10; i++) a.soundSFX[i] = new AudioClip { name = "sfx" + i };
		a.fColors = new FormColor[5];
		for (int i = 0; i < 5; i++) a.fColors[i] = new FormColor { outerBodyPrimary = new Color(0.2f * i, 0f, 0f, 1f) };
		a.bodyMesh = Parts<SkinnedMeshRenderer>(t, 2);
		a.trail = Part<TrailRenderer>(t, "Trail");
		a.trail.gameObject.AddComponent<MegaTrail>().trail = a.trail;
		a.magMat = new Material();
		a.formList = Array.ConvertAll(Parts<MeshRenderer>(t, 7), r => r.transform);
		a.megaBall = Part<MeshRenderer>(t, "MegaBall");
		a.characterMesh = m.mesh = Part<Transform>(t, "Mesh");
		m.squishMesh = Part<Transform>(t, "SquishMesh");
		m.balloonForm = Part<Transform>(t, "BalloonForm");
		m.spikeBallTransformRef = Part<Transform>(t, "SpikeRef");
		m.sphereCollider = sphere;
		a.vfxHandler = Part<VFXHandler>(t, "VFX");
		a.vfxHandler.cMotion = m;
		a.vfxHandler.miniBody = a.vfxHandler.ball = a.vfxHandler.wrist = a.vfxHandler.transform;
		a.vfxHandler.partEmit = Parts<ParticleSystem>(a.vfxHandler.transform, 12);
		foreach (ParticleSystem p in a.vfxHandler.partEmit) p.gameObject.AddComponent<MeshRenderer>();
		var sfx = Part<SFXHandler>(t, "SFX");
		sfx.cMotion = m;
		sfx.sfx = Parts<AudioSource>(sfx.transform, 2);
		sfx.grass = Parts<AudioSource>(sfx.transform, 2);
		sfx.footStepRate = 0.3f;
		var wind = Part<ParticleSystem>(t, "Wind");
		wind.gameObject.AddComponent<MeshRenderer>();
		var streaks = wind.gameObject.AddComponent<WindStreakHandler>();
		streaks.player = t;
		streaks.cMotion = m;
		Part<ParticleSystem>(t, "Dust").gameObject.AddComponent<DustController>();
		Part<KillMe>(t, "Body").squishMain = go.GetComponent<Rigidbody>();
		var steps = go.AddComponent<SquishSFX>();	// the animations' events
		steps.aSource = go.GetComponent<AudioSource>();
		steps.steps = new AudioClip { name = "step" }; steps.steps2 = new AudioClip { name = "step2" };
		go.AddComponent<BodyFader>().body = a.bodyMesh[0];
		Resources.Add("Squish", go);
		go.SetActive(true);	// a prefab saved active: its clones wake
		return go;
	}

	// A spawn point (priority 0: the level's start), tagged SpawnPoint like every spawn point.
	internal static Checkpoint SpawnPoint(string name, Vector3 position)
	{
		var cp = Part<Checkpoint>(null, name, "SpawnPoint");
		cp.transform.position = position;
		cp.anim = cp.gameObject.AddComponent<Animator>();
		cp.particle = cp.gameObject.AddComponent<ParticleSystem>();
		return cp;
	}

	// The boot scene's game master (MenuKit's, its other parts blank) and its save named Slot1; then
	// scene `index` loads, with the start at x and the objects `scene` builds, and the game master
	// spawns the player at its start.
	internal static GameMaster Level(int index, Action scene = null, float x = 0f)
	{
		string[] names = new string[57];
		for (int i = 0; i < names.Length; i++) names[i] = "Level" + i;
		names[3] = "MainMenu";
		names[4] = "WorldLevel";
		SceneManager.SetBuildScenes(names);
		SceneManager.BuildScene = s =>
		{
			SpawnPoint("Start", new Vector3(x, 1f, 0f));
			scene?.Invoke();
		};
		Squish();
		GameMaster gm = MenuKit.GameMaster(g => Fill(g, 1));
		gm.gameSave.name = "Slot1";
		SceneManager.Load(index);
		PlayerLoop.Step(1);
		gm.Respawn();
		PlayerLoop.Step(1);
		return gm;
	}

	// A floor at height 1 under the player, put on it at x: the host's ground for the rays, and the
	// contact; `more` is the rest of the world.
	internal static BoxCollider Floor(GameObject player, float x = 0f, params (Vector3, Vector3, Component, float)[] more)
	{
		var floor = Part<BoxCollider>(null, "Floor", "Solid");
		Scenes.World(more.Prepend((Vector3.up, Vector3.up, floor, float.MaxValue)).ToArray());
		player.GetComponent<Rigidbody>().velocity = Vector3.zero;
		player.transform.position = new Vector3(x, 1.5f, 0f);
		PlayerLoop.Collide("OnCollisionEnter", player, floor.gameObject, new Vector3(x, 1f, 0f), Vector3.up);
		return floor;
	}

	internal static T Child<T>(Component parent, string name, Vector3 position = default) where T : Component
	{
		return Point(parent, name, position).gameObject.AddComponent<T>();
	}

	// Gives every empty engine-typed public field a blank placeholder, as the host's `new` does:
	// components and objects on children of c (objects inactive), assets new, arrays n long.
	internal static void Fill(Component c, int n)
	{
		foreach (FieldInfo f in c.GetType().GetFields())
		{
			Type t = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType;
			if (f.GetValue(c) != null || t.Assembly != typeof(GameObject).Assembly || t.IsAbstract || !typeof(UnityEngine.Object).IsAssignableFrom(t)) continue;
			if (!f.FieldType.IsArray)
			{
				f.SetValue(c, Blank(c, t, f.Name));
				continue;
			}
			Array a = Array.CreateInstance(t, n);
			for (int i = 0; i < n; i++) a.SetValue(Blank(c, t, f.Name + i), i);
			f.SetValue(c, a);
		}
	}

	internal static UnityEngine.Object Blank(Component c, Type t, string name)
	{
		Transform p = Point(c, name, c.transform.position);
		if (t == typeof(GameObject)) p.gameObject.SetActive(false);
		if (t == typeof(GameObject)) return p.gameObject;
		if (typeof(Component).IsAssignableFrom(t)) return p.gameObject.AddComponent(t);
		UnityEngine.Object.DestroyImmediate(p.gameObject);
		return (UnityEngine.Object)Activator.CreateInstance(t, true);
	}

	internal static Transform Point(Component parent, string name, Vector3 position)
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent.transform);
		go.transform.position = position;
		return go.transform;
	}
}
