using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static TestScenes;

// Collecting, the level clock, finishing a level, portals, the secret orb and the hub.
public class ProgressTests : EngineTest
{
	GameMaster gm;
	CharAttrib player;

	void Level(int index)
	{
		gm = TestScenes.Level(index);
		player = CharAttrib.cAttrib;
	}

	// A token flies to the player, hides and sets the token flag; a respawn leaves it taken,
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

	// A crystal flies to the player and adds a power gel, a level crystal also counts toward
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

	// Five shards orbit the player, count on the HUD, then settle into the merger's slots and
	// merge into one crystal, which its animation drops and purifies; a shard darkens the crystal it
	// hits, a cloud engulfs the merger; a respawn puts the shards back in place.
	[Fact]
	public void ShardsOrbitThenMerge()
	{
		Level(20);
		Broadcaster level = Make<Broadcaster>("Level");
		CrystalFade dark = Make<CrystalFade>("DarkCrystal", f => { f.gameObject.AddComponent<SphereCollider>(); f.rotScript = f.gameObject.AddComponent<Rotator>(); Fill(f, 0); });
		dark.mesh.material.SetColor("_ReflectColor", Color.white);
		Engulf cloud = Make<Engulf>("Cloud", e => { e.gameObject.AddComponent<AudioSource>(); e.gameObject.AddComponent<SphereCollider>(); Fill(e, 0); });
		var em = cloud.pSystem.emission;
		em.rateOverTime = 10f;
		CrystalMerger merger = Make<CrystalMerger>("Merger", m =>
		{
			m.transform.position = new Vector3(20f, 0f, 0f);
			m.gameObject.AddComponent<BoxCollider>();
			m.slots = new Transform[5];
			for (int i = 0; i < 5; i++) m.slots[i] = Point(m, "Slot" + i, new Vector3(20f + i, 2f, 0f));
			m.mergedCrystal = Make<DropCrystal>("Merged", d => Fill(d, 1)).gameObject;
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
				s.tRenderer = Child<TrailRenderer>(s, "Trail");
			});
		}
		CrystalShardData data = Make<CrystalShardData>("Shards", d => { d.transform.SetParent(level.transform); d.shards = shards; });
		foreach (CrystalShard s in shards) s.transform.SetParent((s.cData = data).transform);

		foreach (CrystalShard s in shards) Touch(s, player);
		PlayerLoop.Step(5);
		Assert.Equal("5", gm.shardText.text);
		Assert.All(shards, s => Assert.Same(player.transform, s.transform.parent));

		Touch(shards[0], dark);
		foreach (CrystalShard s in shards) Touch(s, merger);
		Touch(cloud, merger);
		PlayerLoop.Step(200);
		Assert.True(merger.mergedCrystal.activeSelf);
		Assert.True(dark.impactPulse.activeSelf && dark.darkPulse.activeSelf);
		Assert.True(dark.mesh.material.GetColor("_ReflectColor").b <= 0.02f);
		Assert.True(cloud.pSystem.emission.rateOverTime.constant <= 0f && cloud.transform.position.x > 0f);
		for (int i = 0; i < 5; i++)
		{
			Assert.Null(shards[i].transform.parent);
			Assert.True(Vector3.Distance(merger.slots[i].position, shards[i].transform.position) <= 0.05f);
			Assert.False(shards[i].GetComponent<MeshRenderer>().enabled);
		}

		DropCrystal drop = merger.mergedCrystal.GetComponent<DropCrystal>();
		drop.newMaterial.name = "Pure";
		drop.SendMessage("Detach");	// the animation's events
		drop.SendMessage("Purify");
		PlayerLoop.Step(15);
		Assert.True(drop.crystal.parent == null && drop.anim.isPlaying && drop.particleEffect.gameObject.activeSelf);
		Assert.Equal("Pure (Instance)", drop.meshes[0].material.name);

