/*
 * A light pickup that attaches to the player on first contact. It caches its tint, parent,
 * position and aura strength, then starts a timed fade of its shield and aura. Touching it fades
 * the world light in, replaces any pickup the player already carries, resets the angler and
 * activates the pulse, shadow destroyer and light-run fader. When the fade runs out, the world
 * light fades out and the angler attacks. Reset restores the cached state so the pickup can run
 * again.
 */
using UnityEngine;
using System.Collections;

public class LightAttach : Enemy {
	public Light worldLight;
	public float wlOrigIntensity;
    public AudioClip sfx;
    public Transform pulse;
	public DarkAngler dAngler;
	public float seconds;
	public Light aura;
	public MatPropFade prop;
	public ShadowDestroyer sDestroyer;
	
	private Color colorCache;
	private Transform origParent;
	private Vector3 origPosition;
	private float auraIntensity;
	private float auraDecay;
	private float colorDecay;
	private bool bActive;
	private bool bRunOnce;
	private bool bWLFadeIn;
	private bool bWLFadeOut;
	private AudioSource aSource;
	private Transform localTrans;

	private Material shieldMat;
	private int material_Tint;
	
	void Awake(){
		material_Tint = Shader.PropertyToID("_TintColor");
		shieldMat = transform.GetComponent<ParticleSystem>().GetComponent<Renderer>().material;
		localTrans = transform;
		aSource = GetComponent<AudioSource>();
		//The hand initializes the angler first, instead of vice versa, so that the angler
		//is not left deactivated after its initial fade.
		bToggle = true;
		
		// colorDecay is the alpha lost per 0.1 s tick, so a full alpha of 1 drains in `seconds`
		// seconds. For example, seconds = 5 gives 0.02 per tick and 50 ticks.
		colorDecay = 1/(seconds * 10);
		colorCache = transform.GetComponent<Renderer>().material.GetColor(material_Tint);

		origParent = transform.parent;
		origPosition = transform.position;

		auraIntensity = aura.intensity;
		// The aura loses the same fraction of its full value per tick, so it reaches zero with the
		// alpha. Until touched, it rests at a quarter of full strength.
		auraDecay = auraIntensity * colorDecay;
		aura.intensity = auraIntensity * .25f;
	}

	/// <summary>
	/// Runs every frame whether attached or not, keeping local height at 0 with the alternate
	/// controller and at 0.5 otherwise.
	/// </summary>
	void LateUpdate(){
		if(CharAttrib.cAttrib.AltControllerIsOn()){
			localTrans.localPosition = new Vector3(localTrans.localPosition.x, 0, localTrans.localPosition.z);
		}
		else{
			localTrans.localPosition = new Vector3(localTrans.localPosition.x, .5f, localTrans.localPosition.z);
		}
	}
	
	IEnumerator FadeOverTime() {
		while(bActive) {
		    
			// Paused ticks skip the decay but still wait 0.1 s, so time spent paused stretches the
			// fade.
			if(!GameMaster.gMaster.bPause){
				aura.intensity -= auraDecay;
				Color tint = shieldMat.GetColor(material_Tint);
				float alpha = tint.a- colorDecay;
				shieldMat.SetColor(material_Tint, new Color(tint.r,tint.g,tint.b,alpha));
				// Clearing bToggle limits the angler's Appear to once per run, once shield alpha
				// falls below 0.3.
				if(alpha < .3f && bToggle && dAngler != null){
					bToggle = false;
					dAngler.Appear();
				}
				if (alpha <= 0){
					shieldMat.SetColor(material_Tint, new Color(tint.r,tint.g,tint.b,0));
					bActive = false;
					if(worldLight != null){
						StartCoroutine("FadeOutWL");
					}
				}
			}
			yield return new WaitForSeconds(0.1f);
		}
		// Reached only after bActive clears, which here happens at zero alpha, so the attack
		// follows the full fade.
		if(dAngler != null)
			dAngler.Attack();
	}
	
	IEnumerator FadeInWL(){
		bWLFadeOut = false;
		bWLFadeIn = true;
		
		// Intensity rises 4 per second and is checked after each frame's wait, so it can pass
		// wlOrigIntensity by one frame's step.
		while(bWLFadeIn)
		{
			worldLight.intensity += Time.deltaTime* 4;
			yield return new WaitForEndOfFrame();
			
			if(worldLight.intensity >= wlOrigIntensity)
				bWLFadeIn = false;
		}
		
		// Only this line sets bWLFadeOut true. FadeOutWL's loop does nothing unless the fade-in
		// finished first.
		bWLFadeOut = true;
	}
	
	
	IEnumerator FadeOutWL(){
		while(bWLFadeOut)
		{
			worldLight.intensity -= Time.deltaTime* 4;
			yield return new WaitForEndOfFrame();
			
			if(worldLight.intensity <= 0)
				bWLFadeOut = false;
		}
	}
	
	void OnTriggerEnter(Collider collider){
		if(collider.CompareTag("Player") && !bRunOnce){
			if(worldLight != null){
				bWLFadeOut = false;
				StartCoroutine("FadeInWL");
			}
			prop.Fade();
			// If the player already carries a LightAttach on a child named ForceField, its
			// coroutines are stopped and it returns to its start spot.
			if(collider.transform.FindChild("ForceField"))
			{
				collider.transform.FindChild("ForceField").transform.gameObject.GetComponent<LightAttach>().KillRoutine();
			}
			if(dAngler != null)
				dAngler.Reset(this);
			pulse.gameObject.SetActive(true);
			sDestroyer.Activate();
			
			aSource.PlayOneShot(sfx,aSource.volume * GameMaster.gMaster.sfxVol);
			if(GameObject.FindGameObjectWithTag("Light")){
				Transform lSource = GameObject.FindGameObjectWithTag("Light").transform;
				if(lSource.GetComponent<LightRunFader>()){
					lSource.GetComponent<LightRunFader>().Activate(seconds);
				}
			}
			bRunOnce = true;
			aura.intensity = auraIntensity;
			bActive = true;
			// Placed half a unit above the player and parented so it moves with them. LateUpdate
			// then sets its local height.
			transform.position = new Vector3(collider.transform.position.x, collider.transform.position.y + .5f, collider.transform.position.z);
			transform.parent = collider.transform;
			StartCoroutine("FadeOverTime");
			
		}
	}
	
	/// <summary>
	/// Undoes a run: world light off, angler toggle re-armed, pulse hidden, back at its start spot
	/// with a quarter aura and the cached tint, so the trigger works again.
	/// </summary>
	public override void Reset(){
		if(worldLight != null){
			worldLight.intensity = 0;
		}
		bToggle = true;
		pulse.gameObject.SetActive(false);
		StopCoroutine("FadeOverTime");
		bRunOnce = false;
		bActive = false;
		transform.position = origPosition;
		transform.parent = origParent;
		aura.intensity = auraIntensity * .25f;
		transform.GetComponent<ParticleSystem>().GetComponent<Renderer>().material.SetColor("_TintColor", colorCache);
		if(prop != null) prop.Reset();
	}
	
	/// <summary>
	/// Unlike Reset, this leaves tint, aura, pulse and bRunOnce as they are.
	/// </summary>
	public void KillRoutine(){
		StopAllCoroutines();
		transform.position = origPosition;
		transform.parent = origParent;
	}
}
