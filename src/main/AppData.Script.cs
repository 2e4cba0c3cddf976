/*
 * Runs event scripts line by line and pauses at delay lines; it records executed events and keeps
 * a queue of timed popup messages. It also moves items, investments, efficacies and guide books
 * out of the unfound state, usually running their scripts. Popups are object[]{text, int[]}
 * entries that advance once per frame and are drawn in two passes, boxes first and then text.
 * UpdatePassiveScript rotates which building the script conditions look at, one building per call.
 */
using bririlin.unity.ui;
using bririlin.unity.util;
using data;
using form;
using game;
using java.lang;
using java.util;

namespace main
{
	// イベント・スクリプト・ポップアップ・アイテム・投資・ガイドブック
	public partial class AppData
	{
		// スクリプトの待ち {SCR_DELAY, フレーム数[, 時刻]}: 残りの行は DelayEvent になって後で実行される
		public const int SCR_DELAY = 5;

		// popupMessages_ の要素 object[]{文字列, int[POPI_*]}
		public const int POPI_TYPE = 0;
		public const int POPI_ID = 1;
		public const int POPI_LENGTH = 2;
		/// <summary>
		/// A message counts up from minus its delay; it is shown from 0 until the count passes
		/// POPI_LENGTH.
		/// </summary>
		public const int POPI_FRAME = 3;		// 表示したフレーム数 (待ちの間は負)
		public const int POPI_END = 4;
		public const int POPUP_HEIGHT = 18;

		public Vector delayEvents_ = new Vector ();
		public Vector popupMessages_ = new Vector ();
		public Vector popupScriptBuffer_ = new Vector ();
		public Vector executedEvents_ = new Vector ();		// 実行済みイベントのID (JInteger)
		public int[] stock_;

		/// <summary>
		/// The -1 starting values mark these arguments as unset.
		/// </summary>
		public int scriptArgCharacter_ = -1;
		public MapChip scriptArgMapChip_;
		public int scriptArgVisitMoney_ = -1;
		public int scriptArgVisitSatisfaction_ = -1;
		public int scriptArgEstimation_;
		/// <summary>
		/// Round-robin index into map_.buildings_.
		/// </summary>
		private int passiveBuilding_;

		public SubForm ExecuteScript (int[] scr, bool popup, string args, int[] argi)
		{
			return ExecuteScript (scr, popup, args, argi, null);
		}

		// スクリプトを line 行目から順に実行する。待ちの行で止まり、続きは delayEvents_ に入る
		public SubForm ExecuteScript (int[][] script, bool popup, string args, int[] argi, int line)
		{
			if (script == null)
				return null;
			SubForm f = null;
			// Each line goes through the single-line overload, and the last non-null form it
			// returns is the result.
			for (int i = line; i < script.Length; i++) {
				int[] scr = script [i];
				if (scr [0] == SCR_DELAY) {
					// The resume point is i + 1, so execution restarts after the delay line. The
					// hour is -1 when the line has no third value. The current ride-talk character
					// and the arguments are captured with it.
					int hour = (2 < scr.Length) ? scr [2] : -1;
					delayEvents_.AddElement (new DelayEvent (GetDelayId (script), i + 1, scr [1], hour,
						save_.ints [SAVEI_RIDE_TALK_CHARA], args, argi));
					break;
				}
				SubForm r = ExecuteScript (scr, popup, args, argi, script);
				if (r != null)
					f = r;
			}
			return f;
		}

		public SubForm ExecuteScript (int[][] script, bool popup, string args)
		{
			return ExecuteScript (script, popup, args, null, 0);
		}

		public SubForm ExecuteScript (int[][] script)
		{
			return ExecuteScript (script, true, null, null, 0);
		}

		public SubForm ExecEvent (int id)
		{
			return ExecEvent (id, null, null);
		}

		public SubForm ExecEvent (int id, string args)
		{
			return ExecEvent (id, args, null);
		}

		// イベントを実行して実行済みにする
		public SubForm ExecEvent (int id, string args, int[] argi)
		{
			// The event is marked executed before its script runs, even when no event with this id
			// exists, and a duplicate entry is never added.
			if (!CheckAlreadyEvent (id))
				executedEvents_.AddElement (new JInteger (id));
			// Only the first event with a matching id runs.
			for (int i = 0; i < eventData_.Length; i++) {
				if (eventData_ [i] != null && eventData_ [i].id_ == id)
					return ExecuteScript (eventData_ [i].execsScript_, true, args, argi, 0);
			}
			return null;
		}

