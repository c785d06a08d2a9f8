/*
Current Implemented Commands/Functions

void Movement()
- Takes the players analog stick input and translates it to their transform. Detects obstacles to stop the player from going through them.

void UpdateCollider(int form)
- Updates the players collider based on their current chaos form

bool WallSlideStat()
- Returns true if the player is in a state of wallsliding; false if not

void JumpEnabled()
- Attempts to enable the jump or wall jump based of the players colliders direction

void RunEnabled()
- Sets bRun to true only if the player is on the ground

void RunDisabled()
- Sets bRun to false only if the player is on the ground

void AnalogInput(Vector2 analog)
- Takes the current Vector2 of the analog sticks current position and makes it availible for other scripts.

Vector2 GetAnalog()
- Returns the current analog value as a local 2D coordinate

void DisableClamp()
- If called, this will make the Clamp equal false and disable the clamping of the players speed adaptive to the type of form they are currently

void EnableClamp()
- Enables clamp if DisableClamp has been called.

void DisableClamp(float delay)
- Disables the clamp for a speciifc amount of time before returning back to normal

void SetBTunnel(bool status)
- Takes a bool arg to identify if the player is in a tunnel: true if in a tunnel

bool GetBTunnel()
- Returns the current status of bTunnel: true/false

void WallStopper()
- Detects walls/obstacles to prevent the player from going into them

void EnableJumpHandicap()
- Enables a jump hadnicap, if called it will lower's the players jump I to the value stored in fJumpHandicapValue

void DisableJumpHandicap()
- disables a jump handicap

void SetJumpHandicap(float jumpHandicap)
- Sets the float value of fJumpHandicapValue to the argument fed into the function

void EnemyJump()
- Jump function used when you interact with an enemy

void Direction()
- allows the mesh attached to switch directions when transitioning between wallslide/standard movement

void DefaultDir()
- defaults the mesh to face to the right

void ForcedMegaMode()
- sets the players object to mega mode status, also sets the initial timestamp and turns the bool to true

void ForcedMegaMode(float fTime)
- sets the players object to mega mode status, also sets the initial timestamp based on input value and turns the bool to true

void DisabledForceMegaMode()
- turns bool to false

bool WallSlideStat()
- checks if the player is in wallside mode

void PlatformOn() 
- sets bPlatform to true. Keeps gravity on while standing on a platform.

void PlatformOff() 
- sets bPlatform to false.

void DisableGravity()
- sets gravity off for a special condition

void ResetGravity()
- resets gravity to normal levels with no condition

Vector3 MagnetForce() 
- Handles the players movements under the influence of a magnet

SetMagLocation(Transform magLoc) 
- Sets the magnets location that the player is being drawn to, it is set based on which magnet the player is closest to

Transform GetMagLocation() 
- Returns the magnets location the player is currently drawn to
 
void SetMagField(bool magField) 
- toggles whether the magnet field is on; while it is on gravity stays off

void GravityOn() {
- turns on gravity manually

void GravityOff() {
- turns off gravity manually

void RunOn() {
- turns bool true

void RunOff() {
- turns bool off

bool GetRun() {
- returns whether the player is running or not

bool GetKinematicStat() 
- returns the kinematic status of the players rigidbody

void MakeNonKinematic() 
- sets the rigidbody to non kinematic

void MakeKinematic() 
- sets rigidbody to kinematic

Vector3 Jump(Vector3 jumpMovement) {
- Executes a timed jump for the player

Vector3 EdgeClimb(Vector3 movement) {
- Used for a special conditon for a mechanic, similiar to ledge grabbing. 

float GetColliderRadius() 
- Returns the current collider radius as a float value

void WallSlide() 
 - Detects collision for walls to allow for the player to wallslide
*/

