/*
 * A collectible shard. When the player touches it while it is active, it hides its aura, plays a
 * sound, attaches to the player and orbits them, and updates GameMaster's shard count. On touching
 * a Merger, its iVariable (1 to 5) picks which CrystalMerger slot it hands itself to.
 * SetMergeTarget detaches it and stores a point, which MoveToTarget eases toward before hiding the
 * shard. Reset returns it to its start under the CrystalShardData object.
 */
using UnityEngine;
using System.Collections;

public class CrystalShard : Enemy
{
	public GameObject glitter;
	public GameObject aura;
	public CrystalShardData cData;
	public TrailRenderer tRenderer;
	public Transform target;
	public AudioClip[] sfx;
	public float speed;
	bool bOrbit;
	bool bActive;
	Vector3 mergeTarget;
	Vector3 origPosition;
	Transform localTrans;
	AudioSource aSource;
	MeshRenderer mesh;

	void Awake()
	{
		bActive = true;
		bOrbit = false;
		// A zero speed from the inspector falls back to 5 degrees per second of orbit.
		if(speed == 0)
		{
			speed = 5.0f;
		}
		localTrans = transform;
		origPosition = localTrans.position;
		aSource = GetComponent<AudioSource>();
		mesh = transform.GetComponent<MeshRenderer>();
	}

	void OnTriggerEnter(Collider collider)
	{
		if(collider.CompareTag("Player") && bActive)
		{
			aura.SetActive(false);
			aSource.PlayOneShot(sfx[0], aSource.volume * GameMaster.gMaster.sfxVol);
			// Cleared at once, so the shard counts only once per pickup.
			bActive = false;
			localTrans.parent = collider.transform;
			target = collider.transform;
			bOrbit = true;
			// Placed one unit to the side of the player at a random height, then orbited each
			// frame.
			localTrans.position = target.position + new Vector3(1, Random.Range(-0.5f, 1.5f), 0);
			StartCoroutine("RotateAround");
			GameMaster.gMaster.UpdateShardCount();

			if(glitter != null)
			{
				GameObject newPart = Instantiate(glitter, transform.position, Quaternion.identity);
				// The glitter copy is removed after one second.
				StartCoroutine("DestroyParticle", newPart);
			}
		}
		else if(collider.CompareTag("Merger"))
		{
			// The collider is turned off first, so the merger gets this shard only once. Any
			// iVariable outside 1 to 5 still loses its collider but is handed to no slot.
			localTrans.GetComponent<Collider>().enabled = false;

			if(iVariable == 1)
			{
				collider.GetComponent<CrystalMerger>().Shard1(this);
				aSource.PlayOneShot(sfx[1], aSource.volume * GameMaster.gMaster.sfxVol); 
			}
			else if(iVariable == 2)
			{
				collider.GetComponent<CrystalMerger>().Shard2(this);
				aSource.PlayOneShot(sfx[1], aSource.volume * GameMaster.gMaster.sfxVol); 
			}
			else if(iVariable == 3)
			{
				collider.GetComponent<CrystalMerger>().Shard3(this);
				aSource.PlayOneShot(sfx[1], aSource.volume * GameMaster.gMaster.sfxVol); 
			}
			else if(iVariable == 4)
			{
				collider.GetComponent<CrystalMerger>().Shard4(this);
				aSource.PlayOneShot(sfx[1], aSource.volume * GameMaster.gMaster.sfxVol); 
			}
			else if(iVariable == 5)
			{
				collider.GetComponent<CrystalMerger>().Shard5(this);
				aSource.PlayOneShot(sfx[1], aSource.volume * GameMaster.gMaster.sfxVol); 
			}
		}
	}

	void Orbit()
	{
		// Orbits around the shard's own forward axis, through the target's position.
		localTrans.RotateAround(target.position, transform.forward, speed * Time.deltaTime);	
	}

	void MoveToTarget()
	{
		// A lerp with t = deltaTime*5 covers about 8% of the remaining gap per frame at 60 fps.
		// The shard therefore slows as it nears the point, and within 0.05 it snaps there and
		// hides.
		if(Vector3.Distance(transform.position, mergeTarget) > 0.05f)
		{
			localTrans.position = Vector3.Lerp(localTrans.position, mergeTarget, Time.deltaTime * 5);
		}
		else
		{
			bActive = false;
			bOrbit = false;
			localTrans.position = mergeTarget;
			localTrans.GetComponent<Renderer>().enabled = false;
		}
	}
	
	public void SetMergeTarget(Vector3 mPosition)
	{
		localTrans.GetComponent<Collider>().enabled = false;
		localTrans.parent = null;
		bOrbit = false;
		mergeTarget = mPosition;
	}

	public override void Reset ()
	{
		aura.SetActive(true);
		mesh.enabled = true;
		tRenderer.enabled = true;
		localTrans.GetComponent<Collider>().enabled = true;
		bOrbit = false;
		bActive = true;
		localTrans.position = origPosition;
		localTrans.GetComponent<Renderer>().enabled = true;
		localTrans.rotation = Quaternion.Euler(Vector3.zero);
		// Parented back to the data object that keeps its shards' start positions.
		localTrans.parent = cData.transform;
	}
	
	IEnumerator RotateAround()
	{
		while(bOrbit)
		{
			Orbit();
			yield return new WaitForEndOfFrame();
		}
	}

	public void DisableOrbit()
	{
		// Ends the RotateAround loop after its current frame and straightens the shard.
		bOrbit = false;
		localTrans.rotation = Quaternion.Euler(Vector3.zero);
	}
	public void DisableMesh()
	{
		mesh.enabled = false;
	}
	
	IEnumerator DestroyParticle(GameObject partGO)
	{
		yield return new WaitForSeconds(1.0f);
		Destroy(partGO);
	}
}
