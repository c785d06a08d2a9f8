using UnityEngine;
using System.Collections;

/// @file CharAttrib.cs
/// 
/// @brief handles mechanics relating to the player's various forms
/// setting variables, particle effects, which rigid properties the player 
/// should adhere to.

public class CharAttrib : MonoBehaviour 
{
	public MecanimController mController;
	public Transform spikeBallDetector;
	public static CharAttrib cAttrib;

	//Player Collider
	public CapsuleCollider charCollider;

	//Collision colliders
	public BoxCollider bcHeadTrigger;		//used to detect if 2 block are stakced on each other
	public BasicJumpTrigger bcJumpTrigger;	//used to detect if something is underneath the player

	//Mega Collider
	public SphereCollider megaCollider;

	//Motion env
	public CharMotion	cMotion;

	//Animator for player animation
	public Animator animator;

	//Sound
	public AudioClip[] soundSFX;
	public AudioClip[] footSteps;

	//Particle FX
	public VFXHandler vfxHandler;

	//Audio Listener
	public AudioListener aListener;
	
	public FormColor[] fColors;
	
	public SkinnedMeshRenderer[] bodyMesh;
	
	public TrailRenderer trail;

	public Material magMat;
	
	//audio Source
	AudioSource aSource;

	// character attributes
	private int 	charHealth,
					charPowerGels,
					charCollectibles,
					charCollectibleCap = 50,	//a level holds 50 (HUD "/50", ScoreCard, GameData)
					charTriCore;

	// character motion effects
	private float 	charMoveSpeed,
					jumpIntensity,
					extendedJumpIntensity,
					walkClamp,		//player cannot exceed this speed while walking
					runClamp, 		//player	cannot exceed this speed while running
					runMultiplier,	//multiplier for speed during runtime
					ceilingCap,
					bubbleSpeed;

	//checks
	private bool 	bMetal;
	public bool 	bIsGrounded;
	bool bInvincible;
	
	//Exit temporary states
	public bool bExitCache1;
	
	//slope
	private float slopeAngle;
	private float jumpClamp;

	//MANY FORMS

	int formType;
	//the number corresponds to the following values 
	//1 : Ball
	//2 : Water
	//3 : Spike
	//4 : Balloon

	//////////////////////////////////Form Variables//////////////////////////////////

	public Transform[] formList;
	public MeshRenderer megaBall;
	
	public Transform characterMesh;	//used to assist with editing characters local position to help line up with mage

	int altForm;
	bool bActivateAltFormController;

	public bool bNormal;


	//Deay form changes until applicable, use to adjust availability
	
	bool bDelayBubble,
		 bDelaySpike;
	
	bool bWater, 
		 bSpike,
		 bBalloon,
		 bBall,
		 bMagnet,
		 bForceVolumeExit;
	
	bool bMegaMode;

	int iMegaTimer;

	RenderToggle ball; //ROLL: The other forms feature animated-bubble effects, but the ball is normal

	// Default Attributes
	int charDefaultHealth;
	float charDefaultSpeed;

	Rigidbody rBody;

	void Awake()
	{
		rBody = GetComponent<Rigidbody>();
		
		if(cAttrib != null)
		{
			Destroy(cAttrib);
			cAttrib = this;
		}
		else
		{
			cAttrib = this;
		}
	}

	void Start()
	{
		aSource = GetComponent<AudioSource>();
		
		GameMaster.gMaster.DeactivateCamAudio();
		
		aListener.enabled = true;
		
		bNormal = true;
		
		bIsGrounded = cMotion.GetIsGrounded();
		
		if(transform.FindChild("Ball"))
		{
			ball = transform.FindChild("Ball").GetComponent<RenderToggle>();
		}
		else
			print("Ball Mesh missing");

		if(!GameObject.FindGameObjectWithTag("GameMaster"))
			print("Game Master not found");

		rBody.collisionDetectionMode = CollisionDetectionMode.Discrete;

		bActivateAltFormController = false;

		// The defaults are captured once at Start from whatever the fields hold at that moment.
		charDefaultHealth = charHealth;
		charDefaultSpeed = charMoveSpeed;

		formType = 1;
		charPowerGels = 0;

		RigidConstraints(0);
		StartCoroutine("Consume");
	}

	IEnumerator BallFormDelay()
	{

		//Play Sound

		if (cMotion.bIsGrounded == false)
		{

			if (aSource.gameObject.activeSelf == true)
			{
				aSource.PlayOneShot (soundSFX [4], aSource.volume * GameMaster.gMaster.sfxVol);
				aSource.PlayOneShot (soundSFX [5], aSource.volume * GameMaster.gMaster.sfxVol);
			}

			vfxHandler.PlayParticleEffect(8);
		}

		// The cool-down lasts 0.75 s, after which bubble form becomes available again and particle
		// 8 stops.
		yield return new WaitForSeconds(0.75f);
		bDelayBubble = false;
		vfxHandler.StopParticle(8);
	}

	IEnumerator SpikeFormDelay()
	{
		
		//Play Sound

		if (aSource.gameObject.activeSelf == true) 
		{
			aSource.PlayOneShot (soundSFX [5], aSource.volume * GameMaster.gMaster.sfxVol);
		}

		vfxHandler.PlayParticleEffect(8);

		yield return new WaitForSeconds(0.75f);
		bDelaySpike = false;
		vfxHandler.StopParticle(8);
	}

	/// <summary>
	/// This runs for the component's lifetime, taking one power gel each second outside mega mode.
	/// </summary>
	IEnumerator Consume()
	{
		while(true)
		{
			MegaConsume();
			yield return new WaitForSeconds (1.0f);
		}
	}

