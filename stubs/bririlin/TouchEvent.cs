// Stand-in for the framework's touch event: type (0 drag start, 8 dragging, 1 drag end, 5 tap released, 12 pinch), position, drag delta, pinch step, touched component.
namespace bririlin.unity.surface
{
	public class TouchEvent
	{
		public const int PUSH_RELEASED = 5;

		public int type;
		public int x, y;
		public int dx, dy;
		public int pinch;
		public TouchComponent component;

		public TouchEvent(int type, TouchComponent component, int x, int y)
		{
			this.type = type;
			this.component = component;
			this.x = x;
			this.y = y;
		}
	}
}
