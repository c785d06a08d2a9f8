/*
 * A ground-resting enemy that jump-attacks when the player enters its trigger. It plays JumpAttack
 * and turns on its damage volume, and Jump waits for the clip to finish before turning the damage
 * off and returning to idle. bFlower chooses the glow material. Neutral turns off damage and swaps
 * to the neutral mesh, and Reset returns the attack visuals and rest position.
 */
using UnityEngine;
using System.Collections;

public class RockFishMovement : Enemy {

    public float surfaceOffset;
    Vector3 restPos;

    public DamageVolume dv;

    public Transform creature;

    public MeshRenderer neutralMesh;

    public SkinnedMeshRenderer attackMesh;

    public MeshRenderer glowHead;

    public Material[] materials;

    public bool bFlower;

	/// <summary>
	/// Snaps to ground within 4 units below; if nothing is hit restPos stays where it was placed.
	/// </summary>
	void Awake () 
    {

        restPos = transform.position;

        RaycastHit hit;

        if (Physics.Raycast(transform.position, Vector3.down, out hit, 4))
        {

            restPos = hit.point;

            transform.position = restPos;
        }


        if (bFlower)
        {

            glowHead.material = materials[1];
        }
        else
        {

            glowHead.material = materials[0];
        }
	}

    IEnumerator Jump()
    {

        while (creature.GetComponent<Animation>().IsPlaying("JumpAttack"))
        {

            yield return new WaitForFixedUpdate();
        }


        dv.Disable();

        creature.GetComponent<Animation>().Play("e_anglarCave_idle");
    }

    /// <summary>
    /// Playing JumpAttack again only once it has finished keeps a second Jump coroutine from
    /// stacking on the first.
    /// </summary>
    void OnTriggerEnter(Collider collider)
    {

        if (collider.CompareTag("Player"))
        {

            if (!creature.GetComponent<Animation>().IsPlaying("JumpAttack"))
            {


                creature.GetComponent<Animation>().Play("JumpAttack");

                dv.Enable();

                StartCoroutine("Jump");
            }
        }
    }

	void FixedUpdate () {
	}

    public void ActivateJump(bool stat, bool bDirection)
    {

        
    }

    public override void Neutral()
    {

        dv.Disable();

        glowHead.GetComponent<Renderer>().enabled = false;
        attackMesh.GetComponent<Renderer>().enabled = false;
        neutralMesh.GetComponent<Renderer>().enabled = true;
    }

    /// <summary>
    /// The damage volume is left off here; only the next attack turns it on.
    /// </summary>
    public override void Reset()
    {

        transform.position = restPos;

        glowHead.GetComponent<Renderer>().enabled = true;
        neutralMesh.GetComponent<Renderer>().enabled = false;
        attackMesh.GetComponent<Renderer>().enabled = true;
    }
}