	void OnTriggerEnter(Collider collider)
	{
		if (collider.CompareTag("WaterVol") == true)
		{
			vfxHandler.WaterSplash(transform.position);
		}
	}

	void MegaConsume()
	{
		// Gels are not drained while mega mode is on.
		if(bMegaMode == true)
		{
			return;
		}

		SetPowerGels(-1);
	}

	//
	// 1st and 2nd Layer Methods
	//

	/// Sets the current health to <code>newHealth</code> if it is above or equal to 0. Else, the health will be set to 0.
	/// 
	/// @param newHealth New health value
	public void SetHealth(int newHealth)
	{
		if(newHealth < 0)
			newHealth = 0;

		charHealth = newHealth;
		// The default is rewritten as well, so a later ResetHealth returns to this value and not
		// to the value captured in Start.
		charDefaultHealth = charHealth;
	}

	/// Returns the player's current health.
	/// 
	/// @return Current 1st Layer health
	public int GetHealth()
	{
		return charHealth;
	}

	/// Resets the player's health to the default set in the inspector
	public void ResetHealth()
	{
		charHealth = charDefaultHealth;
	}

	/// Sets the current health to <code>currentHealth + healthAdjust</code>. If this value turns out to be <= 0, the player is made to respawn. Else, the health is set to your new health value.
	/// 
	/// @param healthAdjust Value to adjust health by
	public void UpdateHealth(int healthAdjust)
	{
		if (GameMaster.gMaster.bInvincible == false)
		{
			// A health of exactly 0 makes the player count as already dead. This keeps the death
			// sequence from running twice.
			if(charHealth != 0)
			{
				// While local invincibility is on, health is not changed, but a health already at
				// or below 0 still runs the death branch.
				if(bInvincible == false)
				{
					charHealth += healthAdjust;
				}
				
				// Health is floored at 0 and input is disabled before the death call so that no
				// further control reaches the character.
				if(charHealth <= 0)
				{
					if (aSource.gameObject.activeSelf == true)
					{
						aSource.PlayOneShot(soundSFX[8], aSource.volume * GameMaster.gMaster.sfxVol);
					}

					charHealth = 0;
					GameMaster.gMaster.DisableGameInput();

					formList[0].GetComponent<Renderer>().enabled = false;
					megaBall.enabled = false;
					// Passing formList.Length matches no index, so every alt form object is
					// deactivated.
					ActivateForm(formList.Length);
					vfxHandler.DeactivateWater();

					// This loop leaves the renderer of the last formList entry untouched.
					for(int a = 0; a < formList.Length - 1; a++)
					{
						formList[a].GetComponent<Renderer>().enabled = false;
					}
					ActivateDefaultMode();

					GameMaster.gMaster.KillPlayer();
				}
				else
				{
					// Feet, head and arm visibility are reset to 0.63 on every non-fatal hit.
					formList[0].GetComponent<Renderer>().material.SetFloat("_FeetVis", 0.63f);
					formList[0].GetComponent<Renderer>().material.SetFloat("_HeadVis", 0.63f);
					formList[0].GetComponent<Renderer>().material.SetFloat("_ArmVis", 0.63f);
					formList[0].GetComponent<Renderer>().enabled = true;
				}
			}
		}
	}
	
	/// Sets the current health to <code>0</code> and executes the normal player death sequence.
	public void KillInPlace()
	{
		// Global invincibility blocks this kill completely. Local invincibility does not.
		if (GameMaster.gMaster.bInvincible == false)
		{
			charHealth = 0;
			GameMaster.gMaster.DisableGameInput();
			
			formList[0].GetComponent<Renderer>().enabled = false;
			// formList must have at least six entries for this index.
			formList[5].GetComponent<Renderer>().enabled = false;
			megaBall.enabled = false;
			ActivateForm(formList.Length);
			vfxHandler.DeactivateWater();
			
			for(int a = 0; a < formList.Length - 1; a++)
			{
				formList[a].GetComponent<Renderer>().enabled = false;
			}

			// The body is frozen in place so physics cannot move the corpse during the death
			// sequence.
			rBody.velocity = Vector3.zero;
			rBody.isKinematic = true;
			GameMaster.gMaster.KillPlayer();
		}
	}

	/// Sets the player's speed to the passed parameter
	/// 
	/// @param newSpeed New speed value
	public void SetSpeed(float newSpeed)
	{
		if (newSpeed < 0.0f)
			newSpeed = 0.0f;

		charMoveSpeed = newSpeed; //out of bounds
	}

	/// Resets the player's speed to the default set in the inspector
	public void ResetSpeed()
	{
		charMoveSpeed = charDefaultSpeed;
	}

	/// Returns the character's move speed
	///
	/// @return Current speed
	public float GetMoveSpeed()
	{
		return charMoveSpeed;
	}

	/// Returns the character's jump intensity
	/// 
	/// @return Current jump intensity
	public float GetJumpIntensity()
	{
		return jumpIntensity;
	}

	/// Sets the character's jump intensity
	/// 
	/// @param intensity Value to adjust jumpIntensity by
	public void SetJumpIntensity(float intensity)
	{
		if (intensity < 0.0f)
			intensity = 0.0f;

		jumpIntensity = intensity; //out of bounds
	} 

	/// Sets the character's walk clamp. When the character is walking, his speed cannot exceed this value.
	/// 
	/// @param clamp Value adjusting walkClamp by
	public void SetWalkClamp(float clamp)
	{
		if(clamp < 0.0f)
			clamp = 0.0f;

		walkClamp = clamp;
	}

	/// Returns the character's current <code>walkClamp</code> value
	/// 
	/// @return Value of <code>walkClamp</code>
	public float GetWalkClamp()
	{
		return walkClamp;
	}

