/*
 * Scales this audio source to the global effects volume on Awake.
 */
using UnityEngine;

public class SetVolume : MonoBehaviour {

    public AudioSource aSource;

    void Awake()
    {
        aSource.volume = GameMaster.gMaster.sfxVol;
    }
}
