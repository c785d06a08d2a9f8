/*
 * Puffer enemy that swells when attacking and knocks the player back on contact. Attack inflates a
 * blend shape and enlarges the transform, and Neutral deflates it and restores the transform. The
 * Grow and Shrink coroutines each loop only while their own flag is set, so starting one clears
 * the other's flag and ends that loop. In mega mode, contact makes it fly away instead, and Reset
 * restores the parent position captured in Awake.
 */
using UnityEngine;
using System.Collections;

public class Puffer : Enemy {

    public Color altColor;
    private Material wingMat;    
    public AudioClip[] sfx;
    public Transform parent;

    //Textures to swap between
    public Texture normal;
    public Texture alt;

    public Vector3 bigPos;
    public float bigColScale;
    public float growSpeed;
    public float shrinkSpeed;
    public float pushForce;

    private bool bGrowing;
    private bool bShrinking;

    private Vector3 origParentPos;
    private bool  bDisable;

    public SkinnedMeshRenderer pufferSkin;

    private AudioSource aSource;    

    public override void Start() {
        aSource = GetComponent<AudioSource>();        
    }

    public void Awake() {
    
        //Toggle Alt Color
        if (bToggle == true) {
            // The second material slot takes the alt color, while the first material gets the alt
            // texture.
            wingMat = pufferSkin.materials[1];
            pufferSkin.material.SetTexture("_Texture", alt);
            wingMat.SetColor("_Color", altColor);
        }

        //Resets scale of the Puffer
        transform.localScale = new Vector3(1f, 1f, 1f);
        // Reset moves the parent back to this position.
        origParentPos = parent.position;
    }

    //Coroutine to grow the offset of blendshape
    IEnumerator Grow() {
        //Only plays the sound if nothing is playing yet
        if(GetComponent<AudioSource>().isPlaying == false)
            aSource.PlayOneShot(sfx[0], aSource.volume * GameMaster.gMaster.sfxVol);

        // Stops at weight 100 or when Neutral clears bGrowing. The last step can overshoot 100: at
        // growSpeed 200 and 60 fps, each frame adds about 3.3.
        while (pufferSkin.GetBlendShapeWeight(0) < 100 && bGrowing == true) {
            yield return new WaitForEndOfFrame();
            pufferSkin.SetBlendShapeWeight(0, pufferSkin.GetBlendShapeWeight(0) + Time.deltaTime * growSpeed);
        }
    }

    //Coroutine to shrink the offset of blendshape
    IEnumerator Shrink() {
        // Stops at weight 0 or when Attack clears bShrinking, and the last step can go below 0.
        while (pufferSkin.GetBlendShapeWeight(0) > 0 && bShrinking == true) {
            yield return new WaitForEndOfFrame();
            pufferSkin.SetBlendShapeWeight(0, pufferSkin.GetBlendShapeWeight(0) - Time.deltaTime * shrinkSpeed);
        }
    }

    //Coroutine to make the puffer go away
    IEnumerator Leave() {

        if (GetComponent<AudioSource>().isPlaying == false)
            aSource.PlayOneShot(sfx[1], aSource.volume * GameMaster.gMaster.sfxVol);

        //Go Neutral 
        Neutral();

        // The integer Random.Range excludes its maximum, so the sideways drift is -20 to 19. The
        // parent then moves 25 units per second toward negative z until this object passes z =
        // -18.
        Vector3 offset = new Vector3(Random.Range(-20, 20), 20, -20);

        while (transform.position.z > -18) {
            yield return new WaitForEndOfFrame();
            parent.position += offset * Time.deltaTime * 1.25f;
        }
    }

    void OnTriggerEnter(Collider collider) {
        if (collider.CompareTag("Player") || collider.CompareTag("PlayerBalloon")) {
            if (CharAttrib.cAttrib.GetMegaMode()) {
                Disable();
                // Setting this flag makes the second check below skip the push for this contact
                // and later ones, until Reset.
                bDisable = true;
                return;
            }                
        }


        if ( collider.CompareTag("Player") || collider.CompareTag("PlayerBalloon")) {
            if (bDisable == false) {
                // The push goes along the line from the puffer to the touching collider, but it is
                // always applied to the player's Rigidbody, even when the balloon was hit.
                GameMaster.gMaster.GetPlayerTransform().GetComponent<Rigidbody>().AddForce(
                    Vector3.Normalize(collider.transform.position - transform.position) *
                    pushForce, ForceMode.Acceleration);                
				
                if(bToggle == true) {
                    CharAttrib.cAttrib.DeactivateBubble();
                }
            }
        }
    }

    public override void Reset() {
        bDisable = false;

        parent.position = origParentPos;
        pufferSkin.SetBlendShapeWeight(0, 0);
        transform.localScale = new Vector3(1, 1, 1);
        transform.parent.localPosition = Vector3.zero;
        transform.position = transform.parent.position;
    }


    public override void Attack() {
        // This guard keeps repeated calls from compounding the scale multiplication or stacking
        // the offset.
        if (bGrowing == false) {
            bGrowing = true;
            bShrinking = false;
            StartCoroutine("Grow");

            transform.localScale = transform.localScale * bigColScale;
            transform.localPosition += new Vector3(-0.67f, 0, 0); //hardcoded offset value for localPosition
        }
    }

    public override void Neutral() {
        base.Neutral();

        bShrinking = true;
        bGrowing = false;

        // Setting bShrinking after clearing bGrowing ends any running Grow loop on its next check.
        StartCoroutine("Shrink");

        transform.localScale = new Vector3(1, 1, 1);
        transform.localPosition = Vector3.zero;
    }

    public void Disable() {
        StartCoroutine("Leave");
    }
}
