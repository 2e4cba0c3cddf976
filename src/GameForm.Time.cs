/*
 * Advances the in-game clock by a number of seconds and runs everything tied to crossing a time
 * boundary. The save holds seconds within the day and a day index 0..3, which rolls over into
 * months 0..11 and then into years. ProgressTime records the values before the step, applies the
 * step, and compares before with after to detect crossings of hours, thresholds, days, months,
 * seasons and years. Each crossing fires events, resets reports, publishes guide books, picks
 * reservations, advances investments, charges upkeep or restocks items.
 */
using System;

using bririlin;
using bririlin.unity.util;
using java.lang;
using java.util;

using data;
using game;
using main;

namespace form
{

	public partial class GameForm : MyFormBase
	{
		// 時間経過 (日付変更処理)
		public void ProgressTime(int add, int frameCount)
		{
			// Snapshot taken before the step. Every boundary check below compares these values
			// with the new save values, so they must be read before the addition.
			int beforeTime = apdat_.save_.ints[AppData.SAVEI_TIME];
			int yearBefore = apdat_.save_.ints[AppData.SAVEI_YEAR];
			int monthBefore = apdat_.save_.ints[AppData.SAVEI_MONTH];
			int weekBefore = apdat_.save_.ints[AppData.SAVEI_WEEK];

			// 時間経過
			apdat_.save_.ints[AppData.SAVEI_TIME] += add;

			// 日付変更処理
			while(apdat_.save_.ints[AppData.SAVEI_TIME] >= 86400)
			{
				// The enclosing while, not an if, keeps a step longer than a day in range.
				// Example: adding 100000 to 80000 gives 180000, which becomes 7600 with the day
				// index advanced twice.
				apdat_.save_.ints[AppData.SAVEI_WEEK]++;
				apdat_.save_.ints[AppData.SAVEI_TIME] -= 86400;

				// 週変更
				if(apdat_.save_.ints[AppData.SAVEI_WEEK] >= 4)
				{
					apdat_.save_.ints[AppData.SAVEI_WEEK] = 0;
					apdat_.save_.ints[AppData.SAVEI_MONTH]++;

					// 月変更
					if(apdat_.save_.ints[AppData.SAVEI_MONTH] >= 12)
					{
						apdat_.save_.ints[AppData.SAVEI_MONTH] = 0;
						apdat_.save_.ints[AppData.SAVEI_YEAR]++;
					}
				}
			}

			// Hours come from GetTime, not from the raw seconds. Each check below of the form
			// 'before < X <= now' therefore fires once, on the pass that crosses X.
			int timeBefore = apdat_.GetTime(weekBefore, beforeTime);
			int timeNow = apdat_.GetTime();

			int hourBefore = timeBefore / 3600;
			int hourNow = timeNow / 3600;
			// A smaller hour after the step means the clock wrapped, and Update saves once all of
			// its passes finish.
			if(hourNow < hourBefore)
			{
				autoSave_ = true;
			}

			// 季節変更時
			if(monthBefore != apdat_.save_.ints[AppData.SAVEI_MONTH])
			{
				// チップ画像
				if(apdat_.loadedChipResourceSeason_ != apdat_.GetSeason(apdat_.save_.ints[AppData.SAVEI_MONTH]))
				{
					// Season resources reload only when the new month maps to a different season
					// than the one loaded, so most month changes skip this block. The old resource
					// is disposed before it is replaced.
					if(apdat_.resChipSeason_ != null)
					{
						apdat_.resChipSeason_.Dispose();
					}
					apdat_.resChipSeason_ = null;

					// 季節チップ
					apdat_.loadedChipResourceSeason_ = apdat_.GetSeason(apdat_.save_.ints[AppData.SAVEI_MONTH]);
					// The new resource descriptor is named from the season number, and its data is
					// read from the resource record store. ResetOffscreen and UpdateMood then
					// redraw with the new chips.
					apdat_.resChipSeason_ = new bririlin.unity.ui.ResourceManager("img" + apdat_.loadedChipResourceSeason_ + ".inf", null, null, null, null, null, null);
					apdat_.resChipSeason_.Load(bririlin.unity.io.RecordStore.ReadRecord(AppData.RS_RESOURCE, AppData.RSRES_SEASON_CHIP), 3);
					AppData.Gc();

					ResetOffscreen();
					apdat_.map_.UpdateMood();

					// 花イベント
					if(!apdat_.CheckAlreadyEvent(AppData.EVENT_BLOOM))
					{
						// At most one bloom event fires per season change, and only for season 0
						// or 1 when a matching plant is on the map. The first match in the order
						// shown wins.
						int seasonMonth = apdat_.GetSeason(apdat_.save_.ints[AppData.SAVEI_MONTH]);
						string[] seasonNames = {LT("春"), LT("夏"), LT("秋"), LT("冬")};
						if(seasonMonth == 0 && apdat_.map_.modelTable_[AppData.CHIP_UME].Size() > 0)
						{
							apdat_.ExecEvent(AppData.EVENT_BLOOM, apdat_.chipModels_[AppData.CHIP_UME].name_ + "\t" + seasonNames[seasonMonth], null);
						}
						else if(seasonMonth == 0 && apdat_.map_.modelTable_[AppData.CHIP_AZALEA].Size() > 0)
						{
							apdat_.ExecEvent(AppData.EVENT_BLOOM, apdat_.chipModels_[AppData.CHIP_AZALEA].name_ + "\t" + seasonNames[seasonMonth], null);
						}
						else if(seasonMonth == 1 && apdat_.map_.modelTable_[AppData.CHIP_HYDRANGEA].Size() > 0)
						{
							apdat_.ExecEvent(AppData.EVENT_BLOOM, apdat_.chipModels_[AppData.CHIP_HYDRANGEA].name_ + "\t" + seasonNames[seasonMonth], null);
						}
					}
				}
			}

			// 明夜切り替わり
			if(apdat_.CheckNightTime(apdat_.GetTime(weekBefore, beforeTime)) != apdat_.CheckNightTime(apdat_.GetTime(apdat_.save_.ints[AppData.SAVEI_WEEK], apdat_.save_.ints[AppData.SAVEI_TIME])))
			{
				// Runs when the night state differs between before and after the step. The map is
				// redrawn, mood is refreshed, and seasonFrame_ restarts.
				ResetOffscreen();
				apdat_.map_.UpdateMood();
				seasonFrame_ = 0;
			}

			// 月変更時
			if(monthBefore != apdat_.save_.ints[AppData.SAVEI_MONTH])
			{
				// Monthly report counters are zeroed. The month just finished is then written to
				// the lodging log under its old number.
				for(int i=0; i<apdat_.recordReports_[AppData.REPORTTERM_MONTH].Length; i++)
				{
					for(int j=0; j<apdat_.recordReports_[AppData.REPORTTERM_MONTH][i].Length; j++)
					{
						apdat_.recordReports_[AppData.REPORTTERM_MONTH][i][j] = 0;
					}
				}

				// ふだんにっき
				apdat_.AddLodgingLog(-1, AppData.LOGTYPE_MONTH, monthBefore);
			}

			// 年変更時
			if(yearBefore != apdat_.save_.ints[AppData.SAVEI_YEAR])
			{
				for(int i=0; i<apdat_.recordReports_[AppData.REPORTTERM_YEAR].Length; i++)
				{
					for(int j=0; j<apdat_.recordReports_[AppData.REPORTTERM_YEAR][i].Length; j++)
					{
						apdat_.recordReports_[AppData.REPORTTERM_YEAR][i][j] = 0;
					}
				}
			}

			// Each building drops its visitor record for the month now starting.
			if(monthBefore != apdat_.save_.ints[AppData.SAVEI_MONTH])
			{
				// 建物ごとにもろもろ
				for(int i=0; i<apdat_.map_.buildings_.Size(); i++)
				{
					Building building = (Building)apdat_.map_.buildings_.ElementAt(i);
					building.RemoveVisitorRecord(apdat_.save_.ints[AppData.SAVEI_MONTH]);
				}
			}

			// Everything in the following block runs once, on the pass whose GetTime value crosses
			// 43800.
			int noonInterval = 43800;
			if(timeBefore < noonInterval && noonInterval <= timeNow)
			{
				// 本の発行
				for(int i=0; i<apdat_.guideBookData_.Length; i++)
				{
					// Each entered guide book counts one more passage. It is published once the
					// count reaches its interval. One step before that, unless the book is flagged
					// special, its index is stored so _update shows a notice when no popup is up.
					GuideBookData guideBook = apdat_.guideBookData_[i];
					if(!guideBook.entry_)
					{
						continue;
					}
					guideBook.passageMonth_ ++;
					if(guideBook.passageMonth_ >= guideBook.publishInterval_)
					{
						apdat_.PublishGuideBook(i);
					}
					else if(guideBook.passageMonth_ == guideBook.publishInterval_ - 1 && !guideBook.Check(GuideBookData.FLAG_SPECIAL))
					{
						apdat_.save_.ints[AppData.SAVEI_NOTICE_GUIDE] = i;
					}
				}


				// 会社の説明
				if(!apdat_.CheckAlreadyEvent(AppData.EVENT_EXPL_INVEST) && BitUtil.Check(apdat_.save_.ints[AppData.SAVEI_FLAG], AppData.FLAG_INVEST))
				{
					apdat_.ExecEvent(AppData.EVENT_EXPL_INVEST, null, null);
				}


				// 隣人挨拶
				if(!apdat_.CheckAlreadyEvent(AppData.EVENT_INVEST_GREET) && (monthBefore + 1) == AppData.INVEST_GREET_MONTH)
				{
					// monthBefore + 1 is the month counted from 1, so INVEST_GREET_MONTH, 6 and 7
					// here are one-based months.
					apdat_.ExecEvent(AppData.EVENT_INVEST_GREET, null, new int[]{AppData.FLAG_INVEST});
				}


				// ガイドブック
				if(!apdat_.CheckAlreadyEvent(AppData.EVENT_GUIDEBOOK) && (monthBefore + 1) == 6)
				{
					apdat_.ExecEvent(AppData.EVENT_GUIDEBOOK, null, null);
					apdat_.save_.ints[AppData.SAVEI_FLAG] |= AppData.FLAG_GUIDEBOOK;
				}

				// 商人
				if(!apdat_.CheckAlreadyEvent(AppData.EVENT_NEW_MERCHANT) && (monthBefore + 1) == 7)
				{
					apdat_.ExecEvent(AppData.EVENT_NEW_MERCHANT, null, null);
					apdat_.save_.ints[AppData.SAVEI_FLAG] |= AppData.FLAG_MERCHANT;
				}


				if(BitUtil.Check(apdat_.save_.ints[AppData.SAVEI_FLAG], AppData.FLAG_GUIDEBOOK))
				{
					// 温泉のガイドブック
					bool exec = false;
					if(!exec && !apdat_.CheckAlreadyEvent(AppData.EVENT_SPRING_GUIDEBOOK))
					{
						for(int i=0; i<apdat_.map_.buildings_.Size() && !exec; i++)
						{
							Building building = (Building)apdat_.map_.buildings_.ElementAt(i);
							if(building.GetModel(true).type_ != ChipModel.TYPE_BATH)
							{
								continue;
							}
							int effValue = 0;
							for(int j=0; j<building.efficacies_.Length; j++)
							{
								effValue += building.efficacies_[j];
							}
							if(effValue >= 4)
							{
								exec = true;
							}
						}
						if(exec)
						{
							apdat_.ExecEvent(AppData.EVENT_SPRING_GUIDEBOOK, null, null);
						}
					}

					// グルメガイドブック
					if(!exec && !apdat_.CheckAlreadyEvent(AppData.EVENT_GOURMET_GUIDEBOOK))
					{
						for(int i=0; i<apdat_.map_.buildings_.Size() && !exec; i++)
						{
							Building building = (Building)apdat_.map_.buildings_.ElementAt(i);
							ChipModel model = building.GetModel();
							if(model.type_ != ChipModel.TYPE_DINING)
							{
								continue;
							}
							if(model.bonusEarnings_ >= model.earnings_ * 3)
							{
								exec = true;
							}
						}
						if(exec)
						{
							apdat_.ExecEvent(AppData.EVENT_GOURMET_GUIDEBOOK, null, null);
						}
					}

					// 雰囲気ガイドブック
					if(!exec && !apdat_.CheckAlreadyEvent(AppData.EVENT_MOOD_GUIDEBOOK))
					{
						for(int i=0; i<apdat_.map_.buildings_.Size() && !exec; i++)
						{
							Building building = (Building)apdat_.map_.buildings_.ElementAt(i);
							if(building.mood_ >= 91)
							{
								exec = true;
							}
						}
						if(exec)
						{
							apdat_.ExecEvent(AppData.EVENT_MOOD_GUIDEBOOK, null, null);
						}
					}
				}
			}

			// 24 * 60 * 60 * 2 / 3 is 57600. The checks below run on the pass where GetTime
			// crosses it.
			int nightTime = 24 * 60 * 60 * 2 / 3;
			if(timeBefore < nightTime && nightTime <= timeNow)
			{
				// 満足度解説
				if(!apdat_.CheckAlreadyEvent(AppData.EVENT_EXPL_MOOD) && (monthBefore + 1) == 5)
				{
					apdat_.ExecEvent(AppData.EVENT_EXPL_MOOD, null, null);
				}

				// VIPルーム案内
				if(apdat_.sysSave_.ints[AppData.SYSSAVEI_VIPROOM] == 0 && !apdat_.CheckAlreadyEvent(AppData.EVENT_INVEST_BRIRILIN))
				{
				    // The invitation needs every normal customer to be found and at popularity 90
				    // or more. The loop stops at the first customer that fails. With no normal
				    // customers at all, invite stays true and the event fires.
				    bool invite = true;
				    int popu = 90;
				    for(int i=0; i<apdat_.characters_.Length && invite; i++)
				    {
				        data.Character chara = apdat_.characters_[i];

						// ただのモブは除外
				        if(!chara.CheckNormalCustomer())
				        {
				            continue;
				        }
						if(chara.state_ == data.Character.STATE_UNFINDED || chara.popularity_ < popu)
						{
							invite = false;
						}
					}

					if(invite)
					{
						apdat_.ExecEvent(AppData.EVENT_INVEST_BRIRILIN, null, null);
					}
				}
			}


			// 急な依頼
			if(apdat_.save_.ints[AppData.SAVEI_SAMEDAY_BOOM] > 0)
			{
				// While a same-day boom is active, step time accumulates until it reaches 86400 *
				// ONE_DAY_WEEK. The wait then resets and the boom halves by integer division,
				// going 10, 5, 2, 1, 0, after which this block stops running.
				apdat_.save_.ints[AppData.SAVEI_SAMEDAY_BOOM_WAIT] += add;
				if(apdat_.save_.ints[AppData.SAVEI_SAMEDAY_BOOM_WAIT] >= 86400 * AppData.ONE_DAY_WEEK)
				{
					apdat_.save_.ints[AppData.SAVEI_SAMEDAY_BOOM_WAIT] = 0;
					apdat_.save_.ints[AppData.SAVEI_SAMEDAY_BOOM] /= 2;
				}
			}

			// 予約宿泊処理
			if(hourBefore < 4 && 4 <= hourNow)
			{
				// Reservations are rebuilt from scratch when hour 4 is crossed. Every guest room
				// and its customer lose their reservation first.
				Building[] guestChips = apdat_.map_.GetTypeMapChips(ChipModel.TYPE_GUEST_ROOM);

				// リセット
				for(int i=0; i<guestChips.Length; i++)
				{
					Building guestChip = guestChips[i];
					if(guestChip.reserveCustomer_ != null)
					{
						guestChip.reserveCustomer_.reserve_ = null;
					}
					guestChip.reserveCustomer_ = null;
				}

				// 料金の高い人から
				Vector highPayingHumans = new Vector();
				// Candidates are the first human in each occupied guest room without an
				// invitation, who must still be in humans_, be uninvited and be a normal customer.
				// Humans with a lodging visitor event are reserved at once and skip the ranking.
				for(int i=0; i<guestChips.Length; i++)
				{
					Building guestChip = guestChips[i];
					if(guestChip.humans_.Size() == 0 || guestChip.inviteInvestId_ != -1)
					{
						continue;
					}
					Human human = (Human)guestChip.humans_.FirstElement();
					if(apdat_.humans_.IndexOf(human) != -1 && human.inviteInvest_ == -1 && human.GetCharacter().CheckNormalCustomer())
					{
						// 招待割り当ての割り込み
						if(human.VisitorEventCheck(1 << data.Character.VISITOREVENT_LODGING))
						{
							human.home_.reserveCustomer_ = human;
							human.reserve_ = human.home_;
						}
						else
						{
							highPayingHumans.AddElement(human);
						}
					}
				}
				// Demand is 100 plus how far GetCustomerDemand is below 100, shifted by -10 +
				// Random(20), and it scales hotel popularity. Example: popularity 200 with demand
				// 100 stays 200, and 200 / 20 = 10 reservations, capped by ClampMax at half the
				// candidates, so 4 of 8.
				int hotelPopularity = apdat_.GetHotelPopularity();
				// 今月の需要に -10 ～ 10。
				int demand = 100 + (100 - apdat_.GetCustomerDemand(apdat_.save_.ints[AppData.SAVEI_MONTH]));
				int offset = 20;
				demand = demand - offset / 2 + AppData.Random(offset);
				hotelPopularity = hotelPopularity * demand / 100;

				// The cap counts candidates before the money filter below, so fewer than
				// movingCount candidates may be left.
				int movingCount = AppData.ClampMax(hotelPopularity/20, highPayingHumans.Size()/2);

				// 支払い1000未満はこの時点での客として扱わない
				for(int i=highPayingHumans.Size()-1; i>=0; i--)
				{
					Human human = (Human)highPayingHumans.ElementAt(i);
					if(human.money_ < 1000)
					{
						highPayingHumans.RemoveElementAt(i);
					}
				}

				// Bubble sort on money_, largest first, so the reservations below go to the best
				// payers.
				for(int i=0; i<highPayingHumans.Size()-1; i++)
				{
					for(int j=highPayingHumans.Size()-1; j>i; j--)
					{
						if(((Human)highPayingHumans.ElementAt(j-1)).money_ < ((Human)highPayingHumans.ElementAt(j)).money_)
						{
							object swap = highPayingHumans.ElementAt(j);
							highPayingHumans.SetElementAt(highPayingHumans.ElementAt(j-1), j);
							highPayingHumans.SetElementAt(swap, j-1);
						}
					}
				}

				// Always takes the head of the sorted list, reserves that human's current room and
				// removes them. This repeats until the count or the list runs out.
				while(movingCount > 0 && highPayingHumans.Size() > 0)
				{
					int index = 0;

					Human human2 = (Human)highPayingHumans.ElementAt(index);
					human2.home_.reserveCustomer_ = human2;
					human2.reserve_ = human2.home_;
					movingCount --;
					highPayingHumans.RemoveElementAt(index);
				}
			}


			// 会社進行
			if(BitUtil.Check(apdat_.save_.ints[AppData.SAVEI_FLAG], AppData.FLAG_INVEST))
			{
				// 共通依頼更新項目
				if(apdat_.save_.ints[AppData.SAVEI_MONTH] % 3 == 0 && hourBefore < 16 && 16 <= hourNow)
				{
					// Every third month, counting from month 0, crossing hour 16 starts a round of
					// investment discovery. The round then retries once per call while no popup is
					// showing, and ends on a zero result or after three tries.
					apdat_.save_.ints[AppData.SAVEI_UPDATE_FIND_INVEST] = 1;
					apdat_.save_.ints[AppData.SAVEI_UPDATE_FIND_INVEST_NUM] = 0;
				}

				if(apdat_.save_.ints[AppData.SAVEI_UPDATE_FIND_INVEST] == 1 && apdat_.popupMessages_.Size() == 0)
				{
					int result = apdat_.UpdateFindInvest(true, true, InvestData.UPDATE_3MONTH);
					if(result == 0)
					{
						apdat_.save_.ints[AppData.SAVEI_UPDATE_FIND_INVEST] = 0;
					}
					else
					{
						apdat_.save_.ints[AppData.SAVEI_UPDATE_FIND_INVEST_NUM]++;
						if(apdat_.save_.ints[AppData.SAVEI_UPDATE_FIND_INVEST_NUM] >= 3)
						{
							apdat_.save_.ints[AppData.SAVEI_UPDATE_FIND_INVEST] = 0;
						}
					}
				}
				// This wait counts down once per ProgressTime call. When it runs out and no popup
				// is showing, a general discovery runs, and the wait restarts at 65 after a find
				// or 25 otherwise.
				apdat_.save_.ints[AppData.SAVEI_UPDATE_INVEST_WAIT] --;
				if(apdat_.save_.ints[AppData.SAVEI_UPDATE_INVEST_WAIT] <= 0 && apdat_.popupMessages_.Size() == 0)
				{
					int result = apdat_.UpdateFindInvest(true, true, InvestData.UPDATE_EVERY);
					if(result > 0)
					{
						apdat_.save_.ints[AppData.SAVEI_UPDATE_INVEST_WAIT] = 65;
					}
					else
					{
						apdat_.save_.ints[AppData.SAVEI_UPDATE_INVEST_WAIT] = 25;
					}
				}

				// 依頼再出現時間
				for(int i=0; i<apdat_.investData_.Length; i++)
				{
					// Completed investments that may still reappear collect elapsed seconds; a
					// maximum of -1 means no limit. At reAppearInterval_ * 86400 * ONE_DAY_WEEK /
					// 4 they return to unfound, a popup script is queued, and the count rises.
					InvestData investData = apdat_.investData_[i];
					if(investData.state_ != InvestData.STATE_COMPLETE)
					{
						continue;
					}

					if(investData.reAppearCountMax_ == -1 || investData.reAppearCount_ < investData.reAppearCountMax_)
					{
						investData.reAppearTime_ += add;
						if(investData.reAppearTime_ >= investData.reAppearInterval_ * 24 * 60 * 60 * AppData.ONE_DAY_WEEK / 4)
						{
							investData.state_ = InvestData.STATE_UNFINDED;
							apdat_.AddPopupScriptBuffer(new int[]{18, investData.id_}, AppData.POPUP_ASSIST, null);
							investData.reAppearCount_ ++;
						}
					}
				}


				// 依頼開発時間
				for(int i=0; i<apdat_.investData_.Length; i++)
				{
					InvestData investData = apdat_.investData_[i];
					if(investData.state_ != InvestData.STATE_DEVELOP)
					{
						continue;
					}
					// Develop time is capped at its maximum, and completion needs developTime_ to
					// reach that maximum.
					investData.developTime_ = AppData.ClampMax(investData.developTime_ + add, investData.developTimeMax_);

					if(investData.developTime_ >= investData.developTimeMax_)
					{
						// 夜間やポップアップ表示中は完了を保留
						if(investData.finishTime_ == -1)
						{
							// When finishTime_ is -1, completion is held at night or while a popup
							// shows. The time steps one second back below the maximum, so the
							// check repeats on the next call.
							if(apdat_.CheckNightTime() || apdat_.popupMessages_.Size() > 0)
							{
								investData.developTime_--;
								continue;
							}
						}

						if(investData.type_ == InvestData.TYPE_NORMAL)
						{
							investData.state_ = InvestData.STATE_COMPLETE;
							apdat_.AddPopupMessage(AppData.POPUP_ASSIST, LT("『<co=008000><0></co>』が完了", investData.name_));

							// With finishTime_ -1, the finish script is deferred through a delay
							// event with wait 50, which _update's delay loop runs later. Otherwise
							// the script runs at once. Either way, the talk character is the
							// invited character, or the client when there is none.
							if(investData.finishTime_ == -1)
							{
								apdat_.save_.ints[AppData.SAVEI_RIDE_TALK_CHARA] = (investData.inviteChara_ != -1 ? investData.inviteChara_ : investData.client_);
								DelayEvent evt = new DelayEvent(apdat_.GetDelayId(investData.finishScript_), 0, 50, -1, apdat_.save_.ints[AppData.SAVEI_RIDE_TALK_CHARA], null, null);
								apdat_.delayEvents_.AddElement(evt);
							}
							else
							{
								apdat_.save_.ints[AppData.SAVEI_RIDE_TALK_CHARA] = (investData.inviteChara_ != -1 ? investData.inviteChara_ : investData.client_);
								apdat_.ExecuteScript(investData.finishScript_, true, null, null, 0);
							}

							// Resetting the reappear timer here makes the reappear loop count its
							// interval from completion.
							if(investData.reAppearCountMax_ == -1 || investData.reAppearCount_ < investData.reAppearCountMax_)
							{
								investData.reAppearTime_ = 0;
							}
						}
					}
				}
			}


			// 月初物件費等
			if(monthBefore != apdat_.save_.ints[AppData.SAVEI_MONTH])
			{
				// メンテナンス費用
				int upkeep = apdat_.GetTotalUpkeep();
				// Upkeep is subtracted and reported only when it is positive. Each model's and
				// each building's last-month profit is this month's profit less its upkeep, and
				// the running totals restart at 0.
				if(upkeep > 0)
				{
					apdat_.SubMoney(upkeep);
					apdat_.AddReport(AppData.REPORTTYPE_OUT, AppData.REPORT_MAINTENANCE, upkeep);
					apdat_.AddPopupMessage(AppData.POPUP_ASSIST, LT("維持費が<0> ひかれました", YEN("円", upkeep)));
				}

				for(int i=0; i<apdat_.chipModels_.Length; i++)
				{
					if(apdat_.chipModels_[i] == null)
					{
						continue;
					}
					ChipModel model = apdat_.chipModels_[i];
					model.lastMonthProfit_ = model.thisMonthProfit_ - model.upkeep_ * apdat_.map_.modelTable_[i].Size();
					model.thisMonthProfit_ = 0;
				}

				for(int i=0; i<apdat_.map_.buildings_.Size(); i++)
				{
					Building building = (Building)apdat_.map_.buildings_.ElementAt(i);
					building.lastMonthProfit_ = building.thisMonthProfit_ - building.GetUpkeep();
					building.thisMonthProfit_ = 0;
				}

				// 自動入荷
				if(BitUtil.Check(apdat_.save_.ints[AppData.SAVEI_FLAG], AppData.FLAG_MERCHANT))
				{
					// Automatic arrival runs only once FLAG_MERCHANT is set, and only for items
					// that are flagged, found and purchased at least once.
					for(int i=0; i<apdat_.itemData_.Length; i++)
					{
						ItemData itemData = apdat_.itemData_[i];
						if(!itemData.Check(ItemData.FLAG_AUTO_ARRIVAL) || itemData.state_ == ItemData.STATE_UNFINDED || itemData.purchaseData_[ItemData.PURCHASE_NUM] == 0)
						{
							continue;
						}
						// The restock interval shrinks by the saved arrival speed but never drops
						// below 2. The maximum gains the saved arrival bonus.
						int interval = AppData.ClampMin(itemData.arrivalData_[ItemData.ARRIVAL_INTERVAL] - apdat_.save_.ints[AppData.SAVEI_ARRIVAL_SPEED], 2);
						int max = itemData.arrivalData_[ItemData.ARRIVAL_MAX] + apdat_.save_.ints[AppData.SAVEI_ARRIVAL_MAX];
						itemData.arrivalMonth_ ++;
						// In the month equal to ARRIVAL_THROW_INTERVAL, leftover stock is thrown
						// away. Otherwise, once the interval has passed with no stock, a restock
						// is rolled.
						if(itemData.arrivalMonth_ == itemData.arrivalData_[ItemData.ARRIVAL_THROW_INTERVAL] && itemData.saleNum_ > 0)
						{
							// 貯まっているものを捨てる月
							itemData.saleNum_ = 0;
						}
						else if(itemData.arrivalMonth_ > interval && itemData.saleNum_ == 0)
						{
							int difficulty = itemData.arrivalData_[ItemData.ARRIVAL_DIFFICULTY];
							int randomValue = 0;
							// Difficulty 0, 1 and 2 give 100, 30 and 10 percent chances. Any other
							// value leaves randomValue at 0, so no restock happens.
							if(difficulty == 0) {randomValue = 100;}
							else if(difficulty == 1) {randomValue = 30;}
							else if(difficulty == 2) {randomValue = 10;}
							if(AppData.Random(100) < randomValue)
							{
								int addNum = 1;
								// With arrival bonus 2, the minimum amount becomes 2 and the
								// random range shrinks by one. Example: max 5 gives 2 + Random(4)
								// instead of 1 + Random(5).
								if(apdat_.save_.ints[AppData.SAVEI_ARRIVAL_MAX] == 2)
								{
									addNum ++;
									max --;
								}
								itemData.saleNum_ = addNum + AppData.Random(max);
								if(itemData.saleNum_ > 0)
								{
									itemData.arrivalMonth_ = 0;
								}
							}
						}
					}
				}
			}

			// 通路に面していない建物にふきだし
			if(weekBefore != apdat_.save_.ints[AppData.SAVEI_WEEK] || (beforeTime < 43200 && 43200 <= apdat_.save_.ints[AppData.SAVEI_TIME]))
			{
				// Runs on each day change, and on the pass where raw seconds cross 43200.
				game.Building[] typeMapChips = apdat_.map_.GetMapChips(ChipModel.FLAG_ROAD_CHECK);

				for(int i=0; i<typeMapChips.Length; ++i){
					game.Building typeMapChip = typeMapChips[i];
					if(typeMapChip.IsConstructing())
					{
						continue;
					}

					bool check = false;
					data.ChipModel model = typeMapChip.GetModel();
					for(int y=0; y<model.sizeHeight_ && !check; ++y)
					{
						for(int x=0; x<model.sizeWidth_ && !check; ++x)
						{
							// The footprint is anchored at xi_, yi_ as its bottom-right cell, so
							// cells run from xi_ - (width - 1) to xi_. Example: a 2x2 building at
							// (5,7) covers x 4..5 and y 6..7. Each cell's DIRECT1 neighbours
							// inside the lot are checked for a walkable chip.
							int checkXI = typeMapChip.xi_ - (model.sizeWidth_ - 1) + x;
							int checkYI = typeMapChip.yi_ - (model.sizeHeight_ - 1) + y;
							for(int dir=0; dir < AppData.DIRECT1.Length && !check; dir++)
							{
								int nextXi = checkXI + AppData.DIRECT1[dir][0];
								int nextYi = checkYI + AppData.DIRECT1[dir][1];

								if (!apdat_.map_.CheckLot(nextXi, nextYi)) {
									continue;
								}

								if(apdat_.map_.mapchips_[nextYi][nextXi].Check(ChipModel.FLAG_WALK))
								{
									check = true;
								}
							}
						}
					}


					// With no walkable neighbour, the building shows the no-road bubble for 40
					// frames, starting from 0.
					if(!check)
					{
						typeMapChip.fukidashiNo_ = AppData.FUKIDASHI_MICHIGANAI;
						typeMapChip.fukidashiTimeMax_ = 40;
						typeMapChip.fukidashiTime_ = 0;
					}
				}
			}


			// 案内所適応判定
			if(hourBefore < AppData.CHECK_IN_HOUR && AppData.CHECK_IN_HOUR <= hourNow)
			{
				CheckIn();
			}

			// 明るさ
			if(apdat_.CheckNightTime())
			{
				// The lamp frame moves one step per call, toward 40 at night and toward 0 by day,
				// so the light changes gradually.
				apdat_.save_.ints[AppData.SAVEI_LAMP_FRAME] = AppData.Clamp(apdat_.save_.ints[AppData.SAVEI_LAMP_FRAME]+1, 0, 40);
			}
			else
			{
				apdat_.save_.ints[AppData.SAVEI_LAMP_FRAME] = AppData.Clamp(apdat_.save_.ints[AppData.SAVEI_LAMP_FRAME]-1, 0, 40);

			}

			// 1日の終わり
			if(hourBefore != hourNow && hourNow == 0)
			{
				// On the pass that reaches hour 0, each customer counts one more lodging day.
				for(int i=0; i<apdat_.humans_.Size(); i++)
				{
					Human human = (Human)apdat_.humans_.ElementAt(i);
					if(human.type_ == Human.TYPE_CUSTOMER)
					{
						human.lodgingDays_ ++;
					}
				}
			}

			if(apdat_.CheckNightTime(apdat_.GetTime()) != apdat_.CheckNightTime(apdat_.GetTime(weekBefore, beforeTime)))
			{
				ResetOffscreen();
			}
		}
	}
}