using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CharMotion : MonoBehaviour
{
	public bool bRun; //is running
	public Vector2 vAnalog;
	public Transform mesh;
	public bool bTestToggle;
	public Transform squishMesh;
	public float magForce;
	public float magForceDist;
	public Transform balloonForm;

	private Vector3 movement; //force appluied to movement; most likely relative if not currently using new control sctructure
	private bool bClamp; //sets after colliding with a surface and true until clamp is removed
	private float fClampTimeStamp;
	private float fClampDelay;
	private bool bClampDelayed;
	private float speed; //speed multiplier
	private bool bTunnel; //true when we are in a tunnel
	private bool bDisableGravity; //used for special conditions to prevent gravity mid flight
	public bool bEdgeClimb;
	
	private Transform magLocation;
	private bool bMagField; //used to cache wind and turn all forces into magnetic forces

	private Vector2 magMovement; //used to cache the analog motion let us override wind with magnets
	private bool bJumpSuccess;
	public bool bJump; //is jumping; bool for timed jumps
	public bool bBasicJump; //standard one button jump; bool used to execute the jump and make the player useful
	private bool bExtendJump; //bool jump used for timed jumps;
	public bool bWallJump;
	public bool bLegalJump;
	public bool bTorso; //true when colliding via the torso; not the top or bottom of the player
	public bool bHead; //true when colliding with the head
	public float colDirection; //the direction of the collision; float value of colliders localDown axis based on player transform; 0 for none, 1 for forward, and -1 for backward
	private float fEJumpTime; //how long extended jump will be bool true for
	private float fEJTimeStamp;
	public bool bWallJumpTrigger;

	private bool bEdgeTimer; //for edge climb; not a part of the actual timer since its just a bool for how frequently it can occur
	private float fECTimeStamp; //edge climb time stamp
	private float fECDelay; //how long each time before you can become legal to jump up ledges

	private float fXClamp;


	public bool bIsGrounded; //true for when player is grounded
	private Vector3 surfaceNormal; //sphereCast is perpendicular to player object
	public bool bColGrounded;
	private bool bRotationSwitch;
	public int iMaxSlopeAngle;
	public int iMinSlopeAngle;
	private float fCurAngle;

	public bool bWallSlide; //true when player is wallsliding
	private bool bForceMegaMode; // force override for in mega mode; speed and damage are boosted
	private bool bForceMegaModeAlt;
	private float fForceMMTimeStamp;
	private float fForceMMTimeLimit;
	private bool bMegaOn; //bool value for if the players in mega mode; not forced mega mode
	private Vector3 spikeCollisionNormal;
	public Transform spikeBallTransformRef;
	public bool bSpikeGrounded; //true when you are touching ground; prevents you from getting in between a surface
	public SphereCollider sphereCollider;
	private bool bJumpHandicap;
	private float fJumpHandicapValue;
	private int iActiveCollisions;
	public Vector3 vContactPoint;
	private bool bPlatform;

	private Transform charTrans;
	private bool bForceRunOff;

	public Rigidbody rBody;
	private bool bWallJumpGrace;
	private bool bSpringPlant;

	private void OnCollisionEnter(Collision collision)
	{
		bColGrounded = true;

		float fTempAngle = Vector3.Angle(Vector3.up, collision.contacts[0].normal);
		// 0 is left out so a flat floor does not overwrite the last slope angle; contacts of 89
		// degrees or more are walls or ceilings and are ignored.
		if (fTempAngle < 89 && fTempAngle != 0)
        {
			fCurAngle = Vector3.Angle(Vector3.up, collision.contacts[0].normal);
		}

		if (!bClamp)
		{
			bClamp = true;
		}

		spikeCollisionNormal = collision.contacts[0].normal;

		// The spikeball only aligns to surfaces on landing. While grounded, CalculateSpikeMovement
		// handles alignment.
		if (!bIsGrounded && CharAttrib.cAttrib.GetForm() == (int)CharState.ALTFORM.SPIKE && CharAttrib.cAttrib.AltControllerIsOn())
		{
			SurfaceAlign(spikeCollisionNormal);
		}

		if (CharAttrib.cAttrib.GetForm() == (int)CharState.ALTFORM.BALLOON && CharAttrib.cAttrib.AltControllerIsOn())
        {
			CharAttrib.cAttrib.DeactivateBubble();
		}
	}

	private void OnCollisionStay(Collision collision)
	{

		if(collision.contacts.Length != 0)
        {
			vContactPoint = collision.contacts[0].point;
		}

		if (!bClamp)
		{
			bClamp = true;
		}

		bColGrounded = true;

	}

	//Free the player and allow them to freely fall
	private void OnCollisionExit(Collision collision)
	{
		// Leaving any contact cancels a pending basic jump, so a jump cannot fire after walking
		// off an edge.
		bBasicJump = false;
		bColGrounded = false;
	}

	IEnumerator MegaDisableDelay()
    {
		yield return new WaitForSeconds(0.5f);
		bMegaOn = false;

	}

	void Awake()
	{
		charTrans = transform;
		rBody = GetComponent<Rigidbody>();
	}

	void Start()
	{
		bForceRunOff = false;
		bRotationSwitch = true;
		bClamp = true;
		surfaceNormal = new Vector3(0, 1, 0);
		fEJumpTime = 0.5f;
		fECDelay = 1f;
		bEdgeTimer = true;
		fXClamp = CharAttrib.cAttrib.GetRunClamp();

		// A zero max angle means the slope limits were not set, and they default to 35 and 10.
		if(iMaxSlopeAngle == 0)
        {
			iMaxSlopeAngle = 35;
			iMinSlopeAngle = 10;
        }
	}

	IEnumerator DelayWallslide()
    {
		yield return new WaitForSecondsRealtime(0.25f);
		bWallJumpGrace = false;
    }

	public void Movement()
	{
		magMovement = vAnalog;
		WallStopper();

		AirDrag();

		// While the clamp delay runs, stick input is ignored, so a launch such as a spring keeps
		// its path. When it ends, the speed clamp comes back on contact with ground or wall.
		if (bClampDelayed)
		{
			if (Time.time - fClampTimeStamp > fClampDelay)
			{
				bClampDelayed = false;
			}
			else
			{
				vAnalog = new Vector2(0, 0);
			}
			
		}
		else
		{
			if (bIsGrounded || bTorso)
			{
				bClamp = true;
			}
		}

		if (CharAttrib.cAttrib.GetBNormal() && !bWallJumpGrace)
		{
			WallSlide();
		}
		else
		{
			bTorso = false;
			colDirection = 0;
		}


		speed = 0;
		movement = Vector3.zero; // clear movement

		//Check if speed should be forced and ticking/dead yet
		if (bForceMegaMode)
		{
			//speed still has some ticks left
			if (Time.time - fForceMMTimeStamp < fForceMMTimeLimit && !bForceMegaModeAlt)
			{
				vAnalog.x = 1;
				bRun = true;

			}
			else if(Time.time - fForceMMTimeStamp < fForceMMTimeLimit && bForceMegaModeAlt)
            {
				bRun = true;
			}
			else //dead
			{
				bForceMegaMode = false;
				bForceMegaModeAlt = false;
				fForceMMTimeLimit = 0;
				CharAttrib.cAttrib.DeactivateMegaMode();
			}
		}

		//Speed control for alt controller
		if (CharAttrib.cAttrib.GetForm() == (int)CharState.ALTFORM.SPIKE && CharAttrib.cAttrib.AltControllerIsOn())
		{

			if (Mathf.Abs(vAnalog.x) > Mathf.Abs(vAnalog.y))
			{
				speed = Mathf.Abs(vAnalog.x * CharAttrib.cAttrib.GetMoveSpeed() * 2);
			}
			else
			{
				speed = Mathf.Abs(vAnalog.y * CharAttrib.cAttrib.GetMoveSpeed() * 2);
			}

		}
		//Speed control default control structure
		else
		{
			speed = Mathf.Abs(vAnalog.x * CharAttrib.cAttrib.GetMoveSpeed() * 2);
		}

		//check to see if should be in tunnel running mode. Will make sure player is always running in a tunnel
		//this acts as a permenant speed boost to the seaker and spikeball if they are in a tunnel
		if (bTunnel)
		{
			bRun = true;
		}

		//walk/run value setting
		if (bRun)
		{
			speed *= CharAttrib.cAttrib.GetRunMultiplier();
			fXClamp = CharAttrib.cAttrib.GetRunClamp();
		}
        else
        {
			fXClamp = CharAttrib.cAttrib.GetWalkClamp();
		}


		//new control structure based off of if the player is in contact with the ground and allowing them to glide along surfaces
		if (CharAttrib.cAttrib.GetBNormal())
		{
			movement = CalculateMovement() * speed;
		}
		//New control structure based off of the players speed, ignoring contact with the ground and thus not containing any of the auto... code
		else if (CharAttrib.cAttrib.GetForm() <= 2 && CharAttrib.cAttrib.AltControllerIsOn()) //seeker and wings controls
		{
			movement = CalculateMovement() * speed * 1.25f;
		}
		else if(CharAttrib.cAttrib.GetForm() == (int)CharState.ALTFORM.BALLOON && CharAttrib.cAttrib.AltControllerIsOn()) //balloon controls
		{
			movement = new Vector3(vAnalog.x * speed, CharAttrib.cAttrib.GetJumpIntensity() * 0.4F, 0f);
		}
		else if(CharAttrib.cAttrib.GetForm() == (int)CharState.ALTFORM.SPIKE && CharAttrib.cAttrib.AltControllerIsOn()) //spikeball controls
		{
			movement = CalculateSpikeMovement() * speed; //and new function here for his movement and maintenance of horizonal momentum
		}
		else if (CharAttrib.cAttrib.GetForm() == (int)CharState.ALTFORM.MAGNET && CharAttrib.cAttrib.AltControllerIsOn()) //magnet controls
		{
			movement = CalculateMovement() * speed + (MagnetForce() * magForce);
		}

        if(!bIsGrounded && !bRun)
        {
			// Walking in the air gets 1.5x horizontal force for more air control.
			movement.x *= 1.5f;
        }

		//Basic wallslide and jump for initiation and transition between controller types
		if(bTorso && !bIsGrounded && bWallSlide)
		{
			//Adhear and then slide down
			movement.x = 0;
			vAnalog.x = 0;
			rBody.velocity = new Vector3(0, Mathf.Clamp(rBody.velocity.y, -30, 0), rBody.velocity.z);
		}
		else if (bTorso && !bIsGrounded)
		{
			bWallSlide = true;
			movement.x = 0;
			vAnalog.x = 0;
		}
		else if(!bTorso)
        {
			bWallSlide = false;
        }
		else if(bIsGrounded)
        {
			bWallSlide = false;
        }


		//this is the wall jump, involves bool trigger that is activated in update on jump input
		if (bWallJump)
		{
			// The wall-jump push is applied for 0.1 seconds after fEJTimeStamp. Horizontal input
			// is zeroed during that time so the push is not cancelled.
			if (Time.time - fEJTimeStamp > 0.1f)
			{
				bWallJump = false;
			}
            else
            {
				Vector3 jumpMovement = Vector3.zero;

				jumpMovement.x += colDirection * CharAttrib.cAttrib.GetMoveSpeed() * 0.3f;
				jumpMovement.y += CharAttrib.cAttrib.GetJumpIntensity() * 0.08f;

				rBody.AddForce(jumpMovement);
				movement.x = 0;
			}
		}

		// Ledge Climbing
		if (bTorso && !bHead)
		{
			if (Physics.Raycast(charTrans.position, charTrans.right, sphereCollider.radius + 0.2f))
			{
				movement = EdgeClimb(movement);
				bEdgeClimb = true;
			}
			else if (Physics.Raycast(charTrans.position, -charTrans.right, sphereCollider.radius + 0.2f))
			{
				movement = EdgeClimb(movement);
				bEdgeClimb = true;
			}
		}
		//Jump for controls like CalculateInFormSpace() & CalculateSpikeMovement(); bJump is the bool for jumping from Update().
		else if (bJump || bWallJumpTrigger)
		{
			// Jump returns y from the jump branches. x is only used while wall jumping, since in
			// the basic jump it is the movement x passed in.
			Vector3 jumpMovement = Jump(movement); //returns one axis

			movement.y = jumpMovement.y; //need this other axis for the bounce off on the walls

			if (bWallJump)
			{
				movement.x += jumpMovement.x; //for the sliding wall jump;
			}
		}

		//Add force
		if (CharAttrib.cAttrib.GetForm() == (int)CharState.ALTFORM.SPIKE && CharAttrib.cAttrib.AltControllerIsOn()) //force for the spikeball use;
		{
			rBody.AddForce(movement, ForceMode.Acceleration);
		}
		else //all other cases use untrimmed force
		{
			rBody.AddForce(movement);
		}

		// decelerate if approaching max speed; pretty much cancelling out the current forces so the player goes back to idle
		if (!bClampDelayed && bColGrounded && fCurAngle < iMaxSlopeAngle)
		{
			Decelerate(movement);
		}

		// if there is no clamp, then clamp the speed; this is a variable value that changes based on type of form
		if (bClamp)
		{
			ClampSpeed();
		}
		else
		{
			// Without the clamp, vertical speed allows up to 40, but horizontal speed still
			// follows the walk or run clamp.
			ClampSpeed(40f);
		}

		if (!bForceMegaMode)
        {
			MegaMode();
		}

		Direction();
	}

	//for use with the victory stuff
	public void DisableMovement()
	{
		vAnalog = Vector2.zero;
		rBody.velocity = Vector3.zero;
		movement = Vector2.zero;
		// The body is frozen in x and z and made kinematic, so no forces move it until the
		// constraints and kinematic state are restored.
		rBody.constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezePositionX;
		rBody.isKinematic = true;
	}

	public void JumpEnabled()
	{
		// The two diagonal rays reach ground within 1 unit down and to either side, so a jump is
		// allowed at slope edges where the center ray misses.
		if(Physics.Raycast(charTrans.position, new Vector3(0.5f, -0.5f, 0f), 1f))
        {
			bJump = true;
			bBasicJump = true;
        }
		else if (Physics.Raycast(charTrans.position, new Vector3(-0.5f, -0.5f, 0f), 1f))
		{
			bJump = true;
			bBasicJump = true;
		}
		else if (CharAttrib.cAttrib.GetBNormal() && bIsGrounded)
        {
			bJump = true;
			bBasicJump = true;
		}

        // Wall-jump input is only armed in the air next to a wall within 1 unit. Jump needs
        // colDirection from WallSlide as well.
        if(!bIsGrounded)
        {
			if(Physics.Raycast(charTrans.position, charTrans.right, 1f))
            {
				bWallJumpTrigger = true;
			}
			else if (Physics.Raycast(charTrans.position, -charTrans.right, 1f))
			{
				bWallJumpTrigger = true;
			}
		}

	}

	//Used for special stages where you cant jump, except controlled tutorial jumps
	public void ForceJump()
    {
		if (CharAttrib.cAttrib.GetBNormal())
        {
			bJump = true;
			bBasicJump = true;
			CharAttrib.cAttrib.Play("Jump");
		}
    }

	public void JumpDisabled()
	{
		bJump = false;
		bBasicJump = false;
		bExtendJump = false;
		bWallJumpTrigger = false;
	}

	//Turns on running
	public void RunEnabled()
	{
		if (bIsGrounded && !bForceRunOff)
		{
			bRun = true;
		}
		else if (CharAttrib.cAttrib.GetForm() == (int)CharState.ALTFORM.SPIKE && CharAttrib.cAttrib.AltControllerIsOn() & !bForceRunOff)
		{
			bRun = true;
		}
	}

	public bool GetJumpStatus()
	{
		return bJump;
	}

	
	public bool JumpSuccess()
    {
		return bJumpSuccess;
    }

	//stops running for walking
	public void RunDisabled()
	{
		// In the air, running only stops while the run lock is on, so the run speed carries
		// through a jump.
		if (bIsGrounded && !bForceMegaMode)
		{
			bRun = false;
		}
		else if (!bIsGrounded && bForceRunOff)
        {
			bRun = false;
		}
	}

	public void AnalogInput(Vector2 analog)
	{
		// During forced mega mode input is ignored, except in the alt variant, which keeps stick
		// control.
		if (!bForceMegaMode)
		{
			vAnalog = analog;
		}
		else if(bForceMegaModeAlt)
        {
			vAnalog = analog;
		}
	}
	public Vector2 GetAnalog()
	{
		return vAnalog;
	}

	//basically changes the collider on the form switch
	public void UpdateCollider(int form)
	{
		if (form == (int)CharState.ALTFORM.NONE)
		{
			sphereCollider.center = Vector3.zero;
			sphereCollider.radius = 0.5f;
			spikeCollisionNormal = new Vector3(0, 1, 0);
			spikeBallTransformRef.rotation = Quaternion.Euler(Vector3.zero);
		}
		else if (form == (int)CharState.ALTFORM.BALL)
		{
			sphereCollider.center = Vector3.zero;
			sphereCollider.radius = 0.65f;
			spikeCollisionNormal = new Vector3(0, 1, 0);
			spikeBallTransformRef.rotation = Quaternion.Euler(Vector3.zero);
		}
		else if (form == (int)CharState.ALTFORM.WATER)
		{
			sphereCollider.center = Vector3.zero;
			sphereCollider.radius = 0.75f;
			spikeCollisionNormal = new Vector3(0, 1, 0);
			spikeBallTransformRef.rotation = Quaternion.Euler(Vector3.zero);
		}
		else if (form == (int)CharState.ALTFORM.SPIKE)
		{
			sphereCollider.center = Vector3.zero;
			sphereCollider.radius = 0.9f;
		}
		else if(form == (int)CharState.ALTFORM.BALLOON)
        {
			sphereCollider.radius = 0.5f;
			spikeCollisionNormal = new Vector3(0, 1, 0);
			spikeBallTransformRef.rotation = Quaternion.Euler(Vector3.zero);
		}
		else if (form == (int)CharState.ALTFORM.MAGNET)
		{
			sphereCollider.center = Vector3.zero;
			sphereCollider.radius = 0.75f;
			spikeCollisionNormal = new Vector3(0, 1, 0);
			spikeBallTransformRef.rotation = Quaternion.Euler(Vector3.zero);
		}
	}

	//resets the players rigidbody freeze constaints
	public void ResetContraints()
	{
		rBody.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotation; //freeze the Z axis and rotation for 2D
	}

	public bool GetIsGrounded()
	{
		return bIsGrounded;
	}

	//determines what state we are in and the amount of drag to apply to the player in those states
	void AirDrag()
    {
		if(bIsGrounded)
        {
			rBody.drag = 0;
        }
		else
        {
            if (bWallSlide && CharAttrib.cAttrib.GetBNormal())
            {
				rBody.drag = 5;
            }
			else if(CharAttrib.cAttrib.GetForm() == (int)CharState.ALTFORM.BALLOON && CharAttrib.cAttrib.AltControllerIsOn())
            {
				rBody.drag = 1;
            }
            else
            {
				rBody.drag = 0.5f;
            }
        }
    }

	//sets mega mode bool value: automatically manages the activation and deactivation of mega mode
	void MegaMode()
	{
		// Balloon form enters mega mode at speed 18. Other forms need 24. Both need more than 5
		// power gels.
		if(CharAttrib.cAttrib.GetForm() == (int)CharState.ALTFORM.BALLOON && CharAttrib.cAttrib.AltControllerIsOn() && rBody.velocity.magnitude > 18 && CharAttrib.cAttrib.GetPowerGels() > 5)
        {
			bMegaOn = true;
			CharAttrib.cAttrib.ActivateMegaMode();
		}
        else if (rBody.velocity.magnitude > 24 && CharAttrib.cAttrib.GetPowerGels() > 5)
		{
			bMegaOn = true;
			CharAttrib.cAttrib.ActivateMegaMode();
		}
		else if (bMegaOn) //there is a small delay to preserve the speed at which time to mega mode was in effect
		{
			if (transform.gameObject.activeSelf)
			{
				StartCoroutine("MegaDisableDelay");
			}
			else
			{
				bMegaOn = false;
			}
		}
		else if(CharAttrib.cAttrib.GetMegaMode())
        {
			CharAttrib.cAttrib.DeactivateMegaMode();
			CharAttrib.cAttrib.SetMegaTimer(0);
        }
	}

	//handles jump physics according to boolean true that was trigger by Jump()
	Vector3 Jump(Vector3 jumpMovement)
	{

		//Secondary wall jump condition
		if (!bLegalJump)
        {
			if (Physics.Raycast(charTrans.position, new Vector3(0, -1, 0), sphereCollider.radius * 2))
			{
				bLegalJump = true;
			}
            else if (Physics.Raycast(charTrans.position, new Vector3(-1, -1, 0), sphereCollider.radius * 2))
            {
				bLegalJump = true;
			}
			else if (Physics.Raycast(charTrans.position, new Vector3(1, -1, 0), sphereCollider.radius * 2))
			{
				bLegalJump = true;
			}
		}

		//Wall jump condition
		if (!bIsGrounded && colDirection != 0f && bWallJumpTrigger && CharAttrib.cAttrib.GetBNormal())
		{
			CharAttrib.cAttrib.Play("Jump");
			bTorso = false;
			bRun = false;
			bWallSlide = false;
			// bWallJumpGrace skips WallSlide detection for 0.25 real seconds, so the wall just
			// left does not catch the player again at once.
			bWallJumpGrace = true;
			StartCoroutine("DelayWallslide");

			bWallJumpTrigger = false;
			bWallJump = true;
			bExtendJump = true; //boolean for time of the jump

			rBody.velocity = Vector3.zero;
			jumpMovement.y = CharAttrib.cAttrib.GetJumpIntensity() * 2f;
			// The x push is large because it is applied as a single AddForce in Movement.
			jumpMovement.x = (colDirection) * CharAttrib.cAttrib.GetMoveSpeed() * 90f;
			fEJTimeStamp = Time.time;
		}


		//Standard jump technique: requires bool value from update of JumpEnabled() to get the boolean true to trigger it
		else if (bBasicJump && bLegalJump && CharAttrib.cAttrib.GetBNormal() && !bWallJumpTrigger)
		{
			CharAttrib.cAttrib.Play("Jump");
			bJumpSuccess = true;

			// The player is unparented so a moving platform no longer carries it after the jump.
			charTrans.parent = null; //detach player from platform
			bIsGrounded = false;

			float jumpMultiplier = 2;

			if(bJumpHandicap)
            {
				// fJumpHandicapValue multiplies the base 2x. For example, 0.5 gives 1x jump
				// intensity. It is used only while bJumpHandicap is set.
				jumpMultiplier *= fJumpHandicapValue;
			}

			bBasicJump = false;
			// Vertical speed is zeroed first, so the jump height does not depend on earlier
			// falling speed.
			rBody.velocity = new Vector3(rBody.velocity.x, 0, 0);
			jumpMovement.y = CharAttrib.cAttrib.GetJumpIntensity() * jumpMultiplier;
			bExtendJump = true; //boolean for time of the jump
			fEJTimeStamp = Time.time;
		}


		//Extend-o type Z-Bar; control structure based on bExtendJump boolean
		if (bExtendJump)
		{
			// The extended jump adds 0.08 of jump intensity per call for fEJumpTime seconds, 0.5
			// by default, for as long as the jump input keeps bJump set.
			if (Time.time - fEJTimeStamp > fEJumpTime)
			{
				bExtendJump = false;
			}

			jumpMovement.y += CharAttrib.cAttrib.GetJumpIntensity() * 0.08f; //Z-Bar value
		}

		return jumpMovement;
	}

	//button needs to be tapped multiple times to quickly allow for climbing; also gives a momentary invincibility to prevent spiking on said ledge
	//This is only for controls other than CalculateInFormSpace || CalculateSpikeMovement()
	//2D movement only
	Vector3 EdgeClimb(Vector3 movement)
	{
		// One climb boost is allowed per fECDelay, 1 second by default. The timer is only checked
		// inside this method, so it advances only while climbing.
		if (bEdgeTimer)
		{
			rBody.velocity = Vector3.zero;
			movement.y = CharAttrib.cAttrib.GetJumpIntensity() * 3f;
			movement.x = vAnalog.x * CharAttrib.cAttrib.GetMoveSpeed();
			fECTimeStamp = Time.time;
			bEdgeTimer = false;
		}

		if (Time.time - fECTimeStamp > fECDelay)
		{
			bEdgeTimer = true;
		}

		return movement;
	}

	//clamps speed of the player to our given values; is overridden by Mega mode
	void ClampSpeed()
	{
		Vector3 velocity = rBody.velocity;

		if (CharAttrib.cAttrib.GetBNormal())
		{
			if(CharAttrib.cAttrib.GetMegaMode())
            {
				velocity.x = Mathf.Clamp(velocity.x, -fXClamp * 1.25f, fXClamp * 1.25f);
            }
            else
            {
				velocity.x = Mathf.Clamp(velocity.x, -fXClamp, fXClamp);
			}
			
			// Vertical speed is limited to falling at 25 and rising at 18 for every form except
			// balloon (10) and magnet inside a magnet volume (25).
			velocity.y = Mathf.Clamp(velocity.y, -25f, 18f);
			if (!rBody.isKinematic)
			{
				rBody.velocity = velocity;
			}
		}
		else if (CharAttrib.cAttrib.GetForm() == (int)CharState.ALTFORM.BALL && CharAttrib.cAttrib.AltControllerIsOn())
		{
			if (CharAttrib.cAttrib.GetMegaMode())
			{
				velocity.x = Mathf.Clamp(velocity.x, -fXClamp * 1.25f, fXClamp * 1.25f);
			}
			else
			{
				velocity.x = Mathf.Clamp(velocity.x, -fXClamp, fXClamp);
			}

			velocity.y = Mathf.Clamp(velocity.y, -25f, 18f);
			if (!rBody.isKinematic)
			{
				rBody.velocity = velocity;
			}
		}
		else if (CharAttrib.cAttrib.GetForm() == (int)CharState.ALTFORM.WATER && CharAttrib.cAttrib.AltControllerIsOn())
		{
			if (CharAttrib.cAttrib.GetMegaMode())
			{
				velocity.x = Mathf.Clamp(velocity.x, -fXClamp * 1.25f, fXClamp * 1.25f);
			}
			else
			{
				velocity.x = Mathf.Clamp(velocity.x, -fXClamp, fXClamp);
			}

			velocity.y = Mathf.Clamp(velocity.y, -25f, 18f);
			if (!rBody.isKinematic)
			{
				rBody.velocity = velocity;
			}
		}
		else if (CharAttrib.cAttrib.GetForm() == (int)CharState.ALTFORM.SPIKE && CharAttrib.cAttrib.AltControllerIsOn())
		{
			// The mega check below can never be true inside this branch, so grounded spikeball
			// speed is capped only at 20 when running and 15.4 when walking.
			if (bIsGrounded && !CharAttrib.cAttrib.GetMegaMode())
			{
				if(CharAttrib.cAttrib.GetMegaMode() && bRun)
                {
					rBody.velocity = Vector3.ClampMagnitude(rBody.velocity, 26);
                }

				if (bRun)
				{
					rBody.velocity = Vector3.ClampMagnitude(rBody.velocity, 20);
				}
				else
				{
					rBody.velocity = Vector3.ClampMagnitude(rBody.velocity, 15.4f);
				}
				
			}
			else
			{
				if (CharAttrib.cAttrib.GetMegaMode())
				{
					velocity.x = Mathf.Clamp(velocity.x, -fXClamp * 1.25f, fXClamp * 1.25f);
				}
				else
				{
					velocity.x = Mathf.Clamp(velocity.x, -fXClamp, fXClamp);
				}

				velocity.y = Mathf.Clamp(velocity.y, -25f, 18f);
				if (!rBody.isKinematic)
				{
					rBody.velocity = velocity;
				}
			}

		}

		else if (CharAttrib.cAttrib.GetForm() == (int)CharState.ALTFORM.BALLOON && CharAttrib.cAttrib.AltControllerIsOn())
		{
			if (CharAttrib.cAttrib.GetMegaMode())
			{
				velocity.x = Mathf.Clamp(velocity.x, -fXClamp * 1.25f, fXClamp * 1.25f);
			}
			else
			{
				velocity.x = Mathf.Clamp(velocity.x, -fXClamp, fXClamp);
			}

			velocity.y = Mathf.Clamp(velocity.y, -25f, 10f);
			if (!rBody.isKinematic)
			{
				rBody.velocity = velocity;
			}
		}
		else if (CharAttrib.cAttrib.GetForm() == (int)CharState.ALTFORM.MAGNET && CharAttrib.cAttrib.AltControllerIsOn())
        {
			if (GameMaster.gMaster.GetMagVolume())
			{
				velocity.x = Mathf.Clamp(velocity.x, -fXClamp * 1.25f, fXClamp * 1.25f);
			}
			else if (CharAttrib.cAttrib.GetMegaMode())
			{
				velocity.x = Mathf.Clamp(velocity.x, -fXClamp * 1.25f, fXClamp * 1.25f);
			}
			else
			{
				velocity.x = Mathf.Clamp(velocity.x, -fXClamp, fXClamp);
			}

			if (GameMaster.gMaster.GetMagVolume())
			{
				velocity.y = Mathf.Clamp(velocity.y, -25f, 25f);
			}
			else
			{
				velocity.y = Mathf.Clamp(velocity.y, -25f, 18f);
			}

			if (!rBody.isKinematic)
			{
				rBody.velocity = velocity;
			}
		}
	}

	// clamp speed to various maximum speeds for spikeball; has been depricated into this function
	void ClampSpeed(float maxSpeed)
	{
		Vector3 velocity = rBody.velocity;
		if (CharAttrib.cAttrib.GetForm() == (int)CharState.ALTFORM.BALLOON && CharAttrib.cAttrib.AltControllerIsOn())
		{
			velocity.y = Mathf.Clamp(velocity.y, -25, maxSpeed * 0.75f);
		}
        else
        {
			velocity.y = Mathf.Clamp(velocity.y, -25, maxSpeed);
		}

		if (CharAttrib.cAttrib.GetMegaMode())
		{
			velocity.x = Mathf.Clamp(velocity.x, -fXClamp * 1.25f, fXClamp * 1.25f);
		}
		else
		{
			velocity.x = Mathf.Clamp(velocity.x, -fXClamp, fXClamp);
		}

		if (!rBody.isKinematic)
		{
			rBody.velocity = velocity;
		}

	}

	public void DisableClamp()
	{
		bClamp = false;
		bWallSlide = false;
	}

	public void EnableClamp()
	{
		bClamp = true;
	}

	public void DisableClamp(float delay)
	{
		fClampTimeStamp = Time.time;
		fClampDelay = delay;
		bClampDelayed = true;
		bClamp = false;
	}

	//movement calculations used for new control structure; used by most forms
	//.normal.y is something you want to touch a lot. This is the actual surface normal for determining a slope or a wall.
	Vector3 CalculateMovement()
	{
		RaycastHit hit;
		Vector3 moveDir = Vector3.zero;
		float hitDistance = sphereCollider.radius * 3;

		if (Physics.Raycast(charTrans.position, -spikeBallTransformRef.up, out hit, hitDistance)) 
		{
			float newCurAngle = Vector3.Angle(Vector3.up, hit.normal);

			// Only angles up to iMaxSlopeAngle are stored; steeper hits read as 0, which lets
			// Decelerate run against them.
			if(newCurAngle <= iMaxSlopeAngle && newCurAngle >= 0)
            {
				fCurAngle = newCurAngle;
            }
            else
            {
				fCurAngle = 0;
            }

			// Surfaces steeper than 45 degrees do not count as ground unless there is a collision
			// contact or a tunnel; grounded is cleared after a short delay rather than at once.
			if(newCurAngle > 45 && !bTunnel && !bColGrounded)
            {
				StartCoroutine("DelayBIsGrounderFalseStat");
				rBody.useGravity = true;
            }
			else if (hit.distance < sphereCollider.radius * 1.1f && !bBasicJump)
			{
				//no objects with our tag can be on rotate the vel vector
				if (bPlatform)
				{
					rBody.useGravity = true;
				}
                else
                {
					rBody.useGravity = false;
				}

				
				// With no input on a sloped surface, velocity is zeroed so the body does not slide
				// down while gravity is off.
				if (vAnalog.x == 0f && surfaceNormal.y != 1f)
				{
					rBody.velocity = Vector3.zero;
				}

				bIsGrounded = true;
				bJumpSuccess = false;
				bWallJumpTrigger = false;
				bTorso = false;
				CharAttrib.cAttrib.ActivateBubble();
			}
            else if (bColGrounded)
            {
				rBody.useGravity = false;
				bIsGrounded = true;
				CharAttrib.cAttrib.ActivateBubble();
				bJumpSuccess = false;
				bWallJumpTrigger = false;
				bTorso = false;
			}

			if(!bBasicJump)
            {
				// Pushing along the surface normal with gravity's negative y pulls the body into
				// the surface at 9.81 per second squared with default gravity, so it keeps to
				// slopes while useGravity is off.
				rBody.AddForce(hit.normal * Physics.gravity.y, ForceMode.Acceleration);
			}

			//Calculate direction of forward or backward movement
			if (bIsGrounded || !bExtendJump)
			{
				if (vAnalog.x < 0)
				{
					// Rotating the normal by 90 degrees gives the slope tangent, so input moves
					// along the surface. For a flat floor with normal (0,1,0), left gives (-1,0,0)
					// and right gives (1,0,0).
					moveDir = new Vector3(-hit.normal.y, hit.normal.x, hit.normal.z);
				}
				else if (vAnalog.x > 0)
				{
					moveDir = new Vector3(hit.normal.y, -hit.normal.x, hit.normal.z);
				}

				//basically a catch for when an enemy pop above or below you, I think (this may be buggy)
				if (hit.normal == surfaceNormal)
				{
					bRotationSwitch = true;
				}
				
				// Velocity is only redirected once per change of surface; bRotationSwitch is
				// cleared here and set again only once the stored normal matches the hit normal,
				// so a slope edge does not rotate the velocity every frame.
				if (surfaceNormal != hit.normal && surfaceNormal != Vector3.zero && bRotationSwitch)
				{
					
					bRotationSwitch = false;
					if (vAnalog.x < 0)
					{
						if(rBody.velocity.x < 0)
						{
							// A tangent of straight down would turn all speed into a fall, so that
							// case keeps the current velocity.
							if (moveDir.y != -1)
							{
								rBody.velocity = moveDir * rBody.velocity.magnitude;
							}
							
						}
						
					}
					if (vAnalog.x > 0)
					{
						if (rBody.velocity.x > 0)
						{
							if (moveDir.y != -1)
							{
								rBody.velocity = moveDir * rBody.velocity.magnitude;
							}
							
						}
						
					}
					SurfaceAlign(hit.normal);
				}
			}
			else //stuff when they arent on a surface
			{
				moveDir = new Vector3(vAnalog.x, 0, 0);
				surfaceNormal = Vector3.zero;

				//resets the rotation while not in contact with any surface
				spikeBallTransformRef.rotation = Quaternion.Euler(Vector3.zero);
			}
		}

		else
		{
			rBody.useGravity = true;

            //needed this for spring plant ferns
            if (bSpringPlant)
            {
				bIsGrounded = false;
			}
            else
            {
				StartCoroutine("DelayBIsGrounderFalseStat");
			}

			//preventing a rotation bug, basically makes it spawn upright by default
			spikeBallTransformRef.rotation = Quaternion.Euler(Vector3.zero);

			//stuff below used for keeping sphere rotating when pressed, is a duplicate from above
			moveDir = new Vector3(vAnalog.x, 0, 0);
			surfaceNormal = Vector3.zero;
		}

		//we want to disable gravity for special situations
		if(bDisableGravity || bMagField)
        {
			rBody.useGravity = false;
        }

		//store surface normal so we can know if there is a change or not
		surfaceNormal = hit.normal;

		//return the movement vector
		return moveDir;
	}

	//Cloned from the CalculateMovement() and fixed/modified to work/mechanics to feel a little more normal
	Vector3 CalculateSpikeMovement()
    {

		RaycastHit hit;
		Vector3 moveDir = Vector3.zero;
		float hitDistance = sphereCollider.radius + 0.5f;

		SurfaceAlign(spikeCollisionNormal);
		if (Physics.Raycast(spikeBallTransformRef.position, -spikeBallTransformRef.up, out hit, hitDistance))
		{
			rBody.useGravity = false;

			bIsGrounded = true;
		}
		else if(Physics.Raycast(spikeBallTransformRef.position + -spikeBallTransformRef.up, -Vector3.up, out hit, hitDistance))
        {

			rBody.useGravity = true;
			bIsGrounded = false;
		}
        else
        {
			rBody.useGravity = true;
			bIsGrounded = false;
			spikeBallTransformRef.rotation = Quaternion.Euler(Vector3.zero);
		}


		// If both raycasts miss, hit is default and its normal is zero, so moveDir stays zero here and
		// only the normalize below runs on it.
		Vector3 hitNormal = hit.normal;

		if (vAnalog.x < 0)
        {
			moveDir = new Vector3(-hitNormal.y, hitNormal.x, spikeCollisionNormal.z);
		}
		else if (vAnalog.x > 0)
        {
			moveDir = new Vector3(hitNormal.y, -hitNormal.x, spikeCollisionNormal.z);
		}

		if (bIsGrounded)
        {
			rBody.AddForce(spikeCollisionNormal * Physics.gravity.y, ForceMode.Acceleration);
		}

		moveDir = Vector3.Normalize(moveDir);

		// On a ceiling the rounded normal y is negative, and the tangent flips so input still
		// moves the ball the way the stick points.
		if(Mathf.RoundToInt(hit.normal.y) < 0)
        {
			moveDir = -moveDir;
        }		

		//only if we are on the ground does this stuff matter
		if(moveDir != Vector3.Normalize(rBody.velocity) && bIsGrounded)
        {
			//surface normal matters again
			if(Vector3.Distance(charTrans.position, hit.point) > sphereCollider.radius + 0.25f)
            {

				if (rBody.velocity.y < 0)
                {
					// When the ball has drifted more than radius + 0.25 off the surface while
					// moving down, it is put back at one radius along the hit normal, keeping its
					// own z.
					rBody.position = hit.normal * sphereCollider.radius + new Vector3(hit.point.x, hit.point.y, charTrans.position.z);
				}

			}
			// Velocity turns toward the tangent at a rate of 10 per second, so a change in
			// direction is spread over several frames instead of snapping.
			rBody.velocity = Vector3.Lerp(rBody.velocity, moveDir * rBody.velocity.magnitude, Time.deltaTime * 10);
		}

		// Stick values under 0.1 count as released, and a grounded spikeball stops dead.
		if(Mathf.Abs(vAnalog.x) < 0.1f && bIsGrounded)
        {
			rBody.velocity = Vector3.zero;
			moveDir = Vector3.zero;
        }

		if (bDisableGravity)
		{
			rBody.useGravity = false;
		}

		return moveDir;
	}

	//sets character closer to zero so the animation is more seemless
	void Decelerate(Vector3 movement)
	{
		if (CharAttrib.cAttrib.GetForm() == (int)CharState.ALTFORM.SPIKE && CharAttrib.cAttrib.AltControllerIsOn())
		{

		}
		else if (bIsGrounded)
		{
			// With no input, grounded speed eases toward zero and snaps to zero below 0.1.
			// Reversing input brakes the same way, except in tunnels.
			if (Mathf.Abs(vAnalog.x) == 0)
			{
				if (rBody.velocity.magnitude > 0.1)
				{
					rBody.velocity = Vector3.Lerp(rBody.velocity, Vector3.zero, Time.deltaTime * 10);
				}
				else
				{
					rBody.velocity = Vector3.zero;
				}

			}
			else
			{
				if (vAnalog.x > 0)
				{

					if (rBody.velocity.x < 0 && !bTunnel)
					{

						rBody.velocity = Vector3.Lerp(rBody.velocity, Vector3.zero, Time.deltaTime * 10);

					}

				}
				if (vAnalog.x < 0)
				{


					if (rBody.velocity.x > 0 && !bTunnel)
					{

						rBody.velocity = Vector3.Lerp(rBody.velocity, Vector3.zero, Time.deltaTime * 10);

					}

				}
			}

		}

	}
	//basically aligns the normal with the surface
	void SurfaceAlign(Vector3 normal)
	{
		if (CharAttrib.cAttrib.GetBNormal() && Vector3.Angle(Vector3.up, normal) < 40)
        {
			// Only surfaces under 40 degrees rotate the normal-form reference, so walls do not tip
			// it.
			spikeBallTransformRef.rotation = Quaternion.FromToRotation(-charTrans.up, -normal) * charTrans.rotation;
		}
		else if(CharAttrib.cAttrib.GetForm() <= 2 && CharAttrib.cAttrib.AltControllerIsOn()) //seeker and wings controls
		{
			spikeBallTransformRef.rotation = Quaternion.FromToRotation(-charTrans.up, -normal) * charTrans.rotation;
		}
		else if (CharAttrib.cAttrib.GetForm() == (int)CharState.ALTFORM.SPIKE && CharAttrib.cAttrib.AltControllerIsOn()) //spikeball controls
		{
			//simple rotations
			spikeBallTransformRef.rotation = Quaternion.FromToRotation(-spikeBallTransformRef.up, -normal) * spikeBallTransformRef.rotation;
		}
	}

	public void SetBTunnel(bool status)
    {
        if (status)
        {
			iActiveCollisions += 1;
        }
        else
        {
			iActiveCollisions -= 1;
        }

		// iActiveCollisions counts overlapping tunnel volumes; bTunnel stays true until every
		// SetBTunnel(true) has a matching SetBTunnel(false), so nested or touching tunnels do not
		// end tunnel mode early.
		if(iActiveCollisions == 0)
        {
			bTunnel = false;
		}
        else
        {
			bTunnel = true;
			
		}

	}

	public bool GetBTunnel()
    {
		return bTunnel;
	}

	void SnapToSurface(Vector3 vPosition, Vector3 upDirection)
	{
		RaycastHit hit;
		if (Physics.Raycast(vPosition, -upDirection, out hit, 2.5f))
		{
			if (hit.normal.y == 1)
			{
				if (rBody.velocity.y > 0)
				{
					rBody.velocity = new Vector3(rBody.velocity.x, 0, 0);
				}
			}
			// Pulls toward the surface with a force in proportion to how far the gap exceeds the
			// radius. For example, a distance of 1.0 with radius 0.5 gives 100 toward the hit
			// normal.
			rBody.AddForce(-hit.normal * 200f * (hit.distance - sphereCollider.radius), ForceMode.Acceleration);
		}
	}

	//detects walls on either side and whether the torso and head are against one so the player can wallslide
	void WallSlide()
	{
		// Wall slide requires a wall within 1.2 radii and no floor within 4 units below. With no
		// wall, a floor within 5 units ends it, and open air also counts as sliding until the
		// torso checks below.
		if (Physics.Raycast(charTrans.position, -charTrans.right, sphereCollider.radius * 1.2f) && !Physics.Raycast(charTrans.position, -charTrans.up, 4f))
		{
			bWallSlide = true;
		}
		else if (Physics.Raycast(charTrans.position, charTrans.right, sphereCollider.radius * 1.2f) && !Physics.Raycast(charTrans.position, -charTrans.up, 4f))
		{
			bWallSlide = true;
		}
		else if (Physics.Raycast(charTrans.position, -charTrans.up, 5f))
		{
			bWallSlide = false;
		}
		else
		{
			bWallSlide = true;
		}

		if (!bIsGrounded && bWallSlide && CharAttrib.cAttrib.GetBNormal())
		{
			RaycastHit hit;
			Vector3 torsoOrigin = charTrans.position + charTrans.up * 0.75f;
			Vector3 headOrigin = charTrans.position + charTrans.up * 1.45f;

			//wall on the right
			if (Physics.Raycast(torsoOrigin, charTrans.right, out hit, 0.65f))
			{
				// Only Solid, Porus and Wood tags can be slid on or climbed. colDirection points
				// away from the wall, so wall jumps push off it.
				if (hit.transform.CompareTag("Solid") || hit.transform.CompareTag("Porus") || hit.transform.CompareTag("Wood"))
				{
					bTorso = true;
					colDirection = -1;
					// bHead set to false while bTorso is true means the wall stops below head
					// height, which Movement treats as a ledge to climb.
					bHead = Physics.Raycast(headOrigin, charTrans.right, out hit, 0.65f);
				}
			}
			//wall on the left
			else if (Physics.Raycast(torsoOrigin, -charTrans.right, out hit, 0.65f))
			{
				if (hit.transform.CompareTag("Solid") || hit.transform.CompareTag("Porus") || hit.transform.CompareTag("Wood"))
				{
					bTorso = true;
					colDirection = 1;
					bHead = Physics.Raycast(headOrigin, -charTrans.right, out hit, 0.65f);
				}
			}
			else
			{
				bTorso = false;
				colDirection = 0;
			}
		}
	}

	//handles the stick movement and trying to walk through walls
	void WallStopper()
	{
		if (!bTunnel && CharAttrib.cAttrib.GetBNormal())
		{
			RaycastHit hit;
			//right
			if (Physics.Raycast(charTrans.position, charTrans.right, out hit, sphereCollider.radius + 0.55f))
			{
				// The wall is detected 0.55 beyond the radius, but the body is only pushed back
				// once it is within 0.019 of touching. It is then placed 0.03 clear of the hit
				// point, so the next frame's check does not fire again.
				if (Vector3.Distance(charTrans.position, hit.point) < sphereCollider.radius + 0.019f)
				{
					rBody.velocity = new Vector3(0, rBody.velocity.y, rBody.velocity.z);
					vAnalog.x = 0;
					charTrans.position = new Vector3(hit.point.x - sphereCollider.radius - 0.03f, charTrans.position.y, charTrans.position.z);
				}
			}
			else if (Physics.Raycast(charTrans.position, -charTrans.right, out hit, sphereCollider.radius + 0.55f))
			{
				if (Vector3.Distance(charTrans.position, hit.point) < sphereCollider.radius + 0.019f)
				{
					rBody.velocity = new Vector3(0, rBody.velocity.y, rBody.velocity.z);
					vAnalog.x = 0;
					charTrans.position = new Vector3(hit.point.x + sphereCollider.radius + 0.03f, charTrans.position.y, charTrans.position.z);
				}
			}
		}
	}

	public void EnableJumpHandicap()
    {
		bJumpHandicap = true;
    }

	public void DisableJumpHandicap()
	{
		bJumpHandicap = false;
	}

	public void SetJumpHandicap(float jumpHandicap)
    {
		fJumpHandicapValue = jumpHandicap;
    }

	//basically a pogo stick
	public void EnemyJump()
	{
		rBody.velocity = new Vector3(0, 0, 0);
		rBody.AddForce(0, CharAttrib.cAttrib.GetJumpIntensity() * 2f, 0f);

		bExtendJump = true;
		fEJTimeStamp = Time.time;
	}

	void Direction()
	{
		if (bWallSlide && colDirection != 0)
		{
			if (colDirection > 0)
			{
				squishMesh.localScale = new Vector3(1, 1, -1);
			}
			else if (colDirection < 0)
			{
				squishMesh.localScale = new Vector3(1, 1, 1);
			}
		}

		else if (!bWallSlide)
		{
			if (vAnalog.x == 0 && !bIsGrounded && !bHead)
			{

				if (rBody.velocity.x >= 0.1f)
				{
					squishMesh.localScale = new Vector3(1, 1, 1);
				}
				else if (rBody.velocity.x <= -0.1f)
				{
					squishMesh.localScale = new Vector3(1, 1, -1);
				}
			}
			else if (!bForceMegaMode || bForceMegaModeAlt)
			{
				if (GameMaster.gMaster.gInput.GetAnalogDirection().x < -GameMaster.gMaster.gInput.deadZone)
				{
					if (!bWallSlide)
					{
						squishMesh.localScale = new Vector3(1, 1, -1);
						balloonForm.localScale = new Vector3(1, 1, -1);
					}
				}
				else if (GameMaster.gMaster.gInput.GetAnalogDirection().x > GameMaster.gMaster.gInput.deadZone)
				{
					if (!bWallSlide)
					{
						squishMesh.localScale = new Vector3(1, 1, 1);
						balloonForm.localScale = new Vector3(1, 1, 1);
					}
				}
			}
		}
	}

	public void DefaultDir()
	{
		squishMesh.localScale = new Vector3(1, 1, 1);
		balloonForm.localScale = new Vector3(1, 1, 1);
	}

	//forces the player into mega mode by putting in a speed that they need to be force to keep that speed for, this bypasses the speed needed for mega mode to come on
	public void ForcedMegaMode()
    {
        if (!bForceMegaMode)
        {
			squishMesh.localScale = new Vector3(1, 1, 1);
			balloonForm.localScale = new Vector3(1, 1, 1);
			fForceMMTimeStamp = Time.time;
			bForceMegaMode = true;
		}

		// Calling this again while active adds 3 seconds instead of restarting the timer.
		fForceMMTimeLimit += 3f;
    }

	public void ForcedMegaMode(float fTime)
	{
		if (!bForceMegaMode)
		{
			squishMesh.localScale = new Vector3(1, 1, 1);
			fForceMMTimeStamp = Time.time;
			bForceMegaMode = true;
		}

		fForceMMTimeLimit += fTime;
	}

	public void ForcedMegaMode(float fTime, bool stat)
	{
		if (!bForceMegaMode)
		{
			bForceMegaMode = true;
		}

		bForceMegaModeAlt = stat;
		fForceMMTimeStamp = Time.time;
		// Unlike the other overloads, this one restarts the timer and replaces the limit.
		fForceMMTimeLimit = fTime;
	}

	public void DisabledForceMegaMode()
    {
		bForceMegaMode = false;
		bForceMegaModeAlt = false;
		fForceMMTimeLimit = 0f;
    }

	//there are now two ways of managing platforms because one would not work due to legacy support
	public void PlatformOn()
	{
		bPlatform = true;
	}

	//there are now two ways of managing platforms as well
	public void PlatformOff()
	{
		bPlatform = false;
	}

	//keeps gravity off for special conditions
	public void DisableGravity()
	{
		bDisableGravity = true;
	}

	public void ResetGravity()
	{
		bDisableGravity = false;
	}

	public bool WallSlideStat()
	{
		return bWallSlide;
	}

	//there are toggles for not being able to run
	public void ForceRunOffEnabled()
    {
		bForceRunOff = true;
    }

	public void ForceRunOffDisabled()
	{
		bForceRunOff = false;
	}

	//makes the magnetic pull adhear to nearby magnet fields
	Vector3 MagnetForce()
    {
        if (GameMaster.gMaster.GetMagVolume())
		{
            if(Mathf.Abs(magMovement.x) < 0.25f)
            {
				magMovement.x = 0;
            }
            if(Mathf.Abs(magMovement.y) < 0.25f)
            {
				magMovement.y = 0;
            }

			// Inside a magnet volume, stick axes under 0.25 are dropped and the rest is
			// normalized, so pull is full strength in one of eight directions. No input gives a
			// zero vector.
			return (Vector3.Normalize(new Vector3(magMovement.x, magMovement.y, 0)));
		}

		Vector3 vDir;
		Vector3 vInput = new Vector3(vAnalog.x, vAnalog.y, 0);

		if (magLocation != null)
		{
			// Pull stops within magForceDist of the magnet so the player does not jitter on it.
			// Left trigger pulls toward the magnet at double strength, otherwise the player is
			// pushed away.
			if (Vector3.Distance(magLocation.position, charTrans.position) > magForceDist)
			{
				if (GameMaster.gMaster.bLeftTrigger)
				{
					vDir = Vector3.Normalize(magLocation.position - charTrans.position + vInput); //neg for new controls
				}
				else
				{
					vDir = Vector3.Normalize(charTrans.position - magLocation.position + vInput); //neg for new controls
				}
			}
			else
			{
				vDir = Vector3.zero;
			}
		}
		else
		{
			vDir = Vector3.zero;
		}

		if (GameMaster.gMaster.bLeftTrigger)
		{
			return 2 * vDir;
		}
		else
		{
			return vDir;
		}
	}

	//set p;ayers current magnet
	public void SetMagLocation(Transform magLoc)
    {

		magLocation = magLoc;

	}

	//get current players magnet
	public Transform GetMagLocation()
    {

        return magLocation;

	}

	//Wind and magnet fields dont get along and we need this status to prevent the wind from hurting the player or applying force, by turning them on off for certain objects
	public void SetMagField(bool magField)
    {
		bMagField = magField;
    }

    //more gravity stuff
	public void GravityOn()
    {
        rBody.useGravity = true;
    }

	public void GravityOff()
    {
		rBody.useGravity = false;
    }

	//more input stuff
	public void RunOn()
    {
		bRun = true;
    }

	public void RunOff()
	{
		bRun = false;
	}

	public bool GetRun()
    {
		return bRun;
    }

	public bool GetKinematicStat()
    {
		return rBody.isKinematic;
    }

	public void MakeNonKinematic()
    {
		rBody.isKinematic = false;
    }
	public void MakeKinematic()
	{
		rBody.isKinematic = true;
	}

	//we need to return the rb for some hacking stuff, but these functions are also present in the rigidbody script already
	public Rigidbody GetRigidBody()
    {
		return rBody;
    }

	//this filters false ground positives for a few special levels that allow the player to get some air
	IEnumerator DelayBIsGrounderFalseStat()
    {

        if (bIsGrounded)
        {
			// Grounded is cleared after 0.1 real seconds, so short gaps in the ground ray do not
			// drop the player into the air state.
			yield return new WaitForSecondsRealtime(0.1f);
			bIsGrounded = false;

            if (CharAttrib.cAttrib.GetForm() == (int)CharState.ALTFORM.BALLOON && GameMaster.gMaster.GetRightTriggerStat())
            {
				CharAttrib.cAttrib.SwitchForm();
			}
        }
    }

	public float GetColliderRadius()
    {
		return sphereCollider.radius;
    }

	public void SpringPlantTrigger()
    {
		// Set for 0.25 seconds so CalculateMovement drops grounded at once, not after the delay,
		// when a spring plant launches the player.
		bSpringPlant = true;
		StartCoroutine("SpringPlantGroundDelay");
	}

	IEnumerator SpringPlantGroundDelay()
    {
		yield return new WaitForSeconds(0.25f);
		bSpringPlant = false;
	}
}
