/*
 * Plays one of the first three sfx clips, at the global sfx volume, whenever this trigger touches
 * a Solid, Wood or Porus collider while boss.bNormal is false.
 */
using UnityEngine;

public class MwibaRolling : MonoBehaviour
{
    public AudioClip[] sfx;
    public Farook boss;
    private AudioSource aSource;

    private void Awake()
    {
        aSource = GetComponent<AudioSource>();
    }

    void OnTriggerEnter(Collider collider)
    {
        if ((collider.CompareTag("Solid")) || (collider.CompareTag("Wood")) || (collider.CompareTag("Porus")))
        {
            if (!boss.bNormal)
                aSource.PlayOneShot(sfx[Random.Range(0, 3)], aSource.volume * GameMaster.gMaster.sfxVol);
        }
    }
}
