// Stand-in for the framework's font: 12 px per full-width character, 6 px per half-width one (scaled with the size).
namespace bririlin.unity.ui
{
	public class Font
	{
		public const int SIZE = 12;

		private readonly int size_;

		public Font(int size)
		{
			size_ = size;
		}

		public int GetHeight()
		{
			return size_;
		}

		public int StringWidth(string text)
		{
			int width = 0;
			foreach (char c in text) {
				width += (c < 0x80 || (0xff61 <= c && c <= 0xff9f)) ? size_ / 2 : size_;
			}
			return width;
		}

		public int StringWidth(TextFormat format, string text)
		{
			return (format == null || format.GetFont() == -1 ? this : new Font(format.GetFont())).StringWidth(text);
		}

		public int StringWidthF(string text)
		{
			return StringWidth(text);
		}
	}
}
