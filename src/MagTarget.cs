/*
 * Marks a magnet target zone. Entering the trigger registers this transform with GameMaster as the
 * magnet location and turns the field flag on. Staying keeps the flag in step with whether the
 * player is in magnet form with the alt controller on, and leaving clears both. While visible, the
 * texture scrolls vertically at scrollSpeed when bLeftTrigger is set, and backwards at double
 * speed otherwise.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(SphereCollider))]
public class MagTarget : MonoBehaviour 
{
	Transform localTrans;
	public float scrollSpeed;
	Material mat;
	bool bVisible = false;

	float origSpeed = 0;
	float reverseSpeed = 0;

	
	void Start()
	{
		localTrans = transform;
		mat = transform.GetComponent<Renderer>().material;
		origSpeed = scrollSpeed;
		// For example, scrollSpeed 0.5 gives a reverse speed of -1.
		reverseSpeed = origSpeed * -2;
	}

	
	void OnTriggerEnter(Collider collider)
	{
		if(collider.CompareTag("Player"))
		{
			GameMaster.gMaster.SetMagLocation(localTrans);
			GameMaster.gMaster.SetMagField(true);
		}
	}
	
	void OnTriggerStay(Collider collider)
	{
		if(collider.CompareTag("Player"))
		{
			if(CharAttrib.cAttrib.GetForm() == (int)CharState.ALTFORM.MAGNET && CharAttrib.cAttrib.AltControllerIsOn())
			{
				GameMaster.gMaster.SetMagField(true);
			}
			else
			{
				GameMaster.gMaster.SetMagField(false);
			}

			// Registers again if the shared location was cleared, for example by another target's
			// exit, while the player is still inside this one.
			if(GameMaster.gMaster.GetMagLocation() == null)
			{
				GameMaster.gMaster.SetMagLocation(localTrans);
			}

			if(GameMaster.gMaster.bLeftTrigger)
			{
				scrollSpeed = origSpeed;
			}
			else
			{
				scrollSpeed = reverseSpeed;
			}
		}
	}
	
	void OnTriggerExit(Collider collider)
	{
		if(collider.CompareTag("Player"))
		{
			GameMaster.gMaster.SetMagLocation(null);
			GameMaster.gMaster.SetMagField(false);
			scrollSpeed = origSpeed;
		}
	}
	
	
	IEnumerator ScrollTexture()
	{
		while(bVisible)
		{
			float offset = Time.deltaTime * scrollSpeed;
			mat.SetTextureOffset("_MainTex", new Vector2(0, mat.GetTextureOffset("_MainTex").y + offset));
			
			yield return new WaitForEndOfFrame();
		}
	}
	
	
	void OnBecameVisible()
	{
		bVisible = true;
		// Clearing bVisible ends the loop, so each time the object becomes visible a fresh scroll
		// starts.
		StartCoroutine("ScrollTexture");
	}
	
	void OnBecameInvisible()
	{
		bVisible = false;
	}
}
