// Stand-in for the platform application: a 240 x 320 portrait screen that always has focus and never rotates.
namespace bririlin.unity.form
{
	public class IApplication
	{
		private static IApplication current_;

		public IApplication()
		{
			current_ = this;
		}

		/** 最後に作られたアプリ (Main.Start が作る) */
		public static IApplication GetCurrentApp()
		{
			return current_;
		}

		public int GetWidth()
		{
			return 240;
		}

		public int GetHeight()
		{
			return 320;
		}

		/** 画面の向き (0: 縦) */
		public int GetOrientation()
		{
			return 0;
		}

		/** 向きを固定する (-1 で回転自由)。画面は回らない */
		public void SetOrientation(int orientation)
		{
		}

		public void ResetOrientation()
		{
		}

		public bool Focus()
		{
			return true;
		}

		/** 体験版のパッケージ名 (最後の一字を除くと正式版) */
		public string GetPackageName()
		{
			return "com.example.innL";
		}
	}
}
