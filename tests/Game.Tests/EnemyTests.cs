/*
 * Checks each enemy type against the player that level 5 spawns. A test builds the enemy's objects
 * with Make and Part, sends contacts through Touch, advances frames with PlayerLoop.Step, and
 * reads back visibility, colliders, animator flags and player health. Most tests follow one order:
 * a normal contact, then mega mode and a second contact that neutralizes, then Reset or gm.Respawn
 * to check that the enemy comes back whole. Every test calls Player first, because gm and player
 * are set only there.
 */
using UnityEngine;
using Xunit;
using static TestScenes;

// The enemies, each through the Enemy base, with the player the game master
// spawns in level 5.
public class EnemyTests : EngineTest
{
	/// <summary>
	/// Set by Player. xUnit builds a new class instance for each test, so these fields never carry
	/// over from one test to the next.
	/// </summary>
	GameMaster gm;
	CharAttrib player;

	// Level 5 loads and the game master spawns the player at its start, (0, 1.5, 0).
	void Player()
	{
		gm = Level(5);
		player = CharAttrib.cAttrib;
	}

	void Player(Vector3 position)
	{
		Player();
		// The player is moved after spawning so that its side of the enemy is known; x 5, for
		// example, puts it to the right of an Ackird at the origin.
		player.transform.position = position;
	}

	// A mega gel's call: mega mode for a while.
	static void Mega(CharAttrib ca) { ca.ForceMegaMode(); }

	// A tap of the jump key; the jump goes off on the next physics step.
	static void Jump()
	{
		Input.SetKey(KeyCode.Space, true);
		PlayerLoop.Step(1);
		// Letting go before the second step makes each call its own tap rather than a held key.
		Input.SetKey(KeyCode.Space, false);
		PlayerLoop.Step(1);
	}

	/// <summary>
	/// Builds a crystal of type T with a Shell child as its only crystal collider (shellTag is
	/// passed on to Part) and a hidden Pieces child. It returns the base type, so callers that want
	/// the subclass cast the result.
	/// </summary>
	static BreakableCrystal Crystal<T>(string name, string shellTag = null) where T : BreakableCrystal
	{
		return Make<T>(name, c =>
		{
			c.gameObject.AddComponent<AudioSource>();
			c.gameObject.AddComponent<BoxCollider>();
			c.crystalMesh = c.gameObject.AddComponent<MeshRenderer>();
			c.crystalColliders = new Collider[] { Part<BoxCollider>(c.transform, "Shell", shellTag) };
			c.pieces = new GameObject("Pieces");
			c.pieces.transform.parent = c.transform;
			// The pieces start hidden; breaking the crystal shows them and a respawn hides them
			// again.
			c.pieces.SetActive(false);
			c.breakSFX = new AudioClip();
		});
	}

	// ---- Enemy base ----

