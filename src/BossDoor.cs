/*
 * Plays door sounds through this object's AudioSource, scaling each clip by the global sfx volume:
 * Close plays sfx[0], Open plays sfx[1], and contact with a Solid-tagged collider plays sfx[2].
 */
using UnityEngine;
using UnityEngine.UI;

public class BossDoor : MonoBehaviour
{
    /// <summary>
    /// Needs at least three clips.
    /// </summary>
    public AudioClip[] sfx;
    AudioSource aSource;
    void Start()
    {
        aSource = GetComponent<AudioSource>();
    }

    void OnTriggerEnter(Collider collider)
    {
        if (collider.CompareTag("Solid"))
        {
            aSource.PlayOneShot(sfx[2], aSource.volume * GameMaster.gMaster.sfxVol);
        }
    }

    public void Open()
    {
        aSource.PlayOneShot(sfx[1], aSource.volume * GameMaster.gMaster.sfxVol);
    }
    public void Close()
    {
        aSource.PlayOneShot(sfx[0], aSource.volume * GameMaster.gMaster.sfxVol);
    }
}
