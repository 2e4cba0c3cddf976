/*
 * Runs one simulation and input pass of the main game screen. Update calls it once or several
 * times per frame, with frameCount counting the passes. Each pass resets the script arguments and
 * plays the background music, then acts on state_: a short cursor move toward a caught human or
 * chip, the lot purchase animation, main play, or the build, destruct, road and room-guidance
 * modes. Input is read only when frameCount is 0, and errLine_ marks how far the pass got.
 */
using System;
using java.lang;
using java.util;
using bririlin.unity.graph;
using bririlin.unity.util;
using bririlin.common.cfg;
using data;
using game;
using main;

namespace form
{
	public partial class GameForm : MyFormBase
	{
		private bool _update(int frameCount,bool skip)
		{
			// The view size is recomputed each pass from the game view, so later clamps and
			// centring use the current size.
			VIEW_W = view_.GetGameWidth() - VIEW_X;
			VIEW_H = view_.GetGameHeight() - VIEW_Y;
			
			errLine_ = 1;
			apdat_.scriptArgCharacter_ = -1;
			apdat_.scriptArgMapChip_ = null;
			apdat_.scriptArgVisitMoney_ = -1;
			apdat_.scriptArgVisitSatisfaction_ = -1;
			apdat_.PlayBgm(apdat_.GetMainBGM());
			
			errLine_ = 2;
			// While a dialog is pending, extra passes stop here. The first pass clears dialog_, so
			// Update has to read the dialog id before calling this.
			if(dialog_!=null) {
				if( frameCount > 0 ) return true;
				try {
					int dialogId = dialog_.dialogId_; 		//先に値を取る
				}
				finally{
					dialog_ = null;							//値を取るのに失敗したら破棄
				}
			}
			
			errLine_ = 3;
			// The modulo wraps the counter before it can overflow.
			frame_ = (frame_+1) % int.MaxValue;
			int curHour = apdat_.GetTime() / 3600;
			
			errLine_ = 4;
			apdat_.UpdatePassiveScript();
			
			errLine_ = 5;
			// Extra passes stop when another form is on top, so the simulation repeats only while
			// this form is showing.
			if( frameCount > 0 && formMan_.GetTopForm() != this ) return false;
			
			apdat_.UpdateEffect();
			
			errLine_ = 6;
			errLine_ = 7;
			errLine_ = 8;
			
			errLine_ = 9;
			//キャッチ
			if(state_ == STATE_CATCH || isBuildTrack_ ) {
				// Eases the cursor from its start position toward a point above the caught human,
				// or toward the chip's drawn position, over frames 0..5. On frame 6, catch state
				// returns to main play and build tracking ends.
				int cx,cy;
				if(catchHuman_ != null) {
					cx = (int)catchHuman_.x_;
					cy = (int)catchHuman_.y_ - 10 - catchHuman_.h_;
					
				} else {
					cx = catchMapChip_.drawX_ + game.Map.STEP_X;
					cy = catchMapChip_.drawY_ + game.Map.STEP_Y;
				}
				cx = Graph.Easing(catchStartCursorX_,cx,5,catchFrame_);
				cy = Graph.Easing(catchStartCursorY_,cy,5,catchFrame_);
				SetCursor(cx,cy);
				cursorHideWait_ = CURSOR_HIDE_WAIT;
				
				if((++catchFrame_) >= 6) {
					if(state_ == STATE_CATCH) {
						ChangeState(STATE_MAIN);
					} else {
						isBuildTrack_ = false;
					}
				}
			}
			
			// While a building placement is being tracked, nothing else runs this pass.
			if(isBuildTrack_) return true;
			
			// The lot purchase animation is a timeline on catchFrame_. Up to frame 9 the cursor
			// eases to the middle of the edge being extended. Frame 20 breaks down the border,
			// frame 23 puts the saved border back one step further out, and frame 28 grows the lot
			// by one. From frame 40 the purchase is finished. Rows along the top are handled
			// first, then columns along the left.
			if(state_ == STATE_PURCHASE_LOT) {
				game.Map map = apdat_.map_;
				MapChip startChip = null;
				if(purchaseLotHeight_ > 0) {
					int width = map.lotRight_ - map.lotLeft_;
					startChip = map.mapchips_[map.lotTop_-1][map.lotLeft_+width/2-3];
				} else {
					int height = map.lotBottom_ - map.lotTop_;
					startChip = map.mapchips_[map.lotTop_+height/2-3][map.lotLeft_-1];
				}
				
				int cx = startChip.drawX_;
				int cy = startChip.drawY_;
				
				if(catchFrame_ <= 9) {
					cx = Graph.Easing(catchStartCursorX_,cx,8,catchFrame_);
					cy = Graph.Easing(catchStartCursorY_,cy,8,catchFrame_);
					SetCursor(cx,cy);
					cursorHideWait_ = CURSOR_HIDE_WAIT;
				}
				
				int index;
				int endIndex = 0;
				if(purchaseLotHeight_ > 0) {
					index = map.lotLeft_;
					endIndex = map.lotRight_ - 1;
				} else {
					index = map.lotTop_;
					endIndex = map.lotBottom_ - 1;
				}
				
				// Frame 20 handles each cell along the edge, plus one extra at each end. The chip
				// two cells outside gets the border chip's model pushed onto its underStack above
				// its own, and both chips are destroyed with smoke. At the two ends, the border
				// chip takes the model two cells inside, or a gate's stored under model.
				if(catchFrame_ == 20) {
					apdat_.map_.update_ = false;
					for(int n=index-1; n<=endIndex+1; n++) {
						MapChip mapchip0;
						MapChip mapchip1;
						MapChip mapchip2;
						MapChip mapchip3;
						if(purchaseLotHeight_ > 0) {
							mapchip0 = map.mapchips_[map.lotTop_-2][n];
							mapchip1 = map.mapchips_[map.lotTop_-1][n];
							mapchip2 = map.mapchips_[map.lotTop_][n];
							mapchip3 = map.mapchips_[map.lotTop_+2][n];
						} else {
							mapchip0 = map.mapchips_[n][map.lotLeft_-2];
							mapchip1 = map.mapchips_[n][map.lotLeft_-1];
							mapchip2 = map.mapchips_[n][map.lotLeft_];
							mapchip3 = map.mapchips_[n][map.lotLeft_+2];
						}
						apdat_.destructSmokes_.AddElement(new int[]{mapchip0.drawX_,mapchip0.drawY_,-2});
						mapchip0.DestructEnd(false);
						mapchip0.underStack_.InsertElementAt(new short[]{(short)mapchip0.GetModelId(),(short)mapchip0.GetFrame()},0);
						mapchip0.underStack_.InsertElementAt(new short[]{(short)mapchip1.GetModelId(),(short)mapchip1.GetFrame()},0);
						
						apdat_.destructSmokes_.AddElement(new int[]{mapchip1.drawX_,mapchip1.drawY_,0});
						mapchip1.DestructEnd(false);
						
						if(n==index-1 || n==endIndex+1) {
							int modelId = mapchip3.GetModelId();
							int frame = mapchip3.GetFrame();
							if(mapchip3.GetModel().type_ == ChipModel.TYPE_GATE && mapchip3.underStack_.Size() > 0) {
								short[] modelData = (short[])mapchip3.underStack_.ElementAt(0);
								modelId = modelData[0];
								frame = modelData[1];
							}
							mapchip1.SetModelId(modelId,frame);
						}
					}
					apdat_.map_.update_ = true;
					ResetOffscreen();
				}
				// Frame 23: the chip two cells outside pops the top of its underStack, which frame
				// 20 filled with the border model, so the border reappears one step further out.
				if(catchFrame_ == 23) {
					apdat_.map_.update_ = false;
					for(int n=index-1; n<=endIndex+1; n++) {
						MapChip mapchip2;
						if(purchaseLotHeight_ > 0) {
							mapchip2 = map.mapchips_[map.lotTop_-2][n];
						} else {
							mapchip2 = map.mapchips_[n][map.lotLeft_-2];
						}
						short[] modelData = (short[])mapchip2.underStack_.FirstElement();
						mapchip2.underStack_.RemoveElementAt(0);
						mapchip2.SetModelId(modelData[0],modelData[1]);
					}
					apdat_.map_.update_ = true;
					ResetOffscreen();
				}
				
				// Frame 28 adds one row at the top before any column on the left. When the last
				// row is done and columns remain, catchFrame_ goes to 0 so the cursor first eases
				// to the left edge. Otherwise, with work left, it goes to 19 and reaches 20 after
				// the increment. Example: height 2 with width 0 runs 20, 23, 28 twice, then
				// continues to 40.
				if(catchFrame_ == 28) {
					if(0 < purchaseLotHeight_ || 0 < purchaseLotWidth_) {
						if(0 < purchaseLotHeight_) {
							map.lotTop_--;
							purchaseLotHeight_--;
							if(purchaseLotHeight_==0 && 0 < purchaseLotWidth_) {
								catchFrame_ = 0;
								catchStartCursorX_ = cx;
								catchStartCursorY_ = cy;
							}
						} else if(0 < purchaseLotWidth_) {
							map.lotLeft_--;
							purchaseLotWidth_--;
						}
						if(catchFrame_ == 28) {
							if(0 < purchaseLotHeight_ || 0 < purchaseLotWidth_) {
								catchFrame_ = 19;					//カーソル移動
							}
						}
					}
				}
				// The finish step refreshes mood and model tables, commits the lot, recentres the
				// cursor, returns to main play and fires the purchase event.
				if(catchFrame_ >= 40) {
					apdat_.map_.UpdateMood(true);
					apdat_.map_.UpdateModelTable();
					map.PurchaseLot();
					SetCursor(camX_+VIEW_W/2, camY_+VIEW_H/2);
					ChangeState(STATE_MAIN);
					sceneMode_ = false;
					apdat_.ExecEvent(AppData.EVENT_PURCHASE_LOT,null,null);
					formMan_.MoveToDown(this);
				}
				catchFrame_++;
			}
			
			//ゲーム攻略
			if(state_ == STATE_MAIN) {
				
				// Only the first entrance with a reserved update is processed per pass.
				for(int sn=0; sn<apdat_.map_.buildings_.Size(); sn++) {
					Building building = (Building)apdat_.map_.buildings_.ElementAt(sn);
					if(building.GetModel(true).type_ != ChipModel.TYPE_ENTRANCE) continue;
					if(building.updateEntranceReserved_) {
						building.UpdateEntrancies();
						break;
					}
				}
				
				errLine_ = 10;
				if(!apdat_.CheckAlreadyEvent(AppData.EVENT_EXPL_ITEM)) {
					for(int n=0; n<apdat_.stock_.Length; n++) {
						if(apdat_.stock_[n] > 0 && apdat_.itemData_[n].category_ == CategoryData.ID_ITEM) {
							apdat_.ExecEvent(AppData.EVENT_EXPL_ITEM,null,null);
							break;
						}
					}
				}
				// While money stays below 50000, a counter climbs by one per pass up to 100, and
				// then the event fires once. Money of 50000 or more resets the counter.
				if(!apdat_.CheckAlreadyEvent(AppData.EVENT_SECRET_MONEY1)) {
					if(apdat_.save_.lngs[AppData.SAVEL_MONEY] < 50000) {
						apdat_.save_.ints[AppData.SAVEI_RACK_MONEY_COUNT] = AppData.ClampMax(apdat_.save_.ints[AppData.SAVEI_RACK_MONEY_COUNT]+1,100);
						if(apdat_.save_.ints[AppData.SAVEI_RACK_MONEY_COUNT] >= 100) {
							apdat_.ExecEvent(AppData.EVENT_SECRET_MONEY1,null,null);
							apdat_.AddPopupMessage(AppData.POPUP_ASSIST,LT("臨時収入 <co=000080><0></co>を入手しました",YEN("円",150000)));
						}
					} else {
						apdat_.save_.ints[AppData.SAVEI_RACK_MONEY_COUNT] = 0;
					}
				}
				
				// The first event not yet run whose term script passes is started and ends the
				// pass, so at most one such event starts per pass.
				for(int n=0; n<apdat_.eventData_.Length; n++) {
					if(apdat_.eventData_[n]==null || apdat_.CheckAlreadyEvent(apdat_.eventData_[n].id_)) continue;
					if(apdat_.CheckTermScript(apdat_.eventData_[n].termsScript_)) {
						apdat_.ExecEvent(apdat_.eventData_[n].id_,null,null);
						return false;
					}
				}
				
				Script();
				
				errLine_ = 11;
				// While commands are queued, or Script left main play, the rest of the simulation
				// waits.
				if(script_.Size() > 0 || state_ != STATE_MAIN ) return true;
				
				errLine_ = 12;
				// Everything in this block is skipped on touch-skip passes.
				if(!skip) {
					//割り込みスクリプト実行
					if(apdat_.popupMessages_.Size()==0 && apdat_.popupScriptBuffer_.Size() > 0) {
						// Interrupt entries are object arrays holding a script, a popup type and a
						// message. They run one per pass and only when no popup is showing. The
						// second ExecuteScript argument is true only when the message is empty; a
						// non-empty message is shown as a popup afterwards.
						object[] intrScript = (object[])apdat_.popupScriptBuffer_.FirstElement();
						apdat_.popupScriptBuffer_.RemoveElementAt(0);
						string msg = (string)intrScript[2];
						apdat_.ExecuteScript((int[])intrScript[0],StringEx.Length(msg)==0,null,null);
						
						if(StringEx.Length(msg) > 0) {
							apdat_.AddPopupMessage(((JInteger)intrScript[1]).IntValue(),(string)intrScript[2]);
						}
					}
					
					//ガイド本の出版案内
					if(apdat_.save_.ints[AppData.SAVEI_NOTICE_GUIDE] != -1 && apdat_.popupMessages_.Size()==0) {
						// The index stored by ProgressTime is announced as this month or next
						// month, depending on the passage count. It is then cleared so the notice
						// appears once.
						GuideBookData guideData = apdat_.guideBookData_[apdat_.save_.ints[AppData.SAVEI_NOTICE_GUIDE]];
						if(guideData.entry_) {
							if(guideData.passageMonth_ == guideData.publishInterval_) {
								apdat_.AddPopupMessage(AppData.POPUP_ASSIST,LT("今月は<co=000080><0></co>の発売日です",guideData.name_));
							} else if(guideData.passageMonth_ == guideData.publishInterval_ - 1) {
								apdat_.AddPopupMessage(AppData.POPUP_ASSIST,LT("来月は<co=000080><0></co>の発売日です",guideData.name_));
							}
						}
						apdat_.save_.ints[AppData.SAVEI_NOTICE_GUIDE] = -1;
					}
					
					// 遅延イベントを処理する
					for(int len=apdat_.delayEvents_.Size(),n=0; n<len; n++) {
						// A delay event with an hour waits until the current hour matches, then
						// counts wait_ down once per pass. At 0 or below it is removed, with n and
						// len stepped back so the next entry is not skipped, and its script runs
						// with its arguments and line.
						DelayEvent event_ = (DelayEvent)apdat_.delayEvents_.ElementAt(n);
						if(event_.hour_ != -1) {
							if(curHour == event_.hour_) {
								event_.hour_ = -1;
							} else {
								continue;
							}
						}
						event_.wait_ --;
						if(event_.wait_ <= 0) {
							apdat_.delayEvents_.RemoveElementAt(n); n--; len--;
							apdat_.save_.ints[AppData.SAVEI_RIDE_TALK_CHARA] = event_.rideChara_;
							apdat_.ExecuteScript(apdat_.GetDelayScript(event_.delayId_),true,event_.args_,event_.argi_,event_.line_);
						}
					}
					
					errLine_ = 13;
					if(frameCount == 0) {
						apdat_.resCom_.seb[AppData.RESCOM_SEB_FINGER_L].Frame();
						apdat_.resCom_.seb[AppData.RESCOM_SEB_FINGER_R].Frame();
						if(Config.DEBUG_MONEYUP) {
							if(canvas_.CheckKeyRepeat(2048)) {
								apdat_.save_.lngs[AppData.SAVEL_MONEY] += 100000;
							}
						}
					}
					
					//メインタスク
					int spendTime = AppData.FRAME_TIME;
					// Time runs twenty times faster outside the same-day hours when no customer
					// task is waiting and every staying customer not leaving is asleep. Customers
					// with no lodging days and no entrance flag are ignored.
					bool isFastSleep = curHour < AppData.SAMEDAY_HOUR_START || AppData.SAMEDAY_HOUR_LAST < curHour;
					if(apdat_.customerTask_.Size() > 0) isFastSleep = false;
					if(isFastSleep) {
						int returnLimit = int.MaxValue;
						for(int n=0; n<apdat_.humans_.Size() && isFastSleep; n++) {
							Human human_ = (Human)apdat_.humans_.ElementAt(n);
							if(human_.type_!=Human.TYPE_CUSTOMER || BitUtil.Check(human_.flag_,Human.FLAG_EXIT)) continue;
							if(human_.lodgingDaysMax_ == 0 && !BitUtil.Check(human_.flag_,Human.FLAG_ENTRANCE)) continue;
							if(human_.state_ != Human.STATE_SLEEP) isFastSleep = false;
							if(human_.returnTime_ < returnLimit) returnLimit = human_.returnTime_;
						}
					}
					if(isFastSleep) spendTime *= 20;
					
					// The date before ProgressTime, used by the trial, ending and item checks
					// below.
					int preYear      = apdat_.save_.ints[AppData.SAVEI_YEAR];
					int preMonth       = apdat_.save_.ints[AppData.SAVEI_MONTH];
					int preWeek       = apdat_.save_.ints[AppData.SAVEI_WEEK];
					int preTime      = apdat_.save_.ints[AppData.SAVEI_TIME];
					int preTimeAll      = apdat_.GetTime();
					
					ProgressTime(spendTime,frameCount);
					
					int curTimeAll = apdat_.GetTime();
					curHour = curTimeAll / 3600;
					
					// In the trial build, play ends once year 1 is past month 2, or on its last
					// day when one more step would end that day. Three talk forms are pushed, and
					// a fourth is kept as dialog_ with DLGID_TESTLIMIT, which Update acts on when
					// it finds it.
					if(Config.TRIAL_VERSION) {
						int curYear      = apdat_.save_.ints[AppData.SAVEI_YEAR];
						int curMonth       = apdat_.save_.ints[AppData.SAVEI_MONTH];
						int curWeek       = apdat_.save_.ints[AppData.SAVEI_WEEK];
						int curTime      = apdat_.save_.ints[AppData.SAVEI_TIME];
						if(
							curYear > 1 || 
							(curYear == 1 && curMonth > 2) ||
							(curYear == 1 && curMonth == 2 && curWeek == 3 && curTime + spendTime >= 86400 )
						) {
							
							Push(SubForm.MakeTalkForm(0,"おつかれさまでした。\nここでLite版は終了となります",(string)null));
							Push(SubForm.MakeTalkForm(0,"なお製品版では年数制限なく心ゆくまでゲームが遊べ、素敵な温泉旅館を経営できます。",(string)null));
							Push(SubForm.MakeTalkForm(0,"このあと正式版のサイトにアクセスすることが出来ます。",(string)null));
							dialog_ = SubForm.MakeTalkForm(0,"それではまた会いましょう。",(string)null);
							dialog_.dialogId_ = DLGID_TESTLIMIT;
							return Push(dialog_);
						}
					}
					
					//客の残留を削除する
					if(apdat_.CheckNightTime()) {
						// At night every pending customer task is dropped.
						apdat_.customerTask_.RemoveAllElements();
					}
					else for(int n=apdat_.customerTask_.Size()-1; n>=0; n--) {
						// By day the list runs from the end, so removing a task by index leaves
						// unvisited entries in place. Each task counts its wait down and acts when
						// it reaches 0.
						int[] task = (int[])apdat_.customerTask_.ElementAt(n);
						if((task[AppData.CTASK_WAIT] -= 1) > 0) continue;
						
						MapChip castMapChip = null;
						// An invited-customer task targets the guest room whose invitation matches
						// it. When no room matches, castMapChip stays null.
						if(task[AppData.CTASK_INVEST] != -1) {
							int invest = task[AppData.CTASK_INVEST];
							for(int j=0; j<apdat_.map_.buildings_.Size(); j++) {
								Building building = (Building)apdat_.map_.buildings_.ElementAt(j);
								if(building.GetModel(true).type_ == ChipModel.TYPE_GUEST_ROOM && building.inviteInvestId_ == invest) {
									castMapChip = apdat_.map_.mapchips_[building.yi_][building.xi_];
									break;
								}
							}
						}
						// On success the task is removed. An invited customer also gets an arrival
						// form and is caught, and the room's invitation is cleared unless the
						// human was reserved into that room.
						Human human = AppearReserve(task,castMapChip);
						if(human != null) {
							apdat_.customerTask_.RemoveElementAt(n);
							
							//招待客なら即宿泊とする
							if(task[AppData.CTASK_INVEST] != -1) {
								SubForm form = new SubForm(SubForm.TYPE_COME_INVITE_CUSTOMER);
								form.chara_ = apdat_.characters_[apdat_.investData_[task[AppData.CTASK_INVEST]].inviteChara_];
								form.invest_ = apdat_.investData_[task[AppData.CTASK_INVEST]];
								Push(form);
								//本人かどうか分からないので招待客IDをリセットする
								if(castMapChip != null) {
									if(human.reserve_ == null || human.reserve_ != castMapChip.GetBuilding()) {
										castMapChip.GetBuilding().inviteInvestId_ = -1;
									}
								}
								//引きずり込み
								StartCatch(human);
							}
						}
						else {
							// On failure the task waits 40 + Random(20) passes before trying
							// again. Invited tasks are instead dropped and clear the room's
							// invitation.
							task[AppData.CTASK_WAIT] = 40 + AppData.Random(20);
							if(task[AppData.CTASK_INVEST] != -1) {
								if(castMapChip != null) castMapChip.GetBuilding().inviteInvestId_ = -1;
								apdat_.customerTask_.RemoveElementAt(n);
							}
						}
					}
					
					// 自然発生
					int per = 38;
					// A same-day customer appears when Random(per) returns 0, with per = 76 - 38 *
					// demand / 100. Demand 100 gives 38, 150 gives 19 and 50 gives 57, so higher
					// demand means more frequent arrivals.
					int dper = apdat_.GetCustomerDemand(apdat_.save_.ints[AppData.SAVEI_MONTH]);
					per += per - per * dper/100;
					if(AppData.Random(per) == 0) AppearSameDayCustomer();
					
					//エンディング
					errLine_ = 14;
					// The ending starts once, on the pass in month 2, day index 3 of ENDING_YEAR
					// where one more step would reach the next day. It unlocks high speed in the
					// system save and pushes the clear form.
					if(apdat_.save_.ints[AppData.SAVEI_ENDING] == 0 && apdat_.save_.ints[AppData.SAVEI_YEAR] == AppData.ENDING_YEAR && apdat_.save_.ints[AppData.SAVEI_MONTH] == 2 && apdat_.save_.ints[AppData.SAVEI_WEEK] == 3 && apdat_.save_.ints[AppData.SAVEI_TIME] + spendTime >= 86400 ) {
						apdat_.save_.ints[AppData.SAVEI_ENDING] = 1;
						apdat_.sysSave_.ints[AppData.SYSSAVEI_OPEN_HIGHSPEED] = 1;
						apdat_.SaveSystem();
						apdat_.ExecEvent(AppData.EVENT_ED_START,apdat_.save_.strs[AppData.SAVES_NAME] + "\t" + AppData.ENDING_YEAR,null);
						
						return Push(new SubForm(SubForm.TYPE_CLEARPOINT));
					}
					
					//アイテム発見
					errLine_ = 15;
					bool foundItem = false;
					// Item discovery first tries the monthly timing when GetTime crosses 47700.
					// Next it tries the weekly timing by day when raw seconds cross 43200.
					// Otherwise, by day, a wait counts down, and the always timing runs with no
					// popup showing, followed by a wait of 60 after a find or 20 otherwise.
					if(preTimeAll < 47700 && 47700 <= curTimeAll) {
						foundItem = apdat_.UpdateFindItems(AppData.TIMING_MONTH,true,true);
					}
					if(!foundItem && !apdat_.CheckNightTime() && preTime < 43200 && 43200 <= apdat_.save_.ints[AppData.SAVEI_TIME]) {
						foundItem = apdat_.UpdateFindItems(AppData.TIMING_WEEK,true,true);
					}
					
					if(!foundItem && !apdat_.CheckNightTime()) {
						apdat_.save_.ints[AppData.SAVEI_UPDATEITEM_WAIT]--;
						if(apdat_.save_.ints[AppData.SAVEI_UPDATEITEM_WAIT] <= 0 && apdat_.popupMessages_.Size()==0) {
							foundItem = apdat_.UpdateFindItems(AppData.TIMING_ALWAYS,true,true);
							if(foundItem) {
								apdat_.save_.ints[AppData.SAVEI_UPDATEITEM_WAIT] = 60;
							} else {
								apdat_.save_.ints[AppData.SAVEI_UPDATEITEM_WAIT] = 20;
							}
						}
					}
					
					errLine_ = 16;
					
					//人更新
					errLine_ = 17;
					errLine_ = 18;
					// Control runs for every human before Update runs for any of them.
					for(int n=0; n<apdat_.humans_.Size(); n++) {
						Human human = (Human)apdat_.humans_.ElementAt(n);
						human.Control(-1);
					}
					
					errLine_ = 19;
					for(int n=0; n<apdat_.humans_.Size(); n++) {
						Human human = (Human)apdat_.humans_.ElementAt(n);
						human.Update(-1);
					}
					
					// この時間を過ぎたら客を眠らせも要件あり
					if(curHour < AppData.SAMEDAY_HOUR_START || AppData.SAMEDAY_HOUR_LAST < curHour) {
						// Outside same-day hours, a guest room not yet asleep goes to sleep when
						// nobody in it is leaving or checking out. Each guest must also be asleep,
						// or at home with visitTime_ of 40 or more, or at least 4 when
						// CheckSleepTime allows. All of its guests then switch to sleep.
						int curTime = apdat_.GetTime();
						
						for(int n=0; n<apdat_.map_.buildings_.Size(); n++) {
							Building building = (Building)apdat_.map_.buildings_.ElementAt(n);
							if(building.humans_.Size()==0) continue;						//人が誰も居ない場合はスルー
							if(building.GetModel(true).type_ != ChipModel.TYPE_GUEST_ROOM) continue;
							if(building.sleeping_) continue;
							bool isSleep = true;
							data.Character character;
							for(int j=0; j<building.humans_.Size(); j++) {
								Human human = (Human)building.humans_.ElementAt(j);
								if(BitUtil.Check(human.flag_, Human.FLAG_EXIT | Human.FLAG_CHECKOUT)) {
									isSleep = false; break;
								}
								character = human.GetCharacter();
								if(human.state_ == Human.STATE_SLEEP) {
									continue;
								} else if(human.state_ == Human.STATE_HOME) {
									bool isNight = apdat_.CheckNightTime();
									if(isNight && human.visitTime_ >= 40) continue;
									if(!isNight && human.visitTime_ >= 40) continue;
									if(human.visitTime_ >= 4 && human.CheckSleepTime(curTime)) continue;
								}
								isSleep = false;
							}
							if(isSleep) {
								building.sleeping_ = true;
								for(int j=0; j<building.humans_.Size(); j++) {
									Human human = (Human)building.humans_.ElementAt(j);
									human.ChangeState(Human.STATE_SLEEP);
								}
							}
						}
					}
					
					// Focus is dropped once its human leaves humans_.
					if(focus_ != null && apdat_.humans_.IndexOf(focus_)==-1) focus_ = null;
					
					//マップ更新は更新の最後にする
					errLine_ = 20;
					bool isUpdated = false;
					// Map updates are paused while buildings update. The derived map data is
					// rebuilt once afterwards, and only if some building reported a change.
					apdat_.map_.update_ = false;
					for(int n=0; n<apdat_.map_.buildings_.Size(); n++) {
						Building building = (Building)apdat_.map_.buildings_.ElementAt(n);
						if(building.Update()) isUpdated = true;
					}
					apdat_.map_.update_ = true;
					if(isUpdated) {
						apdat_.map_.UpdateModelTable();				//変光対応
						apdat_.map_.UpdateSpringEfficacy(true);
						apdat_.map_.UpdateAroundCombination();
						apdat_.map_.UpdateMood(true);
						apdat_.map_.UpdateAffinity(true);
						apdat_.map_.UpdateRoomPopularity(true);
						apdat_.map_.UpdateEntranceLink(true);
						ResetOffscreen();
					}
					
					errLine_ = 21;
					
					errLine_ = 22;
					// A human under the moved cursor takes focus and sets focusWait_ to 6, which
					// counts down once per pass. Moving onto a selectable chip, or letting the
					// wait run out, drops the focus. With tracking on, the cursor follows the
					// focused human.
					if(frameCount==0 && state_ == STATE_MAIN) {
						focusWait_--;
						//カーソルをお客の上に持ってきたら、お客にフォーカスを当てる
						bool isCursorUpdated = MoveCursor();
						if(isCursorUpdated) {
							Human human = GetHuman();
							
							if(focus_ != null && apdat_.humans_.IndexOf(focus_)==-1) focus_ = null;
							
							if(human == null) {
								if(focus_ != null) {
									int[] cell = GetCurCellLocation();
									if(apdat_.map_.CheckDataRange(cell[0],cell[1])) {
										MapChip mapChip = apdat_.map_.mapchips_[cell[1]][cell[0]];
										if(mapChip.Check(ChipModel.FLAG_SELECT)) focus_ = null;
									}
								
									if(focusWait_ <= 0) focus_ = null;
								}
							} else {
								focus_ = human;
								focusWait_ = 6;
							}
							trackingFocus_ = false;
						} else if(!trackingFocus_ && cursorHideWait_ > 0) {
							Human human = GetHuman();
							if(human != null) {
								focus_ = human;
								focusWait_ = 6;
							}
						}
						if(trackingFocus_) {
							if(focus_ == null) {
								trackingFocus_ = false;
							} else {
								SetCursor((int)focus_.x_,(int)(focus_.y_ - 10 - focus_.h_));
							}
						}
						
						// Select on a focused human starts a catch, or opens its info form when
						// tracking is on. With no focus, a selectable chip inside the lot opens
						// its building info.
						if(canvas_.CheckKeyPulse(AppData.PAD_SELECT)) {
							if(focus_ != null) {
								if(trackingFocus_) {
									//情報用フォームに切り替える
									SubForm form = new SubForm(SubForm.TYPE_CUSTOMER);
									form.human_    = focus_;
									form.chara_ = focus_.GetCharacter();
									Push(form);
								} else {
									StartCatch(focus_);
								}
								return false;
							} else {
								int[] cell = GetCurCellLocation();
								if(apdat_.map_.CheckLot(cell[0],cell[1])) {
									MapChip mapChip = apdat_.map_.mapchips_[cell[1]][cell[0]];
									if(mapChip.Check(ChipModel.FLAG_SELECT)) {
										//情報用フォームに切り替える
										SubForm form = new SubForm(SubForm.TYPE_BUILD_INFO);
										form.mapchip_ = mapChip;
										return Push(form);
									}
								}
							}
						}
					}
				}
			} else if(state_ == STATE_BUILD) {
				
				if(buildEffectWait_ > 0) buildEffectWait_--;
				
				if(frameCount==0) {
					MoveCursor();
					int[] cell2 = GetCurCellLocation();
					if(buildEffectWait_ > 0) {
						if(cell2[0] != buildEffectX_ || cell2[1] != buildEffectY_) buildEffectWait_ = 0;
					}
					
					if(canvas_.CheckKeyPulse(AppData.PAD_SELECT)) {
						//建築
						ChipModel model = apdat_.chipModels_[buildNo_];
						
						// Off-screen means outside buildPermissions_, which is indexed [y][x]. A
						// select off-screen does nothing.
						bool isOffsceen = (cell2[1]<0 || buildPermissions_.Length <= cell2[1] || cell2[0]<0 || !(buildPermissions_[0].Length>cell2[0]));
						
						if(!isOffsceen) {
							if(buildPermissions_[cell2[1]][cell2[0]]) {
								//資金が足りない
								if(model.price_ > apdat_.save_.lngs[AppData.SAVEL_MONEY]) {
									return Push(SubForm.MakeDialog("資金が足りません"));
								}
								
								//代金
								apdat_.SubMoney(model.price_);
								apdat_.AddReport(AppData.REPORTTYPE_OUT,AppData.REPORT_BUILD,model.price_);
								
								BuildBefore();
								
								//アンダーに残す(建物の場合)
								MapChip mapChip = apdat_.map_.mapchips_[cell2[1]][cell2[0]];
								// An existing non-walkable model is pushed onto underStack before
								// building, so it is kept under the new chip.
								if(mapChip.GetModelId() != -1 && !mapChip.Check(ChipModel.FLAG_WALK)) {
									mapChip.underStack_.InsertElementAt(new short[]{(short)mapChip.GetModelId(),(short)mapChip.GetFrame()},0);
								}
								
								//ユニーク化
								if(model.Check(ChipModel.FLAG_UNIQUE)) {
									// Unique models are counted down without going below 0. Build
									// mode ends when none are left; otherwise it restarts with the
									// same model.
									apdat_.haveChipModels_[buildNo_] = AppData.ClampMin(apdat_.haveChipModels_[buildNo_]-1,0);
								}
								
								//建築
								apdat_.map_.Build(buildNo_,cell2[0],cell2[1],false);
								
								//全て設定し終わったらメイン画面に戻る
								if(apdat_.chipModels_[buildNo_].Check(ChipModel.FLAG_UNIQUE) && apdat_.haveChipModels_[buildNo_] <= 0) {
									ChangeState(STATE_MAIN);
								} else {
									//コンティニュー
									BuildMode(buildNo_);
								}
								
								// The build effect shows for 40 passes at this cell, and is
								// cancelled when the cursor leaves the cell.
								buildEffectX_ = cell2[0]; buildEffectY_ = cell2[1];
								buildEffectWait_ = 40;
								
								BuildAfter();
							} else {
								//建築要件を満たしていないのでメッセージ表示
								return Push(SubForm.MakeDialog("そこには建てられません"));
							}
						}
						
					}else if(apdat_.IsPushSoftLabel(AppData.SOFT_MODORU)) {
						apdat_.RemovePopupMessages(100);
						ChangeState(STATE_MAIN);
					}
					else if(apdat_.IsPushSoftLabel(AppData.SOFT_ROTATE)) {
						//回転
						int modelId = buildNo_;
						// Rotate swaps each bath model with its _H variant. Any other model stays
						// the same, and build mode restarts either way.
						if(modelId == AppData.CHIP_BATH_FEMALE) {
							modelId = AppData.CHIP_BATH_FEMALE_H;
						} else if(modelId == AppData.CHIP_BATH_FEMALE_H) {
							modelId = AppData.CHIP_BATH_FEMALE;
						} else if(modelId == AppData.CHIP_BATH_MALE) {
							modelId = AppData.CHIP_BATH_MALE_H;
						} else if(modelId == AppData.CHIP_BATH_MALE_H) {
							modelId = AppData.CHIP_BATH_MALE;
						}
						BuildMode(modelId);
					}
				}
			} else if(state_ == STATE_DESTRUCT) {
				if(frameCount==0) {
					MoveCursor();
					if(canvas_.CheckKeyPulse(AppData.PAD_SELECT)) {
						//撤去
						
						bool isPriceShort = false;
						int[] cell = GetCurCellLocation();
						
						// When a first select has set a road removal start, this select removes
						// every chip of that road model in GetBuildRoadList.
						if(buildRoadStartX_ != -1) {
							//撤去モードの道撤去スタート地点設定済
							int price = GetDestructRoadPrice(destructRoadModel_);
							// Only a positive price above the current money blocks the action. A
							// zero or negative price goes ahead regardless of funds.
							if(price > 0 && price > apdat_.save_.lngs[AppData.SAVEL_MONEY]) {
								isPriceShort = true;
							} else {
								BuildBefore();
								apdat_.SubMoney(price);
								apdat_.AddReport(AppData.REPORTTYPE_OUT,AppData.REPORT_BUILD,price);
								
								apdat_.map_.update_ = false;
								Vector roadCells = GetBuildRoadList();
								for(int n=0; n<roadCells.Size(); n++) {
									int[] cellData = (int[])roadCells.ElementAt(n);
									MapChip mapChip = apdat_.map_.mapchips_[cellData[1]][cellData[0]];
									ChipModel model = mapChip.GetModel();
									if(model != null && model.id_ == destructRoadModel_) {
										apdat_.map_.Destruct(mapChip);
									}
								}
								apdat_.map_.update_ = true;
								apdat_.map_.UpdateAroundCombination();
								apdat_.map_.UpdateSpringEfficacy(true);
								apdat_.map_.UpdateMood(true);
								apdat_.map_.UpdateAffinity(true);
								apdat_.map_.UpdateRoomPopularity(true);
								apdat_.map_.UpdateEntranceLink(true);
								ResetOffscreen();
								
								DestructMode();
								
								BuildAfter();
							}
						} else {
							//撤去モード
							bool isOffsceen = (cell[1]<0 || buildPermissions_.Length <= cell[1] || cell[0]<0 || !(buildPermissions_[0].Length>cell[0]));
							
							if(!isOffsceen) {
								
								if(buildPermissions_[cell[1]][cell[0]]) {
									
									
									MapChip destructChip = apdat_.map_.mapchips_[cell[1]][cell[0]];
									// Continuous chips only mark the start on the first select.
									// Other chips are removed at once, and a unique model or a
									// structure's model is returned to the owned counts.
									if(destructChip.Check(ChipModel.FLAG_CONTINUE)) {
										//道撤去スタート地点
										destructRoadModel_ = destructChip.GetModelId();
										buildRoadStartX_ = cell[0];
										buildRoadStartY_ = cell[1];
									} else {
										int price = destructChip.GetDestructCost();
										if(price > 0 && price > apdat_.save_.lngs[AppData.SAVEL_MONEY]) {
											isPriceShort = true;
										} else {
											BuildBefore();
											
											//代金
											apdat_.SubMoney(price);
											apdat_.AddReport(AppData.REPORTTYPE_OUT,AppData.REPORT_BUILD,price);
											
											//ユニーク化
											if(destructChip.Check(ChipModel.FLAG_UNIQUE)) {
												apdat_.haveChipModels_[destructChip.GetModelId()] ++;
											}
											
											//構造体の場合は所有数を戻す
											Building building = destructChip.GetStructBuilding();
											if(building != null) {
												apdat_.haveChipModels_[building.GetModelId()] ++;
											}
											
											//撤去(アンダーは撤去される)
											apdat_.map_.Destruct(destructChip);
											
											DestructMode();
											
											BuildAfter();
										}
									}
								}
							}
						}
						
						if(isPriceShort) return Push(SubForm.MakeDialog("資金が足りません"));
					} else if(apdat_.IsPushSoftLabel(AppData.SOFT_MODORU)) {
						apdat_.RemovePopupMessages(100);
						ChangeState(STATE_MAIN);
					}
				}
			} else if(state_ == STATE_BUILD_ROAD) {
				if(frameCount==0) {
					MoveCursor();
					
					int[] cell = GetCurCellLocation();
					
					if(canvas_.CheckKeyPulse(AppData.PAD_SELECT)) {
						//スタート位置の指定
						
						ChipModel model = apdat_.chipModels_[buildNo_];
						
						bool isOffsceen = (cell[1]<0 || buildPermissions_.Length <= cell[1] || cell[0]<0 || !(buildPermissions_[0].Length>cell[0]));
						
						// The first select sets the road start and relabels the soft keys to
						// cancel. The second select pays GetBuildRoadPrice and builds at each
						// listed cell that IsBuildPossible allows.
						if(buildRoadStartX_ == -1) {
							if(!isOffsceen) {
								buildRoadStartX_ = cell[0];
								buildRoadStartY_ = cell[1];
								SetSoftLabel(AppData.softLabels_[AppData.SOFT_NONE],AppData.softLabels_[AppData.SOFT_CANCEL],null,null);
							}
						} else {
							
							//資金が足りない
							int roadPrice = GetBuildRoadPrice(buildNo_);
							if(roadPrice > apdat_.save_.lngs[AppData.SAVEL_MONEY]) {
								return Push(SubForm.MakeDialog("資金が足りません"));
							}
							
							//代金
							apdat_.SubMoney(roadPrice);
							apdat_.AddReport(AppData.REPORTTYPE_OUT,AppData.REPORT_BUILD,roadPrice);
							
							BuildBefore();
							
							apdat_.map_.update_ = false;
							Vector roadCells = GetBuildRoadList();
							for(int n=0; n<roadCells.Size(); n++) {
								int[] cellData = (int[])roadCells.ElementAt(n);
								MapChip mapChip = apdat_.map_.mapchips_[cellData[1]][cellData[0]];
									
								// 以前のモデルをアンダーに移動
								if(IsBuildPossible(apdat_.chipModels_[buildNo_].id_,mapChip.xi_,mapChip.yi_)) {
									if(mapChip.GetModelId() != -1 && !mapChip.Check(ChipModel.FLAG_WALK)) {
										mapChip.underStack_.InsertElementAt(new short[]{(short)mapChip.GetModelId(),(short)mapChip.GetFrame()},0);
									}
									//建築
									mapChip = apdat_.map_.Build(buildNo_,cellData[0],cellData[1],false);
								}
							}
							
							apdat_.map_.update_ = true;
							apdat_.map_.UpdateAroundCombination();		//全更新
							apdat_.map_.UpdateSpringEfficacy(true);
							apdat_.map_.UpdateMood(true);
							apdat_.map_.UpdateAffinity(true);
							apdat_.map_.UpdateRoomPopularity(true);
							apdat_.map_.UpdateEntranceLink(true);
							ResetOffscreen();
							
							BuildMode(buildNo_);
							
							BuildAfter();
						}
					}else if(apdat_.IsPushSoftLabel(AppData.SOFT_MODORU)) {
						apdat_.RemovePopupMessages(100);
						ChangeState(STATE_MAIN);
					}else if(apdat_.IsPushSoftLabel(AppData.SOFT_CANCEL)) {
						apdat_.RemovePopupMessages(100);
						buildRoadStartX_ = -1;
						buildRoadStartY_ = -1;
						SetSoftLabel(AppData.softLabels_[AppData.SOFT_NONE],AppData.softLabels_[AppData.SOFT_MODORU],null,null);
					}
				}
			} else if(state_ == STATE_GUIDE_ROOM) {
				if(frameCount==0) {
					MoveCursor();
					int[] cell = GetCurCellLocation();
					
					if(canvas_.CheckKeyPulse(AppData.PAD_SELECT)) {
						if(apdat_.map_.CheckLot(cell[0],cell[1])) {
							MapChip mapChip = apdat_.map_.mapchips_[cell[1]][cell[0]];
							if(mapChip.GetModel().type_ == ChipModel.TYPE_GUEST_ROOM) {
								Building building = mapChip.GetBuilding();
								
								if(building.inviteInvestId_ != -1) {
									return Push(SubForm.MakeDialog("既に招待客が予約されてます"));
								}
								
								// Entrance links are refreshed before checking that the chosen
								// room connects to an entrance.
								apdat_.map_.UpdateEntranceLinkFlush();			// フロアに変化があるためリフレッシュが必要
								Building[] entrancies = apdat_.map_.GetTypeMapChips(ChipModel.TYPE_ENTRANCE);
								if(!CheckLinkRoomEntrance(entrancies,mapChip)) {
									return Push(SubForm.MakeDialog("その部屋と玄関は繋がっていません"));
								}
								
								// Binds the room to inviteInvest_ and starts the investment.
								// result_ is 1 for a choice and 0 for a cancel, and this form
								// moves down in both cases.
								building.inviteInvestId_ = inviteInvest_.id_;
								apdat_.StartInvest(inviteInvest_);
								
								apdat_.RemovePopupMessages(100);
								ChangeState(STATE_MAIN);
								formMan_.MoveToDown(this);
								result_ = 1;
								return true;
							}
						}
					} else if(apdat_.IsPushSoftLabel(AppData.SOFT_MODORU)) {
						apdat_.RemovePopupMessages(100);
						ChangeState(STATE_MAIN);
						formMan_.MoveToDown(this);
						result_ = 0;
						return true;
					}
				}
			}
			
			if(frameCount==0) {
				if(apdat_.IsPushSoftLabel(AppData.SOFT_MENU)) return Push(menu_);
				else if(apdat_.IsPushSoftLabel(AppData.SOFT_SAVE)) return Push(new SubForm(SubForm.TYPE_SAVE));
				else if(apdat_.IsPushSoftLabel(AppData.SOFT_HINT)) {
					//ヒント表示
					apdat_.save_.ints[AppData.SAVEI_BUILD_HINT] = (apdat_.save_.ints[AppData.SAVEI_BUILD_HINT]+1)%2;
					
					// The hint flag toggles between 0 and 1. On 1 a popup explains the yellow
					// frames; on 0 RemovePopupMessages(100) clears it.
					if(apdat_.save_.ints[AppData.SAVEI_BUILD_HINT] == 1) {
						if(state_==STATE_BUILD || state_==STATE_BUILD_ROAD) {
							apdat_.AddPopupMessage(AppData.POPUP_ASSIST,"建築出来る場所に黄枠を表示します",100,10,44,0);
						} else {
							apdat_.AddPopupMessage(AppData.POPUP_ASSIST,"撤去出来る場所に黄枠を表示します",100,10,44,0);
						}
					} else {
						apdat_.RemovePopupMessages(100);
					}
				}
			}
			
			errLine_ = 23;
			// Popup messages advance at the end of every pass that gets this far.
			apdat_.UpdatePopupMessage();
			errLine_ = 24;
			return true;
		}
	}
}
