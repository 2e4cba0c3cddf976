/*
 * Draws a language label, registers its touch area and stores the callback to run when the button
 * is released.
 */
namespace form.system.form
{
	using bririlin.unity.surface;
	using bririlin.unity.ui;

	//______________________________________________________
	//		言語の選択 (タイトルの言語ボタン)
	public class LanguageForm
	{
		/** 言語ボタンのタッチ id */
		private const int TOUCH_LANGUAGE = 0x7f;

		/** ボタンを押したときの処理 */
		private static System.Action onPush_;

		/** 左上 (y) に言語ボタンを描く */
		public static void DrawButton(Graphics g, System.Action onPush, int y)
		{
			onPush_ = onPush;
			g.DrawString("言語", 6, y);
			// The touch area starts 2 pixels left of the label and 2 above y, and is 32 by 16.
			global::surface.GameView.AddTouch(g, TOUCH_LANGUAGE, 2, y - 2, 32, 16);
		}

		/** 言語ボタンを離したら処理して false、ほかのタッチは true */
		public static bool OnTouchEvent(TouchEvent e)
		{
			if (e.component.id != TOUCH_LANGUAGE) return true;
			// Every touch with this id is consumed, but the callback runs only on release; the
			// callback stored by the latest DrawButton call is the one that runs.
			if (e.type == TouchEvent.PUSH_RELEASED) onPush_();
			return false;
		}
	}
}
