// Stand-in for UnityEngine.Random (Unity 4 API): random numbers from a seeded System.Random.
namespace UnityEngine
{
	public static class Random
	{
		private static System.Random s_random = new System.Random(0);
		private static int s_seed;

		public static int seed
		{
			get { return s_seed; }
			set { s_seed = value; s_random = new System.Random(value); }
		}

		// min inclusive, max exclusive (if max < min: between max exclusive and min inclusive)
		public static int Range(int min, int max)
		{
			if (min == max) return min;
			if (max > min) return s_random.Next(min, max);
			return s_random.Next(max + 1, min + 1);
		}

		internal static void Reset()
		{
			seed = 0;
		}
	}
}
