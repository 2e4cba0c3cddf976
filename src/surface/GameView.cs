/*
 * Holds the touch areas registered during a frame and feeds the host's taps, drags and pinches to
 * the top form as TouchEvents. Areas from topFirst_ on, which BeginTopForm sets and
 * ClearTouchComponent resets, are the only ones that can be hit. Press picks the area, touching_
 * and held_ carry the touched area and an unreleased drag between calls, and a tap no form handles
 * becomes a touch value or the enter key.
 */
namespace surface
{
	using System.Collections.Generic;
	using bririlin.unity.form;
	using bririlin.unity.surface;
	using bririlin.unity.ui;

	//______________________________________________________
	//		ゲーム画面 (240 x 320, 等倍)
	//	フォームは描くたびにタッチ領域を AddTouch で登録する。触った点の一番上の領域が、
	//	TouchEvent として一番上のフォームの OnTouchEvent に、そこで扱われなければ
	//	その値が SetTouchValue(種類, 値) で渡る (種類 0x10000 はキー)。GetTouchValue(種類) がもう
	//	その値なら (選ばれている行をもう一度触ったら) 決定キーになる。下のフォームの領域には届かない。
	public class GameView
	{
		// キーになるタッチ値 (0x10000 | キー番号)
		public const int KEYID_LEFT = 0x10000 | 16;
		public const int KEYID_RIGHT = 0x10000 | 18;
		public const int KEYID_SELECT = 0x10000 | 20;
		public const int KEYID_SOFT2 = 0x10000 | 22;

		/** スクロールする一覧の行の値の種類 (選択行) */
		public const int TOUCH_SCROLL = 0x20000;

		// タッチエフェクトの絵
		public const int TEX_LEFT_ARW_L = 0;
		public const int TEX_RIGHT_ARW_L = 1;

		/** 最後に触った点 */
		public int lastTouchX;
		/// <summary>
		/// Set by Press and by Drag's end point; Pinch uses them as the event position, which Press
		/// has just set to the screen centre.
		/// </summary>
		public int lastTouchY;
		/** ノートのリンクを触った時刻 */
		public long notesEffect_;

		/** このフレームに登録されたタッチ領域 (登録順、後のものが上) */
		private readonly List<TouchComponent> components_ = new List<TouchComponent>();
		/** 触っている領域 */
		private TouchComponent touching_;
		/** 引いたまま離していない指 */
		private TouchEvent held_;
		/** 一番上のフォームが登録した最初の領域 (タップはそこから後の領域にだけ届く) */
		private int topFirst_;

		public static GameView GetInstance()
		{
			// Returns SurfaceManager's shared view, null until it is assigned.
			return SurfaceManager.view_;
		}

		public int GetGameWidth()
		{
			return 240;
		}

		public int GetGameHeight()
		{
			return 320;
		}

		public float GetScaleRatio()
		{
			return 1f;
		}

		/** 横のソフトキー欄は無い */
		public int GetSideSoftWidth()
		{
			return 0;
		}

		// ---- touch area ---

		/** 画面全体を決定ボタンにする */
		public static void AddTouch(int id)
		{
			// Not offset by any Graphics origin: it covers the whole 240 x 320 screen.
			GetInstance().components_.Add(new TouchComponent(id, KEYID_SELECT, 0, 0, GetInstance().GetGameWidth(), GetInstance().GetGameHeight(), null));
		}

		/** 決定ボタン */
		public static void AddTouch(Graphics g, int id, int x, int y, int width, int height)
		{
			AddTouch(g, id, x, y, width, height, KEYID_SELECT, null);
		}

		public static void AddTouch(Graphics g, int id, int x, int y, int width, int height, int value)
		{
			AddTouch(g, id, x, y, width, height, value, null);
		}

		/** x, y は g の原点から */
		public static void AddTouch(Graphics g, int id, int x, int y, int width, int height, int value, TouchOption option)
		{
			// Stored in screen coordinates: origin (10, 20) with x 5, y 5 gives paintX 15, paintY
			// 25.
			GetInstance().components_.Add(new TouchComponent(id, value, g.GetOriginX() + x, g.GetOriginY() + y, width, height, option));
		}

		/** スプライト seb の frame を (x, y) に描いたときの範囲 */
		public static void AddTouch(Graphics g, int id, int x, int y, Seb seb, int frame, int value)
		{
			// The returned array is used as x, y, width, height, then offset by g's origin like
			// any other area.
			int[] r = global::main.AppData.GetInstance().GetBRectSeb(seb, x, y, frame);
			AddTouch(g, id, r[0], r[1], r[2], r[3], value, null);
		}

		public void ClearTouchComponent()
		{
			components_.Clear();
			// With topFirst_ at 0, every area counts as the top form's until BeginTopForm moves
			// the mark.
			topFirst_ = 0;
		}

		/** ここから後に登録される領域は一番上のフォームのもの */
		public void BeginTopForm()
		{
			topFirst_ = components_.Count;
		}

