// Stand-in for the Unity engine: Screen, a fixed size that the start may change; the cursor flags are only kept.
namespace UnityEngine
{
	public static class Screen
	{
		public static int width = 1280;
		public static int height = 720;
		public static bool showCursor = true;
		public static bool lockCursor;
	}
}
