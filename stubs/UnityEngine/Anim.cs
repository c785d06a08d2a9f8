// Stand-in for the Unity engine: Animator and legacy Animation, kept as plain data (nothing is animated).
using System.Collections.Generic;

namespace UnityEngine
{
	public struct AnimatorStateInfo
	{
		readonly string name;
		internal AnimatorStateInfo(string name) { this.name = name; }
		public bool IsName(string name) => this.name != null && this.name == name;
	}

	// Parameters are kept; there is no state machine, so the host names the current state and the state being
	// moved to (null: no transition), as the controller would.
	public sealed class Animator : Behaviour
	{
		Dictionary<int, bool> bools = new Dictionary<int, bool>();

		/// <summary>Host API (not Unity): the state the animator is in.</summary>
		public string currentStateName;
		/// <summary>Host API (not Unity): the state of the transition in progress, or null.</summary>
		public string nextStateName;

		public static int StringToHash(string name) => NameId.Of(name);
		public void SetBool(string name, bool value) => bools[NameId.Of(name)] = value;
		public void SetBool(int id, bool value) => bools[id] = value;
		public bool GetBool(string name) => bools.TryGetValue(NameId.Of(name), out bool b) && b;
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo(currentStateName);
		public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo(nextStateName);
		public void StopPlayback() { }
	}

	// There is no clock: a clip plays from Play until Stop (or another Play). Play() plays the default clip,
	// named null here.
	public sealed class Animation : Behaviour
	{
		bool playing;
		string playingName;

		public bool isPlaying => playing;
		public bool IsPlaying(string name) => playing && playingName == name;
		public bool Play() { playing = true; playingName = null; return true; }
		public bool Play(string animation) { playing = true; playingName = animation; return true; }
		public void Stop() => playing = false;
		public void Stop(string name) { if (playingName == name) playing = false; }
		public void Rewind() { }
		public void Sample() { }
	}
}
