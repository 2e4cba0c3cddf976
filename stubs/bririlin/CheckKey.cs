// Stand-in for the framework's key names (the same key bits as Canvas).
namespace bririlin.unity.util
{
	public enum CheckKey
	{
		KEY_NUM5 = 1 << 5,
		KEY_NUMPOUND = 1 << 11,
		KEY_LEFT = bririlin.unity.ui.Canvas.LEFT,
		KEY_UP = bririlin.unity.ui.Canvas.UP,
		KEY_RIGHT = bririlin.unity.ui.Canvas.RIGHT,
		KEY_DOWN = bririlin.unity.ui.Canvas.DOWN,
		KEY_CENTER = bririlin.unity.ui.Canvas.MASK_ENTER,
	}
}
