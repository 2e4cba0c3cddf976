// Stand-in for the framework's java.lang.Math port (Math.abs).
namespace java.lang
{
	public static class JMath
	{
		public static int Abs(int a) { return a < 0 ? -a : a; }
		public static long Abs(long a) { return a < 0 ? -a : a; }
		public static float Abs(float a) { return a < 0 ? -a : a; }
	}
}
