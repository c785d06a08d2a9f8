// Stand-in for the Unity engine: audio sources and clips, kept as plain data (no sound is played).
using System.Collections.Generic;

namespace UnityEngine.Audio
{
	// The scripts name this namespace (using UnityEngine.Audio) but no type of it.
	internal static class AudioNamespace { }
}

namespace UnityEngine
{
	public sealed class AudioClip : Object { }

	public sealed class AudioListener : Behaviour { }

	// There is no clock: a source plays from Play until Stop or Pause.
	public sealed class AudioSource : Behaviour
	{
		bool playing;
		float vol = 1f;
		public AudioClip clip { get; set; }
		// As in Unity, the volume stays within 0 to 1.
		public float volume { get => vol; set => vol = Mathf.Clamp01(value); }
		public float pitch { get; set; } = 1f;
		public bool loop { get; set; }
		public int priority { get; set; } = 128;
		public float spatialBlend { get; set; }
		public bool isPlaying => playing;

		/// <summary>Host API (not Unity): every clip handed to PlayOneShot, in order.</summary>
		public List<AudioClip> oneShots = new List<AudioClip>();

		public void Play() => playing = true;
		public void Stop() => playing = false;
		public void Pause() => playing = false;
		public void PlayOneShot(AudioClip clip) => oneShots.Add(clip);
		public void PlayOneShot(AudioClip clip, float volumeScale) => oneShots.Add(clip);
	}
}