	/// Sets the character's run clamp. When the character is running, his speed cannot exceed this value.
	/// 
	/// @param clamp Value adjusting <code>runClamp</code> by
	public void SetRunClamp(float clamp)
	{
		if(clamp < 0.0f)
			clamp = 0.0f;
		runClamp = clamp;
	}

	/// Returns the character's current <code>runClamp</code> value
	/// 
	/// @return Value of <code>runClamp</code>
	public float GetRunClamp()
	{
		return runClamp;
	}

	/// Sets the character's run multiplier value (used when the character's ground velocity is calculated)
	/// 
	/// @param multiplier New value for runMultiplier
	public void SetRunMultiplier(float multiplier)
	{
		if(multiplier < 0.0f)
			multiplier = 0.0f;

		runMultiplier = multiplier;
	}

	/// Returns the character's current <code>runMultiplier</code> value
	/// 
	/// @return Value of <code>runMultiplier</code>
	public float GetRunMultiplier()
	{
		return runMultiplier;
	}

	//
	// 2nd Layer of Abstract
	//

	/// Sets the player's current form to the form index passed as a parameter. Out-of-bounds / invalid values set this to 0 (ball form)
	/// 
	/// @param altType Value corresponding to changing form
	public void SetAltConType(int altType)
	{							//priliminary work for 2nd layer of action
		// Accepted range is 0 to 6. Anything outside it falls back to 0.
		if(altType > 6 || altType < 0)
			altForm = 0;
		else
		{
			altForm = altType;
		}
	}

	/// Returns the actor's alt form property as an int
	/// 
	/// @return Value corresponding to the form's formType
	public int GetAltPlayType() //returns the truined play type for the second layer control usage
	{
		return altForm;
	}

	/// Enables second layer controls of player character on one or next update.
	public void ActivateAltController()
	{
		bActivateAltFormController = true;
	}

	/// Disables second layer controls of player character on next call
	public void DeactivateAltController()
	{
		bActivateAltFormController = false;
	}

	/// Returns if the player is in a second layer form.
	/// 
	/// @return True if form is a second layer form
	public bool AltControllerIsOn()
	{
		return bActivateAltFormController;
	}

	/// Flips collision between colliders
	public void SwitchCollision()
	{
		// The ball collider and the root collider are flipped independently, so if both start in
		// the same state they stay equal after each call.
		if(ball.GetComponent<Collider>().isTrigger)
		{
			ball.GetComponent<Collider>().isTrigger = false;
		}
		else
		{
			ball.GetComponent<Collider>().isTrigger = true;
		}

		if(transform.GetComponent<Collider>().isTrigger)
		{
			transform.GetComponent<Collider>().isTrigger = false;
		}
		else
		{
			transform.GetComponent<Collider>().isTrigger = true;
		}
	}

	/// Sets Extended Jump Ability
	/// 
	/// @param jumpIntensity Value corresponding to extended jump intensity
	public void SetExtendJumpIntensity(float jumpIntensity)
	{
		if (jumpIntensity < 0.0f)
			jumpIntensity = 0.0f;

		// The stored value is the argument divided by 100, so 250 becomes 2.5. Negative input
		// becomes 0.
		extendedJumpIntensity = jumpIntensity/100; //out of bounds
	}

	/// Returns the current value for extended jump intensity
	/// 
	/// @return Value of extended jump intensity
	public float GetExtendedJumpIntensity()
	{
		return extendedJumpIntensity;
	}

	/// Sets the current ceiling cap for jump buff in form 4. If cap is lower than 0, it will set to 0 and default to normal jumping
	/// 
	/// @param cap New value for maximum jump height
	public void SetCeiling(float cap)
	{
		if (cap < 0.0f)
			ceilingCap = 0.0f;
		else
			ceilingCap = cap;
	}

	/// Returns the value of the ceiling jump buff cap
	/// 
	/// @return Current ceiling cap
	public float GetCeilingCap()
	{
		return ceilingCap;
	}

	/// Sets the player's speed when in bubble form
	/// 
	/// @param speed New bubble speed
	public void SetBubbleSpeed(float speed)
	{
		bubbleSpeed = speed;
	}

	/// Returns the player's current bubble speed
	/// 
	/// @return Current bubble speed
	public float GetBubbleSpeed()
	{
		return bubbleSpeed;
	}

	/// Sets the player's slope angle to <code>angle</code>
	/// 
	/// @param angle New player slope angle
	public void SetSlopeAngle(float angle)
	{
		slopeAngle = angle;
	}

	/// Returns the player's current slope angle
	/// 
	/// @return Current slope angle
	public float GetSlopeAngle()
	{
		return slopeAngle;
	}

	/// Increases the player's PowerGem count by the parameter
	/// 
	/// @param counter Value to adjust powerGem count by
	public void SetPowerGels(int counter)
	{
		// The count is clamped at zero after the change, so 0 + -1 stays 0. The UI is updated on
		// every call, including when the count does not change.
		charPowerGels += counter;

		if (charPowerGels < 0)
			charPowerGels = 0;

		GameMaster.gMaster.UpdatePowerGelCount(charPowerGels);
	}

	public void AddTriCore(int count)
	{
		charTriCore += count;
	}

	/// Increases collectible by 1
	public void AddCollectible()
	{
		charCollectibles++;
		GameMaster.gMaster.UpdateCollectibelCount(charCollectibles);
	}

	public int GetCollectibeCount()
	{
		return charCollectibles;
	}

	/// Resets PowerGem count to 0
	public void ResetPowerGels()
	{
		charPowerGels = 0;
		GameMaster.gMaster.UpdatePowerGelCount(charPowerGels);
	}

