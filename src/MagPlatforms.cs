using UnityEngine;
using System.Collections;

/// <summary>
/// Door that rotates open while the player in form 5 holds the alternate control inside the
/// trigger, and closes again otherwise.
/// </summary>
public class MagPlatforms : Enemy 
{
	public float delay;
	public AudioClip sfx;
	public float rotSpeed;
	public Vector3 eulerRot;
	public MeshRenderer mesh;

	public bool bOpening = false;
	public bool bClosing = false;
	
	public bool bOpened = false;
	public bool bClosed = true;

	public Transform doorTrans;

	Quaternion origRot;
	Quaternion desiredRot;
	Vector3 origVRot;

	//Local components
	Material meshMat;
	Transform localTrans;
	AudioSource aSource;

	// Initialization
	void Awake()
	{
		aSource = GetComponent<AudioSource>();
		localTrans = transform;
		// The second material slot is the one that glows.
		meshMat = mesh.materials[1];

		origRot = doorTrans.rotation;
		origVRot = doorTrans.rotation.eulerAngles;
		// The open rotation is eulerRot added on top of the starting angles.
		desiredRot = Quaternion.Euler(eulerRot + origRot.eulerAngles);

		meshMat.SetFloat("_ReflInten", 0.25f);

		bClosed = true;
		bClosing = false;
	}

	// If the player is stablized, open  the doors
	// If the player lets go of A button, close the doors
	// Else close the door
	void OnTriggerStay(Collider collider)
	{
		if(collider.CompareTag("Player"))
		{
			//Check if the player is stablized
			if(CharAttrib.cAttrib.GetForm() == (int)CharState.ALTFORM.MAGNET && CharAttrib.cAttrib.AltControllerIsOn() && !bOpening && !bOpened)
			{
				bClosing = false;
				bClosed = true;
				bOpened = false;
				bOpening = true;
				meshMat.SetFloat("_ReflInten", 3);
				StartCoroutine("Open");
			}
			//Check if the player is not holding a button
			else if(!bClosing && collider.CompareTag("Player") && CharAttrib.cAttrib.GetBNormal() && !bClosed)
			{
				bOpening = false;
				bOpened = true;
				bClosing = true;
				bClosed = false;
				meshMat.SetFloat("_ReflInten", 0.25f);
				StartCoroutine("Close");
			}
		}
	}

	// If the player leaves, close the doors
	void OnTriggerExit(Collider collider)
	{
		// Leaving while the door is opening or open starts closing, unless it is already closing;
		// the Open loop stops because bOpened is set.
		if((bOpened || bOpening) && !bClosing)
		{
			if(collider.CompareTag("Player"))
			{
				bOpening = false;
				bOpened = true;
				bClosing = true;
				bClosed = false;
				StartCoroutine("Close");
			}
		}
	}


	// Coroutine for opening doors and playing sfx
	IEnumerator Open()
	{
		if(!localTrans.GetComponent<AudioSource>().isPlaying)
		{
			aSource.PlayOneShot(sfx, aSource.volume * GameMaster.gMaster.sfxVol);
		}


		while(!bOpened)
		{
			float increment = Time.deltaTime * rotSpeed;
			
			doorTrans.rotation = Quaternion.RotateTowards(doorTrans.rotation, desiredRot, increment);
			
			yield return new WaitForFixedUpdate();
			
			// Only the z angle is compared, so eulerRot is expected to turn about z.
			if(Mathf.Abs(doorTrans.rotation.eulerAngles.z - desiredRot.eulerAngles.z) < 0.01f)
			{
				bOpened = true;
				bOpening = false;
				bClosed = false;
				doorTrans.rotation = desiredRot;
			}
		}
	}


	// Coroutine for closing doors and playing sfx
	IEnumerator Close()
	{
		// The door waits for the delay before closing.
		yield return new WaitForSeconds(delay);

		if(!localTrans.GetComponent<AudioSource>().isPlaying)
		{
			aSource.PlayOneShot(sfx, aSource.volume * GameMaster.gMaster.sfxVol);
		}

		while(!bClosed)
		{
			float increment = Time.deltaTime * rotSpeed;
					
			doorTrans.rotation = Quaternion.RotateTowards(doorTrans.rotation, origRot, increment);
			
			yield return new WaitForFixedUpdate();
			
			if(Mathf.Abs(doorTrans.rotation.eulerAngles.z - origRot.eulerAngles.z) < 0.01f)
			{
				bClosed = true;
				bClosing = false;
				bOpened = false;
				doorTrans.rotation = origRot;
			}
		}
	}

	public override void Reset()
	{
		bOpened = false;
		bClosed = true;
		bOpening = false;
		bClosing = false;

		// A running Open is stopped; a running Close ends as bClosed is set. Then the door snaps
		// back.
		StopCoroutine("Open");
		doorTrans.rotation = Quaternion.Euler(origVRot);

		meshMat.SetFloat("_ReflInten", 0.25f);
	}
}
