// Stand-in for the Unity post-processing stack's GraphicsUtils helper: only Destroy, used by
// MaterialFactory.Dispose.
namespace UnityEngine.PostProcessing
{
	public static class GraphicsUtils
	{
		// Destroys at once: MaterialFactory.Dispose empties its cache right after, and the cached
		// materials are plain assets, not scene objects waiting for the end of the frame.
		public static void Destroy(Object obj)
		{
			if (obj != null)
				Object.DestroyImmediate(obj);
		}
	}
}
