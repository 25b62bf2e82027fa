// Stand-in for the Unity engine: Bounds, an axis-aligned box.
namespace UnityEngine
{
	/// <summary>
	/// center, extents and size can only be read here, unlike Unity, where each can also be set.
	/// </summary>
	public struct Bounds
	{
		Vector3 middle;
		Vector3 half;

		public Bounds(Vector3 center, Vector3 size)
		{
			middle = center;
			half = size * 0.5f;
		}

		public Vector3 center { get { return middle; } }
		public Vector3 extents { get { return half; } }
		public Vector3 size { get { return half * 2f; } }
		public Vector3 min { get { return middle - half; } }
		public Vector3 max { get { return middle + half; } }

		public void SetMinMax(Vector3 min, Vector3 max)
		{
			half = (max - min) * 0.5f;
			middle = min + half;
		}

		public void Encapsulate(Vector3 point) { SetMinMax(Vector3.Min(min, point), Vector3.Max(max, point)); }

		public Vector3 ClosestPoint(Vector3 point) { return Vector3.Max(min, Vector3.Min(max, point)); }
	}
}
