// Stand-in for the framework's resource loader: the art and sound are missing, so every image, sprite and sound is a blank one.
namespace bririlin.unity.ui
{
	public class ResourceManager
	{
		public readonly ResourceArray<Image> img = new ResourceArray<Image>(i => new Image("img" + i));
		public readonly ResourceArray<Seb> seb = new ResourceArray<Seb>(i => new Seb(i));
		public readonly ResourceArray<Sound> sound = new ResourceArray<Sound>(i => new Sound(i));

		public ResourceManager(string imgFile) : this(imgFile, null, null, null, null, null, null)
		{
		}

		/** ファイル名 (画像, スプライト, 他5つ): 中身はどれも無い */
		public ResourceManager(string imgFile, string sebFile, string file3, string file4, string file5, string file6, string file7)
		{
		}

		/** レコードから読む (データは無く、白紙のまま) */
		public void Load(byte[] data, int mode)
		{
		}

		public void DrawSeb(Graphics g, int x, int y, int index)
		{
			DrawSeb(g, x, y, index, 0);
		}

		public void DrawSeb(Graphics g, int x, int y, int index, int frame)
		{
			seb[index].DrawFrame(g, x, y, img, frame);
		}

		public void Dispose()
		{
		}
	}
}
