/*
 * A stationary shooter. One second after Start, it takes the player's transform from GameMaster
 * and begins CheckPlayer, which compares the distance with fVariable once a second. Within range
 * it starts Spitter, which repeatedly plays the spit animation, waits animDelay, fires every
 * ProjectileSpawner with a sound and then waits spawnRate. Out of range it clears bSpawn, so
 * Spitter ends after its current cycle.
 */
using UnityEngine;
using System.Collections;

public class Spooter : Enemy
{
    public float animDelay;
    public Animator anim;
    private Transform player;
    public ProjectileSpawner[] spawners;
    public AudioClip sfx;

    private bool bSpawn;
    public float spawnRate;
    private bool bActive;
    private bool bAnimSwitch;
    AnimatorStateInfo nextState;
    /// <summary>
    /// True while Spitter runs, so CheckPlayer does not start a second one.
    /// </summary>
    private bool bSpawning;
    AudioSource aSource;

    // Use this for initialization
    public override void Start()
    {
        StartCoroutine("DelayedStart");
        aSource = GetComponent<AudioSource>();
    }

    IEnumerator AnimationSwitcher()
    {
        while (bAnimSwitch)
        {
            AnimationHandler();
            yield return new WaitForEndOfFrame();
        }
    }

    IEnumerator DelayedStart()
    {
        yield return new WaitForSeconds(1);
        if (GameMaster.gMaster.GetPlayerTransform() != null)
        {
            player = GameMaster.gMaster.GetPlayerTransform();
            bActive = true;
            bSpawning = false;
            StartCoroutine("CheckPlayer");
        }

    }

    private IEnumerator Spitter()
    {
        bSpawning = true;
        while (bSpawn)
        {
            bAnimSwitch = true;
            StartCoroutine("AnimationSwitcher");
            yield return new WaitForSeconds(animDelay);
            foreach (ProjectileSpawner spawner in spawners)
            {
                spawner.Spawn();
            }
            aSource.PlayOneShot(sfx, aSource.volume * GameMaster.gMaster.sfxVol);
            yield return new WaitForSeconds(spawnRate);
        }
        bSpawning = false;
    }

    private IEnumerator CheckPlayer()
    {
        while (bActive)
        {
            yield return new WaitForSeconds(1f);
            // Moving out of range only clears bSpawn; a Spitter that is already waiting still
            // finishes its current shot.
            if (Vector3.Distance(transform.position, player.position) > fVariable)
            {
                bSpawn = false;
            }
            else if (!bSpawning)
            {
                bSpawn = true;
                StartCoroutine("Spitter");
            }
        }
    }

    /// <summary>
    /// Holds bSpit true until the Animator's next state is Spit, then clears it and ends the
    /// switcher, so each cycle asks for one spit.
    /// </summary>
    void AnimationHandler()
    {
        nextState = anim.GetNextAnimatorStateInfo(0);
        if (nextState.IsName("Spit"))
        {
            bAnimSwitch = false;
            anim.SetBool("bSpit", false);
        }
        else
        {
            anim.SetBool("bSpit", true);
        }
    }

    /// <summary>
    /// Acts only while bActive is still false, meaning the delayed start has not activated the
    /// shooter, as when no player transform was available at that time.
    /// </summary>
    public override void Reset()
    {
        if(!bActive && GameMaster.gMaster.GetPlayerTransform() != null)
        {
            player = GameMaster.gMaster.GetPlayerTransform();
            bActive = true;
            bSpawning = false;
            StartCoroutine("CheckPlayer");
        }
    }
}
