using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// Section C: collecting, the level clock, finishing a level, portals, the secret orb and the hub.
public class ProgressTests : EngineTest
{
	GameMaster gm;
	CharAttrib player;

	// The boot scene's game master (input, camera rig, HUD texts and images) in scene `index`, its
	// save named Slot1, and the level's player tagged Player.
	void Level(int index)
	{
		string[] names = new string[57];
		for (int i = 0; i < names.Length; i++) names[i] = "Level" + i;
		names[3] = "MainMenu";
		names[4] = "WorldLevel";
		SceneManager.SetBuildScenes(names);
		SceneManager.Load(index);
		gm = Make<GameMaster>("GameMaster", g =>
		{
			g.gInput = g.gameObject.AddComponent<PlayerInput>();
			g.playerCam = Make<MultiCamController>("Main Camera", c => c.gameObject.AddComponent<Camera>(), "MainCamera");
			foreach (FieldInfo f in typeof(GameMaster).GetFields())
				if (f.FieldType == typeof(Text) || f.FieldType == typeof(Image))
					f.SetValue(g, new GameObject(f.Name).AddComponent(f.FieldType));
		}, "GameMaster");
		PlayerLoop.Step(1);
		gm.gameSave.name = "Slot1";
		player = Make<CharAttrib>("Squish", a =>
		{
			a.gameObject.AddComponent<SphereCollider>();
			a.gameObject.AddComponent<Rigidbody>();
			a.gameObject.AddComponent<AudioSource>();
			a.cMotion = a.gameObject.AddComponent<CharMotion>();
			a.aListener = a.gameObject.AddComponent<AudioListener>();
			a.megaCollider = a.gameObject.AddComponent<SphereCollider>();
			a.trail = a.gameObject.AddComponent<TrailRenderer>();
			a.megaBall = Child<MeshRenderer>(a, "MegaBall");
			a.formList = new[] { Child<MeshRenderer>(a, "Ball").transform };
			a.soundSFX = new AudioClip[6];
		}, "Player");
		player.SetHealth(3);
		PlayerLoop.Step(1);
	}

	static T Child<T>(Component parent, string name, Vector3 position = default) where T : Component
	{
		return Point(parent, name, position).gameObject.AddComponent<T>();
	}

	static Transform Point(Component parent, string name, Vector3 position)
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent.transform);
		go.transform.position = position;
		return go.transform;
	}

	void Touch(Component a, Component b)
	{
		PlayerLoop.Trigger("OnTriggerEnter", a.gameObject, b.gameObject);
	}

	// C1: a token flies to the player, hides and sets the token flag; a respawn leaves it taken,
	// a restart (flag cleared) puts it back.
	[Fact]
	public void TokenIsCollectedAndComesBackOnRestart()
	{
		Level(5);
		Broadcaster level = Make<Broadcaster>("Level");
		Token token = Make<Token>("Token", t =>
		{
			t.transform.SetParent(level.transform);
			t.transform.position = new Vector3(6f, 0f, 0f);
			t.gameObject.AddComponent<SphereCollider>();
			t.gameObject.AddComponent<AudioSource>();
			t.aura = t.gameObject.AddComponent<ParticleSystem>();
			t.tokenMesh = t.gameObject.AddComponent<MeshFilter>();
			t.tokens = new[] { new Mesh(), new Mesh(), new Mesh(), new Mesh() };
			t.anim = Child<Animation>(t, "Body", t.transform.position);
			t.anim.gameObject.AddComponent<MeshRenderer>();
			t.sfx = new AudioClip();
		});
		Assert.Same(token.tokens[0], token.tokenMesh.mesh);

		Touch(token, player);
		PlayerLoop.Step(10);
		Assert.True(gm.bTokens);
		Assert.False(token.GetComponent<Collider>().enabled);
		Assert.False(token.anim.gameObject.activeSelf);
		Assert.Contains(token.sfx, token.GetComponent<AudioSource>().oneShots);

		level.Broadcast();	// respawn at a checkpoint
		Assert.False(token.GetComponent<Collider>().enabled);

		gm.bTokens = false;	// a restart clears the flag while the save holds no token
		level.Broadcast();
		Assert.True(token.GetComponent<Collider>().enabled);
		Assert.True(token.anim.gameObject.activeSelf);
		Assert.Equal(new Vector3(6f, 0f, 0f), token.transform.position);
	}

	// C1: a crystal flies to the player and adds a power gel, a level crystal also counts toward
	// the level's 50, both on the HUD.
	[Fact]
	public void CrystalsCountOnTheHud()
	{
		Level(5);
		PowerG Crystal(string name, bool collectible) => Make<PowerG>(name, p =>
		{
			p.transform.position = new Vector3(4f, 0f, 0f);
			p.gameObject.AddComponent<SphereCollider>();
			p.gameObject.AddComponent<AudioSource>();
			p.bCollectible = collectible;
			Child<MeshRenderer>(p, "Mesh");
		});
		PowerG gel = Crystal("Crystal", false), levelCrystal = Crystal("LevelCrystal", true);
		PlayerLoop.Step(1);

		Touch(gel, player);
		Touch(levelCrystal, player);
		PlayerLoop.Step(10);
		Assert.Equal(2, player.GetPowerGels());
		Assert.Equal("2", gm.powerGelCount.text);
		Assert.Equal(1, player.GetCollectibeCount());
		Assert.Equal("1/50", gm.crystalText.text);
		Assert.False(levelCrystal.GetComponent<Collider>().enabled);
	}

	// C1: five shards orbit the player, count on the HUD, then settle into the merger's slots and
	// merge into one crystal.
	[Fact]
	public void ShardsOrbitThenMerge()
	{
		Level(20);
		CrystalMerger merger = Make<CrystalMerger>("Merger", m =>
		{
			m.transform.position = new Vector3(20f, 0f, 0f);
			m.gameObject.AddComponent<BoxCollider>();
			m.slots = new Transform[5];
			for (int i = 0; i < 5; i++) m.slots[i] = Point(m, "Slot" + i, new Vector3(20f + i, 2f, 0f));
			m.mergedCrystal = new GameObject("Merged");
			m.mergedCrystal.SetActive(false);
		}, "Merger");
		CrystalShard[] shards = new CrystalShard[5];
		for (int i = 0; i < 5; i++)
		{
			int n = i + 1;
			shards[i] = Make<CrystalShard>("CrystalShard", s =>
			{
				s.iVariable = n;
				s.transform.position = new Vector3(n * 3f, 0f, 0f);
				s.gameObject.AddComponent<SphereCollider>();
				s.gameObject.AddComponent<AudioSource>();
				s.gameObject.AddComponent<MeshRenderer>();
				s.aura = new GameObject("Aura");
				s.sfx = new AudioClip[2];
			});
		}

		foreach (CrystalShard s in shards) Touch(s, player);
		PlayerLoop.Step(5);
		Assert.Equal("5", gm.shardText.text);
		Assert.All(shards, s => Assert.Same(player.transform, s.transform.parent));

		foreach (CrystalShard s in shards) Touch(s, merger);
		PlayerLoop.Step(200);
		Assert.True(merger.mergedCrystal.activeSelf);
		for (int i = 0; i < 5; i++)
		{
			Assert.Null(shards[i].transform.parent);
			Assert.True(Vector3.Distance(merger.slots[i].position, shards[i].transform.position) <= 0.05f);
			Assert.False(shards[i].GetComponent<MeshRenderer>().enabled);
		}
	}
}