	/// Returns the player's Power Gem count
	/// 
	/// @return Current power gem count
	public int GetPowerGels()
	{
		return charPowerGels;
	}

	/// Sets the maximum allotted CubeCrystal count to <code>size</code>
	/// 
	/// @param size New maxmimum capacity of cube crystals a player can carry
	public void SetCollectibleCap(int size)
	{
		charCollectibleCap = size;
	}

	/// Returns the max capacity for cube crystals a player can carry
	/// 
	/// @return Maximum crystal capacity
	public int GetCollectibleCap()
	{
		return charCollectibleCap;
	}

	/// Returns the player's current velocity.
	/// 
	/// @return Magnitude of player's velocity.
	public float GetPlayerMagnitude()
	{
		return rBody.velocity.magnitude;
	}

	/// <summary>
	/// Form 0 freezes all rotation and Z position, keeping movement on the XY plane. Form 1 frees Y
	/// rotation and freezes Y position. Any other value leaves the constraints as they are.
	/// </summary>
	private void RigidConstraints(int form)
	{
		if(form == 0)
		{
			rBody.constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionZ;
		}
		else if(form == 1)
		{
			rBody.constraints = RigidbodyConstraints.FreezeRotationZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezePositionY;
		}
	}

	/// Executes a normal reset and sets the default form to form 1 if desired
	public void ResetPlayer()
	{
		ActivateDefaultForm();
	}

	/// Sets the current jump clamp to <code>clamp</code>
	/// 
	/// @param clamp New jump clamp
	public void SetJumpClamp(float clamp)
	{
		jumpClamp = clamp;
	}

	/// Returns the current jump clamp
	/// 
	/// @return Current jump clamp
	public float GetJumpClamp()
	{
		return jumpClamp;
	}
	//
	//Form behaviours
	//
	public void SetForm(int form)
	{
		vfxHandler.StopParticle (8);

		//Play corrisponfing material effects
		if (form == (int)CharState.ALTFORM.WATER)
		{

			if (aSource.gameObject.activeSelf == true)
			{
				aSource.PlayOneShot (soundSFX [2], aSource.volume * GameMaster.gMaster.sfxVol);
			}
			SetColors(1);
		}
		else if(form == (int)CharState.ALTFORM.SPIKE)
		{
			charCollider.center = new Vector3(0,-0.25f,0);
		    charCollider.height = 1.5f;
			if (aSource.gameObject.activeSelf == true) 
			{
				aSource.PlayOneShot (soundSFX [3], aSource.volume * GameMaster.gMaster.sfxVol);
			}
			SetColors(2);
		}
		else if (form == (int)CharState.ALTFORM.BALLOON)
		{

			if (aSource.gameObject.activeSelf == true)
			{
				aSource.PlayOneShot (soundSFX [7], aSource.volume * GameMaster.gMaster.sfxVol);
			}
			SetColors(3);
		}
		else if (form == (int)CharState.ALTFORM.MAGNET)
		{

			if (aSource.gameObject.activeSelf == true)
			{
				aSource.PlayOneShot (soundSFX [9], aSource.volume * GameMaster.gMaster.sfxVol);
			}
			SetColors(4);
		}
		else
		{
			SetColors(0);
		}

		vfxHandler.PlayParticleEffect(form);

		// Stored forms are in the range 1 to 6. Out-of-range values become 1, but the particle
		// effect above has already been played with the raw value.
		if(form > 6 || form < 1)
		{
			formType = 1;
		}
		else
		{
			formType = form;
		}
	}

	public void SetFormSilent(int form)
	{
		// The silent variant accepts only 1 to 4 and plays no sound, colours or effects.
		if(form > 4 || form < 1)
		{
			formType = 1;
		}
		else
		{
			formType = form;
		}
	}

	/// Returns the player's current form.
	/// 
	/// @return Numeric value representing the character's current form
	public int GetForm()
	{
		return formType;
	}

	/// Returns whether the player is in mega-mode
	/// 
	/// @return Mega mode status
	public bool GetMegaMode()
	{
		return bMegaMode;
	}

	void SwitchMaterial()
	{
	   // Mega mode takes precedence. If neither mega mode nor the normal form is active, the
	   // material is left unchanged.
	   if (bMegaMode)
		{
			formList[0].GetComponent<Renderer>().material.SetFloat("_FeetVis", 0);
		}
		else if(bNormal == true)
		{
			formList[0].GetComponent<Renderer>().material.SetFloat("_FeetVis", 0.63f);
		}
	}

	public void SetMegaTimer(int cTime)
	{
		iMegaTimer = cTime;
	}

	/// Returns the current mega TItlmer Count
	/// 
	/// @return Current Mega Timer Count
	public int GetMegaTimer()
	{
		return iMegaTimer;
	}

	private void ActivateSpikeForm(int form)
	{
		if(!bSpike && !bDelaySpike)
		{
			vfxHandler.bSpikeVFX = true;
			spikeBallDetector.gameObject.SetActive(true);
			vfxHandler.DeactivateWater();
			GameMaster.gMaster.MakeSolid();
			formList[3].GetComponent<Renderer>().enabled = true;
			
			if (aSource.gameObject.activeSelf == true)
			{
				aSource.PlayOneShot (soundSFX [3], aSource.volume * GameMaster.gMaster.sfxVol);
			}
			
			// The capsule and the head and jump triggers are off in every alt form. Only the
			// default form turns them back on.
			charCollider.enabled = false;
			bcHeadTrigger.enabled = false;
			bcJumpTrigger.Deactivate();
			cMotion.UpdateCollider(form);
			
			bSpike = true;
			bBalloon = false;
			bWater = false;
			bNormal = false;
			bBall = false;
			bMagnet = false;
			megaBall.enabled = false;
			
			formList[0].GetComponent<Renderer>().material.SetFloat("_FeetVis", 0);
			formList[0].GetComponent<Renderer>().shadowCastingMode=UnityEngine.Rendering.ShadowCastingMode.Off;
			
			// Each form sets its own mesh offset. The spike offset differs from the ball, water
			// and magnet forms at -1.63 and the balloon at -1.5.
			characterMesh.localPosition = new Vector3(0, -1.77f, 0);
			
			// An offset of 1 gives the same range as the single-argument overload.
			ActivateForm(form, 1);
		}
	}
	