	[Fact]
	public void MegaContactNeutralizesAnEnemyAndTheRespawnResetRestoresIt()
	{
		Player();
		Collider mega = player.megaCollider;	// the player's mega collider, which holds the neutralizer
		mega.gameObject.AddComponent<MegaModeNeutralizer>();
		BreakableCrystal crystal = Crystal<BreakableCrystal>("Crystal", "Enemy");
		// The crystal is listed here so that gm.Respawn restores it below.
		Make<ResetEnemies>("Enemies", r => r.enemies = new Enemy[] { crystal });
		Broadcaster level = Make<Broadcaster>("Level", b => b.bChildrenOnly = true);
		EnemyContainer group = Make<EnemyContainer>("Group", g => g.transform.parent = level.transform);
		// The pit sits in a container under a children-only broadcaster. Its countOffset of 5 is
		// back at 0 after the respawn.
		DestroyVolume volume = Make<DestroyVolume>("Pit", d => { d.transform.parent = group.transform; d.sTag = "Rock"; d.countOffset = 5; });
		// One step runs the new components' start-up before any contact.
		PlayerLoop.Step(1);

		Mega(player);
		// Mega contact breaks the crystal: the mesh and shell go off, the pieces come on, and
		// exactly one one-shot sound plays.
		Touch(mega, crystal.crystalColliders[0]);
		Assert.False(crystal.crystalMesh.enabled);
		Assert.True(crystal.pieces.activeSelf);
		Assert.False(crystal.crystalColliders[0].enabled);
		Assert.Single(crystal.GetComponent<AudioSource>().oneShots);

		gm.Respawn();
		Assert.True(crystal.crystalMesh.enabled);
		Assert.False(crystal.pieces.activeSelf);
		Assert.True(crystal.crystalColliders[0].enabled);
		Assert.Equal(0, volume.countOffset);

		// At health 1, a single Damage call is enough to kill.
		crystal.iHealth = 1;
		crystal.Damage();
		Assert.False(crystal.IsAlive());

		DamageEnemy log = Make<DamageEnemy>("Log", d => { d.bStay = true; d.iVariable = 1; d.rRotator = d.gameObject.AddComponent<Rotator>(); d.gameObject.AddComponent<Rigidbody>(); d.gameObject.AddComponent<SphereCollider>(); });
		PlayerLoop.Step(1);
		Touch(player, log);
		Assert.Equal(1, player.GetHealth());	// 3 - 2
		PlayerLoop.Step(60);
		Assert.False(log.gameObject.activeSelf);	// a second's life, then hidden
		// Reset shows the log again and restarts its one-second life, as the second run of 60
		// steps shows.
		log.Reset();
		Assert.True(log.gameObject.activeSelf);
		PlayerLoop.Step(60);
		Assert.False(log.gameObject.activeSelf);	// and another second after the reset
	}

	[Fact]
	public void SpikeCrystalBreaksOnlyInMegaModeAndComesBackOnReset()
	{
		Player();
		DamageVolume spikes = Make<DamageVolume>("Spikes", d => d.gameObject.AddComponent<BoxCollider>());
		SpikeCrystal crystal = (SpikeCrystal)Crystal<SpikeCrystal>("SpikeCrystal");
		crystal.dVolume = spikes;
		Make<ResetEnemies>("Enemies", r => r.enemies = new Enemy[] { crystal });
		PlayerLoop.Step(1);

		// Outside mega mode the touch leaves the spike crystal whole. Only after Mega does the
		// same touch break it and switch off the spike volume's damage.
		Touch(player, crystal);
		Assert.True(crystal.crystalMesh.enabled);
		Mega(player);
		Touch(player, crystal);
		Assert.False(crystal.crystalMesh.enabled);
		Assert.False(spikes.GetDamageStat());

		// The respawn brings back the mesh, the shell collider and the spike damage together.
		gm.Respawn();
		Assert.True(crystal.crystalMesh.enabled);
		Assert.True(crystal.crystalColliders[0].enabled);
		Assert.True(spikes.GetDamageStat());
	}

	// ---- Ackird flyer ----

	[Fact]
	public void AckirdChasesABalloonPlayerAndMegaContactHidesIt()
	{
		Player(new Vector3(5f, 0f, 0f));
		Form(player, 4);
		Ackird bird = Make<Ackird>("Ackird", a =>
		{
			a.gameObject.AddComponent<AudioSource>();
			a.gameObject.AddComponent<SphereCollider>();
			a.anim = a.gameObject.AddComponent<Animator>();
			a.fVariable = 2f;
			a.bToggle = true;
			a.sMesh = Part<SkinnedMeshRenderer>(a.transform, "Body");
			a.mMesh = new MeshRenderer[0];
			a.dVolumes = new Collider[] { Part<BoxCollider>(a.transform, "Beak") };
			a.pSystem = new GameObject("Feathers");
			a.pSystem.SetActive(false);
		});
		AckirdNeutralizer hit = Make<AckirdNeutralizer>("Weakspot", n => { n.gameObject.AddComponent<BoxCollider>(); n.mainBody = bird; });
		PlayerLoop.Step(1);

		// The touch starts the chase. After 25 steps the bird has moved about one unit from the
		// origin toward the player at x 5 and turned to yaw 180, compared to one decimal place.
		Touch(player, bird);
		PlayerLoop.Step(25);
		Assert.InRange(bird.transform.position.x, 0.8f, 1.2f);
		Assert.Equal(180f, bird.transform.eulerAngles.y, 1);

		Mega(player);
		Touch(player, hit);
		Assert.False(bird.sMesh.enabled);
		Assert.False(bird.dVolumes[0].enabled);
		Assert.True(bird.pSystem.activeSelf);
		// Once neutralized the bird stops, so its x stays the same over 5 steps.
		float x = bird.transform.position.x;
		PlayerLoop.Step(5);
		Assert.Equal(x, bird.transform.position.x);

		// Reset returns the bird to the origin, where Make placed it, and shows its body and beak
		// again.
		bird.Reset();
		Assert.Equal(Vector3.zero, bird.transform.position);
		Assert.True(bird.sMesh.enabled);
		Assert.True(bird.dVolumes[0].enabled);
	}

