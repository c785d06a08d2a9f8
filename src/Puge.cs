/*
 * A stationary enemy that snaps to the ground at start and fetches the player transform through
 * SearchPlayer. While the player is inside its trigger, TrackPlayer faces it each physics step,
 * hiding behind its shield when near and attacking otherwise. Two animators are each driven by
 * their own switcher coroutine and flags: anim for the body and animProtect for the wall. Leaving
 * the trigger returns the enemy to idle. Fist contact with a Solid calls SendRock, and
 * RockSpawnDelay spaces out the rocks.
 */
using UnityEngine;
using System.Collections;

public class Puge : Enemy {

    public AudioClip[] sfx;

    public float repawnDelay;

    public bool bDisableTurn;

	public Transform shield;

    public GameObject rock;

    public Animator anim, animProtect;

    bool bSwitch, bWallSwitch, bAttack, bIdle, bProtect, bOpen, bClose, bTracking;

	AnimatorStateInfo nextState;

    Transform player;

    bool bSpawnRock;

    AudioSource aSource;

    public override void Start()
    {

        aSource = GetComponent<AudioSource>();


        Ground();


        bSpawnRock = true;

		StartCoroutine("SearchPlayer");
    }

	IEnumerator SearchPlayer()
    {

        while (player == null)
        {

            if (GameMaster.gMaster.GetPlayerTransform() != null)
            {

                player = GameMaster.gMaster.GetPlayerTransform();
            }

            yield return new WaitForFixedUpdate();
        }
    }

    IEnumerator AnimSwitcher()
    {

        while (bSwitch)
        {

            AnimationHandler();

            yield return new WaitForEndOfFrame();
        }
    }

