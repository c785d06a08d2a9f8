using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Two AudioSources take turns for crossfades, and whichever is at volume 0 takes the next clip.
/// Target volume is GameMaster musicVol times this level's musicVol.
/// </summary>
public class LevelMusic : MonoBehaviour {

    public bool bWorld;
    public bool bPlayOnLoad;
	public AudioSource levelMusic;                          // Primary level AudioSource
    public AudioSource levelMusic2;
    public float fadeRate;
    public bool stat;                                       // Check if this object has levelMusic assigned
    public float musicVol;
    public bool bFading;
    public AudioClip[] worldMusic;
    AudioClip cacheClip;
    AudioClip pendingClip;
    bool bFadeOne;
	
    /// <summary>
    /// bFadeOne picks the source. It waits for GameMaster's fade, then raises volume by fadeRate
    /// per second. For example, a target of 0.8 at fadeRate 0.5 takes 1.6 s. The last frame can
    /// overshoot.
    /// </summary>
    IEnumerator FadeIn () {

        if (bFadeOne) {

            levelMusic.Play ();

            while (GameMaster.gMaster.bFading) {

                yield return new WaitForEndOfFrame ();

            }

            while (levelMusic.volume < musicVol * GameMaster.gMaster.musicVol) {                            // Gradually adjust volume from 0 to max value

                levelMusic.volume += Time.deltaTime * fadeRate;                         // Fade rate slider - value can be altered in level editor

                yield return new WaitForEndOfFrame ();                                  // Handles fade based on frame rate time wait

            }

        } else {

            levelMusic2.Play ();

            while (GameMaster.gMaster.bFading) {

                yield return new WaitForEndOfFrame ();

            }

            while (levelMusic2.volume < musicVol * GameMaster.gMaster.musicVol) {                           // Gradually adjust volume from 0 to max value

                levelMusic2.volume += Time.deltaTime * fadeRate;                        // Fade rate slider - value can be altered in level editor

                yield return new WaitForEndOfFrame ();                                  // Handles fade based on frame rate time wait

            }

        }

    }

	void Start () {

        // Play and FadeIn start on levelMusic.
        bFadeOne = true;                                                        // Start with one audio track - swap with crossfade

        if (bWorld && !GameMaster.gMaster.bConstrained) {

            // vWorldLevelPOS.z is truncated to an index, so it must fall inside worldMusic.
            levelMusic.clip = worldMusic [(int)GameMaster.gMaster.vWorldLevelPOS.z];        // Set the world music based on overworld level position

        }

        // 0 means unset and becomes full level volume.
        if (musicVol == 0) {                                                    // Set musicVol in the editor for each level for balance

            musicVol = 1;                                                       // Default setting

        }

        if (levelMusic != null && !GameMaster.gMaster.bConstrained) {                                        // If the music is self-playing and Start function is called

            stat = true;                                                        // Set self-starting music to true

            // Unity priority runs 0 to 256 and 0 is highest, so other sounds drop out before the
            // music.
            levelMusic.priority = 0;                                            // Hi priority - set to 0 which is higher priority than 128 which is the default

            if (GameMaster.gMaster != null) {                                   // Check if GameMaster exists

                levelMusic.volume = GameMaster.gMaster.musicVol * musicVol; // Set the volume of the level music to the master volume set in GameMaster

            } else {

                Debug.Log ("GameMaster Not Found");                             // GameMaster is needed to manage volume and persistence

            }

        } else {

            stat = false;                                                       // If there is no levelMusic or it is not self-playing - could be referenced all from GameMaster

        }

        if (GameMaster.gMaster != null) {

            GameMaster.gMaster.GetLevelAudio (this);                            // Get song transition information from GameMaster

        }

        if (bPlayOnLoad) {

            Play();

        }

        // Build index 3 always plays. With bPlayOnLoad also set, Play runs twice and restarts the
        // fade.
        if (SceneManager.GetActiveScene ().buildIndex == 3) {
            Play ();
        }

	}

    public void Play () {

        if (bWorld && !GameMaster.gMaster.bConstrained) {

            // Restarts the fade on whichever world source is audible. If both are silent, nothing
            // plays.
            if(levelMusic.volume != 0) {

                bFadeOne = true;

                levelMusic.volume = 0;

                StartCoroutine("FadeIn");

            }
            else if(levelMusic2.volume != 0) {

                bFadeOne = false;

                levelMusic2.volume = 0;

                StartCoroutine("FadeIn");
            }

        } else if (levelMusic != null && !GameMaster.gMaster.bConstrained) {

            levelMusic.volume = 0f;

            StartCoroutine ("FadeIn");

        }
        
    }

