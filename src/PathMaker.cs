/*
 * Moves a spawned copy of a particle trail from point to point along the targets array at speed
 * units per second, and starts a fresh copy each time the last target is reached. A run begins
 * through Activate, or through a Player trigger contact once Enable has armed it, and it stops at
 * the next loop check after Deactivate.
 */
using UnityEngine;
using System.Collections;

public class PathMaker : MonoBehaviour {

    public float speed;

    public Transform[] targets;
    public GameObject particleTrail;

    bool bActive = false;
    int index = 0;

    public Transform partInst;
    bool bColTrigger = false;
    ParticleSystem.EmissionModule em;
	// Use this for initialization
	void Start () {
        em = particleTrail.GetComponent<ParticleSystem>().emission;
        // Timer clears the trigger flag one second after Start, so an Enable made before then is
        // undone.
        StartCoroutine("Timer");
    }
	
    IEnumerator Active()
    {
        
        partInst = Instantiate(particleTrail, transform.position, Quaternion.identity).transform;
        index = 0;

        while (bActive)
        {
            yield return new WaitForEndOfFrame();

            // A point counts as reached within one unit; for example, with speed 4 at 60 frames a
            // second the trail advances about 0.067 units a frame.
            if (Vector3.Distance(targets[index].position, partInst.position) > 1.0f)
                partInst.position += Vector3.Normalize(targets[index].position - partInst.position) * Time.deltaTime * speed;
            else
            {
                index++;

                if (index >= targets.Length)
                {
                    
                    // After the last target the lap restarts. The old copy's emission goes to zero,
                    // it is removed after 5 seconds, and a new copy starts here.
                    index = 0;
                    em = partInst.GetComponent<ParticleSystem>().emission;
                    em.rateOverTime = 0;
                    Destroy(partInst.gameObject, 5.0f);
                    partInst = Instantiate(particleTrail, transform.position, Quaternion.identity).transform;
                    
                }
            }
        }
        

    }

    IEnumerator Timer()
    {
        yield return new WaitForSeconds(1.0f);
        bColTrigger = false;
    }

    void OnTriggerEnter(Collider collider)
    {
        if(bColTrigger)
        {
            if (collider.CompareTag("Player"))
            {
                bActive = true;
                StartCoroutine("Active");
                bColTrigger = false;
            }
        }
    }

    public void Activate()
    {
        if (!bActive)
        {
            bActive = true;
            StartCoroutine("Active");
        }
    } 

    public void Deactivate()
    {
        bActive = false;
    }

    public void Enable()
    {
        bColTrigger = true;
    }

}
