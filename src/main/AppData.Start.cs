/*
 * Gives the game one shared AppData object with its resource managers, plus helpers for clamping,
 * random numbers, soft-key checks, closing menus, sound and drawing. CreateInstance replaces the
 * shared object and loads the system save, while GetInstance only creates one, without loading,
 * when none exists. Soft-key checks compare the label text shown on either soft key with
 * softLabels_, so a label is found by its text, not by which key carries it. DrawWindow and
 * DrawResident-style helpers take the game's Graphics, and the window is centred on x 120, the
 * middle of the 240-wide screen.
 */
using bririlin.unity.form;
using bririlin.unity.ui;
using data;
using form;
using java.lang;

namespace main
{
	// 起動・リソース・描画の補助
	public partial class AppData
	{
		/// <summary>
		/// CreateInstance overwrites this, so references taken earlier keep pointing at the old
		/// object.
		/// </summary>
		private static AppData instance_;
		/// <summary>
		/// One generator for the whole process; Random(n) gives 0 to n-1, and gives 0 when n is 0,
		/// as System.Random.Next does.
		/// </summary>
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
			// Creates the object on first call without reading the system save; only
			// CreateInstance calls LoadSystem.
			if (instance_ == null)
				instance_ = new AppData ();
			return instance_;
		}

		/** 起動: 新しいデータを作り、システムのセーブを読む */
		public static AppData CreateInstance ()
		{
			// Always builds a new object, so the constructor's ResetData runs first and LoadSystem
			// then reads the system save into it.
			instance_ = new AppData ();
			instance_.LoadSystem ();
			return instance_;
		}

		// リソース (絵と音は無いので、どれも白紙) とデータ一覧
		private AppData ()
		{
			resCom_ = new ResourceManager ("com.inf");
			resGame_ = new ResourceManager ("game.inf");
			resBody_ = new ResourceManager ("body.inf");
			resChip_ = new ResourceManager ("chip.inf");
			resGuide_ = new ResourceManager ("guide.inf");
			resSound_ = new ResourceManager ("sound.inf");
			ResetData ();
		}

