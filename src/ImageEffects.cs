/*
 * Passes each rendered frame through imageProcessor's shader by blitting source to destination;
 * OnRenderImage is called only for camera objects.
 */
using UnityEngine;

/*
 * ======================================================================================
 * 
 * Generic image effect
 * 
 * ======================================================================================
 */

public class ImageEffects : MonoBehaviour {
    public Material imageProcessor;

    void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        Graphics.Blit(source, destination, imageProcessor);
    }
}