		public bool CheckAlreadyEvent (int id)
		{
			for (int i = 0; i < executedEvents_.Size (); i++) {
				if (((JInteger)executedEvents_.ElementAt (i)).IntValue () == id)
					return true;
			}
			return false;
		}

		public void AddPopupMessage (int type, string text)
		{
			// Defaults: id -1, no delay, and a length of POPLENGTH frames.
			AddPopupMessage (type, text, -1, 0, POPLENGTH, 0);
		}

		// delay フレーム待ってから length フレーム表示する。id は RemovePopupMessages で消すための番号
		public void AddPopupMessage (int type, string text, int id, int delay, int length, int flag)
		{
			int[] p = new int[POPI_END];
			p [POPI_TYPE] = type;
			p [POPI_ID] = id;
			p [POPI_LENGTH] = length;
			// Example: a delay of 10 and a length of 60 start at -10. The message is visible after
			// 10 updates and removed on update 71, when the count reaches 61.
			p [POPI_FRAME] = -delay;
			popupMessages_.AddElement (new object[]{ text, p });
		}

		public void UpdatePopupMessage ()
		{
			// The loop runs backwards so removing an element does not skip the one after it.
			for (int i = popupMessages_.Size () - 1; i >= 0; i--) {
				int[] p = (int[])((object[])popupMessages_.ElementAt (i)) [1];
				if (++p [POPI_FRAME] > p [POPI_LENGTH])
					popupMessages_.RemoveElementAt (i);
			}
		}

		public void DrawPopupMessage (Graphics g, int bottom)
		{
			DrawPopupMessage (g, bottom, false);
		}

		// 下から上へ積んで描く。front でないときは枠、front のときは文字
		public void DrawPopupMessage (Graphics g, int bottom, bool front)
		{
			int y = bottom - 2;
			// The newest message is drawn lowest and older ones stack upward. Messages still
			// waiting take no space, so both passes line up only if no update runs between them.
			for (int i = popupMessages_.Size () - 1; i >= 0; i--) {
				object[] msg = (object[])popupMessages_.ElementAt (i);
				int[] p = (int[])msg [1];
				if (p [POPI_FRAME] < 0)
					continue;
				y -= POPUP_HEIGHT;
				if (!front) {
					if (p [POPI_TYPE] == POPUP_MERCHANT)
						g.SetColor (Graphics.GetColorOfRGB (255, 248, 220));
					else
						g.SetColor (Graphics.GetColorOfRGB (240, 248, 255));
					g.FillRect (4, y, 232, POPUP_HEIGHT - 2);
				} else {
					g.SetColor (Graphics.GetColorOfRGB (37, 35, 54));
					g.DrawString2 ((string)msg [0], 10, y + 2, Graphics.TOP | Graphics.LEFT);
				}
			}
		}

		public void RemovePopupMessages (int id)
		{
			for (int i = popupMessages_.Size () - 1; i >= 0; i--) {
				// Removes every message with this id, so calling it with -1 removes all messages
				// added with the default id.
				if (((int[])((object[])popupMessages_.ElementAt (i)) [1]) [POPI_ID] == id)
					popupMessages_.RemoveElementAt (i);
			}
		}

		public void AddPopupScriptBuffer (int[] line, int popupType, string msg)
		{
			popupScriptBuffer_.AddElement (new object[]{ line, new JInteger (popupType), msg });
		}

		// 施設を条件にするスクリプト (条件 26, 27) のため、このフレームに見る施設を一つずつ順に選ぶ
		public void UpdatePassiveScript ()
		{
			Vector buildings = map_.buildings_;
			if (buildings.Size () == 0)
				return;
			// Advances one building per call and wraps around. The modulo also keeps the index in
			// range if the building count has shrunk.
			passiveBuilding_ = (passiveBuilding_ + 1) % buildings.Size ();
			Building b = (Building)buildings.ElementAt (passiveBuilding_);
			// mapchips_ is indexed row first, as [yi][xi].
			scriptArgMapChip_ = map_.mapchips_ [b.yi_] [b.xi_];
		}

		// 商人の品物が見つかる (入荷の知らせ)
		public void SetFindItem (int id, bool popup)
		{
			ItemData item = itemData_ [id];
			// Only an unfound item changes state, so repeated calls do nothing and its script runs
			// once.
			if (item.state_ != ItemData.STATE_UNFINDED)
				return;
			item.state_ = ItemData.STATE_FINDED;
			item.new_ = true;
			if (popup)
				AddPopupMessage (POPUP_MERCHANT, SubForm.LT ("商人に『<co=000080><0></co>』が入荷しました", item.name_));
			ExecuteScript (item.execsScript_, popup, null, null, 0);
		}