	// ---- Carniplus plant ----

	[Fact]
	public void CarniplusClosesForWaterFormAndReopensWhenThePlayerLeaves()
	{
		Player();
		Carniplus plant = Make<Carniplus>("Carniplus", c => c.anim = c.gameObject.AddComponent<Animator>());
		DamageVolume jaws = Make<DamageVolume>("Jaws", d => d.gameObject.AddComponent<BoxCollider>());
		// The zone ties the near plant to its jaws volume; the far plant is reached only through
		// the handler's list.
		CarniplusTrigger zone = Make<CarniplusTrigger>("Zone", t => { t.gameObject.AddComponent<BoxCollider>(); t.cPlus = plant; t.dVolumes = new[] { jaws }; });
		Carniplus far = Make<Carniplus>("FarPlant", c => c.anim = c.gameObject.AddComponent<Animator>());
		Make<CarniplusHandler>("Plants", h => h.carniplus = new Enemy[] { far });
		PlayerLoop.Step(1);

		Form(player, 2);
		// Staying in the zone in form 2 closes the plant and switches its jaws off. The Close flag
		// is cleared again within 2 steps, so it is set only briefly.
		Touch(player, zone, "OnTriggerStay");
		Assert.False(plant.GetStat());
		Assert.True(plant.anim.GetBool("Close"));
		Assert.False(jaws.GetDamageStat());
		PlayerLoop.Step(2);
		Assert.False(plant.anim.GetBool("Close"));

		// Leaving the zone reopens the plant, sets Open and turns the jaws back on.
		Touch(player, zone, "OnTriggerExit");
		Assert.True(plant.GetStat());
		Assert.True(plant.anim.GetBool("Open"));
		Assert.True(jaws.GetDamageStat());

		Assert.False(far.GetStat());	// the handler closes the plants out of reach too
		player.ActivateDefaultForm();	// the transform key let go
		PlayerLoop.Step(1);
		Assert.True(far.GetStat());
	}

	// ---- Carrockite turret ----

	[Fact]
	public void CarrockiteFacesThePlayerAndMegaContactTurnsItIntoAFlower()
	{
		// At x -3 the player is left of the turret at the origin, so the touch below turns the
		// turret left.
		Player(new Vector3(-3f, 0f, 0f));
		Carrockite kite = Make<Carrockite>("Carrockite", k => { k.gameObject.AddComponent<SphereCollider>(); k.anim = k.gameObject.AddComponent<Animator>(); });
		DamageVolume spikes = Make<DamageVolume>("Spikes", d => d.gameObject.AddComponent<BoxCollider>());
		CarrockiteForm head = Make<CarrockiteForm>("Head", f =>
		{
			f.gameObject.AddComponent<AudioSource>();
			f.gameObject.AddComponent<BoxCollider>();
			f.cKite = kite;
			f.dVolume = spikes;
			f.flowerHead = Part<SkinnedMeshRenderer>(f.transform, "Flower");
			f.flowerHead.enabled = false;
			f.flowerHead.SetBlendShapeWeight(0, 100f);
			f.crystalHead = Part<MeshRenderer>(f.transform, "Crystal");
			f.pEffect = Part<ParticleSystem>(f.transform, "Bloom");
			f.pEffect.gameObject.SetActive(false);
		});
		PlayerLoop.Step(1);

		Touch(player, kite);
		Assert.True(kite.bLeft);
		Assert.True(kite.anim.GetBool("bLeft"));
		// Reporting LookLeft as the animator's next state lets the following step finish the turn,
		// which clears bSwitcher and the bLeft flag.
		kite.anim.nextStateName = "LookLeft";
		PlayerLoop.Step(1);
		Assert.False(kite.bSwitcher);
		Assert.False(kite.anim.GetBool("bLeft"));

		Mega(player);
		// Mega contact swaps the crystal head for the flower head and turns the spikes off. Over
		// 50 steps the flower's blend shape falls from 100 to 0.
		Touch(player, head);
		Assert.True(head.flowerHead.enabled);
		Assert.False(head.crystalHead.enabled);
		Assert.False(spikes.GetDamageStat());
		PlayerLoop.Step(50);
		Assert.True(head.flowerHead.GetBlendShapeWeight(0) <= 0f);
		// With the player moved to x 3, a stay no longer turns the flower turret right.
		player.transform.position = new Vector3(3f, 0f, 0f);
		Touch(player, kite, "OnTriggerStay");
		Assert.False(kite.bRight);

		// Reset on the head restores the crystal head and the spikes and hides the flower.
		head.Reset();
		Assert.True(head.crystalHead.enabled);
		Assert.False(head.flowerHead.enabled);
		Assert.True(spikes.GetDamageStat());
	}

