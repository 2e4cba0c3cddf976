// Stand-in for the framework's touch area: id, value handed to the form, where it was painted and its size and options.
namespace bririlin.unity.surface
{
	public class TouchComponent
	{
		/** 建設タブの値の上位 (下位16ビットはカテゴリ) */
		public const int TYPE_BUILDTAB = 0x50000;

		public int id;
		public int value;
		public int paintX, paintY;
		public int width, height;
		public TouchOption option;

		public TouchComponent(int id, int value, int paintX, int paintY, int width, int height, TouchOption option)
		{
			this.id = id;
			this.value = value;
			this.paintX = paintX;
			this.paintY = paintY;
			this.width = width;
			this.height = height;
			this.option = option;
		}
	}
}