    /// <summary>
    /// Halts every running fade but stops only levelMusic.
    /// </summary>
    public void Stop () {

        StopAllCoroutines ();

        bFading = false;
        
        levelMusic.Stop ();

    }

    public void Pause () {

        if (levelMusic.isPlaying) {

            levelMusic.Pause ();
        }

        if (bWorld && levelMusic2.isPlaying) {

            levelMusic2.Pause ();

        }

    }
    public void UpdateVolume () {

        // A stopped source at volume 0 stays there, so it is still free for the next track.
        if (levelMusic.isPlaying || levelMusic.volume != 0) {

            levelMusic.volume = GameMaster.gMaster.musicVol * musicVol;

        }

        if (levelMusic2.isPlaying || levelMusic2.volume != 0) {

            levelMusic2.volume = GameMaster.gMaster.musicVol * musicVol;

        }

    }

    /// <summary>
    /// Acts only if the clip sits in a silent source or in neither, so a clip that is already
    /// audible is ignored. During a crossfade only the latest requested clip is kept.
    /// </summary>
    public void FadeInTrack (AudioClip aClip) {

        if (aClip == levelMusic.clip && levelMusic.volume == 0 ||
               aClip == levelMusic2.clip && levelMusic2.volume == 0 ||
               aClip != levelMusic2.clip && aClip != levelMusic.clip) {

            if (bFading) {

                pendingClip = aClip;

                StartCoroutine ("Wait");

            } else {

                cacheClip = aClip;

                StartCoroutine ("FadeTrack");

            }

        }

    }

    IEnumerator FadeTrack () {

        bFading = true;

        bool bOneToTwo = false;

        if (levelMusic.volume == 0) {

            bOneToTwo = false;

            levelMusic.clip = cacheClip;

            levelMusic.Play ();

        } else if (levelMusic2.volume == 0) {

            bOneToTwo = true;

            levelMusic2.clip = cacheClip;

            levelMusic2.Play ();

        }

        while (bFading) {

            // Outgoing volume falls 2 per second and incoming rises 1.5 per second. For example,
            // to a target of 1 the old track is silent in 0.5 s and the new one is full in about
            // 0.67 s.
            if (bOneToTwo) {

                levelMusic.volume -= Time.deltaTime * 2;
                levelMusic2.volume += Time.deltaTime * 1.5f;

                if (levelMusic.volume <= 0) {

                    levelMusic.Stop ();

                }

                // Snaps to the exact target. FadeTrack and FadeInTrack rely on volume 0 to mark
                // the free source.
                if (levelMusic2.volume >= GameMaster.gMaster.musicVol * musicVol) {

                    levelMusic2.volume = GameMaster.gMaster.musicVol * musicVol;
                    bFading = false;

                }

            } else {

                levelMusic.volume += Time.deltaTime * 1.5f;
                levelMusic2.volume -= Time.deltaTime * 2;

                if (levelMusic2.volume <= 0) {

                    levelMusic2.Stop ();

                }

                if (levelMusic.volume >= GameMaster.gMaster.musicVol * musicVol) {

                    levelMusic.volume = GameMaster.gMaster.musicVol * musicVol;
                    bFading = false;

                }

            }

            yield return new WaitForEndOfFrame ();

        }

    }

    /// <summary>
    /// Holds until the running crossfade ends, then fades to the pending clip.
    /// </summary>
    IEnumerator Wait () {

        while (bFading) {

            yield return new WaitForEndOfFrame ();

        }

        cacheClip = pendingClip;

        StartCoroutine ("FadeTrack");

    }

    public void DisableLoop () {

        levelMusic.loop = false;
        levelMusic2.loop = false;

    }

    /// <summary>
    /// With looping off, the tracks end on their own. levelMusic fades fully before levelMusic2
    /// starts fading.
    /// </summary>
    public void FadeOut () {

        DisableLoop ();
        
        StartCoroutine ("FadeOutMusic");

    }

    IEnumerator FadeOutMusic () {

        while (levelMusic.volume > 0) {

            levelMusic.volume -= Time.deltaTime * fadeRate;

            yield return new WaitForEndOfFrame ();

        }

        while (levelMusic2.volume > 0) {

            levelMusic2.volume -= Time.deltaTime * fadeRate;

            yield return new WaitForEndOfFrame ();

        }

    }

}
