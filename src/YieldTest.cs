/*
 * Counts frames in Test until Test2 clears the shared flag after one second, so counter ends near
 * the frame count of that second.
 */
using UnityEngine;
using System.Collections;

public class YieldTest : MonoBehaviour {

    int counter = 0;

    bool bActive = false;



	// Use this for initialization
	void Start () {
        bActive = true;
        StartCoroutine("Test");
        StartCoroutine("Test2");
	}
	
	IEnumerator Test()
    {
        while(bActive)
        {
            counter++;

            yield return new WaitForEndOfFrame();
        }
    }

    IEnumerator Test2()
    {
        yield return new WaitForSeconds(1.0f);

        bActive = false;


    }
}