	private void ActivateBallForm(int form)
	{
		if(!bBall)
		{
			vfxHandler.bSpikeVFX = false;
			spikeBallDetector.gameObject.SetActive(false);
			vfxHandler.DeactivateWater();
			GameMaster.gMaster.MakeSolid();
			formList[1].GetComponent<Renderer>().enabled = true;
			formList[0].GetComponent<Renderer>().shadowCastingMode=UnityEngine.Rendering.ShadowCastingMode.Off;
			
			charCollider.enabled = false;
			bcHeadTrigger.enabled = false;
			bcJumpTrigger.Deactivate();
			
			bSpike = false;
			bBalloon = false;
			bWater = false;
			bNormal = false;
			bBall = true;
			bMagnet = false;
			megaBall.enabled = false;
			cMotion.UpdateCollider(form);
			
			formList[0].GetComponent<Renderer>().enabled = false;
			formList[0].GetComponent<Renderer>().shadowCastingMode=UnityEngine.Rendering.ShadowCastingMode.Off;
			
			characterMesh.localPosition = new Vector3(0, -1.63f, 0);
			
			ActivateForm(form);
		}
	}
	
	private void ActivateWaterForm(int form)
	{
		if (!bWater)
		{
			vfxHandler.bSpikeVFX = false;
			spikeBallDetector.gameObject.SetActive(false);
			GameMaster.gMaster.MakeTrigger();
			vfxHandler.ActivateWater();
			
			if (aSource.gameObject.activeSelf == true)
			{
				aSource.PlayOneShot (soundSFX [2], aSource.volume * GameMaster.gMaster.sfxVol);
			}

			
			formList[2].GetComponent<Renderer>().enabled = true;	
			formList[0].GetComponent<Renderer>().shadowCastingMode=UnityEngine.Rendering.ShadowCastingMode.Off;
			formList[0].GetComponent<Renderer>().shadowCastingMode=UnityEngine.Rendering.ShadowCastingMode.Off;
			
			charCollider.enabled = false;
			bcHeadTrigger.enabled = false;
			bcJumpTrigger.Deactivate();
			bSpike = false;
			bBalloon = false;
			bWater = true;
			bNormal = false;
			bBall = false;
			bMagnet = false;
			cMotion.UpdateCollider(form);
			megaBall.enabled = false;

			formList[0].GetComponent<Renderer>().enabled = false;
			characterMesh.localPosition = new Vector3(0, -1.63f, 0);
			
			ActivateForm(form);
		}
	}

	private void ActivateMagnetForm(int form)
	{
		if(!bMagnet)
		{
			vfxHandler.bSpikeVFX = false;
			spikeBallDetector.gameObject.SetActive(false);
			vfxHandler.DeactivateWater();
			GameMaster.gMaster.MakeSolid();
			
			if (aSource.gameObject.activeSelf == true)
			{
				aSource.PlayOneShot (soundSFX [9], aSource.volume * GameMaster.gMaster.sfxVol);
			}
			
			formList[1].GetComponent<Renderer>().enabled = true;
			formList[0].GetComponent<Renderer>().shadowCastingMode=UnityEngine.Rendering.ShadowCastingMode.Off;
			charCollider.enabled = false;
			bcHeadTrigger.enabled = false;
			bcJumpTrigger.Deactivate();
			bSpike = false;
			bBalloon = false;
			bWater = false;
			bNormal = false;
			bBall = false;
			bMagnet = true;
			megaBall.enabled = false;
			cMotion.UpdateCollider(form);
			formList[0].GetComponent<Renderer>().enabled = false;
			formList[0].GetComponent<Renderer>().shadowCastingMode=UnityEngine.Rendering.ShadowCastingMode.Off;
			characterMesh.localPosition = new Vector3(0, -1.63f, 0);
			
			ActivateForm(form);
		}
	}
	
	private void ActivateBalloonForm(int form)
	{
		if(!bBalloon)
		{
			megaBall.enabled = false;
			vfxHandler.bSpikeVFX = false;
			spikeBallDetector.gameObject.SetActive(false);
			vfxHandler.DeactivateWater();
			
			if (aSource.gameObject.activeSelf == true) 
			{
				aSource.PlayOneShot (soundSFX [7], aSource.volume * GameMaster.gMaster.sfxVol);
			}
			
			GameMaster.gMaster.MakeSolid();
			formList[4].GetComponent<Renderer>().enabled = true;
			
			// During the bubble cool-down the sound plays and the balloon renderer is shown, but
			// the form flags, colliders and active form stay unchanged.
			if(bDelayBubble == true)
				return;
			
			charCollider.enabled = false;
			bcHeadTrigger.enabled = false;
			bcJumpTrigger.Deactivate();
			
			bSpike = false;
			bBalloon = true;
			bWater = false;
			bNormal = false;
			bBall = false;
			bMagnet = false;
			cMotion.UpdateCollider(form);
			
			formList[0].GetComponent<Renderer>().enabled = false;
			formList[0].GetComponent<Renderer>().shadowCastingMode=UnityEngine.Rendering.ShadowCastingMode.Off;
			characterMesh.localPosition = new Vector3(0, -1.5f, 0);
			
			ActivateForm(form);
		}
	}
	
