/*
 * Drives each hazard and creature through the test player loop and checks what it shows
 * afterwards: positions, velocities, animator flags, audio one-shots, renderer and collider states
 * and the player's health. Each test first calls Player to load level 5 and place the spawned
 * player, then builds the hazard with its children and fields wired before activation. It then
 * advances time with PlayerLoop.Step and feeds contacts by hand through PlayerLoop.Trigger,
 * PlayerLoop.Collide or SendMessage. The order of those calls matters: most tests step once after
 * building so startup runs before the first contact arrives. Health checks assume the player
 * starts at 3.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static TestScenes;

// Hazards and creatures through the Enemy base, each built as a scene holds it.
public class HazardTests : EngineTest
{
	// Level 5 loads and the game master spawns the player; the hazards then meet it at `at`.
	static CharAttrib Player(Vector3 at)
	{
		// Loading the level is what fills the static CharAttrib.cAttrib, so it must come before
		// the position is set; the test then works on that same instance.
		TestScenes.Level(5);
		CharAttrib.cAttrib.transform.position = at;
		return CharAttrib.cAttrib;
	}

	static GameObject Child(GameObject parent, string name)
	{
		// The child sits at its parent's origin, so its world position is the parent's; tests that
		// compare positions rely on this.
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent.transform);
		go.transform.localPosition = Vector3.zero;
		return go;
	}

	/// <summary>
	/// A tagged box used as ground for trigger contacts; the tag defaults to "Solid" and is the
	/// only thing that marks it as ground here.
	/// </summary>
	static GameObject Solid(string tag = "Solid")
	{
		GameObject go = new GameObject("Ground");
		go.tag = tag;
		go.AddComponent<BoxCollider>();
		return go;
	}

	static Sithrack Sithrack(Vector3 at)
	{
		// All references are wired inside the setup callback, before activation, so the Sithrack's
		// startup code already sees its rigidbody, colliders, child parts and clips.
		return Make<Sithrack>("Sithrack", s =>
		{
			s.transform.position = at;
			s.gameObject.AddComponent<AudioSource>();
			s.baseCol = s.gameObject.AddComponent<BoxCollider>();
			s.localRigid = s.gameObject.AddComponent<Rigidbody>();
			s.localRigid.constraints = RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezeRotation;	// the ground holds it
			s.vfx = Child(s.gameObject, "Vfx").AddComponent<ParticleSystem>();
			// The effect starts hidden; the Neutral and Reset checks later expect it shown and
			// then hidden again.
			s.vfx.gameObject.SetActive(false);
			s.mesh = Child(s.gameObject, "Mesh").AddComponent<SkinnedMeshRenderer>();
			s.damageCol = new Collider[] { Child(s.gameObject, "Jaw").AddComponent<BoxCollider>() };
			s.anim = Child(s.gameObject, "Rig").AddComponent<Animator>();
			s.sfx = Clips(5);
			// Two tests use this helper; both leave fVariable at 0.5.
			s.fVariable = 0.5f;
		});
	}

	[Fact]
	public void PugeShieldsNearPunchesFarAndItsRocksSlideAndShatter()
	{
		CharAttrib player = Player(new Vector3(-5, 0, 0));
		GameObject rock = new GameObject("PugeRock");
		rock.AddComponent<AudioSource>();
		PugeRock pr = rock.AddComponent<PugeRock>();
		pr.pFx = Child(rock, "Dust").AddComponent<ParticleSystem>();
		pr.rock = Child(rock, "Rock").transform;
		pr.rock.gameObject.AddComponent<BoxCollider>();
		pr.pieces = new[] { Child(rock, "Piece").AddComponent<Rigidbody>() };
		// The pieces start kinematic so the rock stays whole; a later assertion takes
		// non-kinematic pieces as the sign that it has shattered.
		pr.pieces[0].isKinematic = true;
		pr.speed = 10;
		pr.travelDist = 6;
		pr.upOffset = 1;
		// The rock object acts as the template Puge throws; the later Single() lookups expect only
		// the thrown copy to be found.
		PlayerLoop.MakePrefab(rock);
		Transform shield = null;
		Puge puge = Make<Puge>("Puge", p =>
		{
			p.gameObject.AddComponent<SphereCollider>().isTrigger = true;
			p.gameObject.AddComponent<AudioSource>();
			p.sfx = Clips(2);
			// The spelling repawnDelay is the field's own name.
			p.repawnDelay = 1;
			p.rock = rock;
			p.anim = Child(p.gameObject, "Body").AddComponent<Animator>();
			p.animProtect = Child(p.gameObject, "Wall").AddComponent<Animator>();
			p.shield = shield = Child(p.gameObject, "Shield").transform;
			shield.gameObject.AddComponent<BoxCollider>().isTrigger = true;
		});
		PlayerLoop.Step();
		// The player's entry into Puge's trigger is what starts the close-range reaction checked
		// two steps later.
		PlayerLoop.Trigger("OnTriggerEnter", player.gameObject, puge.gameObject);
		PlayerLoop.Step(2);
		Assert.False(shield.GetComponent<Collider>().isTrigger);	// near: the shield blocks and the wall closes
		Assert.True(puge.animProtect.GetBool("bClose"));
		Assert.True(puge.anim.GetBool("bProtect"));
		puge.anim.nextStateName = "Protect";	// the controllers move on
		puge.animProtect.nextStateName = "Close";
		PlayerLoop.Step();
		// The state names are cleared again so that later steps do not keep reporting these
		// states.
		puge.anim.nextStateName = puge.animProtect.nextStateName = null;

		player.transform.position = new Vector3(20, 0, 0);
		PlayerLoop.Step(2);
		// Moving the player to x 20 puts it far away, so the shield turns back into a trigger and
		// Puge switches from guarding to attacking; the -1 x scale on the body is how it faces the
		// player.
		Assert.True(shield.GetComponent<Collider>().isTrigger);	// far: it turns to the player and punches
		Assert.Equal(-1f, puge.anim.transform.localScale.x);
		Assert.True(puge.anim.GetBool("bAttack"));
		Assert.True(puge.animProtect.GetBool("bOpen"));

		PugeFist fist = Make<PugeFist>("Fist", f => { f.puge = puge; f.gameObject.AddComponent<SphereCollider>(); });
		GameObject ground = Solid();
		PlayerLoop.Trigger("OnTriggerEnter", fist.gameObject, ground);
		// The fist strikes the ground twice, yet Single() below expects exactly one rock, so the
		// second hit must not throw another one.
		PlayerLoop.Trigger("OnTriggerEnter", fist.gameObject, ground);
		PugeRock thrown = Object.FindObjectsOfType<PugeRock>().Single();
		// The first rock is expected at x -4, checked to three decimal places.
		Assert.Equal(-4f, thrown.transform.position.x, 3);
		PlayerLoop.Step(20);
		Assert.True(thrown.transform.position.x < -5f && thrown.transform.position.y >= 1f);	// rose and slides away
		// After 20 steps the rock has risen to at least y 1 and slid past x -5 while its pieces
		// are still kinematic, so it is still whole.
		Assert.True(thrown.pieces[0].isKinematic);
		PlayerLoop.Step(20);
		Assert.False(thrown.pieces[0].isKinematic);	// shattered at the end of its run
		Assert.False(thrown.rock.GetComponent<Collider>().enabled);
		// After shattering, 55 more steps are allowed before the rock is expected to be destroyed;
		// the == null check uses the engine's test for destroyed objects.
		PlayerLoop.Step(55);
		Assert.True(thrown == null);

		// Once the first rock is gone, a third ground hit throws a new one, so only one rock
		// exists for Single() to find.
		PlayerLoop.Trigger("OnTriggerEnter", fist.gameObject, ground);	// the next rock, sent the other way
		PugeRock back = Object.FindObjectsOfType<PugeRock>().Single();
		back.Direction(true);
		PlayerLoop.Step(20);
		// Direction(true) turns this rock around: after 20 steps it is right of x -3 and its
		// pieces are still kinematic.
		Assert.True(back.transform.position.x > -3f && back.pieces[0].isKinematic);	// slides back, still whole
	}

	[Fact]
	public void SithrackRunsAtThePlayerBitesAndIdlesAfter()
	{
		CharAttrib player = Player(new Vector3(10, 0, 0));
		player.GetComponent<Rigidbody>().isKinematic = true;	// held at the Sithrack's height: no floor stops its fall, and the chase is the Sithrack's motion
		Sithrack s = Sithrack(Vector3.zero);
		PlayerLoop.Step();
		// The player starts at x 10 with the Sithrack at the origin, so the chase runs along +x.
		PlayerLoop.Trigger("OnTriggerEnter", player.gameObject, s.gameObject);
		PlayerLoop.Step(10);
		Assert.True(s.transform.position.x > 0f && s.localRigid.velocity.x > 0f);	// runs toward the player
		// A y angle of 90 degrees means it faces +x, toward the player.
		Assert.Equal(90f, s.transform.eulerAngles.y, 1);
		Assert.True(s.anim.GetBool("bRun"));
		s.anim.nextStateName = "Run";	// the controller moves on
		PlayerLoop.Step();
		s.anim.nextStateName = null;
		PlayerLoop.Step(29);
		// After the run state, 29 more steps are enough for it to reach the player; the bite is
		// checked by sfx[3] appearing among the AudioSource's one-shots.
		Assert.Contains(s.sfx[3], s.GetComponent<AudioSource>().oneShots);	// bite
		Assert.True(s.anim.GetBool("bAttack"));

		PlayerLoop.Trigger("OnTriggerExit", player.gameObject, s.gameObject);
		// After the player leaves, 105 steps are allowed for it to fall idle with zero velocity;
		// the next ten steps check that it stays where it is.
		PlayerLoop.Step(105);
		Assert.True(s.anim.GetBool("bIdle"));
		Assert.Equal(Vector3.zero, s.localRigid.velocity);
		float x = s.transform.position.x;
		PlayerLoop.Step(10);
		Assert.Equal(x, s.transform.position.x);

		// Neutral hides the mesh, disables the jaw collider, turns the body collider into a
		// trigger and shows the effect; Reset undoes all of this and puts it back at its start.
		s.Neutral();
		Assert.False(s.mesh.enabled || s.damageCol[0].enabled);
		Assert.True(s.baseCol.isTrigger && s.vfx.gameObject.activeSelf);
		s.Reset();	// respawn
		Assert.Equal(Vector3.zero, s.transform.position);
		Assert.True(s.mesh.enabled && s.damageCol[0].enabled);
		Assert.False(s.vfx.gameObject.activeSelf);

		player.transform.position = new Vector3(200, 0, 0);	// far off; it leaves and comes back within two seconds
		PlayerLoop.Trigger("OnTriggerEnter", player.gameObject, s.gameObject);
		PlayerLoop.Step(10);
		PlayerLoop.Trigger("OnTriggerExit", player.gameObject, s.gameObject);
		PlayerLoop.Step(10);
		PlayerLoop.Trigger("OnTriggerEnter", player.gameObject, s.gameObject);
		// This checks that the re-entry cancels the idle the first exit would cause: after 100
		// steps it is still moving toward +x.
		PlayerLoop.Step(100);
		Assert.True(s.localRigid.velocity.x > 0f);	// still running at it: no idle from the first leave
	}

	[Fact]
	public void SpooterSpitsInRangeAndItsProjectilesHurtAndBurst()
	{
		// With fVariable at 10, a player 20 units away gets no shot over 150 steps, and one moved
		// to 5 units away gets a single shot within 75.
		CharAttrib player = Player(new Vector3(20, 0, 0));
		GameObject spit = new GameObject("Spit");
		spit.AddComponent<SphereCollider>().isTrigger = true;
		spit.AddComponent<AudioSource>();
		spit.AddComponent<DamageVolume>().iDamage = 1;
		Projectile p = spit.AddComponent<Projectile>();
		p.speed = 5;
		p.pSystem = Child(spit, "Burst").AddComponent<ParticleSystem>();
		p.projectileMesh = spit.AddComponent<MeshRenderer>();
		p.trail = Child(spit, "Trail").AddComponent<TrailRenderer>();
		p.trail.material = new Material();
		// The spit object is the template the spawner copies; the Empty check below expects the
		// template itself not to count as a projectile.
		PlayerLoop.MakePrefab(spit);
		Spooter spooter = Make<Spooter>("Spooter", s =>
		{
			s.gameObject.AddComponent<AudioSource>();
			s.anim = Child(s.gameObject, "Rig").AddComponent<Animator>();
			ProjectileSpawner spawner = Child(s.gameObject, "Mouth").AddComponent<ProjectileSpawner>();
			// The mouth is turned 90 degrees about y, so its forward is +x and the shot is
			// expected at x above 0.1.
			spawner.transform.rotation = Quaternion.Euler(0, 90, 0);
			spawner.spawn = new[] { spit };
			s.spawners = new[] { spawner };
			s.sfx = new AudioClip();
			s.animDelay = 0.2f;
			s.spawnRate = 5;
			s.fVariable = 10;
		});
		PlayerLoop.Step(150);
		Assert.Empty(Object.FindObjectsOfType<Projectile>());	// out of range: quiet

		player.transform.position = new Vector3(5, 0, 0);
		PlayerLoop.Step(75);
		Projectile shot = Object.FindObjectsOfType<Projectile>().Single();
		Assert.True(spooter.anim.GetBool("bSpit"));
		Assert.Contains(spooter.sfx, spooter.GetComponent<AudioSource>().oneShots);
		Assert.True(shot.transform.position.x > 0.1f);	// flies along the mouth's forward

		PlayerLoop.Trigger("OnTriggerEnter", shot.gameObject, player.gameObject);
		// One hit with iDamage 1 takes health from 3 to 2, hides the mesh and switches the
		// DamageVolume off, so the same shot cannot hurt twice.
		Assert.Equal(2, player.GetHealth());
		Assert.False(shot.projectileMesh.enabled);
		Assert.False(shot.dVolume.GetDamageStat());
		float x = shot.transform.position.x;
		PlayerLoop.Step(10);
		// After the hit the shot stops in place; the destruction check comes 45 steps later, once
		// the burst has had its time.
		Assert.Equal(x, shot.transform.position.x);
		PlayerLoop.Step(45);
		Assert.True(shot == null);
	}

	[Fact]
	public void RockFishJumpsWithDamageOnAndShowsItsNeutralMeshAfter()
	{
		CharAttrib player = Player(new Vector3(1, 0, 0));
		RockFishMovement fish = Make<RockFishMovement>("RockFish", f =>
		{
			f.gameObject.AddComponent<SphereCollider>().isTrigger = true;
			f.creature = Child(f.gameObject, "Creature").transform;
			f.creature.gameObject.AddComponent<Animation>();
			f.dv = Child(f.gameObject, "Jaw").AddComponent<DamageVolume>();
			f.dv.iDamage = 1;
			f.dv.parentEnemy = f;
			// The jaw collider starts disabled; entering the fish's trigger turns it on for the
			// jump, which is what lets the next contact cost one health.
			f.dv.gameObject.AddComponent<BoxCollider>().enabled = false;
			f.neutralMesh = Child(f.gameObject, "Neutral").AddComponent<MeshRenderer>();
			f.neutralMesh.enabled = false;
			f.attackMesh = Child(f.gameObject, "Attack").AddComponent<SkinnedMeshRenderer>();
			f.attackMesh.gameObject.AddComponent<RockFishAnim>().anim = f.creature.GetComponent<Animation>();
			f.glowHead = Child(f.gameObject, "Glow").AddComponent<MeshRenderer>();
			f.materials = new[] { new Material { name = "Glow" }, new Material { name = "Flower" } };
		});
		Animation clip = fish.creature.GetComponent<Animation>();
		PlayerLoop.Step();
		PlayerLoop.Trigger("OnTriggerEnter", player.gameObject, fish.gameObject);
		Assert.True(clip.IsPlaying("JumpAttack"));
		Assert.True(fish.dv.GetComponent<Collider>().enabled);
		PlayerLoop.Trigger("OnTriggerEnter", fish.dv.gameObject, player.gameObject);
		Assert.Equal(2, player.GetHealth());

		clip.Stop("JumpAttack");	// the clip ends
		// Once the jump clip has stopped, two steps are enough for the damage to turn off and the
		// idle clip to start.
		PlayerLoop.Step(2);
		Assert.False(fish.dv.GetDamageStat());
		Assert.True(clip.IsPlaying("e_anglarCave_idle"));
		fish.attackMesh.gameObject.SendMessage("OnBecameInvisible");
		// The visibility messages go to the attack mesh's object, where RockFishAnim sits; it
		// stops the idle clip when hidden and starts it again when seen.
		Assert.False(clip.IsPlaying("e_anglarCave_idle"));	// idles only in view
		fish.attackMesh.gameObject.SendMessage("OnBecameVisible");
		Assert.True(clip.IsPlaying("e_anglarCave_idle"));

		// Neutral swaps the attack mesh and glowing head for the neutral mesh, and Reset swaps
		// them back.
		fish.Neutral();
		Assert.True(fish.neutralMesh.enabled);
		Assert.False(fish.attackMesh.enabled || fish.glowHead.enabled);
		fish.Reset();
		Assert.False(fish.neutralMesh.enabled);
		Assert.True(fish.attackMesh.enabled && fish.glowHead.enabled);
	}

	[Fact]
	public void SpikeyFruitGrowsFallsAndBreaksOnThePlayer()
	{
		CharAttrib player = Player(new Vector3(0, -3, 0));
		SpikeyFruit fruit = Make<SpikeyFruit>("Fruit", f =>
		{
			f.gameObject.AddComponent<Rigidbody>();
			f.parentCollider = f.gameObject.AddComponent<SphereCollider>();
			f.trigger = Child(f.gameObject, "Trigger").AddComponent<SphereCollider>();
			f.aSource = f.gameObject.AddComponent<AudioSource>();
			f.sfx = Clips(3);
			f.dust = Child(f.gameObject, "Dust");
			f.dust.SetActive(false);
			f.seed = Child(f.gameObject, "Seed").transform;
			// The seed starts at 0.2 of full size; with growSpeed 2 it is still below 1 after 10
			// steps and exactly 1 after 30, and it only starts falling once full size is reached.
			f.seed.localScale = Vector3.one * 0.2f;
			f.growSpeed = 2;
			f.rotationRate = 10;
			f.seedParts = Child(f.gameObject, "Parts");
			f.seedParts.SetActive(false);
			SeedFader fader = f.seedParts.AddComponent<SeedFader>();
			fader.parts = new[] { Child(f.seedParts, "Part").AddComponent<MeshRenderer>() };
			// The part starts fully opaque so the fade can be seen to reach zero or below.
			fader.parts[0].material.SetFloat("_Opacity", 1);
			fader.fadeSpeed = 2;
		});
		PlayerLoop.Step(10);
		Assert.True(fruit.seed.localScale.x < 1f && fruit.transform.position.y == 0f);	// grows in place
		PlayerLoop.Step(20);
		Assert.Equal(1f, fruit.seed.localScale.x);
		Assert.True(fruit.transform.position.y < 0f);	// full size: falls

		// A hit on the player costs one health, hides the seed, shows the broken parts and dust,
		// and makes the body kinematic so it stays put.
		PlayerLoop.Trigger("OnTriggerEnter", fruit.gameObject, player.gameObject);
		Assert.Equal(2, player.GetHealth());
		Assert.False(fruit.seed.gameObject.activeSelf);
		Assert.True(fruit.seedParts.activeSelf && fruit.dust.activeSelf);
		Assert.True(fruit.GetComponent<Rigidbody>().isKinematic);
		MeshRenderer part = fruit.seedParts.GetComponent<SeedFader>().parts[0];
		PlayerLoop.Step(90);
		Assert.True(part.material.GetFloat("_Opacity") <= 0f);	// the pieces fade
		// The fruit is destroyed within 15 steps after the fade has finished.
		PlayerLoop.Step(15);
		Assert.True(fruit == null);
	}

	[Fact]
	public void SpongeSqueezesAWaterFormPlayerAndHurts()
	{
		CharAttrib player = Player(new Vector3(2, 0, 0));
		Sponge sponge = Make<Sponge>("Sponge", s =>
		{
			s.gameObject.AddComponent<BoxCollider>().isTrigger = true;
			s.gameObject.AddComponent<AudioSource>();
			s.plant = Child(s.gameObject, "Plant").AddComponent<SkinnedMeshRenderer>();
			s.pSystem = Child(s.gameObject, "Drops").AddComponent<ParticleSystem>();
			s.sfx = new AudioClip();
			s.fVariable = 10;
		});
		PlayerLoop.Step();
		// The sponge acts only on the player in form 2 with the alternate controller on; both are
		// set before the stay contact.
		player.SetFormSilent(2);
		player.ActivateAltController();
		PlayerLoop.Trigger("OnTriggerStay", player.gameObject, sponge.gameObject);
		// Grabbing makes the player's body kinematic, so the pull toward the sponge comes from the
		// sponge, not from physics.
		Assert.True(player.GetComponent<Rigidbody>().isKinematic);
		PlayerLoop.Step(30);
		Assert.True(Vector3.Distance(player.transform.position, sponge.transform.position) < 0.1f);	// pulled in
		Assert.Equal(70f, sponge.plant.GetBlendShapeWeight(0));	// squeezed
		Assert.True(sponge.pSystem.isPlaying);
		// Over the 30 steps health falls from 3 to 1; Reset then returns the blend shape weight
		// from the squeezed 70 to 100.
		Assert.Equal(1, player.GetHealth());
		sponge.Reset();
		Assert.Equal(100f, sponge.plant.GetBlendShapeWeight(0));
	}

	[Fact]
	public void SpikesAppearAfterThePlayerPassesAndFlipWhileStoodOn()
	{
		CharAttrib player = Player(Vector3.zero);
		SpikeTrigger trap = Make<SpikeTrigger>("Filaments", t =>
		{
			t.gameObject.AddComponent<BoxCollider>().isTrigger = true;
			t.asAudio = t.gameObject.AddComponent<AudioSource>();
			t.sfx = new AudioClip();
			t.tFilaments = Child(t.gameObject, "Filaments").transform;
			t.tFilaments.gameObject.AddComponent<MeshRenderer>();
			t.tSpikes = Child(t.gameObject, "Spikes").transform;
			t.tSpikes.gameObject.AddComponent<MeshRenderer>();
		});
		Renderer spikes = trap.tSpikes.GetComponent<Renderer>();
		// The spikes start hidden; only a first pass through, entry then exit, arms the trap.
		Assert.False(spikes.enabled);
		PlayerLoop.Step();
		PlayerLoop.Trigger("OnTriggerEnter", player.gameObject, trap.gameObject);
		PlayerLoop.Trigger("OnTriggerExit", player.gameObject, trap.gameObject);
		Assert.Equal(3, player.GetHealth());	// harmless the first time
		PlayerLoop.Step(15);
		// Fifteen steps after the exit the spikes are shown and the filaments hidden, and the next
		// entry costs one health.
		Assert.True(spikes.enabled);
		Assert.False(trap.tFilaments.GetComponent<Renderer>().enabled);
		PlayerLoop.Trigger("OnTriggerEnter", player.gameObject, trap.gameObject);
		Assert.Equal(2, player.GetHealth());
		// Reset hides the spikes again, returning the trap to its unarmed state.
		trap.Reset();
		Assert.False(spikes.enabled);

		SpikeFlipper flipper = Make<SpikeFlipper>("Flipper", f =>
		{
			f.gameObject.AddComponent<BoxCollider>().isTrigger = true;
			f.gameObject.AddComponent<AudioSource>();
			f.anim = f.gameObject.AddComponent<Animation>();
			f.wood = Child(f.gameObject, "Wood").AddComponent<MeshRenderer>();
			f.clip = new AudioClip();
		});
		PlayerLoop.Step();
		PlayerLoop.Trigger("OnTriggerEnter", player.gameObject, flipper.gameObject);
		// Stepping on plays the UpRightFlip clip and stepping off plays DownFlip, each straight
		// from the trigger call without a step.
		Assert.True(flipper.anim.IsPlaying("UpRightFlip"));
		PlayerLoop.Trigger("OnTriggerExit", player.gameObject, flipper.gameObject);
		Assert.True(flipper.anim.IsPlaying("DownFlip"));

		SpikeWheelRotation wheel = Make<SpikeWheelRotation>("SpikeWheel", w =>
		{
			w.rigidBody = w.gameObject.AddComponent<Rigidbody>();
			w.rigidBody.useGravity = false;
			w.rig = Child(w.gameObject, "Rig").transform;
			w.speed = 10;
		});
		PlayerLoop.Step();
		wheel.rigidBody.velocity = new Vector3(5, 0, 0);
		PlayerLoop.Step(10);
		// With speed 10 and an x velocity of 5, ten steps turn it 10 degrees, that is 1 degree a
		// step; with the rig's z scale at -1, five steps take 5 back off, leaving 5.
		Assert.Equal(10f, wheel.transform.eulerAngles.x, 1);	// turns with its speed
		wheel.rig.localScale = new Vector3(1, 1, -1);
		PlayerLoop.Step(5);
		Assert.Equal(5f, wheel.transform.eulerAngles.x, 1);	// and back when facing the other way
	}

	[Fact]
	public void FallingRockShakesFallsAndReturns()
	{
		CharAttrib player = Player(new Vector3(0, 1, 0));
		Material stone = new Material { name = "Stone" }, fade = new Material { name = "Fade" };
		FallingRocks rock = Make<FallingRocks>("Rock", r =>
		{
			r.transform.position = new Vector3(0, 5, 0);
			r.gameObject.AddComponent<BoxCollider>();
			r.gameObject.AddComponent<AudioSource>();
			Rigidbody body = r.gameObject.AddComponent<Rigidbody>();
			body.isKinematic = true;
			body.useGravity = false;
			r.meshes = new[] { Child(r.gameObject, "Mesh").AddComponent<MeshRenderer>() };
			r.meshes[0].material = stone;
			r.origMats = new[] { stone };
			r.fadeInMat = fade;
			r.anim = r.gameObject.AddComponent<Animator>();
			r.pSystem = Child(r.gameObject, "Dust").AddComponent<ParticleSystem>();
			r.sfx = Clips(2);
			r.fTimeToFall = 0.5f;
			r.fVariable = 1;
		});
		PlayerLoop.Step();
		// The contact is reported at y 4.5 with an upward normal while the rock sits at y 5, and
		// it starts the shake and the dust.
		PlayerLoop.Collide("OnCollisionEnter", player.gameObject, rock.gameObject, new Vector3(0, 4.5f, 0), Vector3.up);
		Assert.True(rock.anim.GetBool("Shake"));
		Assert.True(rock.pSystem.isPlaying);
		PlayerLoop.Step(20);
		Assert.False(rock.anim.GetBool("Shake"));
		// With fTimeToFall 0.5 the shake has ended after 20 steps but the rock still holds at y 5;
		// it only drops within the next 20.
		Assert.Equal(5f, rock.transform.position.y);
		PlayerLoop.Step(20);
		Assert.True(rock.transform.position.y < 5f);	// falls
		PlayerLoop.Step(50);
		Assert.Equal(new Vector3(0, 5, 0), rock.transform.position);	// back, fading in
		Assert.True(rock.GetComponent<Rigidbody>().isKinematic);
		// Assigning or reading a renderer's material gives an instance whose name ends in "
		// (Instance)", so the suffix is removed before the names are compared.
		Assert.Equal("Fade", rock.meshes[0].material.name.Replace(" (Instance)", ""));
		PlayerLoop.Step(30);
		// After 30 more steps the fade-in material is replaced by the original stone.
		Assert.Equal("Stone", rock.meshes[0].material.name.Replace(" (Instance)", ""));
	}

	[Fact]
	public void RollingCrystalRollsWithSoundAndFallsSilentAtRest()
	{
		TestScenes.Level(5);	// its sound reads the game master's sfx volume (0.5 on a fresh config)
		RollingCrystal roller = Make<RollingCrystal>("Roller", r =>
		{
			r.gameObject.AddComponent<SphereCollider>();
			Rigidbody body = r.gameObject.AddComponent<Rigidbody>();
			body.constraints = RigidbodyConstraints.FreezePositionY;	// the ground holds it
			r.aSource = r.gameObject.AddComponent<AudioSource>();
			// The roll sound stays disabled until the roller touches ground while moving; the
			// expected 0.25 is half of the 0.5 set here.
			r.aSource.volume = 0.5f;
			r.aSource.enabled = false;
			r.rollingRock = Child(r.gameObject, "Model").transform;
			r.rotation = new Vector3(0, 0, -90);
			GameObject hum = Child(r.gameObject, "Hum");
			hum.AddComponent<SphereCollider>();
			hum.AddComponent<AudioSource>();
			hum.AddComponent<CrystalRockRollingSound>().sfx = Clips(1);
		});
		CrystalRockRollingSound hum = roller.GetComponentInChildren<CrystalRockRollingSound>();
		Rigidbody rb = roller.GetComponent<Rigidbody>();
		PlayerLoop.Step();
		rb.velocity = new Vector3(8, 0, 0);
		GameObject ground = Solid();
		PlayerLoop.Trigger("OnTriggerEnter", roller.gameObject, ground);
		// The roller and its Hum child each get their own ground contact, since the impact and
		// loop sounds belong to the child.
		PlayerLoop.Trigger("OnTriggerEnter", hum.gameObject, ground);
		PlayerLoop.Step(5);
		Assert.True(roller.aSource.enabled);
		Assert.Equal(0.25f, roller.aSource.volume);
		Assert.NotEqual(Quaternion.identity, roller.rollingRock.rotation);	// the model rolls
		AudioSource loop = hum.GetComponent<AudioSource>();
		// At speed 8 only one impact one-shot is played and the loop stays off; dropping to speed
		// 3 starts the looping roll.
		Assert.Single(loop.oneShots);	// impact
		Assert.False(loop.isPlaying);
		rb.velocity = new Vector3(3, 0, 0);
		PlayerLoop.Step(2);
		Assert.True(loop.isPlaying && loop.loop);	// slower: the rolling loop

		rb.velocity = Vector3.zero;
		PlayerLoop.Step(2);
		// At rest the roll sound is disabled again; Reset puts the roller back at the origin it
		// rolled away from.
		Assert.False(roller.aSource.enabled);
		roller.Reset();
		Assert.Equal(Vector3.zero, roller.transform.position);
	}

	[Fact]
	public void BlockDropsAfterATouchAndStopsOnTheSlabStop()
	{
		CharAttrib player = Player(new Vector3(0, 1, 0));
		PhysicsOnTouch block = Make<PhysicsOnTouch>("Block", b =>
		{
			b.transform.position = new Vector3(0, 0, 0);
			b.gameObject.AddComponent<BoxCollider>();
			b.aSource = b.gameObject.AddComponent<AudioSource>();
			b.sfx = new AudioClip();
			b.bFallingBlock = true;
			// bFallingBlock with fVariable 0.5 gives a delay: 20 steps after the touch it still
			// holds at y 0, and within the next 20 it drops and plays its sound.
			b.fVariable = 0.5f;
			b.gameObject.AddComponent<DisablePhysics>();
		});
		GameObject stopper = new GameObject("SlabStop");
		stopper.AddComponent<BoxCollider>().isTrigger = true;
		stopper.AddComponent<StopFallingSlab>();
		Rigidbody rb = block.GetComponent<Rigidbody>();
		// This second block has no AudioSource or clip, so it shows that Stop still works when
		// there is no sound to play.
		PhysicsOnTouch mute = Make<PhysicsOnTouch>("Mute", b => b.gameObject.AddComponent<BoxCollider>());	// no audio
		PlayerLoop.Step();
		PlayerLoop.Collide("OnCollisionEnter", player.gameObject, block.gameObject, new Vector3(0, 0.5f, 0), Vector3.up);
		PlayerLoop.Step(10);
		block.Reset();	// a respawn while the drop waits calls it off
		PlayerLoop.Step(30);
		Assert.True(rb.isKinematic);
		PlayerLoop.Collide("OnCollisionEnter", player.gameObject, block.gameObject, new Vector3(0, 0.5f, 0), Vector3.up);
		PlayerLoop.Step(20);
		Assert.True(rb.isKinematic);
		Assert.Equal(0f, block.transform.position.y);
		PlayerLoop.Step(20);
		Assert.False(rb.isKinematic);	// drops
		Assert.Contains(block.sfx, block.aSource.oneShots);
		Assert.True(block.transform.position.y < 0f);

		PlayerLoop.Trigger("OnTriggerEnter", block.gameObject, stopper);
		// Entering the slab stop makes the body kinematic with zero velocity, so it holds its
		// height over the next ten steps.
		Assert.True(rb.isKinematic);
		Assert.Equal(Vector3.zero, rb.velocity);
		float y = block.transform.position.y;
		PlayerLoop.Step(10);
		Assert.Equal(y, block.transform.position.y);
		mute.Stop();	// the slab stop's call on a block without a sound
		Assert.True(mute.GetComponent<Rigidbody>().isKinematic);
		// Reset after a stop returns the block to y 0, ready for another touch.
		block.Reset();
		Assert.Equal(0f, block.transform.position.y);

		PlayerLoop.Collide("OnCollisionEnter", player.gameObject, block.gameObject, new Vector3(0, 0.5f, 0), Vector3.up);
		block.gameObject.SendMessage("OnBecameVisible");
		PlayerLoop.Step(250);
		Assert.True(rb.isKinematic);	// no stop below: held once it has fallen out of the level
		// With no slab stop in its path, the test expects it held between y -10.2 and -10 after
		// 250 steps.
		Assert.InRange(block.transform.position.y, -10.2f, -10f);
	}

	[Fact]
	public void CloudsDriftAndFadeOnTouchAndComeBackOnReset()
	{
		CharAttrib player = Player(Vector3.zero);
		Transform rain = new GameObject("Rain").transform;
		MovingClouds clouds = Make<MovingClouds>("Clouds", c => { c.cloud = new[] { rain }; c.speed = 1; });
		FadeCloud cloud = Make<FadeCloud>("Cloud", c =>
		{
			c.gameObject.AddComponent<BoxCollider>().isTrigger = true;
			c.mesh = c.gameObject.AddComponent<MeshRenderer>();
			c.mesh.material.SetFloat("_Opacity", 1);
		});
		PlayerLoop.Step(10);
		// The range allows for any drift rate from 2 to 5 units a second over the ten steps,
		// always toward -x.
		Assert.InRange(rain.position.x, -1.01f, -0.35f);	// 2 to 5 a second, leftwards
		PlayerLoop.Trigger("OnTriggerEnter", player.gameObject, cloud.gameObject);
		PlayerLoop.Step(30);
		// The player's entry starts the fade, and after 30 steps opacity is at or below zero.
		Assert.True(cloud.mesh.material.GetFloat("_Opacity") <= 0f);

		clouds.Reset();
		cloud.Reset();
		Assert.Equal(Vector3.zero, rain.position);
		// Reset puts the drifted rain back at the origin and the cloud's opacity back at 1.
		Assert.Equal(1f, cloud.mesh.material.GetFloat("_Opacity"));
	}

	[Fact]
	public void SithrackStopsOffScreenAndResumesInView()
	{
		CharAttrib player = Player(new Vector3(20, 0, 0));
		Sithrack s = Sithrack(Vector3.zero);
		VisibilityToggle toggle = s.mesh.gameObject.AddComponent<VisibilityToggle>();
		VisibilityHandler handler = s.mesh.gameObject.AddComponent<VisibilityHandler>();
		handler.enemy = s;
		StopOnHide hide = Child(s.gameObject, "Shadow").AddComponent<StopOnHide>();
		hide.goEnemy = s;
		PlayerLoop.Step();
		// VisibilityToggle keeps the mesh hidden until OnBecameVisible arrives.
		Assert.False(s.mesh.enabled);	// hidden until seen
		PlayerLoop.Trigger("OnTriggerEnter", player.gameObject, s.gameObject);
		s.mesh.gameObject.SendMessage("OnBecameVisible");
		PlayerLoop.Step(10);
		Assert.True(s.mesh.enabled);
		Assert.True(s.localRigid.velocity.x > 0f);

		s.mesh.gameObject.SendMessage("OnBecameInvisible");
		Assert.False(s.mesh.enabled);
		// Going out of view hides the mesh and zeroes the velocity at once, and the position holds
		// while hidden.
		Assert.Equal(Vector3.zero, s.localRigid.velocity);
		float x = s.transform.position.x;
		PlayerLoop.Step(10);
		Assert.Equal(x, s.transform.position.x);	// paused

		s.mesh.gameObject.SendMessage("OnBecameVisible");
		// The player's presence is reported again after the Sithrack is seen again, before the run
		// is expected to resume.
		PlayerLoop.Trigger("OnTriggerStay", player.gameObject, s.gameObject);
		PlayerLoop.Step(10);
		Assert.True(s.transform.position.x > x);	// runs again

		hide.gameObject.SendMessage("OnBecameInvisible");
		PlayerLoop.Step(45);
		Assert.True(s.localRigid.velocity.x > 0f);
		// StopOnHide on the Shadow child waits: after 45 steps it is still running, and within the
		// next 10 the velocity is zero.
		PlayerLoop.Step(10);
		Assert.Equal(Vector3.zero, s.localRigid.velocity);	// stopped a second after leaving view
	}
}
