/*
 * Spawns copies of prefab at this position while the main camera is within triggerDistance,
 * playing Open before each spawn and Close a second later. spawnCount caps the total, with 0
 * meaning no cap, and Update refreshes the distance check every frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Spawner : MonoBehaviour {

	public GameObject prefab;
    public Animation anim;

    public int iSpawnLimit;
    public int spawnCount;
	public float spawnRate;

    public float triggerDistance;

    bool bInfinite;
    bool bEnable;

    int count;

    Transform mCamera;

	// Use this for initialization
	void Start () {

        // With both values zero there is nothing to spawn; Destroy takes effect at the end of the
        // frame, so the rest of Start still runs.
        if(spawnCount == 0 && spawnRate == 0)
        {
            Destroy(transform.gameObject);
        }

        if(spawnCount == 0)
        {
            bInfinite = true;
        }

        if (GameObject.FindGameObjectWithTag("MainCamera"))
        {
            mCamera = GameObject.FindGameObjectWithTag("MainCamera").transform;
        }

        // Checked once here so that a spawner already near the camera spawns on the first pass of
        // the loop.
        if(Vector3.Distance(transform.position, mCamera.position) < triggerDistance)
        {
            bEnable = true;
        }

		StartCoroutine(Spawn ());

	}
	
	IEnumerator Spawn () {

	    while(true)
        {
            if (bEnable)
            {

                if (bInfinite)
                {
                    anim.Play("Open");

                    Instantiate(prefab, transform.position, Quaternion.identity);
                    count++;
                }
                else if (count < spawnCount)
                {
                    anim.Play("Open");

                    Instantiate(prefab, transform.position, Quaternion.identity);
                    count++;
                }

            }

            yield return new WaitForSeconds(1);

            // Close plays every cycle even when nothing spawned, and each cycle lasts 1 +
            // spawnRate seconds: a spawnRate of 2 gives at most one spawn every 3 seconds.
            anim.Play("Close");

            yield return new WaitForSeconds(spawnRate);
        }
	}

    private void Update()
    {
        if(Vector3.Distance(transform.position, mCamera.position) < triggerDistance)
        {
            bEnable = true;
        }
        else
        {
            bEnable = false;
        }
    }

    /// <summary>
    /// A negative amount lowers count, which lets a capped spawner spawn again.
    /// </summary>
    void UpdateCount(int amount)
    {

        count += amount;
    }
}