		/** このフレームに触れる領域 (一番上のフォームのもの、登録順) */
		public List<TouchComponent> GetComponents()
		{
			// GetRange returns a new list, so changing it does not change the registered areas.
			return components_.GetRange(topFirst_, components_.Count - topFirst_);
		}

		/** 一番上のフォームで選ばれている値の領域か (キーの領域は違う) */
		public bool IsSelected(TouchComponent c)
		{
			FormBase top = global::form.FormManager.GetInstance().GetTopForm();
			// High 16 bits are the kind, low 16 bits read as a short are the number: 0x20003 is
			// row 3 of kind 0x20000, selected when the top form's GetTouchValue(0x20000, 0) is 3.
			int type = c.value & unchecked((int)0xffff0000);
			// 行の選択 (0x20000 リスト・ダイアログ、0x30000 タイトルメニュー) だけが決定になる
			return (type == TOUCH_SCROLL || type == 0x30000) && top != null && top.GetTouchValue(type, 0) == (short)(c.value & 0xffff);
		}

		public TouchComponent GetComponent(int id, int value)
		{
			// Searches every area, lower forms included, and returns the first registered match.
			foreach (TouchComponent c in components_) {
				if (c.id == id && c.value == value) return c;
			}
			return null;
		}

		/** 触っている領域が id か */
		public bool CheckFirstTouch(int id)
		{
			return touching_ != null && touching_.id == id;
		}

		/** エフェクトは描かない */
		public TouchEffect AddEffect(int id, int x, int y, int tex, TouchComponent c)
		{
			return new TouchEffect(id, x, y, tex, c);
		}

		// ---- touch from the host ---

		/** (x, y) を触って離す: 押す (0)、タップで離す (PUSH_RELEASED)、終わり (1)。どれも扱われなければ値を渡す
		 *  (選ばれている値なら決定キーを押す) */
		public void Tap(int x, int y)
		{
			TouchComponent c = Press(x, y);
			if (c == null) return;
			TouchEvent e = new TouchEvent(0, c, x, y);
			// One event object is reused with a new type each send; pass stays true only if none
			// of the three sends was handled.
			bool pass = Send(e);
			e.type = TouchEvent.PUSH_RELEASED;
			pass &= Send(e);
			e.type = 1;
			pass &= Send(e);
			// Cleared after the sends, so CheckFirstTouch sees this area while the form handles
			// them.
			touching_ = null;
			FormBase top = global::form.FormManager.GetInstance().GetTopForm();
			if (pass && top != null) {
				// 選ばれている値 (行) をもう一度触ると決定キー、ほかは値を選ぶ
				// オプション 2: 決定キーの代わりの領域
				if (IsSelected(c) || (c.option != null && (c.option.flag_ & 2) != 0)) {
					Canvas.GetInstance().KeyClick(Canvas.MASK_ENTER);
				} else {
					top.SetTouchValue(c.value & unchecked((int)0xffff0000), (short)(c.value & 0xffff));
				}
			}
		}

		/** (x1, y1) から (x2, y2) へ引く: 押す (0)、動かす (8)。指は Release まで (x2, y2) に残る */
		public void Drag(int x1, int y1, int x2, int y2)
		{
			TouchComponent c = Press(x1, y1);
			if (c == null) return;
			// Kept until Release; dx and dy are the whole move, so (10, 10) to (40, 25) gives 30
			// and 15.
			held_ = new TouchEvent(0, c, x1, y1);
			Send(held_);
			held_.type = 8;
			held_.x = lastTouchX = x2;
			held_.y = lastTouchY = y2;
			held_.dx = x2 - x1;
			held_.dy = y2 - y1;
			Send(held_);
		}

		/** 引いている指を離す (1) */
		public void Release()
		{
			if (held_ == null) return;
			held_.type = 1;
			Send(held_);
			held_ = null;
			touching_ = null;
		}

		/** 画面の真ん中の領域でつまむ (12): steps 段、正は広げる (拡大)、負は縮める */
		public void Pinch(int steps)
		{
			TouchComponent c = Press(GetGameWidth() / 2, GetGameHeight() / 2);
			if (c == null) return;
			TouchEvent e = new TouchEvent(12, c, lastTouchX, lastTouchY);
			e.pinch = steps;
			Send(e);
			touching_ = null;
		}

		/** 点の一番上の領域を触る */
		private TouchComponent Press(int x, int y)
		{
			lastTouchX = x;
			lastTouchY = y;
			// From the last registered area down to topFirst_, so the latest area wins; edges are
			// half-open, so x equal to paintX + width misses.
			for (int i = components_.Count - 1; i >= topFirst_; i--) {
				TouchComponent c = components_[i];
				if (c.paintX <= x && x < c.paintX + c.width && c.paintY <= y && y < c.paintY + c.height) {
					touching_ = c;
					return c;
				}
			}
			return null;
		}

		/** 一番上のフォームに渡す。扱われなかったら true */
		private bool Send(TouchEvent e)
		{
			global::form.MyFormBase top = global::form.FormManager.GetInstance().GetTopForm() as global::form.MyFormBase;
			// No top form, or one that is not a MyFormBase, counts as unhandled.
			return top == null || top.OnTouchEvent(e);
		}
	}
}