		// 投資の依頼が来る
		public void SetFindInvest (int id, bool popup)
		{
			InvestData invest = investData_ [id];
			if (invest.state_ != InvestData.STATE_UNFINDED)
				return;
			invest.state_ = InvestData.STATE_FINDED;
			invest.new_ = true;
			if (popup)
				AddPopupMessage (POPUP_ASSIST, SubForm.LT ("『<co=008000><0></co>』の依頼が来ました", invest.name_));
			// The ride-talk character is set before the script runs, so any DelayEvent it creates
			// captures the client.
			save_.ints [SAVEI_RIDE_TALK_CHARA] = invest.client_;
			ExecuteScript (invest.findScript_, popup, null, null, 0);
		}

		// 温泉の効能が見つかる
		public void SetFindEfficacy (int id, bool popup)
		{
			EfficacyData efficacy = efficacyData_ [id];
			if (efficacy.state_ != EfficacyData.STATE_UNFINDED)
				return;
			efficacy.state_ = EfficacyData.STATE_FINDED;
			// With popup, a new-efficacy screen is pushed instead of a text message.
			if (popup) {
				SubForm f = new SubForm (SubForm.TYPE_NEW_EFFICACY);
				f.efficacy_ = efficacy;
				Push (f);
			}
			ExecuteScript (efficacy.findScript_, popup, null, null, 0);
		}

		// 商人の品物を探す: 時機 timing の品物のうち、条件を満たす最初の一つが見つかる
		public bool UpdateFindItems (int timing, bool popup, bool find)
		{
			// No item is found while the merchant flag is off.
			if (!BitUtil.Check (save_.ints [SAVEI_FLAG], FLAG_MERCHANT))
				return false;
			for (int i = 0; i < itemData_.Length; i++) {
				ItemData item = itemData_ [i];
				if (item == null || item.state_ != ItemData.STATE_UNFINDED || item.findTiming_ != timing)
					continue;
				if (!CheckTermScript (item.findTermsScript_))
					continue;
				// When find is false, the call only reports whether an item is available and
				// changes nothing.
				if (find)
					SetFindItem (i, popup);
				return true;
			}
			return false;
		}

		// 投資の依頼を探す: 時機 timing の依頼のうち、条件を満たす最初の一つが来る。来た数を返す
		public int UpdateFindInvest (bool popup, bool find, int timing)
		{
			// At most one request is handled per call, so the result is 0 or 1.
			for (int i = 0; i < investData_.Length; i++) {
				InvestData invest = investData_ [i];
				if (invest.state_ != InvestData.STATE_UNFINDED || invest.updateTiming_ != timing)
					continue;
				if (!CheckTermScript (invest.termsScript_))
					continue;
				if (find)
					SetFindInvest (i, popup);
				return 1;
			}
			return 0;
		}

		// 投資する: 支払って開発を始める
		public void StartInvest (InvestData invest)
		{
			// Money is subtracted with no balance check here.
			SubMoney (invest.cost_);
			AddReport (REPORTTYPE_OUT, REPORT_ETC, invest.cost_);
			invest.state_ = InvestData.STATE_DEVELOP;
			invest.developTime_ = 0;
			invest.new_ = false;
			save_.ints [SAVEI_RIDE_TALK_CHARA] = invest.client_;
			ExecuteScript (invest.investScript_, true, null, null, 0);
		}

		// ガイドブックの発行: 結果の画面を出す
		public void PublishGuideBook (int id)
		{
			GuideBookData guideBook = guideBookData_ [id];
			// The month count restarts at 0 when the guide book is published.
			guideBook.passageMonth_ = 0;
			SubForm f = new SubForm (SubForm.TYPE_GUIDE_BOOK);
			f.guideBook_ = guideBook;
			Push (f);
		}

		// 自分でエントリーしたガイドブック (特別なものを除く)。無ければ -1
		public int GetManualEntryGuideBook ()
		{
			// Returns the first matching entry only.
			for (int i = 0; i < guideBookData_.Length; i++) {
				if (guideBookData_ [i].entry_ && !guideBookData_ [i].Check (GuideBookData.FLAG_SPECIAL))
					return i;
			}
			return -1;
		}

		public void DrawIcon (Graphics g, int x, int y, int icon)
		{
			resCom_.DrawSeb (g, x, y, RESCOM_SEB_ICON, icon);
		}

		public void DrawTrophy (Graphics g, GuideBookData guideBook, int x, int y, int frame)
		{
			resCom_.DrawSeb (g, x, y, RESCOM_SEB_TROPHY, guideBook.trophyIcon_);
		}
	}
}
