/*
 * Runs one frame of a SubForm. It first fires any pending reward, holds input while a countdown
 * runs, and clears buffered presses of two or more directions. It then branches on type_ to the
 * input handler for that screen: dialogs, menus, talk, events, config, manual, save, news, the
 * end-of-game point tally, the build list and the build info. Handlers move selection indices,
 * push child forms or dialogs, pop this form, or write save data, and most return Push or Pop at
 * once. A handler that pushes a dialog keeps it in dialog_ and reads its result_ on a later frame.
 * If no handler returns, the frame ends in Update2.
 */
using bririlin.common.cfg;
using bririlin.unity.ui;
using bririlin.unity.util;
using System;
using main;
using data;
using java.lang;

namespace form
{
public partial class SubForm : MyFormBase
{
	/// <summary>
	/// The result is whatever Push, Pop, ChangeCurrentForm, RemoveAllMenuForms or Update2 returns,
	/// or a literal true or false when a handler ends the frame itself.
	/// </summary>
	public override bool Update() {
		base.Update();
		//ご褒美情報ボタン修正 2015-2-10
		if(GameDefines.isReward){
			Debug.LogWarning ("进入isReward判断方法===========");
			// The flag is cleared before RandomReward runs, so one setting of GameDefines.isReward
			// gives exactly one call.
			GameDefines.isReward=false;
			RandomReward ();
		}
		//ご褒美情報ボタン修正 2015-2-10
		
		FormManager frmMan = FormManager.GetInstance();
		// This is reset on every frame before the wait check, so it is false even on frames that
		// return early.
		untilActiveHide_ = false;
		
		// While wait_ is positive, the frame only redraws and counts down. With wait_ = 2, the
		// first frame draws and returns true with wait_ at 1. The second frame draws, drops wait_
		// to 0 and goes on to handle input in the same frame.
		if (wait_ > 0) {
			formMan_.DrawAllForms();
			wait_--;
			if (wait_ > 0)
			return true;
		}
		
		// 複数キー同時押し状態のバッファを解除しておく
		int keyNum = 0;
		// This counts the directions held at once. With two or more, such as UP and RIGHT, the key
		// buffer is cleared before any handler below reads it.
		if (canvas_.CheckKeyState(Canvas.UP))    keyNum++;
		if (canvas_.CheckKeyState(Canvas.DOWN))  keyNum++;
		if (canvas_.CheckKeyState(Canvas.LEFT))  keyNum++;
		if (canvas_.CheckKeyState(Canvas.RIGHT)) keyNum++;
		if (keyNum > 1)
			canvas_.ClearKeyBuffer();
		
		// フリック(ファイブウェイ)解除機能
		if (GetNotes() != null && canvas_.CheckKeyPulse(Canvas.SOFTKEY3)) {
			// notes holds three entries. The first two go to MakeNotes as strings and the third is
			// kept on the new form; arg1_ records which form type opened it.
			object[] notes = GetNotes();
			SubForm f = MakeNotes((string)notes[0], (string)notes[1]);
			f.notes_ = notes[2];
			f.arg1_  = type_;
			return Push(f);
		}
		
		// The counter wraps instead of overflowing: at Int32.MaxValue - 1 the next frame gives 0.
		loopCounter_ = (loopCounter_ + 1) % Int32.MaxValue;
		
		// A queued jingle is played once, and the slot goes back to -1 every frame.
		if (jingle_ != -1)
		apdat_.PlayJingle(jingle_);
		jingle_ = -1;
		
		// Both finger entries of the shared seb table are advanced on every frame, whatever the
		// form type.
		apdat_.resCom_.seb[AppData.RESCOM_SEB_FINGER_L].Frame();
		apdat_.resCom_.seb[AppData.RESCOM_SEB_FINGER_R].Frame();
		
		if (type_ == TYPE_DIALOG || type_ == TYPE_NO_MYMENU) {
			if (canvas_.CheckKeyRepeat((int)CheckKey.KEY_RIGHT)) {
				// Left and right cycle select_ over selectButtons_ with wraparound, and the centre
				// key confirms it into result_ before popping.
				select_ = (select_ + 1) % selectButtons_.Length;
			} else if (canvas_.CheckKeyRepeat((int)CheckKey.KEY_LEFT)) {
				// Adding Length before the modulo keeps the index non-negative: with 2 buttons and
				// select_ 0, (0 - 1 + 2) % 2 = 1.
				select_ = (select_ - 1 + selectButtons_.Length) % selectButtons_.Length;
			} else if (canvas_.CheckKeyPulse((int)CheckKey.KEY_CENTER) ||
			  (Config.DEBUG_CMD && canvas_.CheckKeyState((int)CheckKey.KEY_NUM5))) {
				result_ = select_;
				frmMan.Pop();
				// For TYPE_NO_MYMENU, choosing button 0 also opens a help page in the browser, in
				// Japanese or English according to Jp().
				if (type_ == TYPE_NO_MYMENU && result_ == 0) {
					if (Jp()) {
						Canvas.OpenBrowser("http://game-portal.example/android/faq.html#licence");
					} else {
						Canvas.OpenBrowser("http://game-portal.example/android/en/faq.html#licence");
					}
				}
			} else if (apdat_.IsPushSoftLabel(AppData.SOFT_MODORU)) {
				frmMan.Pop();
			} else if (canvas_.CheckKeyPulse((int)CheckKey.KEY_NUMPOUND) && canvas_.GetSoftLabelL() == ".") {
				// The pound key shows the stored error_ text only while the left soft label reads
				// ".".
				Dialog dialog = new Dialog(0, "error");
				dialog.SetText(error_);
				dialog.Show();
			}
		} else if (type_ == TYPE_MAIN_MENU) {
			if (dialog_ != null) {
				// A pending dialog answer is read once and dropped. An answer of -1 closes all
				// menu forms.
				int result = dialog_.result_;
				dialog_ = null;
				if (result == -1)
				return apdat_.RemoveAllMenuForms();
			}
			// メニューフレーム
			const int X = 81;
			// FrameMenu yields an int[] of {id, state} when an item is chosen. Submenus open 81
			// pixels right of this menu, 25 per row down at the selected row, so select_ 2 gives
			// y_ + 51.
			if (FrameMenu() is int[] sel) {
				int id = sel[0];
				int state = sel[1];
				if (id == MENU_BUILD) {
					// かんり
					Push(new SubForm(TYPE_BUILD));
				} else if (id == MENU_CUSTOMER) {
					// ゆうじんちょう
					Push(new SubForm(TYPE_CUSTOMER_LIST));
				} else if (id == MENU_PURCHASE) {
					// しいれ
					Push(new SubForm(TYPE_PURCHASE));
				} else if (id == MENU_EFFORT) {
					Push(new SubForm(TYPE_EFFORT));
				} else if (id == MENU_VIDEO) {
					Push(new SubForm(TYPE_VIDEO));
				} else if (id == MENU_INVEST) {
					Push(new SubForm(TYPE_INVEST_LIST));
				} else if (id == MENU_INFO) {
					// ちょうさ
					return Push(MakeSubMenu(TYPE_INFO_MENU, x_ + X, y_ + 25 * select_ + 1, select_));
				} else if (id == MENU_SYSTEM) {
					// システム
					return Push(MakeSubMenu(TYPE_SYSTEM_MENU, x_ + X, y_ + 25 * select_ + 1, select_));
				}
				// Only the info and system entries return early, which keeps this menu under their
				// submenu. After any other choice, a full form may have been pushed, and then
				// every menu form is removed.
				return apdat_.RemoveAllMenuForms();
			} else if (apdat_.IsPushSoftLabel(AppData.SOFT_SAVE)) {
				return Push(new SubForm(TYPE_SAVE));
			}
		} else if (type_ == TYPE_INFO_MENU) {
			if (dialog_ != null) {
				// A dialog answered with button 0 pops this submenu too. Either way the dialog is
				// dropped and the frame ends with false.
				if (dialog_.result_ == 0)
				Pop();
				dialog_ = null;
				return false;
			}
			// メニューフレーム
			if (FrameMenu() is int[] sel) {
				int id = sel[0];
				int state = sel[1];
				if (id == MENU_HOTEL_INFO) {
					// ホテル
					Push(new SubForm(TYPE_HOTEL_INFO));
				} else if (id == MENU_FACILITY_LIST) {
					Push(new SubForm(TYPE_FACILITY_GROUP_LIST));
				} else if (id == MENU_CUSTOMER_LIST) {
					Push(new SubForm(TYPE_LODGING_GROUP_LIST));
				} else if (id == MENU_GUIDEBOOK) {
					// がいどぶっく
					if (state == MENUSTATE_DISABLE)
					return Push(MakeDialog("エントリーしていません"));
					// A guidebook entry in the MENUSTATE_DISABLE state shows a dialog instead and
					// keeps the menu open.
					Push(new SubForm(TYPE_GUIDEBOOK_LIST));
				} else if (id == MENU_DICTIONARY) {
					int found = 0;
					// The dictionary opens only if at least one combination is in the found state.
					for (int i = 0; i < apdat_.combinationData_.Length; i++) if (apdat_.combinationData_[i].state_ == CombinationData.STATE_FINDED) found++;
					if (found == 0) return Push(MakeDialog("組み合わせは\n一つも見つかっていません"));
					Push(new SubForm(TYPE_DICTIONARY));
				}
				return apdat_.RemoveAllMenuForms();
			}
		} else if (type_ == TYPE_SYSTEM_MENU) {
			if (dialog_ != null) {
				// A first-button answer acts on dialogId_: 99 opens the site, 100 returns to the
				// title form, and any other id removes all forms. Other answers just drop the
				// dialog.
				if (dialog_.result_ == 0) {
					if (dialog_.dialogId_ == 99) {
						dialog_ = null;
						Canvas.OpenBrowser(GameDefines.URL_SITE);
					} else if (dialog_.dialogId_ == 100) {
						dialog_ = null;
						return formMan_.ChangeCurrentForm(apdat_.frmTitle_, false);
					} else {
						return formMan_.RemoveAllForms();
					}
				}
				dialog_ = null;
			}
			// メニューフレーム
			if (FrameMenu() is int[] sel) {
				int id = sel[0];
				int state = sel[1];
				if (id == MENU_SAVE) {
					// ほぞん
					Push(new SubForm(TYPE_SAVE));
				} else if (id == MENU_CONFIG) {
					// せってい
					Push(new SubForm(TYPE_CONFIG));
				} else if (id == MENU_TUTORIAL) {
					// マニュアル
					Push(new SubForm(TYPE_MANUAL));
				} else if (id == MENU_RANKING) {
					// ランキング
					if (Config.TRIAL_VERSION) 
					return Push(
						MakeTalkForm(AppData.CHARA_MINAKO, "ハイスコアは<br>正式版でご利用頂けます!!", null)
					);
					// Trial builds reach this only when not returned above; they see a talk form
					// in place of RankForm.
					Push(new RankForm());
				} else if (id == MENU_EXIT) {
					// おわる
					//第三方接入SDK即使点退出按钮也会进入自己的退出界面，弹出添表示是否退出
					if(GameDefines.B_NeedCallSDKQuit)
					{    
						// With B_NeedCallSDKQuit set, exit goes straight to the external quit call
						// and skips the confirmation dialog below.
						TalkingDataGA.DoSDKCallQuit();
						return true;
					}
					// The dialog is kept in dialog_ so that the answer branch at the top of this
					// menu handles it on a later frame.
					dialog_ = MakeDialog("ゲームを終了します", BUTTONSTR_HAI_IIE, 1);
					return Push(dialog_);
				} else if (id == MENU_TITLE) {
					// タイトルへもどる
					dialog_ = MakeDialog(LT("ゲームを保存せず\nタイトルへ戻りますか？"), BUTTONSTR_HAI_IIE, 1);
					// Id 100 marks the return-to-title dialog for the answer branch above.
					dialog_.dialogId_ = 100;
					return Push(dialog_);
				}
				return apdat_.RemoveAllMenuForms();
			} else if (apdat_.IsPushSoftLabel(AppData.SOFT_SITE)) {
				Canvas.OpenBrowser(GameDefines.URL_SITE);
				return true;
			}
		} else if (type_ == TYPE_SAVE_MENU) {
			if (dialog_ != null) {
				// A first-button answer pops with the result_ that was set when the dialog opened.
				// Other answers drop the dialog and stay.
				if (dialog_.result_ == 0)
				return Pop();
				dialog_ = null;
			}
			if (FrameMenu() is int[] sel) {
				int id = sel[0];
				int state = sel[1];
				if (id == MENU_CONTINUE) {
					// result_ codes are 0 for continue, 1 for new game and 2 for delete. Continue
					// pops at once; the other two pop only after confirmation.
					result_ = 0;
					return Pop();
				} else if (id == MENU_NEWGAME) {
					result_ = 1;
					dialog_ = MakeDialog("今のセーブデータに\n上書きされます", BUTTONSTR_HAI_IIE, 1);
					return Push(dialog_);
				} else if (id == MENU_DELETE) {
					result_ = 2;
					dialog_ = MakeDialog("今のセーブデータは\n消えてしまいます", BUTTONSTR_HAI_IIE, 1);
					return Push(dialog_);
				}
			}
		} else if (type_ == TYPE_TALK) {
			// 会話
			Character c = apdat_.characters_[humanCharaIndex_];

			// The centre key either flushes text still being shown or, once it is shown in full,
			// moves to the next page of textAry_.
			textLay_.Frame();
			apdat_.resCom_.seb[AppData.RESCOM_SEB_PUSH].Frame();
			if (canvas_.CheckKeyPulse((int)CheckKey.KEY_CENTER) ||
			  (Config.DEBUG_CMD && canvas_.CheckKeyState((int)CheckKey.KEY_NUM5))) {
				if (textLay_.IsEnd()) {
					textIdx_++;
					if (textIdx_ < textAry_.Length) {
						textLay_.SetText(textAry_[textIdx_]);
					} else {
						// After the last page, nextIndex_ -1 ends the talk; otherwise the next
						// record in AppData.talks_ is loaded.
						if (nextIndex_ == -1)
						return Pop();
						string talk = AppData.talks_[nextIndex_];
						if (talkArg_ != null)
						talk = StringUtil.Replace(talk, talkArg_);
						// Records are tab-separated: character index, next record index, then the
						// pages. For example, "3\t-1\tA\tB" shows character 3 with pages A and B,
						// then pops.
						var v = StringUtil.Split(talk, "\t");
						int charaIndex = JInteger.ParseInt(v[0]);
						// A character index of -1 falls back to the saved ride-talk character, and
						// if that is also -1, to character 0.
						if (charaIndex == -1)
						charaIndex = apdat_.save_.ints[AppData.SAVEI_RIDE_TALK_CHARA];
						if (charaIndex == -1)
						charaIndex = 0;
						c = apdat_.characters_[charaIndex];
						humanCharaIndex_ = charaIndex;
						nextIndex_ = JInteger.ParseInt(v[1]);
						textAry_ = new string[v.Length - 2];
						JSystem.Arraycopy(v, 2, textAry_, 0, v.Length - 2);
						textIdx_ = 0;
						textLay_.SetText(textAry_[textIdx_]);
					}
				} else {
					textLay_.Flush();
				}
			}
		} else if (type_ == TYPE_EVENT) {
			// Input is ignored until frame_ reaches 17, and the debug key jumps straight there.
			if (Config.DEBUG_CMD && canvas_.CheckKeyState((int)CheckKey.KEY_NUM5))
			frame_ = 17;
			if (frame_ >= 17) {
				// 会話が速く流れる事故がたまにある
				apdat_.resCom_.seb[AppData.RESCOM_SEB_PUSH].Frame();
				if (canvas_.CheckKeyPulse((int)CheckKey.KEY_CENTER) ||
				  (Config.DEBUG_CMD && canvas_.CheckKeyState((int)CheckKey.KEY_NUM5))) {
					// Each press moves page_ through eventIds_. A SetEvent failure or passing the
					// last page pops the form.
					page_++;
					if (page_ < eventIds_.Length) {
						try {
							SetEvent(page_);
						} catch (Exception e) {
							if (Config.PRINT) {
								Log.Info(e);
							}
							return Pop();
						}
					} else {
						return Pop();
					}
				}
			}
		} else if (type_ == TYPE_NEW_BUILD || type_ == TYPE_NEW_CUSTOMER || type_ == TYPE_NEW_EFFICACY) {
			if (Config.DEBUG_CMD && canvas_.CheckKeyState((int)CheckKey.KEY_NUM5))
			frame_ = 17;
			// These notices use the same 17-frame guard, after which the centre key pops.
			if (frame_ >= 17) {
				// 会話が速く流れる事故がたまにある
				apdat_.resCom_.seb[AppData.RESCOM_SEB_PUSH].Frame();
				if (canvas_.CheckKeyPulse((int)CheckKey.KEY_CENTER) ||
				  (Config.DEBUG_CMD && canvas_.CheckKeyState((int)CheckKey.KEY_NUM5))) {
					return Pop();
				}
			}
		} else if (type_ == TYPE_VIDEO) {
			if (canvas_.CheckKeyRepeat((int)CheckKey.KEY_CENTER)) {
				// The centre key sends the same touch id the on-screen button would. Returning
				// false ends the frame without Update2.
				SetTouchValue(FormConfig.TYPE_VIDEO_END_GOT, 0);
				return false;
			}
		} else if (type_ == TYPE_VIDEO_END) {
			if (canvas_.CheckKeyRepeat((int)CheckKey.KEY_CENTER)) {
				SetTouchValue(FormConfig.TYPE_VIDEO_END_TORETURN, 0);
				return false;
			}
		} else if (type_ == TYPE_SHUOMING) {
			if (canvas_.CheckKeyRepeat((int)CheckKey.KEY_CENTER)) {
				SetTouchValue(Form60011.TYPE_BACK, 0);
				return false;
			}
		} else if (type_ == TYPE_EFFORT) {
			if (canvas_.CheckKeyRepeat((int)CheckKey.KEY_CENTER)) {
				// Only the first index whose effortSave entry equals 1 is sent; if no entry is 1,
				// nothing happens.
				for (int i = 0; i < GameForm.effortSave.Length; i++) {
					if (GameForm.effortSave[i] == 1) {
						SetTouchValue(FormConfig.TYPE_EFFORT_GET, i);
						return false;
					}
				}
			}
		} else if (type_ == TYPE_EFFORT_END) {
			if (canvas_.CheckKeyRepeat((int)CheckKey.KEY_CENTER)) {
				SetTouchValue(FormConfig.TYPE_EFFORT_END_BACK, 0);
				return false;
			}
		} else if (type_ == TYPE_CONFIG) {
			// frame_ cycles from 0 to 19.
			frame_ = (frame_ + 1) % 20;
			if (canvas_.CheckKeyRepeat((int)CheckKey.KEY_UP)) {
				select_ = (select_ - 1 + CONFIG_NAMES.Length) % CONFIG_NAMES.Length;
				// The currency row is skipped, one more step in the same direction, unless the
				// language code is ja-JP or en-US.
				if (Language.GetLanguageCode() != "ja-JP" && 
				  Language.GetLanguageCode() != "en-US" &&
				  select_ == CONFIG_CURRENCY) {
					select_--;
				}
			}
			if (canvas_.CheckKeyRepeat((int)CheckKey.KEY_DOWN)) {
				select_ = (select_ + 1) % CONFIG_NAMES.Length;
				if (Language.GetLanguageCode() != "ja-JP" && 
				  Language.GetLanguageCode() != "en-US" &&
				  select_ == CONFIG_CURRENCY) {
					select_++;
				}
			}
			// The stored value is turned into a row position. Reversed rows flip 0 and 1, and the
			// orientation row maps -1 to 0 and anything else to 1.
			int val = GetTouchValue(CONFIG_VALUES[select_], 0);
			if (CONFIG_VALUE_REVERSE[select_])
			val = (val + 1) % 2;
			if (select_ == CONFIG_ORIENTATION) {
				if (val == -1) {
					val = 0;
				} else {
					val = 1;
				}
			}
			int oldVal = val;
			// The speed row stays fixed until SYSSAVEI_OPEN_HIGHSPEED is non-zero. Left and right
			// wrap within CONFIG_VALUE_MAX, so with a max of 3, left from 0 gives 2.
			if (!(select_ == CONFIG_SPEED && apdat_.sysSave_.ints[AppData.SYSSAVEI_OPEN_HIGHSPEED] == 0)) {
				if (canvas_.CheckKeyRepeat((int)CheckKey.KEY_LEFT)) {
					val = (val - 1 + CONFIG_VALUE_MAX[select_]) % CONFIG_VALUE_MAX[select_];
				}
				if (canvas_.CheckKeyRepeat((int)CheckKey.KEY_RIGHT)) {
					val = (val + 1) % CONFIG_VALUE_MAX[select_];
				}
			}
			// Only a changed value is mapped back: reversed rows flip again, and orientation 0
			// becomes -1 while 1 becomes the app's current orientation.
			if (oldVal != val) {
				if (CONFIG_VALUE_REVERSE[select_])
				val = (val + 1) % 2;
				if (select_ == CONFIG_ORIENTATION) {
					if (val == 0) {
						val = -1;
					} else {
						val = app_.GetOrientation();
					}
				}
				SetTouchValue(CONFIG_VALUES[select_], val);
			}
			if (apdat_.IsPushSoftLabel(AppData.SOFT_MODORU)) {
				// A failed system save is only logged, and the form still pops.
				try {
					apdat_.SaveSystem();
				} catch (Exception e) {
					if (Config.PRINT) {
						Log.Info(e);
					}
				}
				return Pop();
			}
		} else if (type_ == TYPE_MANUAL) {
			frame_ = (frame_ + 1) % 20;
			frame2_ = (frame2_ + 1) % Int32.MaxValue;
			int oldPage = page_;
			// Centre or right moves forward and left moves back, both wrapping. A new page's text
			// is set and flushed at once.
			if (canvas_.CheckKeyPulse((int)CheckKey.KEY_CENTER) || canvas_.CheckKeyRepeat((int)CheckKey.KEY_RIGHT))
			page_ = (page_ + 1) % apdat_.manualTexts_.Length;
			if (canvas_.CheckKeyRepeat((int)CheckKey.KEY_LEFT))
			page_ = (page_ - 1 + apdat_.manualTexts_.Length) % apdat_.manualTexts_.Length;
			if (oldPage != page_) {
				textLay_.SetText(apdat_.manualTexts_[page_]);
				textLay_.Flush();
			}
			if (apdat_.IsPushSoftLabel(AppData.SOFT_MODORU,
			  (int)CheckKey.KEY_CENTER)) {
				return Pop();
			}
		} else if (type_ == TYPE_SAVE) {
			// Saving takes three frames. State 0 lets one frame pass, state 1 saves and sets text_
			// to a success or failure message, and state 2 waits for the back or centre key.
			if (saveState_ == 0) {
				saveState_ = 1;
			} else if (saveState_ == 1) {
				try {
					apdat_.SaveGame();
					text_ = "ゲームセーブ完了";
				} catch (Exception e) {
					if (Config.PRINT) {
						Log.Info(e);
					}
					// The failure text carries saveLine_ and the exception.
					text_ = "セーブに失敗しました【" + apdat_.saveLine_ + "】" + e;
				}
				saveState_ = 2;
			} else if (saveState_ == 2) {
				if (apdat_.IsPushSoftLabel(AppData.SOFT_MODORU,
				  (int)CheckKey.KEY_CENTER)) {
					return Pop();
				}
			}
		} else if (type_ == TYPE_NEWS) {
			frame_ = (frame_ + 1) % 20;
			// Left and right wrap, but the centre key goes past the end. With pagesNum_ 3 and
			// page_ 2, right gives 0 while centre gives 3 and pops.
			if (canvas_.CheckKeyRepeat((int)CheckKey.KEY_LEFT)) {
				page_ = (page_ - 1 + pagesNum_) % pagesNum_;
			}
			if (canvas_.CheckKeyRepeat((int)CheckKey.KEY_RIGHT)) {
				page_ = (page_+1) % pagesNum_;
			}
			if (canvas_.CheckKeyPulse((int)CheckKey.KEY_CENTER) ||
			  (Config.DEBUG_CMD && canvas_.CheckKeyState((int)CheckKey.KEY_NUM5))) {
				page_++;
				if (page_ >= pagesNum_) {
					return Pop();
				}
			}
			if (apdat_.IsPushSoftLabel(AppData.SOFT_MODORU)) {
				return Pop();
			}
		} else if (type_ == TYPE_WAIT) {
			// value1_ counts frames down, and the form pops once it reaches zero or below.
			value1_--;
			if (value1_ <= 0)
			return Pop();
		} else if (type_ == TYPE_CLEARPOINT) {
			// Rows below POINT_PAGE[page_] count up by POINT_ADD each frame, capped at edPoints_.
			// Reaching the target or pressing centre snaps the row and moves to the next one.
			if (select_ < POINT_PAGE[page_]) {
				edEffectPoints_[select_] = AppData.ClampMax(edEffectPoints_[select_] + POINT_ADD[select_],
				  edPoints_[select_]);
				if (edEffectPoints_[select_] >= edPoints_[select_] ||
				  canvas_.CheckKeyPulse((int)CheckKey.KEY_CENTER)) {
					edEffectPoints_[select_] = edPoints_[select_];
					select_++;
				}
			} else {
				if (canvas_.CheckKeyPulse((int)CheckKey.KEY_CENTER)) {
					// Once a page's rows are done, the centre key moves on, and page 2 finishes
					// the game.
					page_++;
					if (page_ >= 2) {
						int eventId = AppData.EVENT_ED_LOWSCORE;
						// A new high score stores the total and the player name and picks the
						// high-score event; otherwise the low-score event runs. Its argument is
						// the name, a tab, then the comma-separated total.
						if (apdat_.GetHighScore() < edPoints_[POINT_TOTAL2]) {
							apdat_.SetHighScore(edPoints_[POINT_TOTAL2]);
							apdat_.sysSave_.strs[AppData.SYSSAVES_HIGHSCORE_NAME] =
							  apdat_.save_.strs[AppData.SAVES_NAME];
							eventId = AppData.EVENT_ED_HIGHSCORE;
						}
						apdat_.ExecEvent(eventId, apdat_.save_.strs[AppData.SAVES_NAME] + "\t" + AppData.CommaSeparate(edPoints_[POINT_TOTAL2]), null);
						var s = apdat_.sysSave_;
						// The popularity bin is created on first use with one byte per character.
						// It keeps each normal customer's best popularity, clamped to 0..100 so it
						// fits a byte.
						if (s.bins[AppData.SYSSAVEB_POPULARITY].Length == 0) {
							s.bins[AppData.SYSSAVEB_POPULARITY] = new byte[apdat_.characters_.Length];
						}
						// 人気を集計
						for (int i = 0; i < apdat_.characters_.Length; i++) {
							Character c = apdat_.characters_[i];
							if (c.CheckNormalCustomer()) {
								if (s.bins[AppData.SYSSAVEB_POPULARITY][i] < c.popularity_) {
									s.bins[AppData.SYSSAVEB_POPULARITY][i] = (byte)AppData.Clamp(c.popularity_, 0, 100);
								}
							}
						}
						// 温泉地コンプリートチェック
						int[][] chase = new int[][] {
					new int[]{ AppData.SYSSAVEI_AZALEA  , AppData.CHIP_AZALEA},
					new int[]{ AppData.SYSSAVEI_LANTERN , AppData.CHIP_LANTERN},
					new int[]{ AppData.SYSSAVEI_BAMBOO  , AppData.CHIP_BAMBOO},
					new int[]{ AppData.SYSSAVEI_MAPLE   , AppData.CHIP_MAPLE},
					new int[]{ AppData.SYSSAVEI_UME     , AppData.CHIP_UME},
					new int[]{ AppData.SYSSAVEI_LAKE    , AppData.CHIP_LAKE}
				  };
						// Each pair is a system-save int index and a chip id. A found chip sets
						// its flag to 1, and nothing here clears it.
						for (int i = 0; i < chase.Length; i++) {
							int id = chase[i][1];
							if (apdat_.chipModels_[id].state_ == ChipModel.STATE_FINDED) {
								s.ints[chase[i][0]] = 1;
							}
						}
						// 男女別お風呂効能
						if (apdat_.chipModels_[AppData.CHIP_LBATH_MALE].state_ == ChipModel.STATE_FINDED) {
							game.Building chip = null;
							if (apdat_.map_.modelTable_[AppData.CHIP_LBATH_MALE].Size() > 0) {
								chip = (game.Building)(apdat_.map_.modelTable_[AppData.CHIP_LBATH_MALE].FirstElement());
							}
							var m = apdat_.chipModels_[AppData.CHIP_LBATH_MALE];
							for (int i = 0; i < s.bins[AppData.SYSSAVEB_EFFICACIES_MALE].Length; i++) {
								s.bins[AppData.SYSSAVEB_EFFICACIES_MALE][i] = (byte)(chip == null ? m.efficacies_[i] : chip.efficacies_[i]);
							}
						}
						if (apdat_.chipModels_[AppData.CHIP_LBATH_FEMALE].state_ == ChipModel.STATE_FINDED) {
							game.Building chip = null;
							if (apdat_.map_.modelTable_[AppData.CHIP_LBATH_FEMALE].Size() > 0) {
								chip = (game.Building)(apdat_.map_.modelTable_[AppData.CHIP_LBATH_FEMALE].FirstElement());
							}
							var m = apdat_.chipModels_[AppData.CHIP_LBATH_FEMALE];
							for (int i = 0; i < s.bins[AppData.SYSSAVEB_EFFICACIES_FEMALE].Length; i++) {
								s.bins[AppData.SYSSAVEB_EFFICACIES_FEMALE][i] = (byte)(chip == null ? m.efficacies_[i] : chip.efficacies_[i]);
							}
						}
						// The system save is written and the form pops; an exception from
						// SaveSystem is not caught here.
						apdat_.SaveSystem();
						return Pop();
					}
				}
			}
		} else if (type_ == TYPE_BUILD) {
			// The list draws every frame but takes input only once frame_ reaches 3. Items sit in
			// two columns: even select_ on the left, odd on the right, and row = select_ / 2.
			formMan_.DrawAllForms();
			const int scrollMax = 3;
			if (frame_ >= scrollMax) {
				// This is the last selectable index: at least 5 (three rows), raised to the last
				// item and made odd so the last row is full. Eight items give 7, and seven items
				// give 6, then 7.
				int newSelectAry = 5;
				if (buildList_[buildCategory_].Length - 1 > newSelectAry)
				newSelectAry = buildList_[buildCategory_].Length - 1;
				if (newSelectAry % 2 == 0)
				newSelectAry++;
				int oldCategory = buildCategory_;
				int oldPos = select_;
				int dir = 0;
				// Up and down move a row (±2) and wrap to the far end in the same column. With a
				// last index of 7, up from 1 gives 7, and up from 0 gives 7, then 6 to keep the
				// left column.
				if (canvas_.CheckKeyRepeat((int)CheckKey.KEY_UP)) {
					if (select_ - 2 >= 0) {
						select_ -= 2;
					} else {
						int z = select_ % 2;
						select_ = newSelectAry;
						if (select_ % 2 != z) {
							select_ = AppData.ClampMin(select_ - 1, 0);
						}
					}
				}
				if (canvas_.CheckKeyRepeat((int)CheckKey.KEY_DOWN)) {
					if (select_ + 2 <= newSelectAry) {
						select_ += 2;
					} else {
						int z = select_ % 2;
						select_ = 0;
						if (select_ % 2 != z) {
							select_ = AppData.ClampMax(select_ + 1, newSelectAry);
						}
					}
				}
				// Left in the left column, or right in the right column, switches category with
				// wraparound over BCATEGORY_END. The cursor lands at 0, or at 1 when moving left.
				if (canvas_.CheckKeyRepeat((int)CheckKey.KEY_LEFT)) {
					if (select_ % 2 == 1) {
						select_--;
					} else {
						dir = -1;
					}
				}
				if (canvas_.CheckKeyRepeat((int)CheckKey.KEY_RIGHT)) {
					if (select_ % 2 == 0) {
						select_++;
					} else {
						dir = 1;
					}
				}
				if (dir != 0) {
					buildCategory_ = (buildCategory_ + dir + BCATEGORY_END) % BCATEGORY_END;
					// This is the number of rows minus one: five items give (5 + 1) / 2 - 1 = 2.
					scrollMaximum_  = (buildList_[buildCategory_].Length + 1) / 2 - 1;
					scrollValue_ = 0;
					select_ = 0;
					if (dir == -1)
					select_++;
				}
				if (oldCategory != buildCategory_ || oldPos != select_) {
					// The detail label shows only for a slot holding a model flagged FLAG_SELECT.
					// Entries with item[0] == -1 never show it.
					if (select_ < buildList_[buildCategory_].Length &&
					  buildList_[buildCategory_][select_][0] != -1 &&
					  apdat_.chipModels_[buildList_[buildCategory_][select_][1]].Check(ChipModel.FLAG_SELECT)) {
						SetSoftLabel(AppData.softLabels_[AppData.SOFT_SYOUSAI], AppData.softLabels_[(configData_[type_][1])], null, null);
					} else {
						SetSoftLabel(AppData.softLabels_[configData_[type_][0]], AppData.softLabels_[configData_[type_][1]], null, null);
					}
				}
				//スクロールバー調整
				const int scrollNum = 3;
				// The selected row is kept inside a three-row window: row 4 with scrollValue_ 0
				// moves the window to 2.
				int w = select_ / 2;
				if (w >= scrollValue_ + scrollNum) {
					scrollValue_ = w - (scrollNum - 1);
				}
				if (w < scrollValue_) {
					scrollValue_ = w;
				}
				//押した時のゲーム読み込み
				if (canvas_.CheckKeyPulse((int)CheckKey.KEY_CENTER)) {
					if (select_ < buildList_[buildCategory_].Length) {
						int[] item = buildList_[buildCategory_][select_];
						// An entry with item[0] -1 switches to the game form if DestructMode
						// accepts. Other entries go through the unique-count and money checks
						// before BuildMode.
						if (item[0] == -1) {
							if (apdat_.frmGame_.DestructMode()) {
								return formMan_.ChangeCurrentForm(apdat_.frmGame_, false);
							}
						} else {
							ChipModel model = apdat_.chipModels_[item[1]];
							int price = model.price_;
							if (model.Check(ChipModel.FLAG_UNIQUE) && apdat_.haveChipModels_[model.id_] <= 0) {
								return Push(MakeDialog("これ以上建てられません\n既存の建物を撤去してください"));
							}
							// Money is checked only for a positive price.
							if (price > 0 && price > apdat_.save_.lngs[AppData.SAVEL_MONEY]) {
								return Push(MakeDialog("資金が足りません"));
							}
							if (apdat_.frmGame_.BuildMode(item[1])) {
								apdat_.frmGame_.buildEffectWait_ = 0;
								formMan_.ChangeCurrentForm(apdat_.frmGame_, false);
								// At most one explanation follows. The bath event comes first, for
								// non-large baths the first time; otherwise a build or road talk
								// shows once per save by setting its flag bit.
								if (model.type_ == ChipModel.TYPE_BATH &&
								  model.id_ != AppData.CHIP_LBATH_MALE &&
								  model.id_ != AppData.CHIP_LBATH_FEMALE &&
								  !apdat_.CheckAlreadyEvent(AppData.EVENT_EXPL_BATH)) {
									apdat_.ExecEvent(AppData.EVENT_EXPL_BATH, null, null);
								} else if (apdat_.frmGame_.state_ == GameForm.STATE_BUILD &&
								  !BitUtil.Check(apdat_.save_.ints[AppData.SAVEI_FLAG], AppData.FLAG_EXPL_BUILD)) {
									Push(MakeTalkForm(0,
											"画面をスクロールしながら建てる場所を選びます。" +
											"建物をタッチしながら動かせば細かい調整もできます。",
											""));
									apdat_.save_.ints[AppData.SAVEI_FLAG] |= AppData.FLAG_EXPL_BUILD;
								} else if (apdat_.frmGame_.state_ == GameForm.STATE_BUILD_ROAD &&
								  !BitUtil.Check(apdat_.save_.ints[AppData.SAVEI_FLAG], AppData.FLAG_EXPL_BUILD_ROAD)) {
									Push(MakeTalkForm(0,
											"これから廊下を敷きます!!<br>" +
											"敷き始めたい場所をタッチで決めると、" +
											"そのままドラッグで廊下を伸ばせます。",
											""));
									apdat_.save_.ints[AppData.SAVEI_FLAG] |= AppData.FLAG_EXPL_BUILD_ROAD;
								}
								return true;
							}
						}
					}
				} else if (apdat_.IsPushSoftLabel(AppData.SOFT_SYOUSAI)) {
					if (select_ < buildList_[buildCategory_].Length &&
					  buildList_[buildCategory_][select_][0] != -1 &&
					  apdat_.chipModels_[buildList_[buildCategory_][select_][1]].Check(ChipModel.FLAG_SELECT)) {
						SubForm f = new SubForm(TYPE_BUILD_INFO);
						f.chipModel_ = apdat_.chipModels_[buildList_[buildCategory_][select_][1]];
						return Push(f);
					}
				}
			}
			if (apdat_.IsPushSoftLabel(AppData.SOFT_MODORU)) {
				return Pop();
			}
		} else if (type_ == TYPE_BUILD_INFO) {
			if (dialog_ != null) {
				// Any dialog answer other than -1 pops this form.
				if (dialog_.result_ != -1)
				return Pop();
				dialog_ = null;
			}
			frame_ = (frame_ + 1) % 20;
			bool visited = chipModel_.Check(ChipModel.FLAG_VISIT);
			// Paging and scrolling work only for a model with FLAG_VISIT. A page change updates
			// the left soft label, resets the scroll and rebuilds the item list on the item page.
			if (visited) {
				int oldPage = page_;
				if (canvas_.CheckKeyRepeat((int)CheckKey.KEY_LEFT))
				page_ = (page_ - 1 + buildInfoPages_.Length) % buildInfoPages_.Length;
				if (canvas_.CheckKeyRepeat((int)CheckKey.KEY_RIGHT))
				page_ = (page_ + 1) % buildInfoPages_.Length;
				if (oldPage != page_) {
					int page = buildInfoPages_[page_];
					if (page == BUILDINFOPAGE_DEFAULT && mapchip_ != null) {
						SetSoftLabel(AppData.softLabels_[AppData.SOFT_KAIMEI], AppData.softLabels_[(configData_[type_][1])], null, null);
					} else if (page == BUILDINFOPAGE_AFFINITY) {
						SetSoftLabel(AppData.softLabels_[AppData.SOFT_DICTIONARY], AppData.softLabels_[(configData_[type_][1])], null, null);
					} else {
						SetSoftLabel(AppData.softLabels_[AppData.SOFT_NONE], AppData.softLabels_[(configData_[type_][1])], null, null);
					}
					scrollValue_ = 0;
					if (buildInfoPages_[page_] == BUILDINFOPAGE_ITEM) {
						// リストを作る
						var items = new java.util.Vector();
						for (int i = 0; i < apdat_.itemData_.Length; i++) {
							ItemData data = apdat_.itemData_[i];
							// list1_ holds indices into itemData_ whose use count on this model is
							// positive.
							if (chipModel_.itemUseNum_[data.id_] > 0) {
								items.AddElement(new JInteger(i));
							}
						}
						list1_ = apdat_.IntegerVectorToIntAry(items);
					}
				}
				int pn = buildInfoPages_[page_];
				if (pn == BUILDINFOPAGE_RECORD) {
					if (canvas_.CheckKeyRepeat((int)CheckKey.KEY_UP)) {
						// The record and item pages clamp the scroll to 0 through count minus
						// visible rows. The efficacy and affinity pages wrap instead.
						scrollValue_ = AppData.Clamp(scrollValue_ - 1, 0, ary1_.Size() - SHOW_BUILD_RECORD_H);
					} else if (canvas_.CheckKeyRepeat((int)CheckKey.KEY_DOWN)) {
						scrollValue_ = AppData.Clamp(scrollValue_ + 1, 0, ary1_.Size() - SHOW_BUILD_RECORD_H);
					}
				}
				if (pn == BUILDINFOPAGE_ITEM) {
					if (canvas_.CheckKeyRepeat((int)CheckKey.KEY_UP)) {
						scrollValue_ = AppData.Clamp(scrollValue_ - 1, 0, list1_.Length - SHOW_BUILD_ITEM_H);
					} else if (canvas_.CheckKeyRepeat((int)CheckKey.KEY_DOWN)) {
						scrollValue_ = AppData.Clamp(scrollValue_ + 1, 0, list1_.Length - SHOW_BUILD_ITEM_H);
					}
				}
				if (pn == BUILDINFOPAGE_EFFICACY) {
					if (canvas_.CheckKeyRepeat((int)CheckKey.KEY_UP)) {
						select_ = (select_ - 1 + list2_.Length) % list2_.Length;
					} else if (canvas_.CheckKeyRepeat((int)CheckKey.KEY_DOWN)) {
						select_ = (select_ + 1) % list2_.Length;
					}
					// The centre key runs the selection script only for an efficacy in the found
					// state.
					if (canvas_.CheckKeyPulse((int)CheckKey.KEY_CENTER) && list2_[select_] != -1 &&
					  apdat_.efficacyData_[list2_[select_]].state_ == EfficacyData.STATE_FINDED) {
						apdat_.ExecuteScript(apdat_.efficacyData_[list2_[select_]].selectScript_, true,
							null, null, 0);
					}
				}
				if (pn == BUILDINFOPAGE_AFFINITY) {
					if (canvas_.CheckKeyRepeat((int)CheckKey.KEY_UP)) {
						scrollValue_ = (scrollValue_ - 1 + ary2_.Size()) % ary2_.Size();
					} else if (canvas_.CheckKeyRepeat((int)CheckKey.KEY_DOWN)) {
						scrollValue_ = (scrollValue_ + 1) % ary2_.Size();
					}
				}
			}
			if (canvas_.CheckKeyPulse((int)CheckKey.KEY_CENTER)) {
				if (mapchip_ != null) {
					int page = buildInfoPages_[page_];
					// On the default page of a placed, visited building, the centre key lists
					// stocked items of the ID_ITEM category. An empty list shows a dialog;
					// otherwise TYPE_USE_ITEM opens with the list, chip and model.
					if (page == BUILDINFOPAGE_DEFAULT && visited) {
						var items = new java.util.Vector();
						for (int i = 0; i < apdat_.stock_.Length; i++) {
							if (apdat_.stock_[i] > 0 && apdat_.itemData_[i].category_ == CategoryData.ID_ITEM) {
								items.AddElement(new JInteger(i));
							}
						}
						if (items.Size() == 0) {
							return Push(MakeDialog("ｱｲﾃﾑを持っていません"));
						}
						int[] ary = apdat_.IntegerVectorToIntAry(items);
						SubForm f = new SubForm(TYPE_USE_ITEM);
						f.list1_ = ary;
						f.mapchip_ = mapchip_;
						f.chipModel_ = chipModel_;
						return Push(f);
					}
				}
			} else {
				if (apdat_.IsPushSoftLabel(AppData.SOFT_KAIMEI)) {
					var chip = mapchip_.GetBuilding(true);
					var namePanel = new dalviren.panel.MainPanel("施設の名前変更", chip.name_, 10);
					// The callback changes nothing for null or the same name. A renamed bath
					// rechecks the summed efficacy record, and any building rechecks the mood
					// record; ties (<=) also take the new name.
					namePanel.Show(canvas_, (name) => {
						if (name != null && !chip.name_.Equals(name)) {
							chip.name_ = name;
							chip.isNameChange_ = true;
							var cm = chip.GetModel(true);
							if (cm.type_ == ChipModel.TYPE_BATH) {
								int efficacy = 0;
								for (int i = 0; i < chip.efficacies_.Length; i++) {
									efficacy += chip.efficacies_[i];
								}
								if (apdat_.save_.ints[AppData.SAVEI_BEST_EFFICACY] <= efficacy) {
									apdat_.save_.ints[AppData.SAVEI_BEST_EFFICACY] = efficacy;
									apdat_.save_.strs[AppData.SAVES_BEST_EFFICACY] = chip.name_;
								}
							}
							if (apdat_.save_.ints[AppData.SAVEI_BEST_MOOD] <= chip.mood_) {
								apdat_.save_.ints[AppData.SAVEI_BEST_MOOD] = chip.mood_;
								apdat_.save_.strs[AppData.SAVES_BEST_MOOD] = chip.name_;
							}
						}
					});
					// The frame ends here, and the rename itself happens whenever the panel calls
					// back.
					return true;
				} else if (apdat_.IsPushSoftLabel(AppData.SOFT_MODORU)) {
					return Pop();
				} else if (apdat_.IsPushSoftLabel(AppData.SOFT_DICTIONARY)) {
					var lst = new java.util.Vector();
					for (int i = 0; i < apdat_.combinationData_.Length; i++) {
						CombinationData c = apdat_.combinationData_[i];
						if (c.state_ == CombinationData.STATE_UNFINDED) {
							continue;
						}
						// A found combination matches if its facilities_ list this model, or, for
						// mutual ones, if its aroundFacility_ do.
						bool flag = AppData.SearchInteger(c.facilities_, chipModel_.id_) != -1;
						if (!flag && c.Check(CombinationData.FLAG_MUTUAL)) {
							for (int j = 0; j < c.aroundFacility_.Length && !flag; j++) {
								if (c.aroundFacility_[j] == chipModel_.id_) {
									flag = true;
								}
							}
						}
						if (flag) {
							lst.AddElement(new JInteger(i));
						}
					}
					if (lst.Size() == 0) {
						return Push(MakeDialog("この施設の組み合わせは\n一つも見つかっていません"));
					}
					CombinationData combi = apdat_.combinationData_[((JInteger)lst.FirstElement()).IntValue()];
					// value1_ is the model's position in the first match's facilities_, and 0 when
					// it matched only through aroundFacility_.
					int sel = 0;
					for (int i = 0; i < combi.facilities_.Length; i++) {
						if (combi.facilities_[i] == chipModel_.id_) {
							sel = i;
							break;
						}
					}
					SubForm f = new SubForm(TYPE_DICTIONARY);
					f.list1_ = apdat_.IntegerVectorToIntAry(lst);
					f.value1_ = sel;
					Push(f);
				}
			}
		}
		// Handlers that did not return continue in Update2.
		return Update2();
	}
}
}
