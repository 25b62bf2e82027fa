// Stand-in for the Unity engine: the result of a raycast. Written from the game's callers.
namespace UnityEngine
{
	public struct RaycastHit
	{
		public float distance;
		public Collider collider;
	}
}
