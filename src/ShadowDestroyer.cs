/*
 * Trigger volume that, on Activate, grows uniformly until its x scale reaches maxSize, then resets
 * to scale 1 and turns its collider off one frame later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ShadowDestroyer : MonoBehaviour
{
    public float speed;
    public bool bGrow;
    public int maxSize;

    Transform tTrans;
    Collider colTrigger;

    // Use this for initialization
    void Start()
    {
        tTrans = transform;
        colTrigger = tTrans.GetComponent<Collider>();
    }

    IEnumerator Grow()
    {
        while (bGrow)
        {
            // Grows by speed units per second: with speed 8, going from scale 1 to a maxSize of 5
            // takes about half a second.
            tTrans.localScale += new Vector3(1, 1, 1) * Time.deltaTime * speed;

            if (tTrans.localScale.x >= maxSize)
            {
                bGrow = false;
            }

            yield return new WaitForEndOfFrame();
        }

        tTrans.localScale = new Vector3(1, 1, 1);

        yield return new WaitForEndOfFrame();
        colTrigger.enabled = false;
    }

    public void Activate()
    {
        // Start must have run first, since it caches colTrigger.
        colTrigger.enabled = true;

        bGrow = true;

        StartCoroutine("Grow");
    }

}
