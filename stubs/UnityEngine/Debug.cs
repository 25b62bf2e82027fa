// Stand-in for the Unity engine: Debug, printing to the standard output.
namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message, Object context = null)
		{
			System.Console.WriteLine(message);
		}

		public static void LogWarning(object message, Object context = null)
		{
			System.Console.WriteLine("Warning: " + message);
		}

		public static void LogError(object message, Object context = null)
		{
			System.Console.WriteLine("Error: " + message);
		}
	}
}
