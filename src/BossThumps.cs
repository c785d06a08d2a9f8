/*
 * Plays a random thump clip, scaled by the global sfx volume, when this trigger touches a Porus-
 * or Solid-tagged collider while the boss is in its normal form.
 */
using UnityEngine;

public class BossThumps : MonoBehaviour
{
    public Farook boss;
    public AudioClip[] thumps;
    AudioSource aSource;

    // Start is called before the first frame update
    void Start()
    {
        aSource = GetComponent<AudioSource>();
    }

    void OnTriggerEnter(Collider collider)
    {
        if (collider.CompareTag("Porus") || collider.CompareTag("Solid"))
        {
            if (boss.bNormal)
            {
                aSource.PlayOneShot(thumps[Random.Range(0, thumps.Length)], aSource.volume * GameMaster.gMaster.sfxVol);
            }
        }
    }
}