	//execeptions: Form 0 (ball), must follow "roll" conditions- otherwise all other standard alt forms, plus default applies here
	public void ActivateDefaultForm()
	{
		vfxHandler.bSpikeVFX = false;
		spikeBallDetector.gameObject.SetActive(false);
		GameMaster.gMaster.MakeSolid();
		vfxHandler.DeactivateWater();
		formList[0].GetComponent<Renderer>().enabled = true;
		formList[5].GetComponent<Renderer>().enabled = true;
		formList[0].GetComponent<Renderer>().shadowCastingMode=UnityEngine.Rendering.ShadowCastingMode.On;
		
		charCollider.enabled = true;
		bcHeadTrigger.enabled = true;
		bcJumpTrigger.Activate();
		
		bSpike = false;
		bBalloon = false;
		bWater = false;
		bNormal = true;
		bBall = false;
		bMagnet = false;
		
		characterMesh.localPosition = new Vector3(0, -0.5f, 0);
		
		// This is cleared before the mega check below, so in mega mode the mega ball is always
		// re-enabled here.
		bActivateAltFormController = false;
		
		rBody.useGravity = true;
		
		cMotion.UpdateCollider(0);
		RigidConstraints(0);
		// Length-1 matches no index in the loop, so every alt form object is hidden.
		ActivateForm(formList.Length - 1);
		
		formList[0].gameObject.SetActive(true);
		
		// Feet are hidden in mega mode, where the mega ball encloses the body, and are shown at
		// 0.63 otherwise.
		if(bMegaMode)
		{
			formList[0].GetComponent<Renderer>().material.SetFloat("_FeetVis", 0f);
			formList[0].GetComponent<Renderer>().enabled = true;
			
			if(!bActivateAltFormController)
				megaBall.enabled = true;
		}
		else
		{
			formList[0].GetComponent<Renderer>().material.SetFloat("_FeetVis", 0.63f);
		}
		
		formList[0].GetComponent<Renderer>().material.SetFloat("_HeadVis", 0.63f);
		formList[0].GetComponent<Renderer>().material.SetFloat("_ArmVis", 0.63f);
		formList[0].GetComponent<Renderer>().enabled = true;
		
		rBody.drag = 0;
		transform.eulerAngles = new Vector3(0,0,0);
	}
	
	/// <summary>
	/// This does the same state and physics reset as ActivateDefaultForm but changes no renderers,
	/// form objects or materials. That lets the death sequence keep the body hidden.
	/// </summary>
	public void ActivateDefaultMode()
	{
		characterMesh.localPosition = new Vector3(0, -0.5f, 0);
		
		vfxHandler.bSpikeVFX = false;
		spikeBallDetector.gameObject.SetActive(false);
		GameMaster.gMaster.MakeSolid();
		vfxHandler.DeactivateWater();
		
		charCollider.enabled = true;
		bcHeadTrigger.enabled = true;
		bcJumpTrigger.Activate();
		
		bSpike = false;
		bBalloon = false;
		bWater = false;
		bNormal = true;
		bBall = false;
		bMagnet = false;
		
		bActivateAltFormController = false;
		rBody.useGravity = true;
		
		cMotion.UpdateCollider(0);
		RigidConstraints(0);
		
		rBody.drag = 0;
		transform.eulerAngles = new Vector3(0,0,0);
	}

	public bool GetBNormal()
	{
		return bNormal; 
	}

	//
	//MEGA MODE 
	//
	public void ActivateMegaMode()
	{
		// Mega mode cannot start when the player is dead, and a repeat call while active does
		// nothing.
		if(!bMegaMode && charHealth > 0)
		{
			vfxHandler.PlayParticleEffect(4);
			megaCollider.enabled = true;
			Play ("MegaMode");

			// The mega ball is shown only while the player is not in an alt form.
			if(!bActivateAltFormController)
				megaBall.enabled = true;
			
			bMegaMode = true;
			ActivateTrail();
			SwitchMaterial();
		}
	}
	
	public void DeactivateMegaMode()
	{
		megaCollider.enabled = false;
		megaBall.enabled = false;
		bMegaMode = false;
		// The trail is not cut off. It fades out over time and then disables itself.
		StartCoroutine("FadeTrail");
		SwitchMaterial();	
	}

	public void ForceMegaMode()
	{
		// The motion component is told about the forced mode on every call, even when mega mode is
		// already active. Only the local state setup below is skipped.
		cMotion.ForcedMegaMode ();
		
		if(!bMegaMode)
		{
			megaCollider.enabled = true;
			Play ("MegaMode");

			if(!bActivateAltFormController)
				megaBall.enabled = true;
			
			bMegaMode = true;
			ActivateTrail();
			SwitchMaterial();
		}
	}

	public void ForceMegaMode(float fTime)
	{
		cMotion.ForcedMegaMode (fTime);
		
		if(!bMegaMode)
		{
			megaCollider.enabled = true;
			Play ("MegaMode");

			if(!bActivateAltFormController)
				megaBall.enabled = true;
			
			bMegaMode = true;
			ActivateTrail();
			SwitchMaterial();
		}
	}

	public void ForceMegaMode(float fTime, bool stat)
	{
		cMotion.ForcedMegaMode (fTime, stat);
		
		if(!bMegaMode)
		{
			megaCollider.enabled = true;
			Play ("MegaMode");

			if(!bActivateAltFormController)
				megaBall.enabled = true;
			
			bMegaMode = true;
			ActivateTrail();
			SwitchMaterial();
		}
	}
	
