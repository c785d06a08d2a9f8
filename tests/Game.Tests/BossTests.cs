using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// Each boss fought from its arena trigger to defeat. The rest of the level is held still: the game
// master and the player's own scripts are built but not run (their Awake names them), the host
// places the player, delivers the contacts and plays each animator's transitions.
public class BossTests : EngineTest
{
	GameMaster master;
	CharAttrib player;
	Mzeendia elder;

	// The level's cast: the game master with its camera, the player it spawned, the poisoned elder.
	void Cast()
	{
		master = Make<GameMaster>("GameMaster", g => { g.enabled = false; g.playerCam = Make<MultiCamController>("Camera", c => c.enabled = false); });
		player = Make<CharAttrib>("Squish", c => { c.enabled = false; c.gameObject.AddComponent<Rigidbody>().isKinematic = true; c.gameObject.AddComponent<SphereCollider>(); c.SetHealth(3); }, "Player");
		typeof(GameMaster).GetField("player", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(master, player.transform);
		elder = Make<Mzeendia>("Elder", m => { m.gameObject.AddComponent<AudioSource>(); m.anim = m.gameObject.AddComponent<Animator>(); m.sfx = new[] { new AudioClip() }; m.transEffect = Prefab("Cure"); m.bossSkin = Part<SkinnedMeshRenderer>("ElderSkin", m.transform); m.bPoison = true; });
	}

	static GameObject Prefab(string name)
	{
		var go = new GameObject(name);
		PlayerLoop.MakePrefab(go);
		return go;
	}

	static GameObject Body(string name, string tag = null, Transform parent = null)
	{
		var go = new GameObject(name);
		if (tag != null) go.tag = tag;
		go.AddComponent<SphereCollider>();
		if (parent != null) go.transform.parent = parent;
		return go;
	}

	static T Part<T>(string name, Transform parent) where T : Component
	{
		var go = new GameObject(name);
		go.transform.parent = parent;
		return go.AddComponent<T>();
	}

	static AudioClip[] Clips(int n) => Enumerable.Range(0, n).Select(i => new AudioClip()).ToArray();

	// The animator's part: while one of the mapped bools ("bool>State") is raised, the transition to
	// its state is under way (next state), or has landed (current state).
	static Action Transitions(Animator a, bool current, params string[] map) => () =>
	{
		string state = map.Select(m => m.Split('>')).Where(m => a.GetBool(m[0])).Select(m => m[1]).FirstOrDefault();
		if (current) a.currentStateName = state ?? "Idle";
		else a.nextStateName = state;
	};

	static void Run(float seconds, params Action[] host)
	{
		for (int i = 0; i < Mathf.RoundToInt(seconds / 0.02f); i++)
		{
			PlayerLoop.Step(1);
			foreach (Action h in host) h();
		}
	}

	static bool Until(Func<bool> done, float seconds, params Action[] host)
	{
		for (int i = 0; i < Mathf.RoundToInt(seconds / 0.02f) && !done(); i++)
		{
			PlayerLoop.Step(1);
			foreach (Action h in host) h();
		}
		return done();
	}

	[Fact]
	public void UliziniChasesFasterFromAfarAndOneBoltFreesTheElder()
	{
		Cast();
		var skin = new GameObject("Skin").AddComponent<SkinnedMeshRenderer>();
		var aura = new GameObject("Aura");
		var death = new GameObject("DeathLoc").transform;
		death.position = new Vector3(0f, 5f, 0f);
		Ulizini boss = Make<Ulizini>("Ulizini", u =>
		{
			u.gameObject.AddComponent<SphereCollider>();
			u.mzee = elder; u.bossSkin = skin; u.auraEffect = new[] { aura }; u.deathLoc = death;
			u.dVolume = Make<DamageVolume>("Spikes", d => d.gameObject.AddComponent<BoxCollider>());
			u.increaseSpeedDistance = 10f; u.fVariable = 2f;
		});
		elder.transform.parent = boss.transform;
		UliziniTriggers events = Make<UliziniTriggers>("Plants", t => { t.gameObject.AddComponent<AudioSource>(); t.pEffect = new GameObject("PlantAura"); t.sfx = Clips(3); });
		events.pEffect.SetActive(false);
		player.transform.position = new Vector3(30f, 0f, 0f);
		PlayerLoop.Step(1);

		// Beyond 1.5 x 10 it runs at twice fVariable, within 10 at fVariable.
		Run(1f);
		Assert.InRange(boss.transform.position.x, 3.9f, 4.1f);
		player.transform.position = boss.transform.position + new Vector3(5f, 0f, 0f);
		Run(1f);
		Assert.InRange(boss.transform.position.x, 5.9f, 6.1f);

		events.ActivatePlantAura();
		events.SoundEffect1();
		Assert.True(events.pEffect.activeSelf);
		Assert.Single(events.aSource.oneShots);

		PlayerLoop.Trigger("OnTriggerEnter", boss.gameObject, Body("Bolt", "Finish"));
		Assert.Equal(0, boss.iHealth);
		Assert.True(Until(() => !elder.bPoison, 3f));
		Assert.Null(elder.transform.parent);
		Assert.InRange(Vector3.Distance(boss.transform.position, death.position), 0f, 0.25f);
		Run(3.1f);
		Assert.False(skin.enabled);
		Assert.False(aura.activeSelf);
	}
}