	// ---- Carrier ants ----

	[Fact]
	public void CarrierAntsWalkGlowNearThePlayerHurtAndShatterInMegaMode()
	{
		// At x 10 the player is away from both ant paths, so the contacts below come only from
		// Touch.
		Player(new Vector3(10f, 0f, 0f));
		var antGo = new GameObject("Ant");
		antGo.SetActive(false);
		antGo.AddComponent<AudioSource>();
		antGo.AddComponent<SphereCollider>();
		CarrierAnt ant = antGo.AddComponent<CarrierAnt>();
		ant.moveSpeed = 1f;
		ant.path = new Transform[0];	// as a scene saves it: empty until a path is handed in
		ant.dangerColor = Color.red;
		ant.colorChangeRate = 5f;
		ant.mrCrystal = Part<MeshRenderer>(antGo.transform, "Crystal");
		ant.crystal = Part<ParticleSystem>(antGo.transform, "Shards");
		CrystalAntDamVolume bite = Part<CrystalAntDamVolume>(antGo.transform, "Bite");
		bite.gameObject.AddComponent<BoxCollider>();
		bite.enemy = ant;
		bite.iDamage = 2;
		antGo.SetActive(true);
		// The configured ant becomes the prefab that both the nest and the Instantiate call below
		// copy.
		PlayerLoop.MakePrefab(antGo);
		Transform a = new GameObject("A").transform, b = new GameObject("B").transform;
		a.position = new Vector3(2f, 0f, 0f);
		b.position = new Vector3(2f, 2f, 0f);
		// The nest's ants walk to A at (2, 0, 0) and then to B at (2, 2, 0); maxAnts 1 keeps the
		// nest to one ant.
		CarrierAntSpawner nest = Make<CarrierAntSpawner>("Nest", s => { s.prefab = antGo; s.path = new[] { a, b }; s.fSpawnRate = 5f; s.maxAnts = 1; });
		CarrierAnt loner = Object.Instantiate(antGo, new Vector3(2f, -1f, 0f), Quaternion.identity).GetComponent<CarrierAnt>();
		// ArrayTest hands the loner a path made of B alone.
		Make<ArrayTest>("LonerPath", t => { t.test = loner; t.paths = new[] { b }; });
		PlayerLoop.Step(2);

		CarrierAnt walker = nest.GetComponentInChildren<CarrierAnt>();
		Assert.NotNull(walker);
		PlayerLoop.Step(25);
		// At moveSpeed 1 both ants cover about half a unit: the walker from near the origin toward
		// A's x of 2, and the loner from y -1 up toward B.
		Assert.InRange(walker.transform.position.x, 0.4f, 0.6f);
		Assert.InRange(loner.transform.position.y, -0.6f, -0.4f);	// walks the path handed in
		Assert.Single(nest.GetComponentsInChildren<CarrierAnt>());

		Touch(player, walker);
		// Near the player the crystal's reflect colour moves toward the red dangerColor at
		// colorChangeRate 5, and 10 steps lift its red above 0.3.
		PlayerLoop.Step(10);
		Assert.True(walker.mrCrystal.material.GetColor("_ReflectColor").r > 0.3f);

		CrystalAntDamVolume volume = walker.GetComponentInChildren<CrystalAntDamVolume>();
		Touch(player, volume);
		Assert.Equal(1, player.GetHealth());	// 3 - 2
		Mega(player);
		// In mega mode the same bite shatters the ant: the crystal mesh goes off, the shards play,
		// and the player's health stays at 1.
		Touch(player, volume);
		Assert.False(walker.mrCrystal.enabled);
		Assert.True(walker.crystal.isPlaying);
		Assert.Equal(1, player.GetHealth());
	}

