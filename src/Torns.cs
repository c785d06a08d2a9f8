/*
 * A thorn piece driven by a TornsGrower (tg). Attack grows it by lowering blend shape 0 to zero
 * and then enables its collider; Die retracts it the other way and disables the collider. While it
 * is out, it hurts the player and reports Boss contact to tg. It also records the tag of the last
 * collider to enter, stay and leave, which Enter, Stay and Exit each hand out once and reset.
 */
using UnityEngine;
using System.Collections;

public class Torns : Enemy {

	public AudioClip clip;
	public Material mat;
	public SkinnedMeshRenderer skin;
	public TornsGrower tg;

	bool bGrown;
	bool bDisolve;
	string enterCollider;
	string exitCollider;
	string stayCollider;
	bool bRetracting;
	AudioSource aSource;

	public override void Start()
	{
		aSource = GetComponent<AudioSource>();
		// Renderer.material returns this object's own material instance, so the cutoff changes
		// below affect only this thorn.
		mat = transform.GetComponent<Renderer>().material;
	}

	IEnumerator Disolve()
	{
		// _Cutoff rises 2.5 per second, so a full dissolve from 0 takes about 0.4 s before Reset.
		while(mat.GetFloat("_Cutoff") < 1f)
        {
			yield return new WaitForEndOfFrame();
			mat.SetFloat("_Cutoff", mat.GetFloat("_Cutoff") + Time.deltaTime*2.5f);
        }
		Reset();
		bDisolve = false;
    }

	IEnumerator Grow()
	{
		aSource.PlayOneShot(clip, aSource.volume*GameMaster.gMaster.sfxVol);
		// The weight falls 350 per second, so growing from 100 takes about 0.29 s; the collider is
		// enabled only at the end.
		while (skin.GetBlendShapeWeight(0) > 0)
        {
			yield return new WaitForEndOfFrame();
			skin.SetBlendShapeWeight(0, skin.GetBlendShapeWeight(0) - Time.deltaTime * 350);
			bGrown = true;
        }

		transform.GetComponent<Collider>().enabled = true;
	}

	IEnumerator Retract()
	{
		bRetracting = true;
		while (skin.GetBlendShapeWeight(0) < 100)
		{
			yield return new WaitForEndOfFrame();
			skin.SetBlendShapeWeight(0, skin.GetBlendShapeWeight(0) + Time.deltaTime * 350);
			bGrown = true;
		}
		transform.GetComponent<Collider>().enabled = false;
		bRetracting = false;
	}

	void OnTriggerEnter(Collider collider)
	{
		// bDisolve limits Boss reports to one until a dissolve run completes and clears it.
		if (collider.CompareTag("Boss"))
		{
			if (!bDisolve)
            {
				bDisolve = true;
				tg.TornDamage();
			}
		}
		else if(collider.CompareTag("Player"))
        {
			CharAttrib.cAttrib.UpdateHealth(-2);
        }

		enterCollider = collider.tag;
	}

	void OnTriggerStay(Collider collider)
    {
		if (collider.CompareTag("Boss"))
		{
			if (!bDisolve)
			{
				bDisolve = true;
				tg.TornDamage();
			}
		}
		else if (collider.CompareTag("Player"))
		{
			// Unlike the Boss case, stay damage is not limited, so the player loses 2 health on
			// each stay callback.
			CharAttrib.cAttrib.UpdateHealth(-2);
		}

		stayCollider = collider.tag;
	}
	void OnTriggerExit(Collider collider)
	{
		exitCollider = collider.tag;
	}

    public override void Reset()
    {
		skin.enabled = true;
		skin.SetBlendShapeWeight(0, 100);
		transform.GetComponent<Collider>().enabled = false;
		mat.SetFloat("_Cutoff", 0);
		bGrown = false;
		ResetTags();
	}

	//The attack command is sent by the grower and is the first thing to happen
	//after the delay. 
	public override void Attack()
	{
		if (!bGrown)
		{
			StartCoroutine("Grow");
		}
	}

	public string Exit()
	{
		// Read-and-clear: returns the last recorded tag and resets it to Untagged, so each event
		// is reported once.
		string temp = exitCollider;
		exitCollider = "Untagged";
		return temp;
	}

	public string Stay()
	{
		string temp = stayCollider;
		stayCollider = "Untagged";
		return temp;
	}

	public string Enter()
	{
		string temp = enterCollider;
		enterCollider = "Untagged";
		return temp;
	}

	public void Die()
    {
		if(!bRetracting)
        {
			StartCoroutine("Retract");
        }
    }

	public void ContactDamage()
    {
		StartCoroutine("Disolve");
		transform.GetComponent<Collider>().enabled = false;
    }

	public void ResetTags()
	{
		exitCollider = "Untagged";
		enterCollider = "Untagged";
		stayCollider = "Untagged";
	}
}
