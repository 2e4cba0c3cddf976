// Stand-in for the framework's renderer: draws no pixels, records what each frame draws (strings with their position, image and sprite names) for the host; strings outside the clip are not recorded.
namespace bririlin.unity.ui
{
	public class Graphics
	{
		// 配置 (anchor)
		public const int TOP = 0;
		public const int LEFT = 1;
		public const int HCENTER = 2;
		public const int RIGHT = 4;
		public const int ALIGN_CENTRAL = HCENTER;
		public const int ALIGN_RIGHT = RIGHT;

		/** 描いたもの: 文字列 (text) か画像・スプライト (picture)。x, y は左上 */
		public class Drawn
		{
			public int x, y, color;
			public string text;
			public string picture;
		}

		private readonly System.Collections.Generic.List<Drawn> drawn_ = new System.Collections.Generic.List<Drawn>();
		private int color_;
		private int originX_;
		private int originY_;
		/** 描ける範囲 (画面の座標、幅 -1 は制限なし) */
		private int clipX_, clipY_, clipW_ = -1, clipH_;

		public static int GetColorOfRGB(int r, int g, int b)
		{
			return (r << 16) | (g << 8) | b;
		}

		/** 新しいフレーム: 記録を消して原点を戻す */
		public void Reset()
		{
			drawn_.Clear();
			originX_ = 0;
			originY_ = 0;
			clipW_ = -1;
		}

		/** このフレームに描いたもの (描いた順) */
		public System.Collections.Generic.List<Drawn> GetDrawn()
		{
			return drawn_;
		}

		public void SetColor(int color)
		{
			color_ = color;
		}

		public void SetColor(int r, int g, int b)
		{
			color_ = GetColorOfRGB(r, g, b);
		}

		public void SetOrigin(int x, int y)
		{
			originX_ = x;
			originY_ = y;
		}

		public int GetOriginX()
		{
			return originX_;
		}

		public int GetOriginY()
		{
			return originY_;
		}

		public Font GetFont(TextFormat format)
		{
			return new Font(format == null || format.GetFont() == -1 ? Font.SIZE : format.GetFont());
		}

		// ---- strings ---

		public void DrawString(string text, int x, int y)
		{
			DrawString(null, text, x, y, TOP | LEFT);
		}

		public void DrawString(string text, int x, int y, int anchor)
		{
			DrawString(null, text, x, y, anchor);
		}

		public void DrawString(TextFormat format, string text, int x, int y)
		{
			DrawString(format, text, x, y, TOP | LEFT);
		}

		public void DrawString(TextFormat format, string text, int x, int y, int anchor)
		{
			int width = GetFont(format).StringWidth(text);
			if ((anchor & HCENTER) != 0) {
				x -= width / 2;
			} else if ((anchor & RIGHT) != 0) {
				x -= width;
			}
			if (format != null) y += format.GetOffsetY();
			x += originX_;
			y += originY_;
			// 範囲の外の行は見えない
			if (clipW_ >= 0 && (y < clipY_ || y >= clipY_ + clipH_ || x + width <= clipX_ || x >= clipX_ + clipW_)) return;
			drawn_.Add(new Drawn { x = x, y = y, color = color_, text = text });
		}

		/** 色タグ (<co=rrggbb>…</co>) 付きの文字列 */
		public void DrawString2(string text, int x, int y, int anchor)
		{
			DrawString(null, TextLayout.StripTags(text), x, y, anchor);
		}

		public void DrawString2(TextFormat format, string text, int x, int y)
		{
			DrawString(format, TextLayout.StripTags(text), x, y, TOP | LEFT);
		}

		/** 縁取り文字 */
		public void DrawStringBold(string text, int x, int y, int edgeColor, int anchor)
		{
			DrawString(null, text, x, y, anchor);
		}

		/** 色タグ付きの文字列を幅 width で描く */
		public void DrawText(TextFormat format, string text, int x, int y, int width, int anchor)
		{
			TextLayout.Draw(format, this, text, x, y, width, 0, color_, 0, anchor);
		}

		// ---- images ---

		public void DrawImage(Image image, int x, int y, int sx, int sy, int w, int h)
		{
			DrawPicture(image.ToString(), x, y);
		}

		public void DrawScaledImage(Image image, int dx, int dy, int dw, int dh, int sx, int sy, int sw, int sh)
		{
			DrawPicture(image.ToString(), dx, dy);
		}

		public void DrawScaledImage(Image image, int dx, int dy, float dw, float dh, int sx, int sy, int sw, int sh)
		{
			DrawPicture(image.ToString(), dx, dy);
		}

		/** スプライトや画像を記録する */
		public void DrawPicture(string name, int x, int y)
		{
			drawn_.Add(new Drawn { x = x + originX_, y = y + originY_, color = color_, picture = name });
		}

		// ---- shapes and modes: nothing to record ---

		public void FillRect(int x, int y, int w, int h) { }
		public void DrawRect(int x, int y, int w, int h) { }
		public void DrawLine(int x1, int y1, int x2, int y2) { }
		public void DrawLine(int x1, int y1, int x2, int y2, int width) { }
		/** x, y は原点から */
		public void SetClip(int x, int y, int w, int h)
		{
			clipX_ = x + originX_;
			clipY_ = y + originY_;
			clipW_ = w;
			clipH_ = h;
		}

		public void ClearClip()
		{
			clipW_ = -1;
		}

		public void SetRenderMode() { }
		public void SetRenderMode(int mode, int alpha) { }
		public void SetRenderMode(int mode, int alpha, int value) { }
		public void SetRenderMode(bririlin.unity.graphics.RENDERMODES mode, int alpha) { }
		public void SetRenderMode(bririlin.unity.graphics.RENDERMODES mode, int alpha, int value) { }
		public void SetCameraDepth(int depth) { }
		public void SetSharpnessEnable(bool enable) { }
		public void SetSharpnessEnable(bool enable, int level, int offsetX, int offsetY) { }
		public void PushMatrix(Matrix matrix) { }
		public void PopMatrix() { }
	}
}