	// ---- Blight ring ----

	[Fact]
	public void BlightRingTakesHoldOfThePlayerAndEachJumpShedsABlight()
	{
		Player();
		Rigidbody body = player.GetComponent<Rigidbody>();
		// A floor under the player lets Jump leave the ground and land again.
		Floor(player.gameObject);
		var ringGo = new GameObject("BlightMaster");
		ringGo.SetActive(false);
		ringGo.AddComponent<SphereCollider>();
		BlightMaster ring = ringGo.AddComponent<BlightMaster>();
		// Three blights, each with a sound and a burst child that shows when that blight is shed.
		ring.blight = new Blight[3];
		for (int i = 0; i < 3; i++)
		{
			ring.blight[i] = Part<Blight>(ringGo.transform, "Blight" + i);
			ring.blight[i].gameObject.AddComponent<AudioSource>();
			ring.blight[i].particle = new GameObject("Burst").transform;
			ring.blight[i].particle.parent = ring.blight[i].transform;
		}
		ringGo.SetActive(true);
		PlayerLoop.MakePrefab(ringGo);
		// The nest spawns a copy of the ring prefab, kept in nest.blight, and plays its own sound
		// at half volume.
		BlightSpawner nest = Make<BlightSpawner>("Nest", s => { s.gameObject.AddComponent<AudioSource>().volume = 0.5f; s.bMaster = ringGo; });
		PlayerLoop.Step(2);

		BlightMaster held = nest.blight.GetComponent<BlightMaster>();
		Vector3 before = held.blight[0].transform.position;
		PlayerLoop.Step(5);
		Assert.NotEqual(before, held.blight[0].transform.position);
		Assert.True(nest.aSource.isPlaying);

		Touch(player, held);
		// Touching the ring makes the player its parent.
		Assert.Equal(player.transform, held.transform.parent);
		Jump();
		Assert.True(body.velocity.y < 5f);	// the ring weighs the jump down
		// Shedding starts from the last index: blight 2 bursts, while blight 1's burst stays
		// hidden for now.
		Assert.True(held.blight[2].particle.gameObject.activeSelf);
		PlayerLoop.Step(1);
		Assert.False(held.blight[1].particle.gameObject.activeSelf);
		PlayerLoop.Step(25);
		// Comparing with == lets Unity's overloaded equality report the destroyed blight as null,
		// which Assert.Null on the reference would not do. By then the nest's sound has stopped.
		Assert.True(held.blight[2] == null);
		Assert.False(nest.aSource.isPlaying);

		Jump();	// back on the floor: the next jump sheds the next blight
		Assert.True(held.blight[1].particle.gameObject.activeSelf);
	}

	// ---- Prissy bells and springs ----

