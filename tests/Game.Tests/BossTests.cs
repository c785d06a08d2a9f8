/*
 * Drives five boss fights in level 5, frame by frame. Each test builds the cast with Cast, wires
 * the boss and its arena objects by hand, then advances the engine with Run and Until while firing
 * trigger contacts through PlayerLoop.Trigger. Actions from Transitions play the animator's part:
 * the loops call them after every step, so each boss sees its state names follow its bool
 * parameters. Prefab, Body, Part and Point build assets, tagged contact bodies, child components
 * and plain positions. Waits are counted in steps taken as 0.02 seconds each, and the asserts
 * check health counts and, for most bosses, the elder's cure.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static TestScenes;

// Each boss fought from its arena trigger to defeat, in level 5 with the player the game master
// spawned; the host delivers the contacts and plays each animator's transitions.
public class BossTests : EngineTest
{
	/// <summary>
	/// Set by Cast: the level's game master, the player read from CharAttrib.cAttrib, and the
	/// poisoned elder that four of the fights expect cured.
	/// </summary>
	GameMaster master;
	CharAttrib player;
	Mzeendia elder;

	// The level's cast: the game master and the player it spawned, the poisoned elder with its
	// speech and its attunement lights.
	void Cast()
	{
		master = TestScenes.Level(5);
		player = CharAttrib.cAttrib;
		// The elder gets one clip, a speech asset whose dialogue plays on awake with one line at
		// 0.5 seconds, and an activator with one orb light. bPoison starts true so that the fights
		// can assert that it clears.
		elder = Make<Mzeendia>("Elder", m =>
		{
			m.gameObject.AddComponent<AudioSource>(); m.anim = m.gameObject.AddComponent<Animator>(); m.sfx = new[] { new AudioClip() };
			m.transEffect = Prefab("Cure"); m.bossSkin = Part<SkinnedMeshRenderer>("ElderSkin", m.transform); m.bPoison = true;
			m.speech = Prefab("Speech", go =>
			{
				Dialogue d = go.AddComponent<Dialogue>();
				d.bPlayOnAwake = true; d.lineTime = 0.5f; d.lines = new[] { Part<Transform>("Line", go.transform).gameObject };
			});
			m.activator = Prefab("Activator", go => go.AddComponent<LightActivator>().orbs = new[] { Part<Light>("Orb", go.transform) }).GetComponent<LightActivator>();
			m.magicLocs = new[] { Point("Circle", 0f, 0f) };
		});
	}

	// An asset, built inactive so its scripts wake only in the clones.
	static GameObject Prefab(string name, Action<GameObject> setup = null)
	{
		var go = new GameObject(name);
		go.SetActive(false);
		setup?.Invoke(go);
		PlayerLoop.MakePrefab(go);
		// Reactivated only after MakePrefab, so the returned object is active, and the tests hand
		// it on as an asset such as an impact, a spike or the cure effect.
		go.SetActive(true);
		return go;
	}

	/// <summary>
	/// A contact body for PlayerLoop.Trigger. The tag is what the tests vary (Finish, DamageType,
	/// Solid, Avatar, Switcher), and the sphere gives it a collider.
	/// </summary>
	static GameObject Body(string name, string tag)
	{
		var go = new GameObject(name);
		go.tag = tag;
		go.AddComponent<SphereCollider>();
		return go;
	}

	/// <summary>
	/// A null parent leaves the part at the root, which the Jelatinous and Nonando setups use for
	/// loose parts.
	/// </summary>
	static T Part<T>(string name, Transform parent) where T : Component
	{
		var go = new GameObject(name);
		go.transform.parent = parent;
		return go.AddComponent<T>();
	}

	// The animator's part: while one of the mapped bools ("bool>State") is raised, the transition to
	// its state is under way (next state), or has landed (current state).
	static Action Transitions(Animator a, bool current, params string[] map) => () =>
	{
		// Map order decides ties: the first entry whose bool is raised wins, so with both Attack
		// and Resting raised in Okita's map the state is Attack.
		string state = map.Select(m => m.Split('>')).Where(m => a.GetBool(m[0])).Select(m => m[1]).FirstOrDefault();
		// Current mode sets the landed state and falls back to Idle when no bool is raised; the
		// other mode sets nextStateName, which becomes null when none is.
		if (current) a.currentStateName = state ?? "Idle";
		else a.nextStateName = state;
	};

	static void Run(float seconds, params Action[] host)
	{
		// Steps are counted, not timed. Each step is taken as 0.02 seconds, so Run(1f) is 50 steps
		// and Run(2.6f) is 130, and every host action runs after each step.
		for (int i = 0; i < Mathf.RoundToInt(seconds / 0.02f); i++)
		{
			PlayerLoop.Step(1);
			foreach (Action h in host) h();
		}
	}

	// The thorn the boss dissolved grows again (its grower's attack): only a grown thorn's collider is on.
	static void Regrow(Torns thorn, Action animator)
	{
		// Nothing to wait for when the thorn is already grown, which is also the case for a fresh
		// thorn.
		if (thorn.GetComponent<Collider>().enabled) return;
		// The dissolve must finish first, with the collider still off and blend shape 0 at 100 or
		// more, within 50 steps.
		Assert.True(Until(() => !thorn.GetComponent<Collider>().enabled && thorn.skin.GetBlendShapeWeight(0) >= 100f, 1f, animator));
		// After Attack, the test waits up to 50 more steps for the collider to come back on.
		thorn.Attack();
		Assert.True(Until(() => thorn.GetComponent<Collider>().enabled, 1f, animator));
	}

	static bool Until(Func<bool> done, float seconds, params Action[] host)
	{
		// done is checked before every step, so a condition that is already true takes no steps,
		// and the loop stops on the step where it comes true.
		for (int i = 0; i < Mathf.RoundToInt(seconds / 0.02f) && !done(); i++)
		{
			PlayerLoop.Step(1);
			foreach (Action h in host) h();
		}
		// Checked once more, so a condition met on the last allowed step still counts as true.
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
		// The elder rides on the boss until the cure, after which its parent is expected to be
		// null.
		elder.transform.parent = boss.transform;
		// Its methods are called directly below; the plant aura starts inactive so that its
		// activation shows.
		UliziniTriggers events = Make<UliziniTriggers>("Plants", t => { t.gameObject.AddComponent<AudioSource>(); t.pEffect = new GameObject("PlantAura"); t.sfx = Clips(3); });
		events.pEffect.SetActive(false);
		player.SetKinematic(true);	// held where the host puts it
		// 30 units out is beyond the 1.5 × 10 = 15 threshold, so the first second runs at the fast
		// speed.
		player.transform.position = new Vector3(30f, 0f, 0f);
		PlayerLoop.Step(1);

		// Beyond 1.5 x 10 it runs at twice fVariable, within 10 at fVariable.
		Run(1f);
		// Starting from the origin at 4 units a second (twice fVariable) for 50 steps of 0.02 s
		// gives about x = 4.
		Assert.InRange(boss.transform.position.x, 3.9f, 4.1f);
		// 5 units away is inside increaseSpeedDistance, so the next second at fVariable = 2 adds
		// about 2, which brings x to about 6.
		player.transform.position = boss.transform.position + new Vector3(5f, 0f, 0f);
		Run(1f);
		Assert.InRange(boss.transform.position.x, 5.9f, 6.1f);

		events.ActivatePlantAura();
		events.SoundEffect1();
		Assert.True(events.pEffect.activeSelf);
		// SoundEffect1 is expected to play exactly one one-shot on the object's AudioSource.
		Assert.Single(events.aSource.oneShots);

		// 0.02 × (1 / 0.6) ≈ 0.0333 seconds of game time per step, which is one thirtieth of a
		// second.
		Time.timeScale = 1f / 0.6f;	// from here on each frame is a thirty-frames-a-second one
		// A single Finish-tagged bolt is expected to take the health straight to 0.
		PlayerLoop.Trigger("OnTriggerEnter", boss.gameObject, Body("Bolt", "Finish"));
		Assert.Equal(0, boss.iHealth);
		// Until still counts 3 / 0.02 = 150 steps under the scaled time, which is 5 seconds of
		// game time.
		Assert.True(Until(() => !elder.bPoison, 3f));
		Assert.Null(elder.transform.parent);
		// By then the boss is expected within 0.25 of the death location at (0, 5, 0).
		Assert.InRange(Vector3.Distance(boss.transform.position, death.position), 0f, 0.25f);
		// 155 more steps pass before the skin and the aura are checked as off.
		Run(3.1f);
		Assert.False(skin.enabled);
		Assert.False(aura.activeSelf);
	}

	static Transform Point(string name, float x, float y)
	{
		var t = new GameObject(name).transform;
		t.position = new Vector3(x, y, 0f);
		return t;
	}

	[Fact]
	public void OkitaRunsItsPathRestsAndIsWornDownWhileResting()
	{
		Cast();
		OkitaController okita = Make<OkitaController>("Okita", o =>
		{
			o.gameObject.AddComponent<SphereCollider>();
			o.mesh = Part<SkinnedMeshRenderer>("Mesh", o.transform);
			o.anim = o.gameObject.AddComponent<Animator>();
			o.target = new[] { Point("Target", 10f, 0f) };
			o.leftTentacle = Point("Left", 0f, 0f);
			o.rightTentacle = Point("Right", 0f, 0f);
			// Three health points give one point per bolt in the resting phase; traverseSpeed 20
			// is checked again after the entry trip.
			o.traverseSpeed = 20f; o.fVulnerableTime = 5f; o.iHealth = 3;
		}, "Boss");
		Transform rest = Point("Rest", 5f, -5f);
		// Three path points at (10, 0), (10, 10) and (0, 10). Only the first is a rest trigger,
		// which sends the boss to Rest at (5, -5).
		BossPath[] path = new[] { (10f, 0f), (10f, 10f), (0f, 10f) }.Select((p, i) => Make<BossPath>("Path" + i, b =>
		{
			b.gameObject.AddComponent<BoxCollider>();
			b.transform.position = new Vector3(p.Item1, p.Item2, 0f);
			b.okita = okita; b.speed = 20f; b.animState = "Attack";
			b.bRestTrigger = i == 0; b.restLocation = rest; b.restAnimName = "Resting";
		})).ToArray();
		// Links the points in a ring: 0 → 1 → 2 → 0.
		for (int i = 0; i < 3; i++) path[i].target = path[(i + 1) % 3];
		// The gate's only target is the first path point; the test enters the gate before the
		// entry trigger.
		EnableColliders gate = Make<EnableColliders>("Gate", g => { g.gameObject.AddComponent<BoxCollider>(); g.targetColliders = new[] { path[0] }; });
		OkitaTrigger entry = Make<OkitaTrigger>("Entry", t => { t.gameObject.AddComponent<BoxCollider>(); t.okita = okita; t.bPlayerOnly = true; t.animState = "Idle"; t.bEnabled = true; t.bTriggerOnce = true; });
		// Next-state mode: the boss's raised bools show up only as nextStateName.
		Action animator = Transitions(okita.anim, false, "Idle>Idle", "Landing>Landing", "Drill>DrillAttack", "Attack>Attack", "SpinAttack>SpinAttack", "WallCling>WallCling", "Resting>Resting");
		PlayerLoop.Step(1);

		PlayerLoop.Trigger("OnTriggerEnter", gate.gameObject, player.gameObject);
		PlayerLoop.Trigger("OnTriggerEnter", entry.gameObject, player.gameObject);
		// Three attack runs round the path, then the first point sends it to rest.
		for (int i = 0; i < 4; i++)
		{
			// i runs from 0 to 3, so the points visited are 0, 1, 2 and then 0 again. The counter
			// expected after each contact is min(i + 1, 3): 1, 2, 3, 3.
			BossPath point = path[i % 3];
			Assert.True(Until(() => Vector3.Distance(okita.transform.position, point.transform.position) < 0.3f, 3f, animator));
			if (i == 0)
			{
				Run(0.1f, animator);
				Assert.Equal(20f, okita.traverseSpeed);	// the entry's trip, with no speed of its own, kept the boss's
			}
			PlayerLoop.Trigger("OnTriggerEnter", point.gameObject, okita.gameObject);
			Assert.Equal(Math.Min(i + 1, 3), okita.GetAttackCounter());
		}
		// After the fourth contact, the boss is expected at the rest point within 150 steps, with
		// its left tentacle inactive.
		Assert.True(Until(() => Vector3.Distance(okita.transform.position, rest.position) < 0.3f, 3f, animator));
		Assert.False(okita.leftTentacle.gameObject.activeSelf);

		GameObject bolt = Body("Bolt", "DamageType");
		// Each DamageType bolt takes one point (3 → 2 → 1 → 0), and the boss is then expected
		// still resting and no longer alive.
		for (int hp = 2; hp >= 0; hp--)
		{
			PlayerLoop.Trigger("OnTriggerEnter", okita.gameObject, bolt);
			Assert.Equal(hp, okita.iHealth);
		}
		Assert.True(okita.bResting);
		Assert.False(okita.IsAlive());
	}

	[Fact]
	public void JelatinousWalksItsPathAttacksAndFallsToMegaContact()
	{
		Cast();
		Jelatinous jelly = Make<Jelatinous>("Jelatinous", j =>
		{
			// With gravity off, the stub's integrator adds nothing to the velocity the test
			// compares with zero.
			j.gameObject.AddComponent<Rigidbody>().useGravity = false;
			j.gameObject.AddComponent<AudioSource>();
			// The box collider is the trigger the test expects disabled once the last leg is
			// walked.
			j.trigger = j.gameObject.AddComponent<BoxCollider>();
			j.gameObject.AddComponent<SphereCollider>();	// its body, which the attacks touch through
			j.damageImpact = Prefab("Impact"); j.sign = new GameObject("Sign"); j.sfx = Clips(2);
			j.elderOne = elder; j.springPlants = new Transform[0];
			j.plant = Part<MeshRenderer>("Seed", null).gameObject.AddComponent<SpowerPower>(); j.plant.aura = Part<ParticleSystem>("SeedAura", j.plant.transform); j.plant.auraMesh = Part<MeshRenderer>("SeedAuraMesh", j.plant.transform); j.plant.mrSeeds = new Transform[0];
			j.camUpdate = new GameObject("CamUpdate").AddComponent<BoxCollider>();
			j.skin = Part<SkinnedMeshRenderer>("Skin", j.transform);
			j.mecanimAnimation = j.gameObject.AddComponent<Animator>();
			j.miniMecaAnimation = Part<Animator>("Mini", j.transform);
			j.wind = Part<ParticleSystem>("Wind", j.transform); j.power = Part<ParticleSystem>("Power", j.transform);
			j.fSpeed = 20f; j.iHealth = 3; j.cDamage = Color.red;
			// Two legs along x, to (10, 0) and then (20, 0); all three attack patterns share one
			// array of points at height 8.
			j.pathLocations = new[] { Point("Path0", 10f, 0f), Point("Path1", 20f, 0f) };
			j.attackPattern1 = j.attackPattern2 = j.attackPattern3 = new[] { Point("Attack0", 20f, 8f), Point("Attack1", 10f, 8f) };
		});
		// Starts disabled, so that the end of the fight can be seen turning it on.
		jelly.camUpdate.enabled = false;
		elder.transform.parent = jelly.transform;
		BossTrigger lair = Make<BossTrigger>("Lair", b => { b.gameObject.AddComponent<BoxCollider>(); b.trigger = jelly; });
		// Current-state mode for both animators: state names change at once and fall back to Idle.
		Action animator = Transitions(jelly.mecanimAnimation, true, "Damage>Damage", "Moving>JellyPush");
		Action mini = Transitions(jelly.miniMecaAnimation, true, "bDamage>Damage", "bMoving>Moving");
		Rigidbody rb = jelly.GetComponent<Rigidbody>();
		// Lists the boss, so the checkpoint's reset reaches it on Respawn.
		Make<ResetEnemies>("Enemies", e => e.enemies = new Enemy[] { jelly });
		PlayerLoop.Step(1);

		// The player reaches the lair while the boss walks its first leg, and falls: the reset boss
		// waits for the path to be walked again.
		PlayerLoop.Trigger("OnTriggerEnter", jelly.gameObject, player.gameObject);
		PlayerLoop.Trigger("OnTriggerEnter", lair.gameObject, player.gameObject);
		// Ten steps into the first leg before the player falls.
		Run(0.2f, animator, mini);
		master.Respawn();
		Run(1f, animator, mini);
		// After 50 more steps, the reset boss is expected to stand still.
		Assert.Equal(Vector3.zero, rb.velocity);

		// Each entry of the player moves it one leg, the last leg closes its trigger.
		foreach (Transform leg in jelly.pathLocations)
		{
			PlayerLoop.Trigger("OnTriggerEnter", jelly.gameObject, player.gameObject);
			Run(0.2f, animator, mini);
			// Each leg may take up to 250 steps to settle, and the boss must then be within 5
			// units of that leg's point.
			Assert.True(Until(() => rb.velocity == Vector3.zero, 5f, animator, mini));
			Assert.InRange(Vector3.Distance(jelly.transform.position, leg.position), 0f, 5f);
		}
		Assert.False(jelly.trigger.enabled);

		PlayerLoop.Trigger("OnTriggerEnter", lair.gameObject, player.gameObject);
		Run(0.5f, animator, mini);
		// The lair trigger starts the attack, and within 25 steps the boss is expected to be
		// rising.
		Assert.True(rb.velocity.y > 0f);
		PlayerLoop.Trigger("OnTriggerEnter", jelly.gameObject, player.gameObject);
		// Outside mega mode the touch hurts the player, who is expected at 2 health.
		Assert.Equal(2, player.GetHealth());

		player.ForceMegaMode(10f, true);	// a mega spring plant
		for (int hp = 2; hp >= 0; hp--)
		{
			// In mega mode each touch takes one of the boss's 3 points, with 105 steps between
			// touches.
			PlayerLoop.Trigger("OnTriggerEnter", jelly.gameObject, player.gameObject);
			Assert.Equal(hp, jelly.iHealth);
			Run(2.1f, animator, mini);
		}
		Assert.True(Until(() => !elder.bPoison, 5f, animator, mini));
		Assert.Null(elder.transform.parent);
		// 455 steps later, the sign is expected to be shown and the camera update collider enabled
		// again.
		Run(9.1f);
		Assert.True(jelly.sign.activeSelf);
		Assert.True(jelly.camUpdate.enabled);
	}

	[Fact]
	public void NonandoChargesFiresSpikesAndIsCuredAfterThreePhases()
	{
		Cast();
		// The wall behind the player, 3 units on, is where each charge is aimed.
		Vector3 wall = Vector3.zero;
		GameObject solid = Body("Wall", "Solid");
		// Every ray hits 3 units along its direction, which Physics.Raycast normalizes, with the
		// normal facing back. From (0, 0, 0) along +x the hit is (3, 0, 0) with normal (-1, 0, 0).
		// The hit point goes into wall, where Vector3.zero means no ray since the last round.
		Physics.hostGeometry = (origin, dir, range) => { wall = origin + dir * 3f; return new RaycastHit(wall, -dir, 3f, solid.transform); };
		ShatterCrystals crystals = Make<ShatterCrystals>("Crystals", c =>
		{
			c.gameObject.AddComponent<AudioSource>(); c.sfx = new AudioClip();
			c.crystals1 = new[] { Part<MeshRenderer>("Crystal1", c.transform) }; c.crystals2 = new[] { Part<MeshRenderer>("Crystal2", c.transform) };
			c.damage1 = new[] { Part<BoxCollider>("Edge1", c.transform) }; c.damage2 = new[] { Part<BoxCollider>("Edge2", c.transform) };
			c.particles1 = new[] { new GameObject("Shards1") }; c.particles2 = new[] { new GameObject("Shards2") };
		});
		ProjectileSpawner spawner = Make<ProjectileSpawner>("Spawner", s => s.spawn = new[] { Prefab("Spike") });
		Nonando boss = Make<Nonando>("Nonando", n =>
		{
			n.sCollider = n.gameObject.AddComponent<SphereCollider>(); n.sCollider.radius = 1f;
			n.gameObject.AddComponent<Rigidbody>(); n.gameObject.AddComponent<AudioSource>();
			n.damageImpact = Prefab("Impact"); n.targetParticle = Prefab("Target"); n.sfx = Clips(5);
			n.cameraConstraint = new GameObject("Constraint"); n.cameraConstraint2 = new GameObject("Constraint2");
			n.phase2CamConst = Part<BoxCollider>("Cam2", null); n.phase3CamConst = Part<BoxCollider>("Cam3", null);
			n.phase1Door = Part<Animation>("Door1", null); n.phase2Door = Part<Animation>("Door2", null);
			n.mzee = elder; n.sCrystals = crystals; n.spikeSpawners = new[] { spawner }; n.bridgePulse = new GameObject("Bridge");
			n.anim = n.gameObject.AddComponent<Animator>(); n.miniBody = Part<Animator>("Rider", n.transform); n.miniBodyTrans = n.miniBody.transform;
			n.boss = Part<SkinnedMeshRenderer>("Skin", n.transform); n.speed = 4f;
			// Five points: Den, Stage, and three areas at x = 2, 20 and 40, the x values at which
			// the player is held for each round.
			n.locations = new[] { Point("Den", 0f, -5f), Point("Stage", 0f, 0f), Point("Area1", 2f, 0f), Point("Area2", 20f, 0f), Point("Area3", 40f, 0f) };
		});
		elder.transform.parent = boss.transform;
		// The arena is also in the ResetEnemies list, so a respawn resets it along with the boss.
		RockBossTrigger arena = Make<RockBossTrigger>("Arena", r => { r.gameObject.AddComponent<BoxCollider>(); r.boss = boss; r.anim = r.gameObject.AddComponent<Animation>(); r.bToggle = true; });
		Make<ResetEnemies>("Enemies", e => e.enemies = new Enemy[] { boss, arena });
		TailSoundTrigger tail = Make<TailSoundTrigger>("Tail", t => { t.gameObject.AddComponent<AudioSource>(); t.gameObject.AddComponent<BoxCollider>(); t.anim = boss.anim; t.boss = boss; t.sfx = new AudioClip(); });
		// Next-state mode, so the tail test's current state below is set by hand.
		Action animator = Transitions(boss.anim, false, "bAttack>Attack", "bDamage>Damage", "bVulnerable>Vulnerable", "bSpikeAttack>SpikeAttack", "bNeutral>ExitingTurn", "bEntrance>Entrance", "bMoving>Moving", "bIdle>Idle");
		PlayerLoop.Step(1);

		// The player, in its alternate form, held where the host puts it.
		void Hold(Vector3 at)
		{
			// Position first, then kinematic so that the stub integrator no longer moves it, then
			// the alternate controller.
			player.transform.position = at;
			player.SetKinematic(true);
			player.ActivateAltController();
		}

		// A charge ends on the wall; half a second later the player's hit counts.
		void Round(int health, Vector3 next)
		{
			// Up to 600 steps for a ray to set a wall and for the boss to come within 1 unit of
			// it.
			Assert.True(Until(() => wall != Vector3.zero && Vector3.Distance(boss.transform.position, wall) < 1f, 12f, animator));
			PlayerLoop.Trigger("OnTriggerEnter", boss.gameObject, solid);
			// 30 steps, just past the half second after which the player's hit counts.
			Run(0.6f, animator);
			PlayerLoop.Trigger("OnTriggerEnter", boss.gameObject, player.gameObject);
			Assert.Equal(health, boss.iHealth);
			Hold(next);
			// Cleared so that the next round waits for a fresh charge.
			wall = Vector3.zero;
		}

		PlayerLoop.Trigger("OnTriggerEnter", arena.gameObject, player.gameObject);
		Assert.True(arena.anim.isPlaying);
		// Set by hand because Transitions here only sets the next state; the Avatar contact that
		// follows is expected to give one one-shot.
		boss.anim.currentStateName = "Moving";
		PlayerLoop.Trigger("OnTriggerEnter", tail.gameObject, Body("Rider", "Avatar"));
		Assert.Single(tail.GetComponent<AudioSource>().oneShots);
		// 130 steps.
		Run(2.6f, animator);	// the entrance holds the player in its default form, then lets it go
		Hold(new Vector3(2f, 4f, 0f));

		// The first hit is expected to leave the boss at 2.
		Round(2, new Vector3(2f, 4f, 0f));
		// The player falls while it is pushed away: the checkpoint resets the boss, and the first hit
		// of the fight counts again.
		master.Respawn();
		// Re-entering the arena restarts the fight, and the same hit leaving 2 again shows that
		// the respawn restored the health.
		PlayerLoop.Trigger("OnTriggerEnter", arena.gameObject, player.gameObject);
		Run(2.6f, animator);
		Hold(new Vector3(2f, 4f, 0f));
		// After this round the player is held at the second area, x = 20.
		Round(2, new Vector3(20f, 4f, 0f));
		// The phase-one door is expected to play PhaseDoorOpen within 250 steps.
		Assert.True(Until(() => boss.phase1Door.IsPlaying("PhaseDoorOpen"), 5f, animator));
		Round(1, new Vector3(40f, 4f, 0f));
		// By the third round, an object named Spike(Clone) is expected in the scene.
		Assert.NotNull(GameObject.Find("Spike(Clone)"));
		// The first crystal set is expected to go dark within 250 steps.
		Assert.True(Until(() => !crystals.crystals1[0].enabled, 5f, animator));
		// The last hit leaves 0, after which the test expects the cure, the second crystals off,
		// the bridge pulse on and, within 500 steps, the boss's skin off.
		Round(0, new Vector3(40f, 4f, 0f));
		Assert.True(Until(() => !elder.bPoison, 5f, animator));
		Assert.False(crystals.crystals2[0].enabled);
		Assert.True(boss.bridgePulse.activeSelf);
		Assert.True(Until(() => !boss.boss.enabled, 10f));
	}

	/// <summary>
	/// A grower with an aura and an on/off flag; its thorns are attached after it is made.
	/// </summary>
	static TornsGrower Grower(string name, bool on) => Make<TornsGrower>(name, g => { g.gameObject.AddComponent<AudioSource>(); g.aura = Part<MeshRenderer>("Aura", g.transform); g.bEnable = on; g.torns = new Torns[0]; });

	static T Sound<T>(string name, Transform parent) where T : Component
	{
		T c = Part<T>(name, parent);
		c.gameObject.AddComponent<AudioSource>();
		return c;
	}

	// Farook's arena: the boss asleep, its waking trigger, one thorn of the first grower.
	Farook FarookArena(out ActivateBoss arena, out Torns thorn, out TornsGrower early, out TornsGrower late)
	{
		// Grower12 starts on and Grower3 off, and the Farook fight expects them swapped after the
		// last point.
		early = Grower("Grower12", true);
		late = Grower("Grower3", false);
		TornsGrower grower = early;
		thorn = Make<Torns>("Thorn", t =>
		{
			t.gameObject.AddComponent<AudioSource>(); t.gameObject.AddComponent<MeshRenderer>(); t.gameObject.AddComponent<BoxCollider>();
			t.skin = Part<SkinnedMeshRenderer>("ThornMesh", t.transform); t.tg = grower;
		}, "Enemy");
		early.torns = new[] { thorn };
		var impact = new GameObject("Impact");
		// With selfDestruct at 1, the impact clones are expected gone by the end of the fight.
		impact.AddComponent<BossTransformEffect>().selfDestruct = 1f;
		PlayerLoop.MakePrefab(impact);

		var ball = new GameObject("Farook");
		// Built inactive, so that every part is in place before SetActive(true) below.
		ball.SetActive(false);
		ball.tag = "Boss";
		// (0, 2, 0) is the start position that a respawn is expected to restore.
		ball.transform.position = new Vector3(0f, 2f, 0f);
		ball.AddComponent<Rigidbody>(); ball.AddComponent<AudioSource>();
		Farook boss = ball.AddComponent<Farook>();
		boss.sCollider = ball.AddComponent<SphereCollider>();
		boss.anim = ball.AddComponent<Animator>();
		boss.damageImpact = impact; boss.dVolume = Make<DamageVolume>("Thorns", d => d.gameObject.AddComponent<BoxCollider>());
		// The reference sits at the start height, and the torso joint one unit above it as a child
		// of the ball.
		boss.reference = Point("Reference", 0f, 2f); boss.torsoJnt = Point("Torso", 0f, 3f);
		boss.torsoJnt.parent = ball.transform;
		boss.spike = Part<MeshRenderer>("Spike", ball.transform).transform; boss.stars = Part<MeshRenderer>("Stars", ball.transform).transform;
		boss.bossSkin = Part<SkinnedMeshRenderer>("Skin", ball.transform); boss.detector = Part<SphereCollider>("Detector", ball.transform);
		boss.dustCloud = Part<ParticleSystem>("Dust", ball.transform); boss.pulse = Part<ParticleSystem>("Pulse", ball.transform);
		boss.bodyCol = new Collider[] { Part<BoxCollider>("Body", ball.transform) };
		boss.trans = new Material(); boss.opaque = new Material(); boss.sfx = Clips(5); boss.speed = 20f; boss.angleRot = 10f;
		boss.tgPhase12 = new[] { early }; boss.tgPhase3 = new[] { late }; boss.mzee = elder;
		// The level loads it: Awake puts it back to its start and away until the arena wakes it.
		ball.SetActive(true);
		Assert.False(ball.activeSelf);
		// The arena's boss is the ball's transform, and entering the arena is expected to activate
		// the ball.
		arena = Make<ActivateBoss>("Arena", a => { a.gameObject.AddComponent<BoxCollider>(); a.boss = ball.transform; a.anim = a.gameObject.AddComponent<Animation>(); });
		return boss;
	}

	[Fact]
	public void FarookIsStunnedOnThornsHitInItsWindowAndFallsInThreePhases()
	{
		Cast();
		Farook boss = FarookArena(out ActivateBoss arena, out Torns thorn, out TornsGrower early, out TornsGrower late);
		GameObject ball = boss.gameObject;
		// Sound children of the ball, each with its own AudioSource whose one-shots are counted.
		MwibaRolling rolling = Sound<MwibaRolling>("Shell", ball.transform);
		rolling.boss = boss; rolling.sfx = Clips(3);
		BossThumps feet = Sound<BossThumps>("Feet", ball.transform);
		feet.boss = boss; feet.thumps = Clips(2);
		BossDoor door = Make<BossDoor>("Door", d => { d.gameObject.AddComponent<AudioSource>(); d.gameObject.AddComponent<BoxCollider>(); d.sfx = Clips(3); });
		Action animator = Transitions(boss.anim, false, "bStatic>Static", "bIdle>Idle", "bDamage>Damage", "bConfused>Confused", "bAngry>Angry");
		GameObject ground = Body("Ground", "Solid");
		PlayerLoop.Step(1);

		PlayerLoop.Trigger("OnTriggerEnter", arena.gameObject, player.gameObject);
		Assert.True(ball.activeSelf);
		Assert.True(arena.anim.isPlaying);
		door.Close();	// the arena animation's event, then the door lands
		PlayerLoop.Trigger("OnTriggerEnter", door.gameObject, ground);
		// Two one-shots in all, after Close and the landing.
		Assert.Equal(2, door.GetComponent<AudioSource>().oneShots.Count);
		Run(0.5f, animator);
		// After 25 steps the boss is rolling, with bNormal false.
		Assert.False(boss.bNormal);
		PlayerLoop.Trigger("OnTriggerEnter", rolling.gameObject, ground);
		Assert.Single(rolling.GetComponent<AudioSource>().oneShots);
		// At the arena's switcher it unrolls and idles, then rolls to attack.
		PlayerLoop.Trigger("OnTriggerEnter", ball, Body("Switcher", "Switcher"));
		Run(0.5f, animator);
		Assert.True(boss.bNormal);
		PlayerLoop.Trigger("OnTriggerEnter", feet.gameObject, ground);
		Assert.Single(feet.GetComponent<AudioSource>().oneShots);
		Run(1.5f, animator);
		// 75 steps later it is expected to be rolling again.
		Assert.False(boss.bNormal);

		// Each round has two thorn contacts: the first stuns, and health is checked only after the
		// second, going 2, 1, 0.
		for (int hp = 2; hp >= 0; hp--)
		{
			Regrow(thorn, animator);
			PlayerLoop.Trigger("OnTriggerEnter", thorn.gameObject, ball);	// stunned on a thorn
			Assert.NotNull(GameObject.Find("Impact(Clone)"));
			Assert.True(Until(() => boss.bNormal, 1f, animator));	// unrolled, confused
			Regrow(thorn, animator);
			PlayerLoop.Trigger("OnTriggerEnter", thorn.gameObject, ball);	// hit inside the window
			Assert.Equal(hp, boss.iHealth);
			// Skipped after the last point.
			if (hp > 0) Assert.True(Until(() => !boss.bNormal, 5f, animator));	// rolls at it again
		}
		// After the third point, the later grower is on and the early one off.
		Assert.True(late.bEnable);
		Assert.False(early.bEnable);
		Assert.True(Until(() => !elder.bPoison, 3f, animator));
		Assert.Null(elder.transform.parent);
		// Gone by now, as its selfDestruct of 1 second has passed.
		Assert.Null(GameObject.Find("Impact(Clone)"));
		Run(5f, animator);
		// 250 more steps before the skin is checked as off.
		Assert.False(boss.bossSkin.enabled);
	}

	[Fact]
	public void ARespawnMidFightPutsFarookBackAsleepAtFullHealth()
	{
		Cast();
		Farook boss = FarookArena(out ActivateBoss arena, out Torns thorn, out _, out _);
		Make<ResetEnemies>("Enemies", e => e.enemies = new Enemy[] { boss, arena });
		Action animator = Transitions(boss.anim, false, "bStatic>Static", "bIdle>Idle", "bDamage>Damage", "bConfused>Confused", "bAngry>Angry");
		PlayerLoop.Step(1);
		PlayerLoop.Trigger("OnTriggerEnter", arena.gameObject, player.gameObject);
		Run(0.5f, animator);
		// Regrow is skipped here because the fresh thorn's collider is already on.
		PlayerLoop.Trigger("OnTriggerEnter", thorn.gameObject, boss.gameObject);
		Assert.True(Until(() => boss.bNormal, 1f, animator));
		Regrow(thorn, animator);
		PlayerLoop.Trigger("OnTriggerEnter", thorn.gameObject, boss.gameObject);
		Assert.Equal(2, boss.iHealth);
		Run(0.5f, animator);

		// The player falls: the checkpoint resets the level's enemies.
		master.Respawn();
		// Reset: inactive, back to 3 health, the elder poisoned again and the ball at (0, 2, 0).
		Assert.False(boss.gameObject.activeSelf);
		Assert.Equal(3, boss.iHealth);
		Assert.True(elder.bPoison);
		Assert.Equal(new Vector3(0f, 2f, 0f), boss.transform.position);
		PlayerLoop.Trigger("OnTriggerEnter", arena.gameObject, player.gameObject);
		Run(0.5f, animator);
		// Woken again in phase 1 and rolling.
		Assert.True(boss.gameObject.activeSelf);
		Assert.True(boss.bPhase1);
		Assert.False(boss.bNormal);
	}

	[Fact]
	public void InPhase2FarookTurnsOnAThornAheadAgainAfterOneBehindAndAfterARespawn()
	{
		Cast();
		Farook boss = FarookArena(out ActivateBoss arena, out Torns thorn, out _, out TornsGrower late);
		Make<ResetEnemies>("Enemies", e => e.enemies = new Enemy[] { boss, arena });
		// A second thorn, of the late grower, that Touch moves to either side of the ball.
		Torns side = Make<Torns>("Side", t => { t.gameObject.AddComponent<MeshRenderer>(); t.gameObject.AddComponent<BoxCollider>(); t.tg = late; }, "Enemy");
		Action animator = Transitions(boss.anim, false, "bStatic>Static", "bIdle>Idle", "bDamage>Damage", "bConfused>Confused", "bAngry>Angry");
		Rigidbody rb = boss.GetComponent<Rigidbody>();
		PlayerLoop.Step(1);
		// A thorn that the detector reaches first, then the ball, ahead of the roll or behind it.
		void Touch(float ahead)
		{
			// Math.Sign of the x velocity gives the roll direction. Rolling at vx = -3, Touch(1f)
			// puts the thorn at x - 1, which is ahead; a zero vx puts it on the ball.
			side.transform.position = boss.transform.position + new Vector3(Math.Sign(rb.velocity.x) * ahead, 0f, 0f);
			// The detector's contact comes before the ball's on each touch.
			PlayerLoop.Trigger("OnTriggerEnter", boss.detector.gameObject, side.gameObject);
			PlayerLoop.Trigger("OnTriggerEnter", boss.gameObject, side.gameObject);
		}
		// Two lives: the second repeats the whole sequence after the first ends in a respawn, so
		// the turn must work again.
		for (int life = 0; life < 2; life++)
		{
			PlayerLoop.Trigger("OnTriggerEnter", arena.gameObject, player.gameObject);
			Run(0.5f, animator);
			Regrow(thorn, animator);
			PlayerLoop.Trigger("OnTriggerEnter", thorn.gameObject, boss.gameObject);
			Assert.True(Until(() => boss.bNormal, 1f, animator));
			Regrow(thorn, animator);
			PlayerLoop.Trigger("OnTriggerEnter", thorn.gameObject, boss.gameObject);
			// The stun and then the damaging hit are expected to bring phase 2 and a fresh roll
			// within 250 steps.
			Assert.True(Until(() => boss.bPhase2 && !boss.bNormal, 5f, animator));
			Run(0.2f, animator);
			bool forward = boss.bForward;
			// A thorn behind the roll is expected to leave the direction unchanged.
			Touch(-1f);
			Assert.Equal(forward, boss.bForward);
			Run(2.1f, animator);
			// After 105 steps, a thorn ahead is expected to flip it.
			Touch(1f);
			Assert.NotEqual(forward, boss.bForward);
			master.Respawn();	// while the turn's delay runs
		}
	}
}
