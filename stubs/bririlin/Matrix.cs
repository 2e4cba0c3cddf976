// Stand-in for the framework's drawing matrix: nothing is transformed, since nothing is drawn.
namespace bririlin.unity.ui
{
	public class Matrix
	{
		public static Matrix ScaleTemporary(float sx, float sy, int cx, int cy)
		{
			return new Matrix();
		}
	}
}
