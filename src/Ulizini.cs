/*
 * A boss that chases the player, speeding up when far behind. Something tagged Finish entering it
 * costs three health. A hit that leaves health pauses the chase briefly through DelayMovement.
 * Reaching zero disables its damage volume and runs MoveToDeathLoc, which carries it to deathLoc,
 * unparents the Mzeendia, and hides the skin and auras. Spikes pulses the first blend shape, and
 * Reset restores health, visuals and the start position.
 */
using UnityEngine;
using System.Collections;

public class Ulizini : Enemy {

    public Transform deathLoc; //location to move to once defeated

    public Mzeendia mzee;
    public SkinnedMeshRenderer bossSkin; //ulizini mesh
    public GameObject[] auraEffect;
    public DamageVolume dVolume;

    public float increaseSpeedDistance; //critical distance where ulizini increases his speed to catch up

    private Transform player;
    private Transform localTrans;

    /// <summary>
    /// Set once GetPlayer finds the player transform; the chase is skipped until then.
    /// </summary>
    private bool bPlayer;

    private Vector3 origPos;

    private bool bMove; //move mzee

    /// <summary>
    /// Beyond this distance the chase runs at double speed. It is 1.5 times increaseSpeedDistance.
    /// </summary>
    private float doubleDistance;

    private bool bActive;
    /// <summary>
    /// Direction of the spike blend: true grows, false shrinks.
    /// </summary>
    private bool bMorph;

    private void OnTriggerEnter(Collider collider)
    {
        if (collider.CompareTag("Player"))
        {
            // Contact with the player stops the chase until DelayMovement or Reset sets bMove
            // again.
            bMove = false;
        }
        else if (collider.CompareTag("Finish") && iHealth > 0)
        {
            // Health starts at 3, so a single Finish contact takes it to zero and starts the death
            // move.
            UpdateHealth(3); //make the boss vulnerable to 3 bolts at a time

            if (iHealth == 0)
            {
                dVolume.Disable();
                bMove = false;
            }
        }
    }

    IEnumerator DelayMovement()
    {
        // Movement continues for 0.5 s after the hit, stops for 0.75 s, then resumes with Mzeendia
        // looking and hovering again.
        mzee.DisableLook();
        mzee.Damage();

        yield return new WaitForSeconds(0.5f);

        bMove = false;

        yield return new WaitForSeconds(0.75f);

        bMove = true;
        mzee.Look();
        mzee.Hover2();
    }

    public override void Start()
    {
        mzee.Hover2();
        mzee.Look();
        mzee.SideLook();

        // For example, an increaseSpeedDistance of 10 gives 15. Beyond 15 the chase is 2x, between
        // 10 and 15 it is 1.5x, and otherwise it is base speed.
        doubleDistance = increaseSpeedDistance * 1.5f;

        iHealth = 3;

        localTrans = transform;

        origPos = localTrans.position;

        // The player may not exist yet, so GetPlayer polls every frame until GameMaster returns a
        // transform.
        StartCoroutine("GetPlayer");

        bMove = true;

        bActive = true;
        StartCoroutine("Spikes");
    }

    private IEnumerator GetPlayer()
    {
        while (GameMaster.gMaster.GetPlayerTransform() == null)
        {
            yield return new WaitForEndOfFrame();
        }

        player = GameMaster.gMaster.GetPlayerTransform();
        bPlayer = true;
    }

    private IEnumerator MoveToDeathLoc()
    {
        mzee.DisableLook();
        mzee.Confuse();

        yield return new WaitForSeconds(1.5f);

        // Moves 10 units per second and stops on the point, whatever the frame step.
        while (Vector3.Distance(localTrans.position,deathLoc.position) > 0.1f)
        {
            localTrans.position = Vector3.MoveTowards(localTrans.position, deathLoc.position, Time.deltaTime * 10);
            yield return new WaitForEndOfFrame();
        }

        // Unparents Mzeendia before the skin and auras are hidden; Reset parents it back.
        mzee.transform.parent = null;

        mzee.DisableLook();
        mzee.Damage();
        mzee.UnPoison();

        yield return new WaitForSeconds(3);

        bossSkin.enabled = false;
        foreach (GameObject aura in auraEffect) { aura.SetActive(false); }
    }

    void Update()
    {
        if (bPlayer && bMove)
        {
            FollowPlayer();
        }
    }

    private void FollowPlayer()
    {
        // Steps straight toward the player at fVariable units per second, times 2 or 1.5 by
        // distance. If the positions coincide, Normalize yields zero and there is no step.
        float fDistance =  Vector3.Distance(localTrans.position, player.position);
        if (fDistance > doubleDistance)
        {
            localTrans.position += Vector3.Normalize(player.position - localTrans.position) * Time.deltaTime * fVariable*2;
        }
        else if (fDistance > increaseSpeedDistance)
        {
            localTrans.position += Vector3.Normalize(player.position - localTrans.position) * Time.deltaTime * fVariable*1.5f;
        }
        else
        {
            localTrans.position += Vector3.Normalize(player.position - localTrans.position) * Time.deltaTime * fVariable;
        }
    }

    public override void Reset()
    {
        // Stops the death move, restores visuals and 3 health, and re-enables the damage volume.
        // If the player was never found it restarts the search; otherwise the boss goes back to
        // origPos and resumes chasing.
        StopCoroutine("MoveToDeathLoc");
        mzee.transform.parent = transform;
        bossSkin.enabled = true;
        foreach (GameObject aura in auraEffect) { aura.SetActive(true); }

        iHealth = 3;

        dVolume.Enable();

        if (player == null)
        {
            StartCoroutine("GetPlayer");
        }
        else
        {
            bMove = true;
            localTrans.position = origPos;
        }
    }

    public void UpdateHealth(int damage)
    {
        iHealth -= damage;

        // Clamped so damage larger than the remaining health still ends exactly at zero.
        if (iHealth < 0) { iHealth = 0; }

        if (iHealth == 0)
        {
            dVolume.Disable();
            bMove = false;
            StartCoroutine("MoveToDeathLoc");
        }
        else
        {
            // Each hit that leaves health starts another DelayMovement, even if one is already
            // running.
            StartCoroutine("DelayMovement");
        }
    }

    IEnumerator Spikes()
    {
        // Ping-pongs blend shape 0 between 0 and 100 at 250 weight per second, about 0.4 s each
        // way, for as long as bActive stays true.
        while (bActive)
        {
            if (bMorph)
            {
                if (bossSkin.GetBlendShapeWeight(0) < 100f)
                {
                    bossSkin.SetBlendShapeWeight(0, bossSkin.GetBlendShapeWeight(0) + Time.deltaTime * 250);
                }
                else
                {
                    bMorph = false;
                }
            }
            else
            {
                if (bossSkin.GetBlendShapeWeight(0) > 0.0f)
                {
                    bossSkin.SetBlendShapeWeight(0, bossSkin.GetBlendShapeWeight(0) - Time.deltaTime * 250);
                }
                else
                {
                    bMorph = true;
                }
            }

            yield return new WaitForEndOfFrame();
        }
    }
}
