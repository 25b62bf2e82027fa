// Stand-in for the Unity engine: Random, backed by one System.Random.
namespace UnityEngine
{
	public static class Random
	{
		static System.Random sRandom = new System.Random();

		// Setting it restarts the sequence from that seed.
		public static int seed { set { sRandom = new System.Random(value); } }

		// 0..1, both ends included.
		public static float value { get { return (float)(sRandom.Next() / (double)(int.MaxValue - 1)); } }

		// Both ends included.
		public static float Range(float min, float max) { return min + (max - min) * value; }

		// The max is excluded; min when both are equal.
		public static int Range(int min, int max)
		{
			if (min < max)
				return sRandom.Next(min, max);
			return min > max ? sRandom.Next(max + 1, min + 1) : min;
		}
	}
}