		level.Broadcast();	// respawn
		for (int i = 0; i < 5; i++) Assert.Equal(new Vector3((i + 1) * 3f, 0f, 0f), shards[i].transform.position);
	}

	// The HUD clock counts seconds and its sprite steps from gold to silver to bronze to none;
	// the level's countdown timer runs from the level's limit.
	[Fact]
	public void ClockRunsAndShowsTheMedalTime()
	{
		Level(5);
		LevelInfo info = Make<LevelInfo>("LevelInfo", l =>
		{
			l.bDefaultHUD = true;
			l.goldTime = 1;
			l.silverTime = 2;
			l.bronzeTime = 3;
			l.iTimeLimit = 60;
		}, "LevelInfo");
		gm.levInfo = info;	// found by LoadLevelDefaults on a level load
		Timer timer = Make<Timer>("Timer");
		Assert.True(gm.clock.enabled);

		PlayerLoop.Step(51);
		Assert.Equal("1", gm.clockText.text);
		Assert.Same(gm.goldClock, gm.clock.sprite);
		PlayerLoop.Step(50);
		Assert.Same(gm.silverClock, gm.clock.sprite);
		PlayerLoop.Step(50);
		Assert.Same(gm.bronzeClock, gm.clock.sprite);
		PlayerLoop.Step(50);
		Assert.Equal("4", gm.clockTextShadow.text);
		Assert.Same(gm.defaultClock, gm.clock.sprite);
		Assert.Equal(4, gm.GetLevelTime());
		Assert.Equal(56, timer.GetTime());
	}

	// At the goal the run goes into the slot file, the score card counts the time up and gives
	// the gold medal, then the world map loads.
	[Fact]
	public void FinishingALevelSavesItShowsTheScoreCardAndLoadsTheWorldMap()
	{
		Level(5);
		gm.circleFade = Make<CircleIn>("Circle", c => Fill(c, 0));
		gm.lsPrefab = Prefab<LoadingScreenText>("LoadingScreen", 0);
		gm.levInfo = Make<LevelInfo>("LevelInfo", l =>
		{
			l.bDefaultHUD = true;
			l.goldTime = 30;
			l.silverTime = 60;
			l.bronzeTime = 90;
		}, "LevelInfo");
		ScoreCounter goal = Goal(s => s.scoreCard = Prefab<ScoreCard>("ScoreCard", 5, c => c.mainClock = Child<MeshRenderer>(c, "Clock").transform));
		gm.bTokens = true;	// the level's token was taken
		PlayerLoop.Step(1000);	// 20 s

		Touch(goal, player);
		PlayerLoop.Step(250);
		Assert.True(goal.bScoreCardComplete);
		ScoreCard card = UnityEngine.Object.FindObjectOfType<ScoreCard>();
		Assert.Equal("20", card.scoreText.text);
		Assert.True(card.confetti[2].activeSelf);	// gold
		Assert.True(card.auras[0].activeSelf);		// token
		Assert.True(gm.gameSave.gameInfo[5].bGold);
		LevelData saved = gm.ReadFile("Slot1").gameInfo[5];
		Assert.True(saved.bComplete && saved.bToken && saved.bTime);
		Assert.Equal(20, saved.time);
		Assert.Equal(9 + 1 + 0, saved.score);

		for (int i = 0; i < 250 && SceneManager.GetActiveScene().buildIndex != 4; i++) PlayerLoop.Step(1);
		Assert.Equal(4, SceneManager.GetActiveScene().buildIndex);
	}

	// The final pad saves the level and its crystal transformation loads the ending scene; a
	// dead player on it finishes nothing.
	[Fact]
	public void FinalPadLoadsTheEndScene()
	{
		Level(55);
		CrystalTransformation crystal = Make<CrystalTransformation>("Crystal", c => c.fDelay = 2f);
		ScoreCounter pad = Goal(s =>
		{
			s.bEndGame = true;
			s.cTransform = crystal;
		});

		gm.levInfo = Make<LevelInfo>("LevelInfo", null, "LevelInfo");
		player.KillInPlace();
		Touch(pad, player);
		Assert.False(gm.EndGame() || gm.gameSave.gameInfo[55].bComplete);
		PlayerLoop.Step(200);
		Touch(pad, player);
		Assert.True(gm.EndGame());
		Assert.True(gm.ReadFile("Slot1").gameInfo[55].bComplete);
		PlayerLoop.Step(100);
		Assert.Equal(55, SceneManager.GetActiveScene().buildIndex);
		PlayerLoop.Step(200);
		Assert.Equal(56, SceneManager.GetActiveScene().buildIndex);
	}

	// A locked portal shows its requirement; with enough crystals the run key unlocks it (in
	// the slot file), the unlocker's animation opens it, the player inside raises its stones, and
	// alt + jump takes the player into it and loads the level its object is named after.
	[Fact]
	public void RunKeyUnlocksAPortalWithEnoughCrystalsAndAltJumpEntersIt()
	{
		Level(4);
		gm.gameSave.collectTotal = 12;
		Portal portal = Make<Portal>("Level7", p =>
		{
			p.levelIndex = 7;
			p.levelCrystalsRequirement = 10;
			p.speed = 5f;
			p.gameObject.AddComponent<AudioSource>();
			p.gameObject.AddComponent<BoxCollider>();
			p.stoneMeshes = new MeshRenderer[4];
			p.stones = new Transform[4];
			for (int i = 0; i < 4; i++) p.stones[i] = (p.stoneMeshes[i] = Child<MeshRenderer>(p, "Stone" + i)).transform;
			p.window = Child<MeshRenderer>(p, "Window").transform;
			p.crystalReq = Child<TextMesh>(p, "Requirement");
			p.crystalReq.gameObject.AddComponent<MeshRenderer>();
			p.tmCollectible = Child<TextMesh>(p, "Collected");
			p.tmCollectible.gameObject.AddComponent<MeshRenderer>();
			p.tPorter = Child<Teleporter>(p, "Teleporter");
			p.tPorter.portal = p;
			p.tPorter.levelName = "Seven";
			p.tPorter.gameObject.AddComponent<AudioSource>();
			p.tPorter.gameObject.AddComponent<SphereCollider>();
			p.tPorter.lerpLength = 1f;
			Fill(p, 2);
			Fill(p.tPorter, 0);
			PortalUnlocker u = p.unlocker.AddComponent<PortalUnlocker>();
			u.pPortal = p;
			u.crystalLock = p.levelLock;
			p.unlocker.AddComponent<AudioSource>();
			Fill(u, 0);
		});
		PlayerLoop.Step(1);
		Assert.False(portal.GetStat());
		Touch(portal, player);
		Touch(portal.tPorter, player);
		PlayerLoop.Step(1);
		Assert.True(portal.crystalReq.GetComponent<Renderer>().enabled);
		Assert.Equal("10", portal.crystalReq.text);

		Input.SetKey(KeyCode.X, true);	// run
		PlayerLoop.Step(2);
		Assert.True(gm.gameSave.gameInfo[7].bLevelUnlocked);
		Assert.True(portal.unlocker.activeSelf);
		portal.unlocker.SendMessage("Activate");	// the unlocker's animation event
		PlayerLoop.Step(60);
		Assert.True(portal.GetStat());
		Assert.False(portal.levelLock.enabled);
		Assert.Equal("Seven", gm.levelNameFront.text);

		PlayerLoop.Trigger("OnTriggerStay", portal.gameObject, player.gameObject);
		PlayerLoop.Step(100);
		Assert.InRange(portal.stones[0].position.y, 4.8f, 5.01f);
		Assert.True(portal.tmCollectible.GetComponent<MeshRenderer>().enabled);
		gm.Save();	// as the pause menu's elements do on leaving the world map
		Assert.True(gm.ReadFile("Slot1").gameInfo[7].bLevelUnlocked);

		gm.circleFade = Make<CircleIn>("Circle", c => Fill(c, 0));
		gm.lsPrefab = Prefab<LoadingScreenText>("LoadingScreen", 0);
		Input.SetKey(KeyCode.X, false);
		Input.SetKey(KeyCode.S, true);	// alt
		Input.SetKey(KeyCode.Space, true);	// jump
		PlayerLoop.Step(30);
		Assert.True(Vector3.Distance(portal.tPorter.transform.position, player.transform.position) < 0.1f);
		for (int i = 0; i < 300 && SceneManager.GetActiveScene().buildIndex != 7; i++) PlayerLoop.Step(1);
		Assert.Equal(7, SceneManager.GetActiveScene().buildIndex);
	}

	// A secret orb found but not yet shown is revealed to the camera and marked shown in the
	// slot file; an orb not found hides.
	[Fact]
	public void FoundSecretOrbIsRevealedOnceAndAHiddenOneStaysAway()
	{
		Level(4);
		gm.gameSave.gameInfo[9].bSecret = true;
		Portal Orb(int index) => Make<Portal>("Orb", p =>
		{
			p.bBonus = true;
			p.levelIndex = index;
			p.tPorter = Child<Teleporter>(p, "Teleporter");
			p.window = Child<MeshRenderer>(p, "Window").transform;
			p.crystalReq = Child<TextMesh>(p, "Requirement");
			p.crystalReq.gameObject.AddComponent<MeshRenderer>();
			Fill(p, 4);
		});
		Portal found = Orb(9), hidden = Orb(15);
		Assert.True(gm.GetPortalShowingStat());
		Assert.True(found.gameObject.activeSelf);
		Assert.False(hidden.gameObject.activeSelf);
		PlayerLoop.Step(10);
		Assert.False(found.window.gameObject.activeSelf);	// the ring hidden for its reveal
		PlayerLoop.Step(400);
		Assert.False(gm.GetPortalShowingStat());
		Assert.True(found.window.gameObject.activeSelf && gm.bInputActive);

		gm.Save();	// as the pause menu's elements do on leaving the world map
		GameData saved = gm.ReadFile("Slot1");
		Assert.True(saved.gameInfo[9].bShown);
		Assert.False(saved.gameInfo[15].bShown);
	}

	// A hub speaker plays the story line of the furthest milestone, its lines one after the
	// other; on leaving it stops, and the next visit plays a random game line.
	[Fact]
	public void HubDialoguePlaysTheStoryThenGameLines()
	{
		Level(4);
		gm.gameSave.gameInfo[22].bComplete = true;
		WorldDialogue speaker = Make<WorldDialogue>("Speaker", w =>
		{
			w.gameObject.AddComponent<SphereCollider>();
			w.storyDialogue = new Dialogue[4];
			w.gameDialogue = new Dialogue[4];
			for (int i = 0; i < 4; i++)
			{
				w.storyDialogue[i] = Speech(w, "Story" + i);
				w.gameDialogue[i] = Speech(w, "Game" + i);
			}
		});
		Dialogue story = speaker.storyDialogue[1];

		Touch(speaker, player);
		Assert.True(story.gameObject.activeSelf && story.bSpeaking);
		Assert.True(story.lines[0].activeSelf);
		PlayerLoop.Step(50);
		Assert.False(story.lines[0].activeSelf);
		Assert.True(story.lines[1].activeSelf);
		PlayerLoop.Trigger("OnTriggerExit", speaker.gameObject, player.gameObject);
		Assert.False(story.gameObject.activeSelf);

		Touch(speaker, player);
		Assert.Single(speaker.gameDialogue, d => d.gameObject.activeSelf && d.bSpeaking);
		Assert.False(story.gameObject.activeSelf);
	}

	// A bolt defeats Ulizini, which moves to its death spot and cures its elder: the elder
	// turns from the poisoned skin to its own, speaks, then sends its lights to the attunement
	// circle and the sign shows.
	[Fact]
	public void DefeatedBossCuresTheElderWhoSpeaksAndLightsTheCircle()
	{
		Level(45);
		Dialogue speech = Prefab<Dialogue>("Speech", 2, d => { d.bPlayOnAwake = true; d.lineTime = 1f; }).GetComponent<Dialogue>();
		LightActivator lights = Prefab<LightActivator>("Activator", 2).GetComponent<LightActivator>();
		Mzeendia elder = Make<Mzeendia>("Elder", m =>
		{
			m.bUlizini = m.bPoison = true;
			m.speech = speech.gameObject;
			m.activator = lights;
			m.magicLocs = new[] { Point(m, "Spot0", new Vector3(-4f, 0f, 0f)), Point(m, "Spot1", new Vector3(4f, 2f, 0f)) };
			m.gameObject.AddComponent<AudioSource>();
			m.elderMat = new Material[5];
			for (int i = 0; i < 5; i++) m.elderMat[i] = new Material { name = "Elder" + i };
			Fill(m, 5);
		});
		Ulizini boss = Make<Ulizini>("Ulizini", u =>
		{
			u.transform.position = new Vector3(10f, 0f, 0f);
			u.gameObject.AddComponent<SphereCollider>();
			u.mzee = elder;
			u.deathLoc = TestScenes.Part<Transform>(null, "DeathSpot");
			u.deathLoc.position = new Vector3(12f, 0f, 0f);
			u.dVolume = Child<DamageVolume>(u, "Damage");
			u.dVolume.gameObject.AddComponent<BoxCollider>();
			Fill(u, 1);
		});
		elder.transform.SetParent(boss.transform);
		PlayerLoop.Step(1);
		Assert.Equal("Elder4 (Instance)", elder.bossSkin.material.name);	// poisoned

		SphereCollider bolt = Make<SphereCollider>("Bolt", null, "Finish");
		Touch(boss, bolt);
		Assert.False(boss.dVolume.GetComponent<Collider>().enabled);
		PlayerLoop.Step(300);
		Assert.Null(elder.transform.parent);
		Assert.Equal("Elder3 (Instance)", elder.bossSkin.material.name);	// cured
		PlayerLoop.Step(250);
		Dialogue spoken = UnityEngine.Object.FindObjectOfType<Dialogue>();
		Assert.True(spoken.bSpeaking && spoken.lines[0].activeSelf);
		Assert.Null(UnityEngine.Object.FindObjectOfType<LightActivator>());

		PlayerLoop.Step(400);
		LightActivator circle = UnityEngine.Object.FindObjectOfType<LightActivator>();
		Assert.False(spoken.bSpeaking);
		Assert.Equal(Color.yellow, circle.orbs[0].color);
		Assert.Equal(elder.magicLocs[1].position, circle.orbs[1].transform.position);
		Assert.True(elder.sign.activeSelf);
	}

	// A speech: two lines of one second each, shown by Dialogue, inactive until played.
	static Dialogue Speech(Component parent, string name)
	{
		Dialogue d = Child<Dialogue>(parent, name);
		d.lineTime = 1f;
		d.lines = new[] { Point(d, "Line0", Vector3.zero).gameObject, Point(d, "Line1", Vector3.zero).gameObject };
		d.gameObject.SetActive(false);
		return d;
	}

	// Finishing the level of the game's first token earns "TokenFirst".
	[Fact]
	public void FirstTokenEarnsItsAchievement()
	{
		SteamManager.Initialized = true;
		try
		{
			Level(5);
			gm.levInfo = Make<LevelInfo>("LevelInfo", null, "LevelInfo");
			ScoreCounter goal = Goal(s => { });
			gm.bTokens = true;
			Touch(goal, player);
			Steamworks.SteamUserStats.GetAchievement("TokenFirst", out bool achieved);
			Assert.True(achieved);
		}
		finally
		{
			SteamManager.ResetStandIn();
		}
	}

	// The level's goal pad (a ScoreCounter with its effects).
	static ScoreCounter Goal(Action<ScoreCounter> setup)
	{
		return Make<ScoreCounter>("Goal", s =>
		{
			s.gameObject.AddComponent<AudioSource>();
			s.gameObject.AddComponent<BoxCollider>();
			setup(s);
			Fill(s, 2);
		});
	}

	// A prefab as the game's assets hold it: T and an AudioSource, engine fields filled.
	static GameObject Prefab<T>(string name, int n, Action<T> setup = null) where T : Component
	{
		GameObject go = new GameObject(name);
		go.SetActive(false);
		go.AddComponent<AudioSource>();
		T c = go.AddComponent<T>();
		setup?.Invoke(c);
		Fill(c, n);
		PlayerLoop.MakePrefab(go);
		go.SetActive(true);	// an asset: stays out of the scene, its clones come active
		return go;
	}
}
