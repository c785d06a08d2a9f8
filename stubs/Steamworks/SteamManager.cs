// Stand-in for Steamworks.NET's sample SteamManager script (global namespace): no Steam client is
// started. Initialized is false unless a test or the host sets it.
using Steamworks;
using UnityEngine;

public class SteamManager : MonoBehaviour
{
	// Set by a test or the host (not Unity): true means "Steam is running".
	public static bool Initialized { get; set; }

	// Delivers finished call results (such as FileWriteAsync) once a frame.
	void Update()
	{
		if (Initialized)
			SteamAPI.RunCallbacks();
	}

	// Test/host API (not Unity): Initialized back to false and every in-memory file, stat,
	// achievement and pending call result dropped.
	public static void ResetStandIn()
	{
		Initialized = false;
		SteamAPI.Reset();
		SteamRemoteStorage.Reset();
		SteamUserStats.Reset();
	}
}
