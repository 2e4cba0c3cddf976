// Stand-in for the framework's touch-area options: flag bits, drag steps, extra values.
namespace bririlin.unity.surface
{
	public class TouchOption
	{
		public int flag_;
		public int dragX_, dragY_;
		public int[] values_;

		public static TouchOption Create(int flag)
		{
			return new TouchOption { flag_ = flag };
		}

		public static TouchOption Create(int[] values)
		{
			return new TouchOption { values_ = values };
		}

		/** ドラッグを受ける (x, y の刻み) */
		public static TouchOption Drag(int dx, int dy)
		{
			return new TouchOption { dragX_ = dx, dragY_ = dy };
		}

		public TouchOption Flag(int flag)
		{
			flag_ |= flag;
			return this;
		}
	}
}