	[Fact]
	public void PrissySapperBouncesThePlayerSpringLaunchesAndWalkerClingsAndAttacks()
	{
		Player();
		PrissyBellStandard sapper = Make<PrissyBellStandard>("Sapper", s =>
		{
			s.gameObject.AddComponent<Rigidbody>();
			s.gameObject.AddComponent<SphereCollider>();
			s.gameObject.AddComponent<AudioSource>();
			s.gameObject.AddComponent<Animator>();
			s.rig = new GameObject("Rig").transform;
			s.damageTrigger = Part<BoxCollider>(s.transform, "Sap");
		});
		ForceVolume launch = Make<ForceVolume>("Launch", f => f.gameObject.AddComponent<BoxCollider>());
		PrissySpring spring = Make<PrissySpring>("Spring", p =>
		{
			p.gameObject.AddComponent<AudioSource>();
			p.localRigid = p.gameObject.AddComponent<Rigidbody>();
			p.localCollider = p.gameObject.AddComponent<SphereCollider>();
			p.anim = p.gameObject.AddComponent<Animator>();
			p.tPSpring = p.transform;
			p.forceV = launch;
			p.vfx = new[] { Part<ParticleSystem>(p.transform, "Poof") };
			p.vfx[0].gameObject.SetActive(false);
			p.clips = new[] { new AudioClip(), new AudioClip() };
		});
		PrissySpringTrigger springTop = Make<PrissySpringTrigger>("SpringTop", t => { t.gameObject.AddComponent<BoxCollider>(); t.pSpring = spring; });
		PrissyBell walker = Make<PrissyBell>("Walker", w =>
		{
			w.gameObject.AddComponent<Rigidbody>();
			w.gameObject.AddComponent<SphereCollider>();
			w.gameObject.AddComponent<AudioSource>();
			w.gameObject.AddComponent<Animator>();
			w.speed = 5f;
			w.referenceTransform = w.transform;
			w.neutralForm = Part<SkinnedMeshRenderer>(w.transform, "Neutral");
			w.normalForm = Part<SkinnedMeshRenderer>(w.transform, "Normal");
			w.damageVolume = Part<BoxCollider>(w.transform, "Sting");
			w.transformAura = Part<ParticleSystem>(w.transform, "Aura");
		});
		BossTrigger ambush = Make<BossTrigger>("Ambush", b => { b.gameObject.AddComponent<BoxCollider>(); b.trigger = walker; });
		PlayerLoop.Step(1);

		// Touching the sapper bounces the player with a basic jump and switches the sapper and its
		// collider off; Reset then restores it along with its damage trigger.
		Touch(player, sapper);
		Assert.True(player.cMotion.bBasicJump);
		Assert.False(sapper.bActive);
		Assert.False(sapper.GetComponent<Collider>().enabled);
		sapper.Reset();
		Assert.True(sapper.bActive);
		Assert.True(sapper.damageTrigger.enabled);

		// The spring top fires the launch volume and plays the second clip.
		Touch(player, springTop);
		Assert.True(launch.bActive);
		Assert.Contains(spring.clips[1], spring.GetComponent<AudioSource>().oneShots);
		// Setting nextStateName reports each animator state to the spring in turn, Spring and then
		// Walk, and the spring is still alive after both.
		spring.anim.nextStateName = "Spring";
		PlayerLoop.Step(1);
		spring.anim.nextStateName = "Walk";	// the walk after the spring, in the same loop
		PlayerLoop.Step(1);
		Assert.True(spring.IsAlive());
		Mega(player);
		// The mega touch neutralizes the spring: the poof shows and the first clip plays.
		Touch(player, springTop);
		Assert.True(spring.vfx[0].gameObject.activeSelf);
		Assert.False(spring.IsAlive());	// neutralized
		Assert.Contains(spring.clips[0], spring.GetComponent<AudioSource>().oneShots);

		PlayerLoop.Step(5);
		// The walker heads left, so after 5 steps its x velocity is negative.
		Assert.True(walker.GetComponent<Rigidbody>().velocity.x < 0f);
		// Landing on the launch object as a surface turns the walker's gravity off, so it clings.
		PlayerLoop.Collide("OnCollisionEnter", walker.gameObject, launch.gameObject, Vector3.zero, Vector3.up);
		Assert.False(walker.GetComponent<Rigidbody>().useGravity);
		// The ambush trigger wakes the walker: its sting turns on and its body becomes kinematic.
		Touch(player, ambush);
		Assert.True(walker.damageVolume.enabled);
		Assert.True(walker.GetComponent<Rigidbody>().isKinematic);

		walker.positionDir = 1;	// heading right, on a slope that rises to the right
		walker.Reset();
		// The surface under the walker has normal (-0.6, 0.8, 0). Its tangent heading right is
		// (0.8, 0.6, 0), so moving along it raises y, while moving into the surface would not.
		Scenes.World((walker.transform.position + Vector3.down * 0.5f, new Vector3(-0.6f, 0.8f, 0f), launch, float.MaxValue));
		PlayerLoop.Collide("OnCollisionEnter", walker.gameObject, launch.gameObject, Vector3.zero, Vector3.up);
		PlayerLoop.Step(5);
		Assert.True(walker.GetComponent<Rigidbody>().velocity.y > 0f);	// up along the slope, not into it
	}

