// Stand-in for the community "Advanced C# Messenger" script: only the listener table and Cleanup,
// the one member the game calls.
using System;
using System.Collections.Generic;

public static class Messenger
{
	// Message name -> listeners.
	public static readonly Dictionary<string, Delegate> eventTable = new Dictionary<string, Delegate>();

	// Drops every listener.
	public static void Cleanup()
	{
		eventTable.Clear();
	}
}
