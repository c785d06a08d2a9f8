using UnityEngine;
using System.Collections;

/// <summary>
/// Shows its lines one after another; bSpeaking stays true until the last line is done.
/// </summary>
public class Dialogue : MonoBehaviour {

	public GameObject[] lines;	//shown one at a time
	public float lineTime;		//seconds each line stays up
	public bool bPlayOnAwake;	//a spawned speech plays by itself
	public bool bSpeaking;

	void Awake()
	{
		if (bPlayOnAwake)
		{
			Play();
		}
	}

	IEnumerator Speak()
	{
		for (int i = 0; i < lines.Length; i++)
		{
			lines[i].SetActive(true);
			yield return new WaitForSeconds(lineTime);
			lines[i].SetActive(false);
		}
		bSpeaking = false;
	}

	public void Play()
	{
		StopCoroutine("Speak");
		foreach (GameObject line in lines)
		{
			line.SetActive(false);
		}
		bSpeaking = true;
		StartCoroutine("Speak");
	}

	public void Deactivate()
	{
		StopCoroutine("Speak");
		bSpeaking = false;
		gameObject.SetActive(false);
	}
}
