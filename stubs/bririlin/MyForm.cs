// Stand-in for the framework's form key names (the same key bits as Canvas).
namespace bririlin.unity.util
{
	public static class MyForm
	{
		public const int KEY_LEFT = bririlin.unity.ui.Canvas.LEFT;
		public const int KEY_UP = bririlin.unity.ui.Canvas.UP;
		public const int KEY_RIGHT = bririlin.unity.ui.Canvas.RIGHT;
		public const int KEY_DOWN = bririlin.unity.ui.Canvas.DOWN;
	}
}
