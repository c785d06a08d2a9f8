/*
 * Spawns CarrierAnt prefabs at its own position every fSpawnRate seconds of unpaused time, with up
 * to maxAnts alive at once. Each ant gets the shared path and secRotation as its turn angle, and
 * is parented here. That way its SendMessageUpwards call reaches UpdateCounter and frees a slot.
 */
using UnityEngine;
using System.Collections;

public class CarrierAntSpawner : MonoBehaviour {

    public GameObject prefab;

    public Transform [] path;

    public float fSpawnRate; //how often the spawner spawns prefab

    public Vector3 vRotation;
    public Vector3 secRotation;

    public int maxAnts;
    private int counter;

    private GameObject cAnt;

    private float timer;

    private void Start()
    {
        StartCoroutine("Spawner", fSpawnRate);
    }

    private IEnumerator Spawner(float delay)
    {
        // Starting at delay means the first frame that adds unpaused time pushes the timer past
        // it, so the first ant appears almost at once.
        timer = delay;
        while (true)
        {
            //check game pause
            if (!GameMaster.gMaster.bPause)
            {
                timer += Time.deltaTime;
            }

            if (timer > delay)
            {
                // The timer resets even when the count is at maxAnts, so a freed slot waits for
                // the next full interval.
                timer = 0;

                if (counter < maxAnts)
                {
                    Spawn();
                }
            }
            yield return new WaitForEndOfFrame();
        }
    }

    public void Spawn()
    {
        counter++;

        cAnt = Instantiate(prefab, transform.position, Quaternion.Euler(vRotation));

        cAnt.GetComponent<CarrierAnt>().SetPaths(path);
        cAnt.GetComponent<CarrierAnt>().ActivateTurning(secRotation);

        cAnt.transform.parent = this.transform;
    }

    //called by spawned ants at the end of their path
    public void UpdateCounter()
    {
        counter--;
    }
}
