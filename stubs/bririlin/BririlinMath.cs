// Stand-in for the framework's hit-test math (rectangles are x, y, width, height; the far edges are outside).
namespace bririlin.unity.math
{
	public static class BririlinMath
	{
		public static bool CheckHitPointRect(int px, int py, int x, int y, int w, int h)
		{
			return x <= px && px < x + w && y <= py && py < y + h;
		}

		public static bool CheckHitRect(int x1, int y1, int w1, int h1, int x2, int y2, int w2, int h2)
		{
			return x1 < x2 + w2 && x2 < x1 + w1 && y1 < y2 + h2 && y2 < y1 + h1;
		}
	}
}