	public void SwitchForm()
	{
		// A forced volume exit is consumed on the next switch. The clamp is re-enabled only when
		// the current form is the balloon (4).
		if (bForceVolumeExit == true)
		{
			if (formType == (int)CharState.ALTFORM.BALLOON)
			{
		   		cMotion.EnableClamp();
			}

			bForceVolumeExit = false;
		}

		// The alt controller is turned on only when no bubble or spike cool-down is running. The
		// form-specific activation below still runs either way.
		if(!bDelayBubble && !bDelaySpike)
		{
			bActivateAltFormController = true;
		}

		RigidConstraints(0); 	//reset conlllstraints
    
		if (formType == (int)CharState.ALTFORM.BALL)
		{
			  ActivateBallForm(formType);
		}
		else if (formType == (int)CharState.ALTFORM.WATER)
		{
			ActivateWaterForm(formType);
		}
		else if (formType == (int)CharState.ALTFORM.SPIKE)
		{
			ActivateSpikeForm(formType);
		}
		else if (formType == (int)CharState.ALTFORM.BALLOON)
		{
	   		// The balloon form can only be entered while airborne. On the ground this call does
	   		// nothing for form 4.
	   		if(cMotion.bIsGrounded == false)
			{
			  ActivateBalloonForm(formType);
			}
		}
		else if (formType == (int)CharState.ALTFORM.MAGNET)
		{
			  ActivateMagnetForm(formType);
		}
	}

	/// <summary>
	/// Only indices 1 to Length-2 are touched, so the first and last entries of formList are never
	/// switched here. A value that matches none of them, such as formList.Length or Length-1,
	/// deactivates every form in that range.
	/// </summary>
	private void ActivateForm(int form)
	{
		for(int a = 1; a < formList.Length - 1; a++)
		{
			if(a == form)
			{
				formList[a].gameObject.SetActive(true);
			}
			else
			{
				formList[a].gameObject.SetActive(false);
			}
		}
	}
	
	/// <summary>
	/// This works like the single-argument overload but starts at offset. With an offset of 1 it
	/// covers the same range, 1 to Length-2.
	/// </summary>
	private void ActivateForm(int form, int offset)
	{
		for(int a = offset; a < formList.Length - 1; a++)
		{
			if(a == form)
			{
				formList[a].gameObject.SetActive(true);
			}
			else
			{
				formList[a].gameObject.SetActive(false);
			}
		}
	}

	///========================================================
	/// HELPER METHODS - behaviors below are rung outside of 1st and 2nd layer
	///========================================================

	/// Returns the player's metal status
	/// 
	/// @return Metal status
	public bool IsMetal() //this isnt a form! I
	{
		return bMetal;
	}

	/// Sets the player's metal status
	/// 
	/// @param state New metal status
	public void SetMetal(bool state) //set metal status
	{
		bMetal = state;
	}

	/// Returns the player's animation controller
	/// 
	/// @return Player character's animator
	public Animator GetAnimator()
	{
		return animator;
	}

	/// Sets which state the player is in according to the parameter <code>state</code>
	/// 
	/// @param state Value to set bIsGrounded to
	public void SetGrounded(bool state)
	{
		bIsGrounded = state;
	}

	/// Returns bIsGrounded (whether the character is grounded or not)
	/// 
	/// @return Value of bIsGrounded
	public bool GetGrounded()
	{
		return bIsGrounded;
	}

	/// Ends the victory event and returns the player to the default form
	public void EndGameAnim()
	{
		ActivateDefaultForm();
	}

	public void DisableClamp()
	{
		cMotion.DisableClamp();
	}

	public void DisableClamp(float delay)
	{
		cMotion.DisableClamp(delay);
	}

	public void EnableClamp()
	{
		cMotion.EnableClamp();
	}

	/// Receives walk event from an animation
	public void WalkAnim()
	{

	}

	/// Causes character to jump
	public void BasicJump()
	{
		cMotion.ForceJump();
	}

	/// Jumps based on parameters set by environment object
	/// Used by jump pads and sticky walls
	public void EnemyJump()
	{
		cMotion.EnemyJump();
	}
	
	/// Plays audio from the character
	/// 
	/// @param acName Name of sound to play - used with comparitive statement sequence.
	public void Play(string acName)
	{

		if (aSource.gameObject.activeSelf == true) 
		{

			if (acName == "Jump") 
			{
				aSource.PlayOneShot (soundSFX [0], aSource.volume * GameMaster.gMaster.sfxVol);
			}

			if (acName == "MegaMode") 
			{
				aSource.PlayOneShot (soundSFX [1], aSource.volume * GameMaster.gMaster.sfxVol);
			}

			if(acName == "Solid Step")
			{
				// Integer Random.Range excludes the maximum, so this picks soundSFX[2] or
				// soundSFX[3] at a fixed volume of 0.5.
				aSource.PlayOneShot (soundSFX [Random.Range(2,4)], 0.5f);
			}
		}
	}
	
	/// Resets the player and all associated member variables
	public void Reset()
	{
		// Collectibles are cleared only on a hard reset. Power gels and health are always reset.
		if(GameMaster.gMaster.bHardReset)
		{
			charCollectibles = 0;
		}

		// SetForm(1) sets the colours and form type before the body is rebuilt by
		// ActivateDefaultForm.
		ResetPowerGels();
		SetForm((int)CharState.ALTFORM.BALL);		//set form to 1
		ActivateDefaultForm();
		ResetHealth();
		vfxHandler.Reset();
	}

	public void DeactivateBubble()
	{
		vfxHandler.BalloonPop();
		// The delay flag is set before returning to default so that an immediate switch back to
		// the balloon is held off. BallFormDelay clears it after 0.75 s.
		bDelayBubble = true;
		ActivateDefaultForm();
		StartCoroutine("BallFormDelay");
	}

