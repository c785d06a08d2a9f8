/*
 * Exercises level mechanics by building each piece on a freshly loaded level, sending it trigger
 * or collision messages, stepping the engine loop and asserting on the physics, rendering and
 * game-state values that result. Level fills the shared fields gm, player and rb, so each test
 * that uses them calls it first. Volume and Ground are small helpers layered on the inherited Make
 * and PlayerLoop calls. Within one test the steps run in order, and later assertions rely on state
 * left by earlier touches, such as a velocity zeroed between checks or a form chosen at the start.
 */
using System;
using System.IO;
using System.Reflection;
using Steamworks;
using TFHC_Shader_Samples;
using UnityEngine;
using UnityEngine.PostProcessing;
using Xunit;
using static TestScenes;

// Level mechanics and scenery, each run from its start (trigger, Update) to its result.
public class LevelTests : EngineTest
{
	/// <summary>
	/// Holds what TestScenes.Level returns; tests reach camera limits, respawn, pause and magnet
	/// queries through it.
	/// </summary>
	GameMaster gm;
	/// <summary>
	/// Stays null in tests that never call Level, which is why the sample-script and material tests
	/// do not touch it.
	/// </summary>
	CharAttrib player;
	Rigidbody rb;

	// Level 5 with its spawned player; `scene` builds the level's own objects as the level loads.
	void Level(Action scene = null)
	{
		// The optional callback is passed straight through, so the camera test can place its
		// LevelInfo while the level loads rather than after.
		gm = TestScenes.Level(5, scene);
		// Read only after the load returns; reading the static earlier would see whatever it held
		// before this level existed.
		player = CharAttrib.cAttrib;
		rb = player.GetComponent<Rigidbody>();
	}

	/// <summary>
	/// Adds the trigger BoxCollider before the caller's setup runs, so a setup can already find
	/// that collider with GetComponent, as the gate setup does.
	/// </summary>
	static T Volume<T>(string name, Action<T> setup = null) where T : Component
	{
		// The null-conditional call lets a volume be made with no setup at all, as with the
		// gravity volume.
		return Make<T>(name, x => { x.gameObject.AddComponent<BoxCollider>().isTrigger = true; setup?.Invoke(x); });
	}

	// The ground under the player, which holds it (the host's ray answer and the contact), or none. It
	// moves with the player, unlike TestScenes.Floor: the stand-in's body sinks through a fixed floor.
	void Ground(bool on)
	{
		// Looking the floor up by name first means an on call and a later off call address the
		// same object, so the exit contact pairs with the earlier enter.
		var floor = GameObject.Find("Floor") ?? Make<BoxCollider>("Floor", null, "Solid").gameObject;
		// When on, a ray pointing more than halfway downward (d.y < -0.5) hits half a step along
		// its direction with an upward normal and distance 0.5; every other ray, and every ray
		// when off, gets null. Example: o = (0, 2, 0), d = (0, -1, 0) gives a hit at (0, 1.5, 0).
		Physics.hostGeometry = on ? (o, d, max) => d.y < -0.5f ? new RaycastHit(o + d * 0.5f, Vector3.up, 0.5f, floor.transform) : null : null;
		// The contact point sits half a unit below the player's position with an upward normal,
		// matching the ray answer above.
		PlayerLoop.Collide(on ? "OnCollisionEnter" : "OnCollisionExit", player.gameObject, floor, player.transform.position - Vector3.up * 0.5f, Vector3.up);
	}

