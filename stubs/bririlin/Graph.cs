// Stand-in for the framework's easing curve: from start to end over duration frames.
namespace bririlin.unity.graph
{
	public static class Graph
	{
		public static int Easing(int start, int end, int duration, int t)
		{
			return Easing(start, end, duration, t, 50);
		}

		/** power は 0 で等速、100 で二次の減速 (その間は混ぜる)。t は 0..duration に収める */
		public static int Easing(int start, int end, int duration, int t, int power)
		{
			return (int)Easing((long)start, end, duration, t, power);
		}

		public static long Easing(long start, long end, int duration, int t, int power)
		{
			if (duration <= 0 || t >= duration) return end;
			if (t <= 0) return start;
			float p = (float)t / duration;
			float q = 1 - (1 - p) * (1 - p);
			float r = (p * (100 - power) + q * power) / 100f;
			return start + (long)((end - start) * r);
		}
	}
}
