// Stand-in for the Unity engine: Ray. Written from the game's callers.
namespace UnityEngine
{
	public struct Ray
	{
		Vector3 start;
		Vector3 dir;

		public Ray(Vector3 origin, Vector3 direction)
		{
			start = origin;
			dir = direction.normalized;
		}

		public Vector3 origin { get { return start; } }
		public Vector3 direction { get { return dir; } }

		public Vector3 GetPoint(float distance) { return start + dir * distance; }
	}
}
