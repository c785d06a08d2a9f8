/*
 * Plays grass sounds when the player's body or head enters the trigger, scaled by GameMaster's
 * shared sfxVol.
 */
using UnityEngine;

public class GrassSFX : MonoBehaviour {

    public AudioClip[] grassSFX;
    public AudioSource aSource;

    int grassIndex;

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("PlayerBody"))
        {
            GSFX();
        }

        else if (other.CompareTag("PlayerHead"))
        {
            BodySlide();
        }
    }
    public void GSFX()
    {
        // Clips 0 and 1 alternate. The index advances before playing, so the first step plays clip
        // 1.
        grassIndex++;
        if (grassIndex > 1)
        {
            grassIndex = 0;
        }
        aSource.PlayOneShot(grassSFX[grassIndex], aSource.volume * GameMaster.gMaster.sfxVol);
    }

    public void BodySlide()
    {
        // Index 2 is kept for slides, so grassSFX needs at least three clips.
        aSource.PlayOneShot(grassSFX[2], aSource.volume * GameMaster.gMaster.sfxVol);
    }
}
