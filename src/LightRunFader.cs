using UnityEngine;
using System.Collections;

/// <summary>
/// Light on the "Light"-tagged object that a picked-up LightAttach runs: it fades in, holds for
/// the given seconds, then fades out.
/// </summary>
public class LightRunFader : MonoBehaviour {

	public float intensity;	//0 off, 1 full
	public float seconds;	//hold time, set by Activate

	Light lSource;

	public virtual void Start()
	{
		lSource = GetComponent<Light>();
		lSource.intensity = 0;
	}

	IEnumerator Run()
	{
		while (intensity < 1)
		{
			intensity += Time.deltaTime * 5;
			lSource.intensity = intensity;
			yield return new WaitForEndOfFrame();
		}

		yield return new WaitForSeconds(seconds);

		while (intensity > 0)
		{
			intensity -= Time.deltaTime * 5;
			lSource.intensity = intensity;
			yield return new WaitForEndOfFrame();
		}
	}

	public virtual void Activate(float time)
	{
		StopAllCoroutines();
		seconds = time;
		StartCoroutine("Run");
	}

	public virtual void Reset()
	{
		StopAllCoroutines();
		intensity = 0;
		lSource.intensity = 0;
	}
}
