/*
 * A projectile that flies along its forward axis at speed units per second. When it hits a Solid,
 * Porus or Player collider it plays its sound and particles, turns off damage, hides the mesh and
 * fades the trail. It is destroyed one second later, which leaves time for the effects to play.
 */
using UnityEngine;
using System.Collections;

public class Projectile : MonoBehaviour {

    public float speed;

    public ParticleSystem pSystem;

    public MeshRenderer projectileMesh;

    public TrailRenderer trail;

    public DamageVolume dVolume;


    public AudioClip sfx;

    AudioSource aSource; 

	// Use this for initialization
	void Start () {

        aSource = GetComponent<AudioSource>();

        dVolume = transform.GetComponent<DamageVolume>();

        StartCoroutine("Move");
	}

    IEnumerator Move()
    {

        while (true)
        {

            transform.position += transform.forward * Time.deltaTime * speed;

            yield return new WaitForFixedUpdate();
        }
    }

    IEnumerator FadeTrail()
    {

        while (true)
        {


            // Lowers the trail tint alpha by 2 per second; from alpha 1 it reaches 0 after about
            // 0.5 s, before the one-second Destroy ends the loop.
            Color tempColor = trail.materials[0].GetColor("_TintColor");


            tempColor.a -= Time.deltaTime * 2;


            trail.materials[0].SetColor("_TintColor", tempColor);


            yield return new WaitForEndOfFrame();
        }
    }

    void OnTriggerEnter(Collider collider)
    {

        if (collider.CompareTag("Solid") || collider.CompareTag("Porus") || collider.CompareTag("Player"))
        {

            aSource.PlayOneShot(sfx, aSource.volume * GameMaster.gMaster.sfxVol);

            dVolume.Disable();

            StartCoroutine("FadeTrail");
            StopCoroutine("Move");

            pSystem.Play();



            projectileMesh.enabled = false;

            Destroy(gameObject, 1);
        }
    }
}
