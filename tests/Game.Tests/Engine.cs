using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts on a clean engine stand-in with its own save folder.
public abstract class EngineTest : IDisposable
{
	protected readonly string dataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

	protected EngineTest()
	{
		PlayerLoop.Reset();
		SteamManager.ResetStandIn();
		Application.SetPersistentDataPath(dataPath);
	}

	public void Dispose()
	{
		PlayerLoop.Reset();
		if (Directory.Exists(dataPath)) Directory.Delete(dataPath, true);
	}

	// Builds an object inactive, lets the test set its fields, then activates it, as a scene load does.
	internal static T Make<T>(string name, Action<T> setup = null, string tag = null) where T : Component
	{
		var go = new GameObject(name);
		go.SetActive(false);
		if (tag != null) go.tag = tag;
		T c = go.AddComponent<T>();
		setup?.Invoke(c);
		go.SetActive(true);
		return c;
	}
}
