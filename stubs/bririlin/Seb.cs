// Stand-in for the framework's sprite sequence: a blank one-frame sprite of one 16 x 16 part that records its name when drawn.
namespace bririlin.unity.ui
{
	public class Seb
	{
		/** 白紙の部品の大きさ */
		public const int SIZE = 16;

		private readonly int id_;

		public Seb(int id)
		{
			id_ = id;
		}

		public int GetMaxFrame()
		{
			return 1;
		}

		/** アニメを一つ進める (一枚しかない) */
		public void Frame()
		{
		}

		public void Draw(Graphics g, int x, int y, ResourceArray<Image> img)
		{
			DrawFrame(g, x, y, img, 0, -1);
		}

		public void Draw(Graphics g, int x, int y, ResourceArray<Image> img, int option)
		{
			DrawFrame(g, x, y, img, 0, option);
		}

		public void DrawFrame(Graphics g, int x, int y, ResourceArray<Image> img)
		{
			DrawFrame(g, x, y, img, 0, -1);
		}

		public void DrawFrame(Graphics g, int x, int y, ResourceArray<Image> img, int frame)
		{
			DrawFrame(g, x, y, img, frame, -1);
		}

		public void DrawFrame(Graphics g, int x, int y, ResourceArray<Image> img, int frame, int option)
		{
			g.DrawPicture("seb" + id_ + ":" + frame, x, y);
		}

		/** 部品 {?, 画像番号, 切り出し x, y, w, h, ずらし x, y} (白紙の部品は一つ) */
		public int[] GetSprite(int frame, int index)
		{
			return new int[] { 0, 0, 0, 0, SIZE, SIZE, 0, 0 };
		}

		public int[][] GetSprites(int frame)
		{
			return new int[][] { GetSprite(frame, 0) };
		}
	}
}