	// ---- Puffer ----

	[Fact]
	public void PufferInflatesForTheBalloonPushesThePlayerAndLeavesInMegaMode()
	{
		Player(new Vector3(2f, 0f, 0f));
		Transform home = new GameObject("PufferHome").transform;
		Puffer puff = Make<Puffer>("Puffer", p =>
		{
			p.transform.parent = home;
			p.gameObject.AddComponent<AudioSource>();
			p.gameObject.AddComponent<SphereCollider>();
			p.parent = home;
			p.pufferSkin = Part<SkinnedMeshRenderer>(p.transform, "Skin");
			p.sfx = new[] { new AudioClip(), new AudioClip() };
			p.bigColScale = 2f;
			p.growSpeed = 100f;
			p.shrinkSpeed = 100f;
			p.pushForce = 50f;
		});
		PufferTrigger zone = Make<PufferTrigger>("PufferZone", t => { t.gameObject.AddComponent<BoxCollider>(); t.puff = puff; });
		PlayerLoop.Step(1);

		Form(player, 4);
		Touch(player, zone);
		// The balloon's entry scales the puffer straight to bigColScale 2. At growSpeed 100 its
		// blend shape passes 30 within 20 steps.
		Assert.Equal(2f, puff.transform.localScale.x);
		PlayerLoop.Step(20);
		Assert.True(puff.pufferSkin.GetBlendShapeWeight(0) > 30f);

		Touch(player, puff);
		// Contact pushes the player, at x 2, away from the puffer toward +x.
		Assert.True(player.GetComponent<Rigidbody>().velocity.x > 0f);

		Touch(player, zone, "OnTriggerExit");
		// Leaving the zone sets the scale back to 1.
		Assert.Equal(1f, puff.transform.localScale.x);
		Mega(player);
		Touch(player, puff);
		PlayerLoop.Step(60);
		// In mega mode the touched puffer leaves along -z and reaches -18 or beyond within 60
		// steps.
		Assert.True(puff.transform.position.z <= -18f);

		// Reset puts the puffer back at its home's origin with the blend shape at 0.
		puff.Reset();
		Assert.Equal(Vector3.zero, puff.transform.position);
		Assert.Equal(0f, puff.pufferSkin.GetBlendShapeWeight(0));
	}

	[Fact]
	public void PoppingPufferTurnsTheBalloonBackToTheDefaultForm()
	{
		Player(new Vector3(2f, 0f, 0f));
		Puffer puff = Make<Puffer>("Puffer", p =>
		{
			p.transform.parent = p.parent = new GameObject("PufferHome").transform;
			p.gameObject.AddComponent<AudioSource>();
			p.gameObject.AddComponent<SphereCollider>();
			p.pufferSkin = Part<SkinnedMeshRenderer>(p.transform, "Skin");
			p.pufferSkin.materials = new[] { new Material(), new Material() };
			p.sfx = new[] { new AudioClip(), new AudioClip() };
			p.pushForce = 50f;
			p.bToggle = true;
		});
		PlayerLoop.Step(1);

		Form(player, 4);
		// With bToggle set, the balloon's contact pushes the player, plays the player's effect 10,
		// turns the alternate controller off and restores the normal form.
		Touch(player, puff);
		Assert.True(player.GetComponent<Rigidbody>().velocity.x > 0f);
		Assert.True(player.vfxHandler.partEmit[10].isPlaying);
		Assert.False(player.AltControllerIsOn());
		Assert.True(player.GetBNormal());
	}
}