	public void DeactivateSpike()
	{
		// The spike delay flag blocks ActivateSpikeForm until SpikeFormDelay clears it 0.75 s
		// later.
		bDelaySpike = true;
		ActivateDefaultForm();
		StartCoroutine("SpikeFormDelay");
	}

	public void ActivateBubble()
	{
		   bDelayBubble = false;
	}

	/// Sets and enables invincibility
	public void InvincibleOn()
	{
		bInvincible = true;
	}

	/// Sets and disables invincibility
	public void InvincibleOff()
	{
		bInvincible = false;
	}

	public void ForceModeToggle(bool stat)
	{
		if(stat)
		{
			// With gravity off and control handed away, the body moves only under outside forces
			// until this is toggled back.
			rBody.useGravity = false;
			GameMaster.gMaster.DisablePlayerControl();
		}
		else
		{
			rBody.useGravity = true;
			GameMaster.gMaster.EnablePlayerControl();
		}
	}

	/// Hides the player's miniball during mega-mode
	/// 
	/// @param mat Material to set miniball mesh to
	public void HideMiniBall(Material mat)
	{
		formList[1].GetComponent<Renderer>().material = mat;
		// formList must have at least seven entries for this index.
		formList[6].GetComponent<Renderer>().material = mat;
	}

	public bool IsAlive()
	{
		// A health of zero or below counts as dead.
		if (charHealth>0)
			return true;
		else
		return false;
	}
	
	public void DisableListener()
	{
		aListener.enabled = false;
	}

	public void EnableListener()
	{
		aListener.enabled = true;
	}

	public void PlayStep()
	{
	}

	/// <summary>
	/// Form 2 uses index 1, form 3 uses 2, form 4 uses 3, form 5 uses 4, and everything else uses
	/// 0, so fColors needs at least five entries.
	/// </summary>
	private void SetColors(int formIndex)
	{
		megaBall.material.SetColor("_PrimColor", fColors[formIndex].outerBodyPrimary);
		megaBall.material.SetColor("_SecColor", fColors[formIndex].outerBodySecondary);
		
		bodyMesh[0].material.SetColor("_PrimColor", fColors[formIndex].outerBodyPrimary);
		bodyMesh[0].material.SetColor("_SecColor", fColors[formIndex].outerBodySecondary);
		
		bodyMesh[1].material.SetColor("_PrimColor", fColors[formIndex].miniBodyPrimary);
		bodyMesh[1].material.SetColor("_SecColor", fColors[formIndex].miniBodySecondary);
		bodyMesh[1].material.SetColor("_EyeColor", fColors[formIndex].miniBodyEye);
		bodyMesh[1].material.SetColor("_ButtonColor", fColors[formIndex].miniBodyButton);

		trail.material.SetColor("_TintColor", fColors[formIndex].outerBodyPrimary);

	}

	public AudioSource GetAudioSource()
	{
		return aSource;
	}

	public void PlayWaterSplash()
	{
		if(aSource.gameObject.activeSelf == true)
		{
			aSource.PlayOneShot(soundSFX[6], aSource.volume * GameMaster.gMaster.sfxVol);
		}
	}

	public void BeIdle()
	{
		mController.BeIdle();
	}

	/// <summary>
	/// Any running fade-out is stopped first so that it cannot reach the line that disables the
	/// trail after the fade-in has started. StopCoroutine by name only affects coroutines started
	/// by name, which is how FadeTrail is started.
	/// </summary>
	void ActivateTrail()
	{
		trail.enabled = true;
		// FadeTrailIn is not stopped when mega mode ends, but its loop condition ends it as soon
		// as bMegaMode is false.
		StopCoroutine("FadeTrail");
		StartCoroutine("FadeTrailIn");
	}
	
	IEnumerator FadeTrail()
	{
		// The trail time shrinks by 1.5 per second, so from 0.5 it reaches 0 in about a third of a
		// second. The loop also ends as soon as mega mode is back on.
		while(bMegaMode == false && trail.time > 0.0)
		{
			if(trail.time > 0)
			{
				trail.time -= Time.deltaTime * 1.5f;
			}
			else if(trail.time < 0)
			{
				trail.time = 0.0f;
			}

			yield return new WaitForEndOfFrame();
		}
		
		trail.enabled = false;
	}

	IEnumerator FadeTrailIn()
	{
		// The fade-in starts at a negative time and grows by 2 per second. From -1 it reaches 0.5
		// after 0.75 s.
		trail.time = -1f;
		// The loop stops early if mega mode ends, leaving the trail time wherever it had reached.
		while (bMegaMode == true && trail.time < 0.5) 
		{
			if (trail.time < 0.5) 
			{
				trail.time += Time.deltaTime * 2;
			}
			yield return new WaitForEndOfFrame();
		}
	}

	public void ForwardDir()
	{
		// The sign sets the scroll direction of the magnet material: negative for forward,
		// positive for backward.
		magMat.SetFloat("_ScrollXSpeed", -40f);
	}

	public void BackWardDir()
	{
		magMat.SetFloat("_ScrollXSpeed", 40f);
	}

	public void SetKinematic(bool stat)
	{
		rBody.isKinematic = stat;
	}

	public void ZeroVelocity()
	{
		rBody.velocity = Vector3.zero;
	}

	public void GenericRumble()
	{
		StartCoroutine("MegaModeRumbleController");
	}

	public void BossRumble()
	{
		StartCoroutine("BossRumbleController");
	}

	public void ForceVolumeExit()
	{
		bForceVolumeExit = true;
	}

	public void SetCrystalCount(int cCount)
	{
		charCollectibles = cCount;
	}
}
