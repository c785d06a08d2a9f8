/*
 * Switches mesh reflections with the world light. Started in Start, a loop checks each frame: when
 * the light turns on it plays the particles and after 0.25 s sets _ReflInten on every mesh, and
 * when it turns off it zeroes them. Reset zeroes them but leaves the loop running.
 */
using UnityEngine;
using System.Collections;

public class LightRnLightMill : Enemy {
	public ParticleSystem pSystem;
	public MeshRenderer[] meshes;
	public Light worldLight;
	public float intensity;
	private bool bReflect;
	private bool bActive;
	IEnumerator ReflectionToggle(){

		while(bActive){
			yield return new WaitForEndOfFrame();
			if(worldLight.intensity > 0 && !bReflect){
				pSystem.Play();
				// The loop is suspended during this wait, so the particles are not replayed even
				// though bReflect is still false.
				yield return new WaitForSeconds(0.25f);
				for(int i = 0; i < meshes.Length;i++){
					meshes[i].material.SetFloat("_ReflInten" , intensity);
				}
				bReflect = true;
			}
			else if (worldLight.intensity <= 0 && bReflect){
				for(int i = 0; i < meshes.Length;i++){
					meshes[i].material.SetFloat("_ReflInten" , 0);
				}
				bReflect = false;
			}
		}
	}

	public override void Start(){
		bActive = true;
		bReflect = false;
		StartCoroutine("ReflectionToggle");
	}

	public override void Reset(){
		for(int i = 0; i < meshes.Length;i++){
			meshes[i].material.SetFloat("_ReflInten" , 0);
		}
		bReflect = false;
	}
}