    IEnumerator WallSwitcher()
    {

        while (bWallSwitch)
        {

            WallAnim();

            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// Scale X is 1 while the player is to the left and -1 to the right, unless bDisableTurn is
    /// set. For example, at a distance of 7 it calls Hide, and at 9 it calls Attack.
    /// </summary>
    IEnumerator TrackPlayer()
    {

        while (bTracking)
        {

            if (player.position.x < transform.position.x)
            {

                anim.transform.localScale = new Vector3(1, 1, 1);
            }
            else
            {

                if (!bDisableTurn)
                {

                    anim.transform.localScale = new Vector3(-1, 1, 1);
                }
            }



            if (Vector3.Distance(player.transform.position, transform.position) < 8)
            {

				Hide();
            }
            else
            {

                Attack();
            }

            yield return new WaitForFixedUpdate();
        }
    }

    IEnumerator RockSpawnDelay()
    {

        yield return new WaitForSeconds(repawnDelay);

        bSpawnRock = true;
    }

    public void PunchSound()
    {

        aSource.PlayOneShot(sfx[1], GameMaster.gMaster.sfxVol * aSource.volume);
    }

    void OnTriggerEnter(Collider collider)
    {

        if (collider.CompareTag("Player"))
        {

            bTracking = true;
            StartCoroutine("TrackPlayer");
        }
    }
    /// <summary>
    /// Restarts tracking when the player is already inside the trigger while bTracking is false.
    /// </summary>
    void OnTriggerStay(Collider collider)
    {

        if (collider.CompareTag("Player") && !bTracking)
        {

            bTracking = true;
            StartCoroutine("TrackPlayer");
        }
    }

    /// <summary>
    /// Clearing bTracking ends TrackPlayer on its next check, and Neutral drops the shield and
    /// requests idle.
    /// </summary>
    void OnTriggerExit(Collider collider)
    {

        if (collider.CompareTag("Player"))
        {

            bTracking = false;

            Neutral();
        }
    }

    /// <summary>
    /// Checks idle, then attack, then protect. ResetAnim runs before each SetBool so only one body
    /// bool is set at a time; once the next state matches, all bools and bSwitch are cleared.
    /// </summary>
    void AnimationHandler()
    {

        nextState = anim.GetNextAnimatorStateInfo(0);


        if (bIdle)
        {

            if (nextState.IsName("Idle"))
            {


                bIdle = false;

                ResetAnim();

                bSwitch = false;
            }
            else
            {

                ResetAnim();


                anim.SetBool("bIdle", true);
            }
        }
        else if (bAttack)
        {

            if (nextState.IsName("Attack"))
            {

                bAttack = false;

                ResetAnim();

                bSwitch = false;
            }
            else
            {

                ResetAnim();


                anim.SetBool("bAttack", true);
            }
        }
		else if(bProtect)
		{

			if(nextState.IsName("Protect"))
			{

				bProtect = false;

				ResetAnim();

				bSwitch = false;
			}
			else
			{

				ResetAnim();

				anim.SetBool("bProtect", true);
			}
		}
    }

    IEnumerator SoundDelay()
    {

        yield return new WaitForSeconds(0.15f);

        aSource.PlayOneShot(sfx[0], GameMaster.gMaster.sfxVol * aSource.volume);
    }

    /// <summary>
    /// Mirrors AnimationHandler for the wall animator. While Close is pending, it starts
    /// SoundDelay, which plays sfx[0] after 0.15 s.
    /// </summary>
    void WallAnim()
    {

        nextState = animProtect.GetNextAnimatorStateInfo(0);

        if (bClose)
        {

            if (nextState.IsName("Close"))
            {

                bClose = false;

                ResetWallAnim();

                bWallSwitch = false;

            }
            else
            {

                ResetWallAnim();

                StartCoroutine("SoundDelay");

                animProtect.SetBool("bClose", true);
            }
        }
        else if (bOpen)
        {

            if (nextState.IsName("Open"))
            {

                bOpen = false;

                ResetWallAnim();

                bWallSwitch = false;

            }
            else
            {

                ResetWallAnim();


                animProtect.SetBool("bOpen", true);
            }
        }
    }

    void ResetAnim()
    {

        anim.SetBool("bIdle", false);
        anim.SetBool("bAttack", false);
        anim.SetBool("bProtect", false);
    }

    void ResetWallAnim()
    {

        animProtect.SetBool("bClose", false);
        animProtect.SetBool("bOpen", false);
    }

    /// <summary>
    /// Each part is requested only if its animator is not already in the target state, so calling
    /// this on every physics step does not restart an attack that is playing.
    /// </summary>
    public override void Attack()
    {

        if (!anim.GetCurrentAnimatorStateInfo(0).IsName("Attack"))
        {

            DisableShield();

            bAttack = true;


            bSwitch = true;

            StartCoroutine("AnimSwitcher");
        }


        if (!animProtect.GetCurrentAnimatorStateInfo(0).IsName("Open"))
        {

            bOpen = true;


            bWallSwitch = true;

            StartCoroutine("WallSwitcher");
        }
    }


    /// <summary>
    /// Only one rock is sent per repawnDelay. The rock's height comes from the fist, and X is 4
    /// units to either side of the enemy. For example, with the enemy at x=10 and a positive X
    /// scale, the rock spawns at x=6 with a yaw of 180.
    /// </summary>
    public void SendRock(Vector3 spawnPos)
    {

        if (bSpawnRock)
        {

            bSpawnRock = false;

            StartCoroutine("RockSpawnDelay");


            Vector3 eulers = Vector3.zero;

            float padding = 4;

            if (transform.localScale.x > 0)
            {

                eulers = new Vector3(0, 180, 0);

                padding = -4;
            }


            spawnPos = new Vector3(padding + this.transform.position.x, spawnPos.y, this.transform.position.z);

            Instantiate(rock, spawnPos, Quaternion.Euler(eulers));
        }
    }

    void Hide()
    {

        if (!anim.GetCurrentAnimatorStateInfo(0).IsName("Protect"))
        {

            EnableShield();


            bProtect = true;


            bSwitch = true;

            StartCoroutine("AnimSwitcher");
        }


        if (!animProtect.GetCurrentAnimatorStateInfo(0).IsName("Close"))
        {

            bClose = true;


            bWallSwitch = true;

            StartCoroutine("WallSwitcher");
        }
    }

    public override void Neutral()
    {

        DisableShield();

        bIdle = true;


        bSwitch = true;

        StartCoroutine("AnimSwitcher");
    }

	/// <summary>
	/// A solid collider blocks contact; as a trigger, the shield lets things pass.
	/// </summary>
	void EnableShield()
	{

		shield.GetComponent<Collider>().isTrigger = false;
	}

	void DisableShield()
	{

		shield.GetComponent<Collider>().isTrigger = true;
	}

    /// <summary>
    /// Casts up to 10 units straight down and snaps only onto a Solid.
    /// </summary>
    void Ground()
    {

        RaycastHit hit;

        if (Physics.Raycast(transform.position, -transform.up, out hit, 10))
        {

            if (hit.transform.CompareTag("Solid"))
            {

                transform.position = hit.point;
            }
        }
    }
}