	[Fact]
	public void VolumesPushPullKnockBackToggleGravityAndTurnGatesSolid()
	{
		Level();
		// bAllForms lets the updraft act on whichever form the player has; only the sign of the
		// vertical velocity is checked, not the strength of 50.
		ForceVolume force = Volume<ForceVolume>("Updraft", v => { v.bActive = true; v.bAllForms = true; v.forceDirection = Vector3.up; v.fForceStrength = 50f; });
		var windDir = new GameObject("WindDir");
		WindEffect wind = Volume<WindEffect>("Wind", w => { w.bX = true; w.maxForce = 50f; w.startPos = new GameObject("Start").transform; w.windDirection = windDir.transform; });
		// The start point is placed one unit along -x from the player; the assertion checks only
		// that the push produces positive z velocity.
		wind.startPos.position = player.transform.position - Vector3.right;
		// Grounding and one step come before any touch, so each volume acts on a player that is
		// already standing.
		Ground(true);
		PlayerLoop.Step(1);

		Touch(force, player, "OnTriggerStay");
		Assert.True(rb.velocity.y > 0f);
		// Velocity is cleared between checks so each assertion sees only the next volume's effect.
		rb.velocity = Vector3.zero;
		Touch(wind, player);
		Assert.True(rb.velocity.z > 0f);

		MoveTowards pull = Volume<MoveTowards>("Pull", p => { p.target = new GameObject("Hole").transform; p.speed = 10f; });
		// With the target at x = -5 the pull must give a negative x velocity.
		pull.target.position = new Vector3(-5f, 0f, 0f);
		rb.velocity = Vector3.zero;
		Touch(pull, player, "OnTriggerStay");
		Assert.True(rb.velocity.x < 0f);

		Rigidbody body = new GameObject("Body").AddComponent<Rigidbody>();
		body.velocity = Vector3.one;
		// The body starts at (1, 1, 1); the stopper is expected to zero it and push the player
		// along -z with no x component, following vImpact (0, 0, -100).
		Stopper stop = Volume<Stopper>("Stopper", s => { s.mainBody = body.transform; s.vImpact = new Vector3(0f, 0f, -100f); });
		Touch(stop, player);
		Assert.Equal(Vector3.zero, body.velocity);
		Assert.True(rb.velocity.z < 0f && rb.velocity.x == 0f);

		GravityVolume grav = Volume<GravityVolume>("Gravity");
		rb.useGravity = true;
		// Entering turns gravity off; holding Space for one step and then a stay message is
		// expected to turn it back on.
		Touch(grav, player);
		Assert.False(rb.useGravity);
		Input.SetKey(KeyCode.Space, true);	// jumps
		PlayerLoop.Step(1);
		Touch(grav, player, "OnTriggerStay");
		Assert.True(rb.useGravity);

		Collider other = new GameObject("OtherGate").AddComponent<BoxCollider>();
		// The gate's own trigger collider becomes its blocker, and touching it should make that
		// collider solid and disable the other gate's collider.
		ActivateBlocker gate = Volume<ActivateBlocker>("Gate", g => { g.blockCollider = g.GetComponent<Collider>(); g.otherBlock = other; });
		Touch(gate, player);
		Assert.False(gate.blockCollider.isTrigger);
		Assert.False(other.enabled);

		Form(player, 4);	// the balloon form's own collider leaves a volume that turned gravity off
		// The touches below go to this collider, not to the player's main one, so the volume sees
		// the balloon form.
		Collider balloon = Part<SphereCollider>(player.transform, "BalloonHit", "PlayerBalloon");
		ForceVolume lift = Volume<ForceVolume>("Lift", v => { v.bActive = true; v.bBalloon = true; v.bDisableGravity = true; v.forceDirection = Vector3.up; });
		Touch(lift, balloon, "OnTriggerStay");
		Touch(lift, balloon, "OnTriggerExit");
		// Gravity is checked only after the default form returns and one step runs off the ground.
		player.ActivateDefaultForm();
		Ground(false);
		PlayerLoop.Step(1);
		Assert.True(rb.useGravity);
	}
	[Fact]
	public void MagnetFormRidesRailsPullsAndPushesShardsAndOpensDoors()
	{
		Level();
		Form(player, 5);
		// forceIntensity 5 becomes the exact velocity checked below: +5 along x, then -5 once the
		// left trigger is held.
		MagTrack rail = Volume<MagTrack>("Rail", t => { t.forceIntensity = 5f; t.aSource = t.gameObject.AddComponent<AudioSource>(); });
		// The rail collider is enlarged to 10 by 10 by 1 after creation, overriding the size
		// Volume gave it.
		rail.GetComponent<BoxCollider>().size = new Vector3(10f, 10f, 1f);
		MagTarget point = Volume<MagTarget>("Point", t => t.gameObject.AddComponent<MeshRenderer>());
		MagShard shard = Volume<MagShard>("Shard", m => { m.gameObject.AddComponent<Rigidbody>().isKinematic = true; m.fVariable = 10f; });
		shard.transform.position = new Vector3(0f, 0f, 5f);
		var door = new GameObject("Door");
		MagPlatforms doors = Volume<MagPlatforms>("Doors", d => { d.gameObject.AddComponent<AudioSource>(); d.mesh = d.gameObject.AddComponent<MeshRenderer>(); d.mesh.materials = new[] { new Material(), new Material() }; d.doorTrans = door.transform; d.eulerRot = new Vector3(0f, 0f, 90f); d.rotSpeed = 180f; });
		// altColor (red) and cacheColor (blue) are the two colors the beam switches between as
		// polarity changes.
		MagTextureScroller beam = Make<MagTextureScroller>("Beam", b => { b.mat = new Material(); b.altColor = Color.red; b.cacheColor = Color.blue; });
		PlayerLoop.Step(1);

		Touch(rail, player, "OnTriggerStay");
		Assert.Equal(Vector3.right * 5f, rb.velocity);
		Assert.True(gm.GetMagVolume());
		// The axis takes effect only after a step, hence the step before the next stay message.
		Input.SetAxis("LTrigger", 1f);
		PlayerLoop.Step(1);
		Touch(rail, player, "OnTriggerStay");
		Assert.Equal(Vector3.right * -5f, rb.velocity);
		// A texture scale of -1 flips the beam while the trigger is held.
		Assert.Equal(-1f, beam.mat.GetTextureScale("_MainTex").x);	// the beam flips with the polarity
		Assert.Equal(Color.red, beam.mat.GetColor("_Color"));

		Touch(point, player);
		Assert.Same(point.transform, gm.GetMagLocation());

		// The shard starts at z = 5; while the trigger is held it should move toward negative z,
		// and after release and 20 more steps toward positive z.
		Touch(shard, player);
		PlayerLoop.Step(5);
		Rigidbody shardBody = shard.GetComponent<Rigidbody>();
		Assert.True(shardBody.velocity.z < 0f);
		Input.SetAxis("LTrigger", 0f);
		PlayerLoop.Step(20);
		Assert.True(shardBody.velocity.z > 0f);
		Assert.Equal(Color.blue, beam.mat.GetColor("_Color"));

		Touch(doors, player, "OnTriggerStay");
		// After 40 steps the door should have reached eulerRot's z of 90 at rotSpeed 180, within a
		// tenth of a degree.
		PlayerLoop.Step(40);
		Assert.True(doors.bOpened);
		Assert.InRange(door.transform.eulerAngles.z, 89.9f, 90.1f);
	}
	[Fact]
	public void LightRunCarriesTheOrbFadesLightsInAndOutAndTheAnglerAppearsAndAttacks()
	{
		Level();
		Form(player, 1);
		Light world = new GameObject("World").AddComponent<Light>();
		Light runLight = Make<Light>("RunLight", l => l.gameObject.AddComponent<LightRunFader>(), "Light");
		LightRnLightMill mill = Make<LightRnLightMill>("Mill", m => { m.pSystem = m.gameObject.AddComponent<ParticleSystem>(); m.meshes = new[] { m.gameObject.AddComponent<MeshRenderer>() }; m.worldLight = world; m.intensity = 2f; });
		// The angler starts 20 units behind along -z, well away from the orb at z = 10, so
		// reaching the orb's position is a real move.
		DarkAngler angler = Make<DarkAngler>("Angler", a => { a.body = new GameObject("Body"); a.transform.position = new Vector3(0f, 0f, -20f); });
		// _Fade starts at 2 and is expected to reach 0 by the time the angler appears.
		MatPropFade prop = Make<MatPropFade>("Prop", m => { m.matProperty = "_Fade"; m.gameObject.AddComponent<MeshRenderer>().material.SetFloat("_Fade", 2f); });
		ShadowDestroyer shadow = Volume<ShadowDestroyer>("Shadow", d => { d.speed = 50f; d.maxSize = 10; });
		LightAttach orb = Volume<LightAttach>("Orb", o =>
		{
			o.gameObject.AddComponent<ParticleSystem>();
			o.gameObject.AddComponent<MeshRenderer>().material.SetColor("_TintColor", Color.white);
			o.gameObject.AddComponent<AudioSource>();
			o.worldLight = world; o.wlOrigIntensity = 1f; o.pulse = new GameObject("Pulse").transform; o.pulse.gameObject.SetActive(false);
			// seconds is 1 and the aura starts at intensity 2; the world light's original
			// intensity of 1 is the level it is expected to reach.
			o.dAngler = angler; o.seconds = 1f; o.aura = new GameObject("Aura").AddComponent<Light>(); o.aura.intensity = 2f;
			o.prop = prop; o.sDestroyer = shadow;
		});
		orb.transform.position = new Vector3(0f, 0f, 10f);
		PlayerLoop.Step(1);

		// Touching the orb parents it to the player and hides the angler's body at once.
		Touch(orb, player);
		Assert.Same(player.transform, orb.transform.parent);
		Assert.False(angler.body.activeSelf);
		// At 20 steps the lights are up; at 45 the angler shows but has not yet reached the orb;
		// at 75 every light is out, the angler sits on the orb, the player's health is 0 and the
		// shadow collider is off.
		PlayerLoop.Step(20);
		Assert.True(world.intensity >= 1f);
		Assert.Equal(1f, runLight.intensity);
		Assert.Equal(2f, mill.meshes[0].material.GetFloat("_ReflInten"));
		PlayerLoop.Step(25);
		Assert.True(angler.body.activeSelf);
		Assert.Equal(0f, prop.GetComponent<Renderer>().material.GetFloat("_Fade"));
		Assert.NotEqual(orb.transform.position, angler.transform.position);
		PlayerLoop.Step(30);
		Assert.True(world.intensity <= 0f);
		Assert.True(runLight.intensity <= 0f);
		Assert.Equal(0f, mill.meshes[0].material.GetFloat("_ReflInten"));
		Assert.Equal(orb.transform.position, angler.transform.position);
		Assert.Equal(0, player.GetHealth());	// it took the player
		Assert.False(shadow.GetComponent<Collider>().enabled);

		// A KillAngler volume hides the angler again when the player enters it.
		KillAngler kill = Volume<KillAngler>("Safe", k => k.dAngler = angler);
		Touch(kill, player);
		Assert.False(angler.body.activeSelf);
	}

