// Stand-in for the framework's text layout: wraps text (<br>, \n, color tags) to a width, types it out frame by frame, draws through Graphics.
namespace bririlin.unity.ui
{
	public class TextLayout
	{
		private const int VCENTER = 32;

		private readonly bool typing_;
		private int width_ = 240;
		private int lineSpace_;
		private int fontSize_ = Font.SIZE;
		private int color_;
		/** 1フレームに出す文字数 × 1000 */
		private int speed_ = 1000;
		private string text_ = string.Empty;
		private System.Collections.Generic.List<string> lines_ = new System.Collections.Generic.List<string>();
		private int length_;
		/** 出した文字数 × 1000 */
		private int shown_;

		public TextLayout() : this(true, false)
		{
		}

		/** typing: 一文字ずつ出す。scroll: 呼び出し側が GetHeight と GetLineStep でページを分ける */
		public TextLayout(bool typing, bool scroll)
		{
			typing_ = typing;
		}

		public void SetSize(int width, int height)
		{
			width_ = width;
			Layout();
		}

		public void SetLineSpace(int lineSpace)
		{
			lineSpace_ = lineSpace;
		}

		public void SetFontSize(int size)
		{
			fontSize_ = size;
			Layout();
		}

		public void SetColor(int color)
		{
			color_ = color;
		}

		public void SetSpeed(int speed)
		{
			speed_ = speed;
		}

		/** 文字数の確認 (どの呼び出しも -1: 確認しない) */
		public void SetTextCheckSize(int size)
		{
		}

		public void SetText(string text)
		{
			text_ = text;
			Layout();
			shown_ = typing_ ? 0 : length_ * 1000;
		}

		/** 一フレーム分の文字を出す */
		public void Frame()
		{
			shown_ = System.Math.Min(shown_ + speed_, length_ * 1000);
		}

		/** 全部出す */
		public void Flush()
		{
			shown_ = length_ * 1000;
		}

		public bool IsEnd()
		{
			return shown_ >= length_ * 1000;
		}

		public int GetLineStep()
		{
			return fontSize_ + lineSpace_;
		}

		public int GetHeight()
		{
			return lines_.Count * GetLineStep() - lineSpace_;
		}

		/** 出した文字までを (x, y) から描く */
		public void Draw(Graphics g, int x, int y)
		{
			TextFormat tf = TextFormat.Create(fontSize_ + ",,");
			g.SetColor(color_);
			int rest = shown_ / 1000;
			for (int i = 0; i < lines_.Count && rest > 0; i++) {
				string line = lines_[i].Length <= rest ? lines_[i] : lines_[i].Substring(0, rest);
				rest -= lines_[i].Length;
				g.DrawString(tf, line, x, y + i * GetLineStep(), Graphics.TOP | Graphics.LEFT);
			}
		}

		private void Layout()
		{
			lines_ = Wrap(text_, new Font(fontSize_), width_);
			length_ = 0;
			foreach (string line in lines_) length_ += line.Length;
		}

		// ---- static ---

		public static void Draw(Graphics g, string text, int x, int y, int w, int h, int color, int lineSpace, int anchor)
		{
			Draw(null, g, text, x, y, w, h, color, lineSpace, anchor);
		}

		/** 枠 (x, y, w, h) の中に折り返して描く。anchor の HCENTER/RIGHT は横、32 は縦の中央 */
		public static void Draw(TextFormat format, Graphics g, string text, int x, int y, int w, int h, int color, int lineSpace, int anchor)
		{
			Font font = g.GetFont(format);
			System.Collections.Generic.List<string> lines = Wrap(text, font, w);
			int step = font.GetHeight() + lineSpace;
			if ((anchor & VCENTER) != 0) {
				y += (h - (lines.Count * step - lineSpace)) / 2;
			}
			if ((anchor & Graphics.HCENTER) != 0) {
				x += w / 2;
			} else if ((anchor & Graphics.RIGHT) != 0) {
				x += w;
			}
			g.SetColor(color);
			for (int i = 0; i < lines.Count; i++) {
				g.DrawString(format, lines[i], x, y + i * step, anchor & (Graphics.HCENTER | Graphics.RIGHT));
			}
		}

		/** 色タグを除き、<br> と改行で分け、幅を超える所で折り返す */
		private static System.Collections.Generic.List<string> Wrap(string text, Font font, int width)
		{
			System.Collections.Generic.List<string> lines = new System.Collections.Generic.List<string>();
			string plain = StripTags(text.Replace("<br>", "\n"));
			foreach (string para in plain.Split('\n')) {
				string line = string.Empty;
				foreach (char c in para) {
					if (line.Length > 0 && font.StringWidth(line + c) > width) {
						lines.Add(line);
						line = string.Empty;
					}
					line += c;
				}
				lines.Add(line);
			}
			return lines;
		}

		/** <co=rrggbb> と </co> を除く */
		public static string StripTags(string text)
		{
			return System.Text.RegularExpressions.Regex.Replace(text, "</?co[^>]*>", string.Empty);
		}
	}
}
