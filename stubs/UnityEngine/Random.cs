// Stand-in for UnityEngine.Random (Unity's global random source), on a seedable System.Random.
using System;

namespace UnityEngine
{
	public static class Random
	{
		private static System.Random _random = new System.Random();

		// Reseeds the generator (Unity's Random.InitState), so runs can repeat.
		public static void InitState(int seed)
		{
			_random = new System.Random(seed);
		}

		// Random float in [0, 1], both ends included.
		public static float value
		{
			get { return (float)(_random.Next(0, int.MaxValue) / (double)(int.MaxValue - 1)); }
		}

		// Random float between min and max, both included.
		public static float Range(float min, float max)
		{
			return min + (max - min) * value;
		}

		// Random int from min (included) to max (excluded); min when they are equal.
		public static int Range(int min, int max)
		{
			if (min == max)
				return min;
			if (min < max)
				return _random.Next(min, max);
			return _random.Next(max + 1, min + 1);
		}
	}
}
