using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SeedFader : MonoBehaviour {

    public MeshRenderer[] parts;
    public float fadeSpeed;

    private void Awake()
    {
        StartCoroutine("Fade");
    }

    /// <summary>
    /// Waits 1 second, then fades every part together until opacity reaches 0.
    /// </summary>
    IEnumerator Fade()
    {
        yield return new WaitForSeconds(1f);

        while(parts[0].material.GetFloat("_Opacity") > 0)
        {
            for (int a = parts.Length - 1; a >= 0; a--)
            {
                // All parts take part 0's value as their base, so they stay in step even if they
                // started out different; part 0 goes last, so the others read it before its step.
                parts[a].material.SetFloat("_Opacity", parts[0].material.GetFloat("_Opacity") - Time.deltaTime * fadeSpeed);
            }

            yield return new WaitForEndOfFrame();
        }
    }
}
