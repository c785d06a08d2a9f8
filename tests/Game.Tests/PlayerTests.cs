/*
 * Runs level 5 through the engine loop to check the player, its camera, respawning, collectibles,
 * forms, power gels and effects. Each test builds its own objects in the callback it passes to
 * LoadLevel, which hands that callback to TestScenes.Level and then steps 29 frames so the respawn
 * has settled before any assertion. The gm and cam fields are filled only by LoadLevel, so a test
 * must call it before reading them. Spikes and Die work as a pair: each spike touch takes one
 * point of health, and Die repeats the touch until health is zero and then waits out the fade and
 * the respawn.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static TestScenes;

// The player in a level: TestScenes.Level's game master, camera and "Squish" prefab, and
// level 5 with its start point.
public class PlayerTests : EngineTest
{
	/// <summary>
	/// Set by LoadLevel and null until a test has loaded the level.
	/// </summary>
	GameMaster gm;
	MultiCamController cam;

	// Level 5 with its start at x 2, its camera limits and the test's own objects; the game master
	// respawns the player at the start, as its level loader does.
	GameObject LoadLevel(Action level = null)
	{
		// LevelInfo is made first and the test's own objects after it, inside the same build
		// callback.
		gm = Level(5, () =>
		{
			Make<LevelInfo>("LevelInfo", info =>
			{
				info.bDefaultHUD = true;
				// The first test expects the camera's y to sit 2 above the player's at spawn,
				// matching iCameraYDist.
				info.iCameraYDist = 2; info.iCameraZDist = 10;
				// The camera's x range is 0 to 20 and its y range is -50 to 10, so a player at
				// (50, 30) pins the camera at (20, 10).
				info.iCameraStartMin = 0; info.iCameraEndMax = 20; info.iCameraYMin = -50f; info.iCameraYMax = 10f;
			}, "LevelInfo");
			level?.Invoke();
		}, 2f);
		cam = gm.playerCam;
		// The first test asserts the camera is already at the player's x right after this, so
		// these frames must cover the respawn and the camera's move.
		PlayerLoop.Step(29);
		// The player is taken from the game master after the respawn.
		return gm.GetPlayerTransform().gameObject;
	}

	// A checkpoint other than the start, tagged SpawnPoint like every spawn point.
	static Checkpoint CheckpointAt(float x)
	{
		// Priority 1 sets this checkpoint apart from the start: after a death the respawn test
		// expects the player at this checkpoint's x, not at 2.
		Checkpoint cp = SpawnPoint("Checkpoint", new Vector3(x, 1f, 0f));
		cp.priority = 1;
		// A trigger collider lets the player's OnTriggerEnter mark the checkpoint as touched.
		cp.gameObject.AddComponent<SphereCollider>().isTrigger = true;
		return cp;
	}

	// Spikes hit the player until its health is gone; then the screen fades and the game respawns it.
	void Die(GameObject player, DamageVolume spikes)
	{
		while (CharAttrib.cAttrib.GetHealth() > 0) PlayerLoop.Trigger("OnTriggerEnter", player, spikes.gameObject);
		// 150 frames cover the fade and the respawn, after which the tests read health as 3 again.
		PlayerLoop.Step(150);
	}

	static DamageVolume Spikes()
	{
		var spikes = Part<DamageVolume>(null, "Spikes");
		// One point per touch, so a single touch takes health from 3 to 2.
		spikes.iDamage = 1;
		spikes.gameObject.AddComponent<SphereCollider>().isTrigger = true;
		return spikes;
	}

	static PowerG Gel(bool mega)
	{
		GameObject go = Part<AudioSource>(null, mega ? "MegaGel" : "Gel").gameObject;
		go.AddComponent<SphereCollider>().isTrigger = true;
		// A trigger sphere lets the player's touch reach PowerG. bMegaGel chooses between a
		// counted gel and mega mode, as the gel test checks.
		PowerG gel = go.AddComponent<PowerG>();
		gel.bMegaGel = mega;
		return gel;
	}

	[Fact]
	public void LevelLoadSpawnsSquishAtTheStartAndTheCameraFollowsWithinItsLimits()
	{
		// Backdrop and Sky are extra camera followers: Backdrop is checked for the camera's x, and
		// Sky for the camera's whole position one frame later.
		GameObject player = LoadLevel(() => { Part<FollowCam>(null, "Backdrop"); Part<AckirdCam>(null, "Sky"); });

		Assert.Equal("Squish", player.name);
		Assert.Equal(2f, player.transform.position.x, 3);
		Assert.Equal(3, CharAttrib.cAttrib.GetHealth());
		Assert.Equal(100f, CharAttrib.cAttrib.GetMoveSpeed());
		Assert.Equal(2f, cam.transform.position.x, 3);
		Assert.Equal(player.transform.position.y + 2f, cam.transform.position.y, 2);
		Assert.Equal(2f, GameObject.Find("Backdrop").transform.position.x, 3);

		// Far outside LevelInfo's limits, so one frame is enough to put the camera on both clamps.
		player.transform.position = new Vector3(50f, 30f, 0f);
		PlayerLoop.Step();
		Assert.Equal(20f, cam.transform.position.x, 3);
		Assert.Equal(10f, cam.transform.position.y, 3);
		PlayerLoop.Step();
		Assert.Equal(cam.transform.position, GameObject.Find("Sky").transform.position);
	}

	[Fact]
	public void SquishRunsJumpsSlidesDownAWallJumpsOffItAndClimbsAnEdge()
	{
		GameObject player = LoadLevel();
		CharMotion m = player.GetComponent<CharMotion>();
		Rigidbody body = player.GetComponent<Rigidbody>();
		Animator anim = player.GetComponent<Animator>();
		anim.currentStateName = "Base.Idle";	// the animator reached the idle the respawn asked for
		var wall = Part<BoxCollider>(null, "Wall", "Solid");
		// The tuple gives Floor a wall at x 30 with a normal of -1 on x. The slide later reads
		// back colDirection -1, and the climb starts at y 39, just under the 40.
		BoxCollider floor = Floor(player, 2f, (new Vector3(30f, 0f, 0f), new Vector3(-1f, 0f, 0f), wall, 40f));

		// On the ground: the right arrow and the run key
		Input.SetKey(KeyCode.RightArrow, true);
		Input.SetKey(KeyCode.X, true);
		PlayerLoop.Step(5);
		Assert.True(m.bIsGrounded && m.bRun && anim.GetBool("fallRun"));	// it fell onto the floor
		// With X held the run speed along x is 12.
		Assert.Equal(12f, body.velocity.x, 2);
		Assert.Equal(1f, m.squishMesh.localScale.z);

		// Jump
		Input.SetKey(KeyCode.Space, true);
		PlayerLoop.Step(2);
		Assert.True(body.velocity.y > 10f && !m.bIsGrounded);
		Assert.Contains(CharAttrib.cAttrib.soundSFX[0], player.GetComponent<AudioSource>().oneShots);
		Input.SetKey(KeyCode.Space, false);
		// Leaving the floor's collision puts the player in the air for the wall checks.
		PlayerLoop.Collide("OnCollisionExit", player, floor.gameObject, Vector3.zero, Vector3.up);

		// Against the wall, high above the floor: slide down it
		player.transform.position = new Vector3(29.5f, 20f, 0f);
		PlayerLoop.Step(10);
		Assert.True(m.WallSlideStat() && m.bTorso && anim.GetBool("wallSlide"));
		// Sliding down the wall stops all horizontal motion.
		Assert.Equal(0f, body.velocity.x);
		Assert.Equal(-1f, m.colDirection);

		// Jump off it, away from the wall
		Input.SetKey(KeyCode.Space, true);
		PlayerLoop.Step(2);
		// The wall jump pushes away from the wall at x 30, so x is negative while y rises.
		Assert.True(m.bWallJump && body.velocity.x < 0f && body.velocity.y > 0f);
		Input.SetKey(KeyCode.Space, false);
		PlayerLoop.Step(15);

		// The wall's top between the torso and the head: climb the edge
		player.transform.position = new Vector3(29.5f, 39f, 0f);
		// With velocity zeroed, the climb's push is the only source of the y speed above 15.
		body.velocity = Vector3.zero;
		PlayerLoop.Step();
		Assert.True(m.bEdgeClimb && anim.GetBool("bJumpClimb") && body.velocity.y > 15f);

		// The run key let go: the game no longer counts the player as running
		Input.SetKey(KeyCode.X, false);
		PlayerLoop.Step();
		Assert.False(gm.IsRunning());
	}

	[Fact]
	public void HurtToDeathRespawnsAtTheLastCheckpointTouchedWithTheLevelReset()
	{
		// Assigned in the level callback, which runs inside LoadLevel, so they are set before the
		// test body reads them.
		Checkpoint second = null;
		DamageVolume spikes = null, trap = null;
		PowerGelStealer stealer = null;
		DamageEnemy log = null;
		ResetEnemy volume = null;
		Action level = () =>
		{
			second = CheckpointAt(10f);
			spikes = Spikes();
			// The trap sits under a Revert parent and the stealer under a Broadcaster parent. Both
			// are disabled before the death and expected back on after the respawn.
			trap = Part<DamageVolume>(Part<Revert>(null, "Props").transform, "Trap");
			trap.gameObject.AddComponent<BoxCollider>();
			stealer = Part<PowerGelStealer>(Part<Broadcaster>(null, "Enemies").transform, "Stealer");
			stealer.gameObject.AddComponent<BoxCollider>();
			log = Make<DamageEnemy>("Log", d =>
			{
				d.transform.SetParent(stealer.transform.parent);
				// A kinematic body means physics leaves the log's position to the test and to the
				// resets.
				d.bStay = d.bAlwaysAlive = true;
				d.gameObject.AddComponent<Rigidbody>().isKinematic = true;
				d.gameObject.AddComponent<AudioSource>();
				d.rRotator = d.gameObject.AddComponent<Rotator>();
			});
			volume = Part<ResetEnemy>(null, "LogVolume");
			volume.gameObject.AddComponent<BoxCollider>().isTrigger = true;
			// The volume's enemy is the log: the player leaving the volume puts the log back at
			// its spawn, here the origin.
			volume.enemy = log.transform;
		};
		GameObject player = LoadLevel(level);

		// Touching this checkpoint before dying makes it the respawn point, so the player comes
		// back at x 10, not at 2.
		PlayerLoop.Trigger("OnTriggerEnter", player, second.gameObject);
		Assert.True(second.anim.GetBool("bOpen"));
		PlayerLoop.Trigger("OnTriggerEnter", player, spikes.gameObject);
		Assert.Equal(2, CharAttrib.cAttrib.GetHealth());
		trap.Disable();
		stealer.Disable();
		log.transform.position = new Vector3(9f, -20f, 0f);	// rolled away

		Die(player, spikes);
		Assert.Equal(3, CharAttrib.cAttrib.GetHealth());
		Assert.Equal(10f, player.transform.position.x, 3);
		Assert.True(gm.bInputActive);
		Assert.True(trap.GetDamageStat() && trap.GetComponent<Collider>().enabled);
		Assert.True(stealer.GetComponent<Collider>().enabled);
		Assert.Equal(Vector3.zero, log.transform.position);

		// The log rolls away again and the player leaves its volume: it is put back
		log.transform.position = new Vector3(9f, -20f, 0f);
		PlayerLoop.Trigger("OnTriggerExit", player, volume.gameObject);
		Assert.Equal(Vector3.zero, log.transform.position);

		// Falling out of view below the camera takes all health: fade and respawn
		player.transform.position = new Vector3(10f, -40f, 0f);
		// KillMe sits on a child of the player, and this is the message its renderer gets when the
		// player leaves the camera's view.
		player.GetComponentInChildren<KillMe>().SendMessage("OnBecameInvisible");
		PlayerLoop.Step(15);
		// Health is already 0 after 15 frames, before the respawn restores it.
		Assert.Equal(0, CharAttrib.cAttrib.GetHealth());
		PlayerLoop.Step(150);
		Assert.Equal(3, CharAttrib.cAttrib.GetHealth());
	}

	[Fact]
	public void ACheckpointKeepsTheCollectiblesGatheredSoFar()
	{
		Checkpoint second = null;
		DamageVolume spikes = null;
		PowerG crystal = null;
		Action level = () =>
		{
			second = CheckpointAt(10f);
			spikes = Spikes();
			// The crystal is a child of a CollectibleCounter, and the HUD shows that counter out
			// of 50.
			GameObject go = Part<AudioSource>(Part<CollectibleCounter>(null, "Crystals").transform, "Crystal").gameObject;
			go.AddComponent<SphereCollider>().isTrigger = true;
			crystal = go.AddComponent<PowerG>();
			crystal.bCollectible = true;
		};
		GameObject player = LoadLevel(level);

		crystal.transform.position = player.transform.position;
		PlayerLoop.Trigger("OnTriggerEnter", player, crystal.gameObject);
		PlayerLoop.Step(2);
		PlayerLoop.Trigger("OnTriggerEnter", player, second.gameObject);
		// Touching the checkpoint marks the crystals gathered so far as kept.
		Assert.True(crystal.bCheckpoint);
		// A second collectible is counted after the checkpoint, and "2/50" shows both.
		CharAttrib.cAttrib.AddCollectible();
		Assert.Equal("2/50", gm.crystalText.text);

		Die(player, spikes);
		// Only the crystal gathered before the checkpoint survives the death, so 2 drops to 1.
		Assert.Equal(1, CharAttrib.cAttrib.GetCollectibeCount());
		Assert.Equal("1/50", gm.crystalText.text);
	}

	[Fact]
	public void TheTransformKeyChangesFormAndBackAndASeedGivesItsForm()
	{
		SpowerPower seed = null;
		Action level = () =>
		{
			var go = new GameObject("SpikeSeed");
			go.SetActive(false);
			go.AddComponent<MeshRenderer>();
			go.AddComponent<SphereCollider>().isTrigger = true;
			seed = go.AddComponent<SpowerPower>();
			// Standalone and alive, the seed grants a form on touch, and bSpike picks the spike
			// form.
			seed.bStandalone = seed.bAlive = seed.bSpike = true;
			// Five seed meshes, the fifth of which also carries an Animation.
			seed.mrSeeds = Array.ConvertAll(Parts<MeshRenderer>(go.transform, 5), r => r.transform);
			seed.mrSeeds[4].gameObject.AddComponent<Animation>();
			seed.auraMesh = Part<MeshRenderer>(go.transform, "Aura");
			seed.aura = Part<ParticleSystem>(go.transform, "AuraParticles");
			go.SetActive(true);
		};
		GameObject player = LoadLevel(level);
		CharAttrib a = CharAttrib.cAttrib;
		CharMotion m = a.cMotion;

		PlayerLoop.Trigger("OnTriggerEnter", player, seed.gameObject);
		// The spike seed gives form 3, whose colours are in fColors[2], one index lower.
		Assert.Equal(3, a.GetForm());
		Assert.Contains(a.soundSFX[3], player.GetComponent<AudioSource>().oneShots);
		Assert.Equal(a.fColors[2].outerBodyPrimary, a.bodyMesh[0].material.GetColor("_PrimColor"));

		Input.SetKey(KeyCode.LeftShift, true);
		PlayerLoop.Step();
		// Holding LeftShift turns on the alternate controller, shows formList[3] and swaps the
		// normal collider for a radius of 0.9. Releasing the key restores 0.5.
		Assert.True(a.AltControllerIsOn() && !a.GetBNormal() && a.formList[3].gameObject.activeSelf);
		Assert.False(a.charCollider.enabled);
		Assert.Equal(0.9f, m.GetColliderRadius());

		Input.SetKey(KeyCode.LeftShift, false);
		PlayerLoop.Step();
		Assert.True(a.GetBNormal() && a.charCollider.enabled && !a.formList[3].gameObject.activeSelf);
		Assert.Equal(0.5f, m.GetColliderRadius());

		// A seed put out, as a boss's reset does, gives no form
		seed.Deactivate();
		a.SetForm(2);
		PlayerLoop.Trigger("OnTriggerEnter", player, seed.gameObject);
		Assert.Equal(2, a.GetForm());
		Assert.False(seed.auraMesh.enabled);
	}

	[Fact]
	public void GelsCountAndDrainAndAMegaGelGivesMegaModeForAWhile()
	{
		PowerG gel = null, mega = null;
		BarrierController barrier = null;
		Action level = () => { gel = Gel(false); mega = Gel(true); barrier = Part<BarrierController>(null, "Barrier"); barrier.mBarrier = new Material(); };
		// Ten meter segments. The meter is made before the level load and kept by
		// DontDestroyOnLoad, so it survives the load.
		var meter = Make<MegaMeterHUD>("MegaMeter", h => h.megaMeter = Parts<GUITexture>(h.transform, 10));
		UnityEngine.Object.DontDestroyOnLoad(meter.gameObject);
		PlayerLoop.Step();
		GameObject player = LoadLevel(level);
		CharAttrib a = CharAttrib.cAttrib;
		SFXHandler sfx = player.GetComponentInChildren<SFXHandler>();

		gel.transform.position = player.transform.position;
		PlayerLoop.Trigger("OnTriggerEnter", player, gel.gameObject);
		Assert.Equal(1, a.GetPowerGels());
		Assert.Equal("1", gm.powerGelCount.text);
		Assert.False(gel.GetComponent<Collider>().enabled);
		PlayerLoop.Step(50);
		// Collected gels drain, and 50 frames later the HUD count is back to "0".
		Assert.Equal("0", gm.powerGelCount.text);

		a.ForceMegaMode(0.1f, true);	// a mega spring's run, with stick control, runs out
		// Ten frames let the forced run of 0.1 end before the mega gel is touched.
		PlayerLoop.Step(10);
		PlayerLoop.Trigger("OnTriggerEnter", player, mega.gameObject);
		PlayerLoop.Step();
		Assert.True(a.GetMegaMode() && a.megaCollider.enabled && a.megaBall.enabled && a.trail.enabled);
		Assert.Contains(a.soundSFX[1], player.GetComponent<AudioSource>().oneShots);
		Assert.True(a.vfxHandler.partEmit[0].isPlaying && sfx.sfx[1].isPlaying);
		Assert.True(player.GetComponent<Rigidbody>().velocity.x > 0f);	// driven forward
		// The meter lights one segment more than the mega timer; with a timer of 3, four segments
		// are enabled.
		Assert.Equal(a.GetMegaTimer() + 1, meter.megaMeter.Count(g => g.enabled));
		PlayerLoop.Step(100);
		// The barrier fades in during mega mode. Once mega mode ends, 20 frames take its alpha
		// below 0.01.
		Assert.True(barrier.mBarrier.color.a > 0.5f);	// the barrier shows

		PlayerLoop.Step(50);
		Assert.False(a.GetMegaMode() || a.megaCollider.enabled || a.megaBall.enabled);
		PlayerLoop.Step(20);
		Assert.True(barrier.mBarrier.color.a < 0.01f);
	}

	[Fact]
	public void AGelStealerTakesGelsThatFlyToIt()
	{
		var dummy = new GameObject("StolenGel");
		dummy.AddComponent<DummyPowerGel>();
		// The dummy becomes the prefab the stealer clones, and each stolen gel appears as
		// "StolenGel(Clone)".
		PlayerLoop.MakePrefab(dummy);
		dummy.SetActive(true);
		PowerGelStealer stealer = null;
		PrissyStealer prissy = null;
		PowerG[] gels = null;
		Action level = () =>
		{
			prissy = Make<PrissyStealer>("Prissy", p =>
			{
				p.transform.position = new Vector3(8f, 0f, 0f);
				p.gameObject.AddComponent<Rigidbody>().useGravity = false;	// held on its ground
				p.gameObject.AddComponent<BoxCollider>();
				p.gameObject.AddComponent<Animator>();
				p.gameObject.AddComponent<AudioSource>();
				p.referenceTransform = p.transform;
				p.aura = Part<ParticleSystem>(p.transform, "Aura");
				p.transformAura = Part<ParticleSystem>(p.transform, "TransformAura");
				p.normalForm = Part<SkinnedMeshRenderer>(p.transform, "Normal");
				p.neutralForm = Part<SkinnedMeshRenderer>(p.transform, "Neutral");
				p.speed = 5f;
			});
			stealer = prissy.pStealer = Part<PowerGelStealer>(prissy.transform, "Stealer");
			stealer.gameObject.AddComponent<SphereCollider>().isTrigger = true;
			stealer.pGel = dummy.transform;
			stealer.transform.position = new Vector3(8f, 0f, 0f);
			// Three gels are collected so the stealer has one to take, and the count drops by
			// exactly one.
			gels = new[] { Gel(false), Gel(false), Gel(false) };
		};
		GameObject player = LoadLevel(level);
		foreach (PowerG g in gels)
		{
			g.transform.position = player.transform.position;
			PlayerLoop.Trigger("OnTriggerEnter", player, g.gameObject);
		}
		int count = CharAttrib.cAttrib.GetPowerGels();

		PlayerLoop.Trigger("OnTriggerEnter", player, stealer.gameObject);
		Assert.Equal(count - 1, CharAttrib.cAttrib.GetPowerGels());
		GameObject stolen = GameObject.Find("StolenGel(Clone)");
		float from = Vector3.Distance(stolen.transform.position, stealer.transform.position);
		PlayerLoop.Step(3);
		// The clone moves toward the stealer and is gone within 30 more frames.
		Assert.True(Vector3.Distance(stolen.transform.position, stealer.transform.position) < from);
		PlayerLoop.Step(30);
		Assert.True(stolen == null);
		Assert.True(prissy.transform.position.x < 8f);	// it walks, carrying its stealer

		// Neutral disables the stealer's collider, and Reset enables it again.
		prissy.Neutral();	// as the mega mode's neutralizer does
		Assert.False(stealer.GetComponent<Collider>().enabled);
		prissy.Reset();
		Assert.True(stealer.GetComponent<Collider>().enabled);
	}

	[Fact]
	public void RunningRaisesDustAndStepsAJumpSoundsAndDeathPlaysItsBurst()
	{
		GameObject player = LoadLevel();
		CharAttrib a = CharAttrib.cAttrib;
		SFXHandler sfx = player.GetComponentInChildren<SFXHandler>();
		Floor(player, 2f);

		Input.SetKey(KeyCode.RightArrow, true);
		PlayerLoop.Step(10);
		// Running raises dust from partEmit[6] at a rate above 1 and plays a grass sound. The jump
		// sound sfx[0] stays silent until Space is pressed.
		Assert.True(a.vfxHandler.partEmit[6].emission.rateOverTime.constant > 1f);
		Assert.Contains(sfx.grass, s => s.isPlaying);
		Assert.False(sfx.sfx[0].isPlaying);

		Input.SetKey(KeyCode.Space, true);
		PlayerLoop.Step();
		Assert.True(sfx.sfx[0].isPlaying);

		// The animations' events: steps alternate their two clips, the body fades back in
		SquishSFX steps = player.GetComponent<SquishSFX>();
		player.SendMessage("Step");
		player.SendMessage("Step");
		// Two Step events play steps2 and then steps, the last two one-shots.
		Assert.Equal(new[] { steps.steps2, steps.steps }, player.GetComponent<AudioSource>().oneShots.TakeLast(2));
		Material body = a.bodyMesh[0].material;
		// _HeadVis is set to 1 first so that NoBody's drop to 0 can be seen.
		body.SetFloat("_HeadVis", 1f);
		player.SendMessage("NoBody");
		Assert.Equal(0f, body.GetFloat("_HeadVis"));
		player.SendMessage("FadeInHead");
		PlayerLoop.Step(40);
		// After 40 frames FadeInHead has brought _HeadVis to about 0.64, while _FeetVis stays at
		// 0.
		Assert.InRange(body.GetFloat("_HeadVis"), 0.63f, 0.66f);
		Assert.Equal(0f, body.GetFloat("_FeetVis"));

		// A fast fall: wind streaks; the camera renders in wireframe
		ParticleSystem wind = player.GetComponentInChildren<WindStreakHandler>().GetComponent<ParticleSystem>();
		// A downward speed of 30 is enough to start the wind streaks.
		player.GetComponent<Rigidbody>().velocity = new Vector3(0f, -30f, 0f);
		PlayerLoop.Step();
		Assert.True(wind.isPlaying && wind.emission.enabled && wind.GetComponent<Renderer>().enabled);
		Assert.Equal(new Vector2(270f, 180f), new Vector2(wind.transform.eulerAngles.y, wind.transform.eulerAngles.z));	// the side-on facing
		PlayerLoop.Step();
		Assert.True(a.vfxHandler.partEmit[3].GetComponent<Renderer>().enabled);	// the streaks stay
		// Wireframe turns GL.wireframe on before the camera renders and off after.
		cam.gameObject.AddComponent<Wireframe>();
		cam.SendMessage("OnPreRender");
		Assert.True(GL.wireframe);
		cam.SendMessage("OnPostRender");
		Assert.False(GL.wireframe);

		a.KillInPlace();
		PlayerLoop.Step();
		// KillInPlace starts the death burst on partEmit[1].
		Assert.True(a.vfxHandler.partEmit[1].isPlaying);
	}

	[Fact]
	public void LevelPropsStillComeBackAfterManyLevelLoads()
	{
		DamageVolume spikes = null, trap = null;
		Action level = () =>
		{
			spikes = Spikes();
			trap = Part<DamageVolume>(Part<Revert>(null, "Props").transform, "Trap");
			trap.gameObject.AddComponent<BoxCollider>();
		};
		LoadLevel(level);
		// Level 5 is loaded twelve times in a row with one frame after each, and the trap must
		// still come back on the respawn afterwards.
		for (int i = 0; i < 12; i++)
		{
			SceneManager.Load(5);
			PlayerLoop.Step();
		}
		// A respawn after the loads gives the test a live player to kill.
		gm.Respawn();
		PlayerLoop.Step(30);
		GameObject player = gm.GetPlayerTransform().gameObject;
		trap.Disable();

		Die(player, spikes);
		Assert.True(trap.GetComponent<Collider>().enabled);
	}
}
