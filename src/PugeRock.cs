/*
 * A rock that rises by upOffset, then slides along its right axis until it is |travelDist| from
 * where it started. It then turns off its collider, plays its sound, stops the dust emission and
 * releases its pieces to physics. It is destroyed one second later.
 */
using UnityEngine;
using System.Collections;

public class PugeRock : MonoBehaviour {

    public ParticleSystem pFx;

    public AudioClip sfx;

    Vector3 origPos;

	public Rigidbody[] pieces;

    public Transform rock;

    public float speed;

    public float travelDist;

    public float upOffset, downOffset;

    int iDir;

    AudioSource aSource;

    ParticleSystem.EmissionModule em;

	// Use this for initialization
	void Start () {

        aSource = GetComponent<AudioSource>();

        origPos = transform.position;

        iDir = 1;

        Activate();


        em = pFx.emission;
	}

    IEnumerator Move()
    {

        float maxHeight = this.transform.position.y + upOffset;

        while (this.transform.position.y < maxHeight)
        {

            yield return new WaitForFixedUpdate();


            this.transform.position += new Vector3(0, Time.deltaTime * speed, 0);
        }

        // The distance is measured from origPos and includes the rise. For example, with upOffset
        // 1 and travelDist -6, it slides left until the horizontal offset is about 5.92, which is
        // sqrt(35).
        while (Vector3.Distance(this.transform.position, origPos) < Mathf.Abs(travelDist))
        {

            yield return new WaitForFixedUpdate();


            this.transform.position += this.transform.right * Mathf.Sign(travelDist) * Time.deltaTime * speed;
        }


		rock.GetComponent<Collider> ().enabled = false;

        aSource.PlayOneShot(sfx, GameMaster.gMaster.sfxVol * aSource.volume);

        em.rateOverTime = 0;

		foreach (Rigidbody r in pieces) {

			r.isKinematic = false;
		}

        Destroy(this.gameObject, 1);
    }

    /// <summary>
    /// Passing false changes nothing, and every call with true reverses the direction again, so two
    /// such calls cancel out.
    /// </summary>
    public void Direction(bool dir)
    {

        if (dir)
        {

            // Flips the sign of travelDist, which turns Move's slide; Move compares the distance
            // with its size.
            travelDist *= -1;


            iDir *= -1;
        }
    }

    public void Activate()
    {

        StartCoroutine("Move");
    }
}
