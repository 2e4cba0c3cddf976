using bririlin.unity.form;
using bririlin.unity.ui;
using data;
using form;

namespace main
{
	// 起動・リソース・描画の補助
	public partial class AppData
	{
		private static AppData instance_;
		private static System.Random random_ = new System.Random ();

		public FormBase frmBoot_;
		public TitleForm frmTitle_;
		public GameForm frmGame_;

		public ResourceManager resCom_;
		public ResourceManager resGame_;
		public ResourceManager resBody_;
		public ResourceManager resChip_;
		public ResourceManager resChipSeason_;
		public ResourceManager resGuide_;
		public ResourceManager resSound_;
		public int loadedChipResourceSeason_ = -1;

		// ソフトキーの表示名 (SOFT_* 順)
		public static string[] softLabels_ = {
			"", "もどる", "ｷｬﾝｾﾙ", "ﾒﾆｭｰ", "ｾｰﾌﾞ", "ｻｲﾄ", "ﾋﾝﾄ",
			"並替", "詳細", "改名", "辞典", "回転", "終了"
		};

		public static AppData GetInstance ()
		{
			if (instance_ == null)
				instance_ = new AppData ();
			return instance_;
		}

		public static int Clamp (int value, int min, int max)
		{
			return ClampMin (ClampMax (value, max), min);
		}

		public static int ClampMin (int value, int min)
		{
			return (value < min) ? min : value;
		}

		public static int ClampMax (int value, int max)
		{
			return (max < value) ? max : value;
		}

		public static long ClampMax (long value, long max)
		{
			return (max < value) ? max : value;
		}

		public static int Min (int a, int b)
		{
			return (a < b) ? a : b;
		}

		public static int Max (int a, int b)
		{
			return (a < b) ? b : a;
		}

		public static int Random (int n)
		{
			return random_.Next (n);
		}

		public static void Gc ()
		{
			System.GC.Collect ();
		}

		public bool IsTopForm (FormBase f)
		{
			return global::form.FormManager.GetInstance ().GetTopForm () == f;
		}

		public bool IsPushSoftLabel (int label)
		{
			return IsPushSoftLabel (label, 0);
		}

		public bool IsPushSoftLabel (int label, int key)
		{
			throw new System.NotImplementedException ();
		}

		public bool RemoveAllMenuForms ()
		{
			throw new System.NotImplementedException ();
		}

		public void PlayBgm (int id)
		{
			throw new System.NotImplementedException ();
		}

		public void PlaySe (int id)
		{
			throw new System.NotImplementedException ();
		}

		public void PlayJingle (int id)
		{
			throw new System.NotImplementedException ();
		}

		public void DrawWindow (Graphics g, int width, int height, int adjust, string title)
		{
			throw new System.NotImplementedException ();
		}

		public void DrawBox (Graphics g, int left, int top, int right, int bottom)
		{
			throw new System.NotImplementedException ();
		}

		public int[] DrawCommand (Graphics g, string str, int x, int y, int anchor, bool active, int margin, bool cursor, SubForm form, int frame)
		{
			throw new System.NotImplementedException ();
		}

		public void DrawHuman (Graphics g, int x, int y, int motion, int frame, int type, Character chara)
		{
			DrawHuman (g, x, y, motion, frame, type, chara, 0);
		}

		public void DrawHuman (Graphics g, int x, int y, int motion, int frame, int type, Character chara, int flag)
		{
			throw new System.NotImplementedException ();
		}

		public void DrawResident (Graphics g, int x, int y, int seb, int frame, int talk)
		{
			throw new System.NotImplementedException ();
		}

		public void DrawFukidashi (Graphics g, int x, int y, int type, int frame, int flag)
		{
			throw new System.NotImplementedException ();
		}

		public void DrawSeb (Graphics g, int x, int y, Seb seb, ResourceArray<Image> img, int frame, int scaleX, int scaleY)
		{
			throw new System.NotImplementedException ();
		}

		public void DrawSeb (Graphics g, int x, int y, Seb seb, ResourceArray<Image> img, int frame, int scaleX, int scaleY, int width)
		{
			throw new System.NotImplementedException ();
		}

		public void DrawSebScale (Graphics g, int x, int y, Seb seb, int frame, int width)
		{
			DrawSebScale (g, x, y, seb, frame, width, -1);
		}

		public void DrawSebScale (Graphics g, int x, int y, Seb seb, int frame, int width, int height)
		{
			throw new System.NotImplementedException ();
		}

		public void DrawSebRepeat (Graphics g, int x, int y, Seb seb, int frame, int width)
		{
			throw new System.NotImplementedException ();
		}

		public void DrawNumImage (Graphics g, int seb, long value, int x, int y)
		{
			throw new System.NotImplementedException ();
		}

		public void DrawNumImage (Graphics g, int seb, string num, int x, int y)
		{
			throw new System.NotImplementedException ();
		}

		public void DrawNumImage (Graphics g, int seb, string num, int x, int y, int space)
		{
			throw new System.NotImplementedException ();
		}

		public void DrawNumImage (Graphics g, int seb, string num, int x, int y, int space, int anchor)
		{
			throw new System.NotImplementedException ();
		}

		public void DrawNumImage (Graphics g, int seb, string head, int value, string tail, int x, int y, int space, int anchor)
		{
			throw new System.NotImplementedException ();
		}

		public void DrawFillArcRect (Graphics g, int x, int y, int width, int height, int round, int fillR, int fillG, int fillB, int lineR, int lineG, int lineB)
		{
			throw new System.NotImplementedException ();
		}
	}
}
