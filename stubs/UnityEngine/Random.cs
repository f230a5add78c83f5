// Stands in for Unity's engine: UnityEngine.Random, seeded so runs and tests repeat (Random.InitState).
namespace UnityEngine
{
	public static class Random
	{
		static System.Random _rng = new System.Random();

		public static void InitState(int seed) { _rng = new System.Random(seed); }

		// In [0, 1], both ends included.
		public static float value { get { return _rng.Next(0x1000001) / (float)0x1000000; } }

		// Max exclusive.
		public static int Range(int min, int max) { return min < max ? _rng.Next(min, max) : min; }

		// Max inclusive.
		public static float Range(float min, float max) { return min + (max - min) * value; }

		public static Vector2 insideUnitCircle
		{
			get
			{
				float angle = value * 2 * Mathf.PI, r = Mathf.Sqrt(value);
				return new Vector2(r * Mathf.Cos(angle), r * Mathf.Sin(angle));
			}
		}
	}
}
