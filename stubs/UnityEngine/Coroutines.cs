// Stand-in for the Unity engine: what a coroutine may yield. Host runs the coroutines.
namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal System.Collections.IEnumerator routine;
		internal float resumeTime;
		internal int resumeFrame;
		internal bool atEndOfFrame;
		internal Coroutine waitingFor;
		internal bool done;
	}
}