		public static int Clamp (int value, int min, int max)
		{
			// Upper bound first, then lower, so when min is above max the result is min: Clamp(15,
			// 0, 10) gives 10, Clamp(5, 8, 3) gives 8.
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

		/** label の付いたソフトキー (または key) がこのフレームに押されたか */
		public bool IsPushSoftLabel (int label, int key)
		{
			// label indexes softLabels_, so it must be 0 to 12. A soft key counts only when pulsed
			// this frame and its shown text equals the label: SOFTKEY2 pulsed while the second
			// soft key shows 'ﾒﾆｭｰ' matches label 3. The extra key is tested only when non-zero.
			Canvas canvas = Canvas.GetInstance ();
			string text = softLabels_ [label];
			if (canvas.CheckKeyPulse (Canvas.SOFTKEY1) && text == canvas.GetPushedSoftLabel (0))
				return true;
			if (canvas.CheckKeyPulse (Canvas.SOFTKEY2) && text == canvas.GetPushedSoftLabel (1))
				return true;
			return key != 0 && canvas.CheckKeyPulse (key);
		}

		/** メニューをすべて閉じる (メニューから積んだ画面は残る) */
		public bool RemoveAllMenuForms ()
		{
			global::form.FormManager formMan = global::form.FormManager.GetInstance ();
			// Walks from the top of the stack down, so popping form i does not shift the indices
			// of forms not yet visited.
			for (int i = formMan.GetFormsNum () - 1; i >= 0; i--) {
				SubForm f = formMan.GetForm (i) as SubForm;
				if (f != null && f.IsMenu ())
					formMan.Pop (f);
			}
			return true;
		}

		public void PlayBgm (int id)
		{
			// Main.jingle_ is cleared before the BGM starts, so no jingle sound is held while it
			// plays.
			Main.jingle_ = null;
			SoundPlayer.GetInstance ().Play (resSound_.sound [id]);
		}

		public void PlaySe (int id)
		{
			SoundPlayer.GetInstance ().Play (resSound_.sound [id]);
		}

		/** ジングル (鳴り終わると BGM に戻る) */
		public void PlayJingle (int id)
		{
			// Stored before Play so Main.jingle_ already names this sound while it plays.
			Main.jingle_ = resSound_.sound [id];
			SoundPlayer.GetInstance ().Play (resSound_.sound [id]);
		}

		/** 画面の中央 (上下は adjust ずらす) に、題の帯の付いた窓を描く */
		public void DrawWindow (Graphics g, int width, int height, int adjust, string title)
		{
			// Width 200, height 100, adjust 0 gives left 20, top 70; the frame colour also fills
			// the title band, and the title goes in white 2 pixels below the top, centred at x
			// 120.
			int left = 120 - width / 2;
			int top = 120 - height / 2 + adjust;
			g.SetColor (Graphics.GetColorOfRGB (255, 248, 232));
			g.FillRect (left, top, width, height);
			g.SetColor (Graphics.GetColorOfRGB (77, 62, 56));
			g.DrawRect (left, top, width, height);
			g.FillRect (left, top, width, MyFormBase.TITLE_HEIGHT);
			g.SetColor (Graphics.GetColorOfRGB (255, 255, 255));
			g.DrawString (title, 120, top + 2, Graphics.HCENTER);
		}

		public void DrawBox (Graphics g, int left, int top, int right, int bottom)
		{
			g.SetColor (Graphics.GetColorOfRGB (255, 255, 255));
			g.FillRect (left, top, right - left, bottom - top);
			g.SetColor (Graphics.GetColorOfRGB (178, 160, 140));
			g.DrawRect (left, top, right - left, bottom - top);
		}

		/** ボタンの文字を描き、選べる時は指を添える。戻り値はタッチの範囲 {x, y, 幅, 高さ} */
		public int[] DrawCommand (Graphics g, string str, int x, int y, int anchor, bool active, int margin, bool cursor, SubForm form, int frame)
		{
			// The current font measures str; HCENTER shifts the left edge by half the width, RIGHT
			// by the whole width, any other anchor keeps x as the left edge.
			Font font = g.GetFont (null);
			int width = font.StringWidth (str);
			int left = x;
			if ((anchor & Graphics.HCENTER) != 0)
				left -= width / 2;
			else if ((anchor & Graphics.RIGHT) != 0)
				left -= width;
			g.DrawString (str, left, y);
			// frame % 20 / 10 is 0 for frames 0-9 and 1 for 10-19, so the finger, 18 pixels left
			// of the text, moves 1 pixel every 10 frames.
			if (cursor && active && IsTopForm (form))
				resCom_.DrawSeb (g, left - 18 - frame % 20 / 10, y, RESCOM_SEB_FINGER_R);
			// Touch rectangle grows by margin on each side: width 40 centred at x 120 with margin
			// 4 gives {96, y - 4, 48, font height + 8}.
			return new int[] { left - margin, y - margin, width + margin * 2, font.GetHeight () + margin * 2 };
		}

		public void DrawHuman (Graphics g, int x, int y, int motion, int frame, int type, Character chara)
		{
			DrawHuman (g, x, y, motion, frame, type, chara, 0);
		}

		/** 人の体 (motion の絵の frame 枚目) */
		public void DrawHuman (Graphics g, int x, int y, int motion, int frame, int type, Character chara, int flag)
		{
			resBody_.DrawSeb (g, x, y, motion, frame);
		}

		/** 登場人物の立ち絵 (talk は人物の絵の番号、-1 は無し) */
		public void DrawResident (Graphics g, int x, int y, int seb, int frame, int talk)
		{
			// The picture name is built from talk, seb and frame: talk 3, seb 1, frame 0 gives
			// "resident3:1:0".
			if (talk < 0)
				return;
			g.DrawPicture ("resident" + talk + ":" + seb + ":" + frame, x, y);
		}

		/** 吹き出し (type 番目) */
		public void DrawFukidashi (Graphics g, int x, int y, int type, int frame, int flag)
		{
			resGame_.DrawSeb (g, x, y, RESGAME_SEB_FUKIDASHI, type);
		}

		/** 拡大率は 1000 分率 */
		public void DrawSeb (Graphics g, int x, int y, Seb seb, ResourceArray<Image> img, int frame, int scaleX, int scaleY)
		{
			seb.DrawFrame (g, x, y, img, frame);
		}

		/** 幅 width までを描く */
		public void DrawSeb (Graphics g, int x, int y, Seb seb, ResourceArray<Image> img, int frame, int scaleX, int scaleY, int width)
		{
			if (width > 0)
				seb.DrawFrame (g, x, y, img, frame);
		}

		public void DrawSebScale (Graphics g, int x, int y, Seb seb, int frame, int width)
		{
			DrawSebScale (g, x, y, seb, frame, width, -1);
		}

		/** 幅 width (高さ height、-1 は縦横比のまま) に伸ばして描く */
		public void DrawSebScale (Graphics g, int x, int y, Seb seb, int frame, int width, int height)
		{
			seb.DrawFrame (g, x, y, resCom_.img, frame);
		}

		/** 幅 width まで横に並べて描く */
		public void DrawSebRepeat (Graphics g, int x, int y, Seb seb, int frame, int width)
		{
			// Element 4 of the frame's sprite data is the step between copies; copies are drawn
			// while the offset is below width, so width 100, step 30 draws at 0, 30, 60 and 90,
			// the last one reaching past width.
			int step = seb.GetSprite (frame, 0) [4];
			for (int dx = 0; dx < width; dx += step)
				seb.DrawFrame (g, x + dx, y, resCom_.img, frame);
		}

		public void DrawNumImage (Graphics g, int seb, long value, int x, int y)
		{
			DrawNumImage (g, seb, JString.ValueOf (value), x, y);
		}

		public void DrawNumImage (Graphics g, int seb, string num, int x, int y)
		{
			DrawNumImage (g, seb, num, x, y, 0);
		}

		public void DrawNumImage (Graphics g, int seb, string num, int x, int y, int space)
		{
			DrawNumImage (g, seb, num, x, y, space, Graphics.TOP | Graphics.LEFT);
		}

		/** 数字の絵 (seb) で num を描く。数字の絵が無いので、文字で置く */
		public void DrawNumImage (Graphics g, int seb, string num, int x, int y, int space, int anchor)
		{
			g.DrawString (num, x, y, anchor);
		}

		public void DrawNumImage (Graphics g, int seb, string head, int value, string tail, int x, int y, int space, int anchor)
		{
			// head "x", value 12, tail "" gives the text "x12".
			DrawNumImage (g, seb, head + value + tail, x, y, space, anchor);
		}

		/** 角の丸い四角を塗り、枠を描く */
		public void DrawFillArcRect (Graphics g, int x, int y, int width, int height, int round, int fillR, int fillG, int fillB, int lineR, int lineG, int lineB)
		{
			g.SetColor (fillR, fillG, fillB);
			g.FillRect (x, y, width, height);
			g.SetColor (lineR, lineG, lineB);
			g.DrawRect (x, y, width, height);
		}
	}
}
