// Stand-in for the framework's text format "size,prefix,+dy" (font size, style prefix, vertical offset).
namespace bririlin.unity.ui
{
	public class TextFormat
	{
		private int size_ = -1;
		private int offsetY_;

		/** 例: "10,,+1" は 10 px で 1 px 下げる */
		public static TextFormat Create(string format)
		{
			TextFormat tf = new TextFormat();
			string[] parts = format.Split(',');
			if (parts[0].Length > 0) tf.size_ = int.Parse(parts[0]);
			if (parts.Length > 2 && parts[2].Length > 0) tf.offsetY_ = int.Parse(parts[2]);
			return tf;
		}

		/** 文字の大きさ (指定がなければ -1) */
		public int GetFont()
		{
			return size_;
		}

		public int GetOffsetY()
		{
			return offsetY_;
		}
	}
}