	[Fact]
	public void MagFaderLightsTheMagnetAreaHoldsThenFadesAndTurnsTheTracksOff()
	{
		Level();
		Light main = new GameObject("Main").AddComponent<Light>();
		MagTrack track = Make<MagTrack>("Track", t => t.aSource = t.gameObject.AddComponent<AudioSource>());
		MagFader fader = Make<MagFader>("Fader", f =>
		{
			f.energyMesh = new GameObject("Energy").AddComponent<MeshRenderer>(); f.energyMesh.material.SetFloat("_Range", 1f);
			f.crystalMesh = new GameObject("Crystal").AddComponent<MeshRenderer>();
			f.crystalLight = f.gameObject.AddComponent<Light>(); f.mainLight = main; f.magMat = new Material();
			f.magTracks = new[] { track };
		});
		// The track starts inactive so the assertion shows Activate itself turned it on.
		track.gameObject.SetActive(false);

		fader.Activate(1f);
		Assert.True(track.gameObject.activeSelf);
		// After 15 steps the main light is on and the intensity has reached 1; after 145 in total
		// the intensity is back to 0, the main light is off and the tracks are inactive again.
		PlayerLoop.Step(15);
		Assert.True(main.enabled);
		Assert.True(fader.magMat.GetFloat("_ColorIntensity") >= 1f);
		PlayerLoop.Step(130);
		Assert.True(fader.magMat.GetFloat("_ColorIntensity") <= 0f);
		Assert.False(main.enabled);
		Assert.False(track.gameObject.activeSelf);
	}
	[Fact]
	public void PlatformsSlideFromACheckpointFollowTheFormAndPorousWallsLetWaterPass()
	{
		Level();
		var platform = new GameObject("Platform");
		MoveTo slide = Make<MoveTo>("Slide", m =>
		{
			m.transform.SetParent(platform.transform);
			m.boxC = m.gameObject.AddComponent<BoxCollider>(); m.magT = new GameObject("MagT");
			m.meshes = new[] { m.gameObject.AddComponent<MeshRenderer>() }; m.parentTrans = platform.transform;
			m.endPos = new Vector3(10f, 0f, 0f); m.fVariable = 5f;
		});
		// Creation alone leaves the slide as an invisible trigger, before any touch.
		Assert.True(slide.boxC.isTrigger);
		Assert.False(slide.meshes[0].enabled);
		// A touch before Trigger moves nothing: the platform is still at the origin after 10
		// steps.
		Touch(slide, player);
		PlayerLoop.Step(10);
		Assert.Equal(Vector3.zero, platform.transform.position);
		// Trigger and then Reset make the collider solid, show the meshes and activate magT; only
		// after that does a touch move the platform.
		slide.Trigger();
		slide.Reset();
		Assert.False(slide.boxC.isTrigger);
		Assert.True(slide.meshes[0].enabled && slide.magT.activeSelf);
		Touch(slide, player);
		PlayerLoop.Step(150);
		// After 150 steps the platform is near x = 9.5, short of endPos x = 10 with fVariable 5.
		Assert.InRange(platform.transform.position.x, 9.4f, 9.6f);

		Transform home = new GameObject("Home").transform, away = new GameObject("Away").transform, root = new GameObject("Root").transform;
		away.position = new Vector3(0f, 4f, 0f);
		// With root and home at the origin and away at y = 4, the lift should end near y = 4 and
		// the second connector near y = 2, midway.
		TogglePlatform lift = Make<TogglePlatform>("Lift", t => { t.speed = 10f; t.root = root; t.connectors = new[] { new GameObject("Node").transform, new GameObject("Node").transform }; t.defaultPosition = home; t.altPosition = away; });
		var wall = new GameObject("Wall");
		// Walls tagged this way stay solid until form 2 is active, then become triggers, and turn
		// solid again when the default form returns.
		wall.tag = "Porus";
		wall.AddComponent<BoxCollider>();
		Make<PorusHandler>("Porus");
		TirggerInfo info = Volume<TirggerInfo>("Info");
		PlusCollider plane = Make<PlusCollider>("Plane", c => c.gameObject.AddComponent<BoxCollider>());
		PlayerLoop.Step(3);
		Assert.False(wall.GetComponent<Collider>().isTrigger);
		// Three steps are enough for the plane's box to be resized to 0.9 along x.
		Assert.Equal(0.9f, plane.GetComponent<BoxCollider>().size.x, 3);

		Form(player, 2);
		PlayerLoop.Step(100);
		Assert.InRange(lift.transform.position.y, 3.98f, 4f);
		Assert.InRange(lift.connectors[1].position.y, 1.99f, 2f);
		Assert.True(wall.GetComponent<Collider>().isTrigger);
		player.ActivateDefaultForm();	// the transform key let go
		PlayerLoop.Step(100);
		Assert.InRange(lift.transform.position.y, 0f, 0.02f);
		Assert.False(wall.GetComponent<Collider>().isTrigger);

		Touch(info, player);
		// Enter reports the tag of what last entered, here "Player".
		Assert.Equal("Player", info.Enter());
	}
	[Fact]
	public void SpringPlantGrowsThenLaunchesVinesGrowAndGrindersChangeSpeed()
	{
		Level();
		Form(player, 2);
		Transform stalk = new GameObject("Stalk").transform;
		SpringPlant plant = Volume<SpringPlant>("Plant", p =>
		{
			p.activatePart = new GameObject("Buds"); p.fGrowSize = 2f; p.bGrowable = true;
			p.anim = p.gameObject.AddComponent<Animation>(); p.sfx = new AudioClip[2]; p.gameObject.AddComponent<AudioSource>();
			// The same transform is listed three times, so every plant part's scale change lands
			// on this one stalk.
			p.plantParts = new[] { stalk, stalk, stalk };
			// bBallOnly ties the launch to form 2, chosen at the start of this test; strength 500
			// is only checked for its sign.
			p.forceV = p.gameObject.AddComponent<ForceVolume>(); p.forceV.bBallOnly = true; p.forceV.bSpringPlant = true; p.forceV.forceDirection = Vector3.up; p.forceV.fForceStrength = 500f;
		});
		PlayerLoop.Step(1);
		// One step shrinks the stalk to 0.1 before any growth.
		Assert.Equal(0.1f, stalk.localScale.x, 3);

		Touch(plant, player);
		PlayerLoop.Step(1);
		// A stay during growth must not start a second grow, so exactly one one-shot sound is
		// recorded.
		Touch(plant, player, "OnTriggerStay");	// still growing: no second Grow
		PlayerLoop.Step(150);
		Assert.True(stalk.localScale.x > 2f);
		Assert.Single(plant.GetComponent<AudioSource>().oneShots);
		// Once grown the force stays off until the next enter, which turns it on, plays the
		// animation and zeroes the player's velocity before the stay launches upward.
		Assert.False(plant.forceV.bActive);
		rb.velocity = Vector3.one;
		Touch(plant, player);
		Assert.True(plant.forceV.bActive && plant.anim.isPlaying);
		Assert.Equal(Vector3.zero, rb.velocity);
		Touch(plant, player, "OnTriggerStay");
		Assert.True(rb.velocity.y > 0f);

		Animator bulbAnim = new GameObject("BulbAnim").AddComponent<Animator>();
		var extraCollider = new GameObject("Hitbox");
		extraCollider.SetActive(false);
		VineGrowStarter bulb = Volume<VineGrowStarter>("Bulb", b =>
		{
			b.gameObject.AddComponent<AudioSource>(); b.anim = bulbAnim; b.bulb = new GameObject("Head").transform; b.bulb.localScale = Vector3.zero;
			b.sMesh = b.gameObject.AddComponent<SkinnedMeshRenderer>(); b.colliders = new Collider[] { extraCollider.AddComponent<BoxCollider>() };
		});
		// Each vine starts away from origPos; one step moves the vine down to its origPos y of 1,
		// and Activate brings it back near 4 and the tip near 6.
		VineGrow tip = Make<VineGrow>("Tip", v => { v.transform.position = new Vector3(0f, 6f, 0f); v.origPos = new Vector3(0f, 2f, 0f); v.fVariable = 4f; });
		VineGrow vine = Make<VineGrow>("Vine", v => { v.transform.position = new Vector3(0f, 4f, 0f); v.origPos = new Vector3(0f, 1f, 0f); v.fVariable = 4f; v.follower = tip; });
		Grinder grinder = Make<Grinder>("Grinder", g => g.rotation = new Vector3(0f, 10f, 0f));
		// speedModifier 3 on a y rotation of 10 is expected to leave the grinder near 30 degrees
		// after 50 steps.
		GrinderTrigger fast = Volume<GrinderTrigger>("Fast", g => { g.gGrinder = grinder; g.speedModifier = 3f; });
		PlayerLoop.Step(1);
		Assert.Equal(1f, vine.transform.position.y, 3);
		Assert.False(bulb.sMesh.enabled);

		Touch(bulb, player);
		Touch(fast, player);
		vine.Activate();
		PlayerLoop.Step(50);
		// Precision 1 rounds both values to one decimal place, so 0.75 becomes 0.8 and a scale
		// from about 0.75 to 0.85 passes.
		Assert.Equal(0.75f, bulb.bulb.localScale.x, 1);
		Assert.True(bulb.sMesh.enabled && extraCollider.activeSelf);
		Assert.True(bulb.sMesh.material.GetFloat("_CutOff") >= 1f);
		Assert.True(bulbAnim.GetBool("bOpen"));
		Assert.InRange(vine.transform.position.y, 3.9f, 4f);
		Assert.InRange(tip.transform.position.y, 5.9f, 6f);
		Assert.InRange(grinder.transform.eulerAngles.y, 29f, 31.5f);

		VineGrowStarter bud = Volume<VineGrowStarter>("Bud", b => { b.gameObject.AddComponent<AudioSource>(); b.anim = bulbAnim; b.bulb = new GameObject("BudHead").transform; });
		Make<ResetEnemies>("Enemies", r => r.enemies = new Enemy[] { bud });	// a bud with no skinned mesh
		PlayerLoop.Step(1);
		// Respawn is expected to reset the bud through ResetEnemies, shrinking its bulb to 0
		// within 20 steps.
		gm.Respawn();
		PlayerLoop.Step(20);
		Assert.True(bud.bulb.localScale.x <= 0f);
	}
	[Fact]
	public void CameraZoneChangesTheCameraLimitsAndGivesThemBackOnExit()
	{
		// The level's own limits (y 0 to 10, end 100) are what the camera should return to on
		// exit; the x range comes back as 0 to 100.
		Level(() => Make<LevelInfo>("LevelInfo", l => { l.iCameraYMin = 0f; l.iCameraYMax = 10f; l.iCameraEndMax = 100; }, "LevelInfo"));
		MultiCamController cam = gm.playerCam;
		// bUpdateOnExit is what makes the exit restore the level limits; bOnStay lets the stay
		// message reapply the zone's values.
		CameraConstaint zone = Volume<CameraConstaint>("Zone", z => { z.cameraYPosMin = 5f; z.cameraYPosMax = 20f; z.cameraXPosMin = 30f; z.cameraXPosMax = 40f; z.bEnableXConstraint = true; z.bUpdateOnExit = true; z.bOnStay = true; });
		PlayerLoop.Step(1);

		Touch(zone, player);
		Assert.Equal((5f, 20f, 30f, 40f), (cam.yMin, cam.yMax, cam.xMin, cam.xMax));
		Touch(zone, player, "OnTriggerStay");
		Touch(zone, player, "OnTriggerExit");
		Assert.Equal((0f, 10f, 0f, 100f), (cam.yMin, cam.yMax, cam.xMin, cam.xMax));
	}
	[Fact]
	public void ZonesSwapAmbientLightMeshesAndColliders()
	{
		Level();
		// White is set first so the exit can be shown to restore it.
		RenderSettings.ambientLight = Color.white;
		RenderVolume dark = Volume<RenderVolume>("Dark", r => r.cAltColor = Color.black);
		MeshRenderer wall = new GameObject("Wall").AddComponent<MeshRenderer>();
		ToggleVisibility cutaway = Volume<ToggleVisibility>("Cutaway", t => { t.orig = new[] { wall }; t.replacement = new GameObject("Cut").AddComponent<MeshRenderer>(); });
		Collider block = new GameObject("Block").AddComponent<BoxCollider>();
		block.isTrigger = true;
		ToggleCollision solid = Volume<ToggleCollision>("Solid", t => t.colliders = new[] { block });
		PrissySpring prissy = Make<PrissySpring>("Prissy", p => { p.localRigid = p.gameObject.AddComponent<Rigidbody>(); p.anim = p.gameObject.AddComponent<Animator>(); p.localCollider = p.gameObject.AddComponent<SphereCollider>(); p.forceV = p.gameObject.AddComponent<ForceVolume>(); });
		VisibilityActivator seen = Make<VisibilityActivator>("Seen", v => v.tActivator = prissy.transform);
		PlayerLoop.Step(1);

		Touch(dark, player);
		Touch(cutaway, player, "OnTriggerStay");
		Touch(solid, player);
		Assert.Equal(Color.black, RenderSettings.ambientLight);
		Assert.True(!wall.enabled && cutaway.replacement.enabled);
		Assert.False(block.isTrigger);
		Touch(dark, player, "OnTriggerExit");
		Touch(cutaway, player, "OnTriggerExit");
		// Reset, not an exit message, returns the block collider to being a trigger.
		solid.Reset();
		Assert.Equal(Color.white, RenderSettings.ambientLight);
		Assert.True(wall.enabled && !cutaway.replacement.enabled);
		Assert.True(block.isTrigger);

		RenderToggle ball = Make<RenderToggle>("Ball", r => { r.children = new Renderer[] { r.gameObject.AddComponent<MeshRenderer>() }; r.hideOther = new Renderer[0]; });
		PlayerLoop.Step(1);
		Assert.True(ball.Visible());
		// Hide disables the children as well as reporting not visible; UnHide enables them again.
		ball.Hide();
		Assert.False(ball.Visible() || ball.children[0].enabled);
		ball.UnHide();
		Assert.True(ball.Visible() && ball.children[0].enabled);

		// The message goes to the activator, but its effect is on the spring it points at.
		seen.gameObject.SendMessage("OnBecameInvisible");
		Assert.True(prissy.bMove);
	}
	[Fact]
	public void DoorsOpenOnceGuideTrailsRunAndSpawnersOpenAndSpawn()
	{
		Level();
		Animation doorAnim = new GameObject("DoorAnim").AddComponent<Animation>();
		TriggerAnim door = Volume<TriggerAnim>("Door", d => d.anim = new[] { doorAnim });
		var trail = new GameObject("Trail");
		trail.AddComponent<ParticleSystem>();
		PlayerLoop.MakePrefab(trail);
		Transform goal = new GameObject("Goal").transform;
		goal.position = new Vector3(20f, 0f, 0f);
		Revert round = Make<Revert>("Round");
		PathMaker path = Volume<PathMaker>("Path", p => { p.transform.SetParent(round.transform); p.speed = 10f; p.targets = new[] { goal }; p.particleTrail = trail; });
		var squishy = new GameObject("Squishy");
		squishy.tag = "Enemy";
		PlayerLoop.MakePrefab(squishy);
		// spawnCount 2 caps the Enemy-tagged objects at two even after 100 more steps, after which
		// the spawner plays "Close".
		Spawner spawner = Make<Spawner>("Spawner", s => { s.prefab = squishy; s.anim = s.gameObject.AddComponent<Animation>(); s.spawnCount = 2; s.spawnRate = 0.5f; s.triggerDistance = 10f; });
		var body = new GameObject("Body");
		body.tag = "PlayerBody";
		body.AddComponent<SphereCollider>();
		CutsceneSpawnTrigger cutscene = Volume<CutsceneSpawnTrigger>("Cutscene", c => { c.pfx = new GameObject("Pfx"); c.pfx.SetActive(false); c.aSource = c.gameObject.AddComponent<AudioSource>(); c.sfx = new AudioClip(); });
		PlayerLoop.Step(1);

		Touch(door, player);
		Assert.True(doorAnim.IsPlaying("open"));
		doorAnim.Stop();
		// With the animation stopped, a second touch does not replay it until the Reset message
		// re-arms the door.
		Touch(door, player);
		Assert.False(doorAnim.isPlaying);
		door.gameObject.SendMessage("Reset");
		Touch(door, player);
		Assert.True(doorAnim.IsPlaying("open"));

		Assert.True(spawner.anim.IsPlaying("Open"));
		Assert.Single(GameObject.FindGameObjectsWithTag("Enemy"));
		PlayerLoop.Step(60);
		// Without a touch no trail instance exists, even after 60 steps.
		Assert.True(path.partInst == null);
		gm.ResetGameVariables();
		Touch(path, player);
		PlayerLoop.Step(50);
		// With speed 10 and the goal at x = 20, the trail is near x = 10 after 50 steps.
		Assert.InRange(path.partInst.position.x, 9.5f, 10.5f);
		// The first trail is kept so the assertions can show it stops emitting while a new
		// instance emits at 10.
		Transform lap = path.partInst;
		Assert.Equal(2, GameObject.FindGameObjectsWithTag("Enemy").Length);
		PlayerLoop.Step(100);
		Assert.Equal(2, GameObject.FindGameObjectsWithTag("Enemy").Length);
		Assert.True(spawner.anim.IsPlaying("Close"));
		Assert.Equal(0f, lap.GetComponent<ParticleSystem>().emission.rateOverTime.constant);	// the lap's copy stops
		Assert.Equal(10f, path.partInst.GetComponent<ParticleSystem>().emission.rateOverTime.constant);

		// A touch by the player alone does not start the cutscene effect; an enter from a
		// PlayerBody-tagged collider does, and plays the clip once.
		Touch(cutscene, player);
		Assert.False(cutscene.pfx.activeSelf);
		PlayerLoop.Trigger("OnTriggerEnter", cutscene.gameObject, body);
		Assert.True(cutscene.pfx.activeSelf);
		Assert.Equal(new[] { cutscene.sfx }, cutscene.aSource.oneShots);
	}
	[Fact]
	public void SceneryTurnsFadesGlowsTimesOutAndTheTopUnlocks()
	{
		Level();
		Rotator wheel = Make<Rotator>("Wheel", x => { x.speed = 10f; x.rotation = Vector3.up; });
		RotateObject top = Make<RotateObject>("Top");
		LevelInfo info = Make<LevelInfo>("LevelInfo", l => { l.iCameraEndMax = 5; l.iTimeLimit = 2; });
		MoveDirectionalLight sun = Make<MoveDirectionalLight>("Sun", m => m.lInfo = info);
		Transform petal = new GameObject("Petal").transform;
		FlowerScript flower = Volume<FlowerScript>("Flower", f => { f.rotation = Vector3.up; f.localTrans = new[] { petal }; });
		AudioClip[] rustle = { new AudioClip(), new AudioClip(), new AudioClip() };
		GrassSFX grass = Volume<GrassSFX>("Grass", g => { g.grassSFX = rustle; g.aSource = g.gameObject.AddComponent<AudioSource>(); });
		EnergyRibbon ribbon = Make<EnergyRibbon>("Ribbon", r => { r.mesh = r.gameObject; r.gameObject.AddComponent<MeshRenderer>(); r.scrollSpeed = 0.5f; });
		MeshRenderer crystal = new GameObject("Crystal").AddComponent<MeshRenderer>();
		crystal.material.color = Color.red;
		Light glow = Make<Light>("Glow", l => l.gameObject.AddComponent<GetColor>().target = crystal);
		AuraAdjust aura = Make<AuraAdjust>("Aura", a => { a.col = a.gameObject.AddComponent<BoxCollider>(); a.col.size = new Vector3(4.6f, 1f, 6.6f); });
		var guluck = new GameObject("Guluck");
		PlayerLoop.MakePrefab(guluck);
		DistresGuluckSwitcher nest = Make<DistresGuluckSwitcher>("Nest", d => { d.gulucks = new[] { guluck }; d.guluckPos = d.transform; });
		LifeTime spark = Make<LifeTime>("Spark", l => l.lifeSpan = 0.5f);
		SelfDestruct debris = Make<SelfDestruct>("Debris", d => d.fLife = 0.5f);
		SelfDestruct trap = Volume<SelfDestruct>("Trap", d => d.bPlayerKill = true);
		TurnOff flash = Make<TurnOff>("Flash");
		FadeMaterial sign = Make<FadeMaterial>("Sign", f => { f.shaderProperty = "_Emission"; f.gameObject.AddComponent<MeshRenderer>(); });
		GlitchTop glitch = Volume<GlitchTop>("Glitch");
		DustController dust = Make<DustController>("Dust", d => d.gameObject.AddComponent<ParticleSystem>());
		Form(player, 1);
		var wall = new GameObject("Wall");
		wall.tag = "Solid";
		wall.AddComponent<BoxCollider>();
		MakeKinematic dart = Volume<MakeKinematic>("Dart", m => { m.rBody = m.gameObject.AddComponent<Rigidbody>(); m.aSource = m.gameObject.AddComponent<AudioSource>(); });
		Camera cam = Make<Camera>("Camera", c => { c.gameObject.AddComponent<EnableCameraDepthInForward>(); c.gameObject.AddComponent<TurnOnDepthBuffer>(); });
		SnapToGround rock = Make<SnapToGround>("Rock");
		var body = new GameObject("Body");
		body.tag = "PlayerBody";
		body.AddComponent<SphereCollider>();
		// Set before the first step so the unlock can be recorded during the steps that follow.
		SteamManager.Initialized = true;
		PlayerLoop.Step(1);

		rb.velocity = new Vector3(5f, 0f, 0f);
		Touch(flower, player);
		PlayerLoop.Trigger("OnTriggerEnter", grass.gameObject, body);
		Touch(trap, player);
		// This zero velocity is checked after the flower, grass and trap touches together.
		Assert.Equal(Vector3.zero, rb.velocity);
		Touch(glitch, player);
		PlayerLoop.Trigger("OnTriggerEnter", dart.gameObject, wall);
		sign.Activate(1f);
		Ground(true);
		PlayerLoop.Step(49);
		// 50 steps have run here (1 + 49); the wheel at speed 10 is near 10 degrees, the top near
		// 15 and the sun near x = 5.
		Assert.InRange(wheel.transform.eulerAngles.y, 9.9f, 10.3f);
		Assert.InRange(top.transform.eulerAngles.y, 14.9f, 15.3f);
		Assert.InRange(sun.transform.position.x, 4.9f, 5.2f);
		gm.PauseGameLite();
		// The sun's x is unchanged across 10 paused steps, so it does not advance during a lite
		// pause.
		PlayerLoop.Step(10);
		gm.UnPauseGameLite();
		Assert.InRange(sun.transform.position.x, 4.9f, 5.2f);
		Assert.NotEqual(0f, petal.eulerAngles.y);
		// Of the three rustle clips only the second is expected to play.
		Assert.Equal(new[] { rustle[1] }, grass.aSource.oneShots);
		Assert.InRange(ribbon.GetComponent<Renderer>().material.GetTextureOffset("_MainTex").x, 0.49f, 0.51f);
		Assert.Equal(Color.red, glow.color);
		Assert.Equal(new Vector3(2f, 2f, 1f), aura.transform.localScale);
		Assert.Equal(new Vector3(2f, 2f, 2f), nest.transform.GetChild(0).localScale);
		// Comparing with == null uses UnityEngine.Object's equality, which is true once the object
		// is destroyed even though these references remain.
		Assert.True(spark == null && debris == null && trap == null);
		Assert.False(flash.gameObject.activeSelf);
		Assert.True(sign.GetComponent<Renderer>().material.GetFloat("_Emission") >= 1f);
		// The out value is captured before the reset call, so the assertion checks the state left
		// by the steps.
		SteamUserStats.GetAchievement("TheTop", out bool theTop);
		SteamManager.ResetStandIn();
		Assert.True(theTop);
		Assert.True(dust.GetComponent<ParticleSystem>().emission.enabled);
		Assert.True(dart.rBody.isKinematic && dart.aSource.isPlaying);
		Assert.Equal(DepthTextureMode.Depth, cam.depthTextureMode);
		Assert.True(rock != null);

		// Holding the trigger and leaving the ground for 200 steps flips the ribbon's texture,
		// deactivates the flower, fades the sign to 0 and stops the dust.
		Input.SetAxis("LTrigger", 1f);
		Ground(false);
		PlayerLoop.Step(200);
		Assert.True(ribbon.GetComponent<Renderer>().material.GetTextureScale("_MainTex").x < 0f);
		Assert.False(flower.bActive);
		Assert.True(sign.GetComponent<Renderer>().material.GetFloat("_Emission") <= 0f);
		Assert.False(dust.GetComponent<ParticleSystem>().emission.enabled);
	}
	[Fact]
	public void SampleScriptsDoTheirSmallThings()
	{
		var log = new StringWriter();
		TextWriter console = Console.Out;
		// Console output is redirected for the steps so the test script's printed text can be
		// searched, then restored before the assertions.
		Console.SetOut(log);
		Make<TestScript>("Test");
		YieldTest yields = Make<YieldTest>("Yield");
		ExampleWheelController wheel = Make<ExampleWheelController>("Wheel", w => { w.gameObject.AddComponent<Rigidbody>(); w.acceleration = 10f; w.motionVectorRenderer = w.gameObject.AddComponent<MeshRenderer>(); });
		SimpleMoveExample mover = Make<SimpleMoveExample>("Mover");
		Transform target = new GameObject("Target").transform;
		target.position = new Vector3(-5f, 0f, 5f);
		LookAtDemo looker = Make<LookAtDemo>("Looker", l => l.target = target);
		highlightAnimated box = Make<highlightAnimated>("Box", h => h.gameObject.AddComponent<MeshRenderer>());
		MessengerHelper helper = Make<MessengerHelper>("Messenger");
		// Registering a handler lets the assertion show that deactivating the helper empties the
		// table.
		Messenger.eventTable["Jump"] = (Callback)(() => { });
		Input.SetKey(KeyCode.UpArrow, true);
		PlayerLoop.Step(60);
		Console.SetOut(console);

		Assert.Contains("1.0", log.ToString());
		// The counter is private, so it is read by reflection; after 60 steps it should be between
		// 49 and 51.
		Assert.InRange((int)typeof(YieldTest).GetField("counter", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(yields), 49, 51);	// its only effect
		Assert.Equal(0.12f, wheel.motionVectorRenderer.material.GetFloat("_MotionAmount"), 3);
		Assert.NotEqual(Vector3.zero, mover.transform.position);
		// The mover must have left the origin but stayed within its bounding volume's magnitude.
		Assert.True(mover.transform.position.magnitude <= mover.BoundingVolume.magnitude);
		Assert.Equal(-1f, looker.transform.forward.x, 3);
		box.gameObject.SendMessage("OnMouseEnter");
		Assert.Equal(1f, box.GetComponent<Renderer>().material.GetFloat("_Highlighted"));
		box.gameObject.SendMessage("OnMouseExit");
		Assert.Equal(0f, box.GetComponent<Renderer>().material.GetFloat("_Highlighted"));
		helper.gameObject.SetActive(false);
		Assert.Empty(Messenger.eventTable);
	}

	[Fact]
	public void MaterialFactoryKeepsOneMaterialPerShaderAndThrowsForAMissingShader()
	{
		Shader.Register("Hidden/Post FX/Bloom");
		var factory = new MaterialFactory();
		Material m = factory.Get("Hidden/Post FX/Bloom");
		// A second request for the same shader returns the cached material rather than a new one.
		Assert.Same(m, factory.Get("Hidden/Post FX/Bloom"));
		Assert.Equal("PostFX - Bloom", m.name);
		Assert.Throws<ArgumentException>(() => factory.Get("Hidden/Post FX/Missing"));
		factory.Dispose();
		// Dispose destroys the cached material, so Unity's equality reports it as null, and the
		// next request builds a different instance.
		Assert.True(m == null);
		Assert.NotSame(m, factory.Get("Hidden/Post FX/Bloom"));
	}
}
