using System.Reflection;
using UnityEngine;
using Xunit;

// Section D of the jobs: the enemies, each through the Enemy base, with a player as a level holds it.
public class EnemyTests : EngineTest
{
	// ---- helpers: the game master and player state the enemies read ----

	static FieldInfo Field(object o, string name)
	{
		for (System.Type t = o.GetType(); t != null; t = t.BaseType)
		{
			FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (f != null) return f;
		}
		return null;
	}

	static void Set(object o, string name, object value) { Field(o, name).SetValue(o, value); }

	static T Get<T>(object o, string name) { return (T)Field(o, name).GetValue(o); }

	// A part of a built object: an active child holding one component.
	static T Part<T>(string name, Transform parent, string tag = null) where T : Component
	{
		var go = new GameObject(name);
		if (tag != null) go.tag = tag;
		if (parent != null) go.transform.parent = parent;
		return go.AddComponent<T>();
	}

	// The game master (its own loop off) and a player as GameMaster.CreatePlayer hands it over:
	// CharAttrib and CharMotion woken, their frames off, the master pointing at the player.
	static CharAttrib Player(Vector3 position)
	{
		GameMaster gm = Make<GameMaster>("GameMaster", g => g.enabled = false, "GameMaster");
		var go = new GameObject("Player");
		go.SetActive(false);
		go.tag = "Player";
		go.transform.position = position;
		go.AddComponent<SphereCollider>();
		go.AddComponent<Rigidbody>();
		AudioSource src = go.AddComponent<AudioSource>();
		CharMotion cm = go.AddComponent<CharMotion>();
		cm.enabled = false;
		CharAttrib ca = go.AddComponent<CharAttrib>();
		ca.enabled = false;
		ca.cMotion = cm;
		ca.formList = new[] { Part<MeshRenderer>("Body", go.transform).transform };
		ca.soundSFX = new AudioClip[10];
		go.SetActive(true);
		Set(ca, "aSource", src);
		Set(gm, "player", go.transform);
		Set(gm, "cMotion", cm);
		ca.SetHealth(6);
		ca.bNormal = true;
		ca.SetFormSilent(1);
		return ca;
	}

	static void Mega(CharAttrib ca) { Set(ca, "bMegaMode", true); }

	// Form 2 water, 3 spike, 4 balloon, with the alternate controller on.
	static void Form(CharAttrib ca, int form)
	{
		ca.SetFormSilent(form);
		ca.ActivateAltController();
		ca.bNormal = false;
	}

	static void Touch(Component a, Component b, string message = "OnTriggerEnter")
	{
		PlayerLoop.Trigger(message, a.gameObject, b.gameObject);
	}

	// The two steps of GameMaster.Respawn that reach the enemies: the registered enemy list and
	// the level's broadcaster (ResetLevel).
	static void RespawnEnemies()
	{
		Enemy list = Get<Enemy>(GameMaster.gMaster, "enemyList");
		if (list != null) list.Reset();
		typeof(GameMaster).GetMethod("ResetLevel", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(GameMaster.gMaster, null);
	}

	static BreakableCrystal Crystal<T>(string name, string shellTag = null) where T : BreakableCrystal
	{
		return Make<T>(name, c =>
		{
			c.gameObject.AddComponent<AudioSource>();
			c.gameObject.AddComponent<BoxCollider>();
			c.crystalMesh = c.gameObject.AddComponent<MeshRenderer>();
			c.crystalColliders = new Collider[] { Part<BoxCollider>("Shell", c.transform, shellTag) };
			c.pieces = new GameObject("Pieces");
			c.pieces.transform.parent = c.transform;
			c.pieces.SetActive(false);
			c.breakSFX = new AudioClip();
		});
	}

	// ---- D1: Enemy base ----

	[Fact]
	public void MegaContactNeutralizesAnEnemyAndTheRespawnResetRestoresIt()
	{
		CharAttrib player = Player(Vector3.zero);
		SphereCollider mega = Part<SphereCollider>("MegaCollider", player.transform);
		mega.gameObject.AddComponent<MegaModeNeutralizer>();
		BreakableCrystal crystal = Crystal<BreakableCrystal>("Crystal", "Enemy");
		Make<ResetEnemies>("Enemies", r => r.enemies = new Enemy[] { crystal });
		Broadcaster level = Make<Broadcaster>("Level", b => b.bChildrenOnly = true);
		EnemyContainer group = Make<EnemyContainer>("Group", g => g.transform.parent = level.transform);
		DestroyVolume volume = Make<DestroyVolume>("Pit", d => { d.transform.parent = group.transform; d.sTag = "Rock"; d.countOffset = 5; });
		PlayerLoop.Step(1);

		Mega(player);
		Touch(mega, crystal.crystalColliders[0]);
		Assert.False(crystal.crystalMesh.enabled);
		Assert.True(crystal.pieces.activeSelf);
		Assert.False(crystal.crystalColliders[0].enabled);
		Assert.Single(crystal.GetComponent<AudioSource>().oneShots);

		RespawnEnemies();
		Assert.True(crystal.crystalMesh.enabled);
		Assert.False(crystal.pieces.activeSelf);
		Assert.True(crystal.crystalColliders[0].enabled);
		Assert.Equal(0, volume.countOffset);

		crystal.iHealth = 1;
		crystal.Damage();
		Assert.False(crystal.IsAlive());
	}

	[Fact]
	public void SpikeCrystalBreaksOnlyInMegaModeAndComesBackOnReset()
	{
		CharAttrib player = Player(Vector3.zero);
		DamageVolume spikes = Make<DamageVolume>("Spikes", d => d.gameObject.AddComponent<BoxCollider>());
		SpikeCrystal crystal = (SpikeCrystal)Crystal<SpikeCrystal>("SpikeCrystal");
		crystal.dVolume = spikes;
		Make<ResetEnemies>("Enemies", r => r.enemies = new Enemy[] { crystal });
		PlayerLoop.Step(1);

		Touch(player, crystal);
		Assert.True(crystal.crystalMesh.enabled);
		Mega(player);
		Touch(player, crystal);
		Assert.False(crystal.crystalMesh.enabled);
		Assert.False(spikes.GetDamageStat());

		RespawnEnemies();
		Assert.True(crystal.crystalMesh.enabled);
		Assert.True(crystal.crystalColliders[0].enabled);
		Assert.True(spikes.GetDamageStat());
	}
}
