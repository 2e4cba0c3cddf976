// Stand-in for the framework's touch-area options: flag bits (the drag steps and extra values are not kept).
namespace bririlin.unity.surface
{
	public class TouchOption
	{
		public int flag_;

		public static TouchOption Create(int flag)
		{
			return new TouchOption { flag_ = flag };
		}

		public static TouchOption Create(int[] values)
		{
			return new TouchOption();
		}

		/** ドラッグを受ける (x, y の刻み) */
		public static TouchOption Drag(int dx, int dy)
		{
			return new TouchOption();
		}

		public TouchOption Flag(int flag)
		{
			flag_ |= flag;
			return this;
		}
	}
}
