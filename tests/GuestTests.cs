// Time, guests, money and reports, run from the title as a player starts a game.
using System.Linq;
using data;
using form;
using game;
using main;
using bririlin.unity.util;
using Xunit;

/// <summary>
/// Every test starts from the title through StartGame and then drives the game only through input
/// lines and frame counts sent to the host. Checks read and write the AppData instance directly,
/// which is how tests set the clock, money and flags before running frames.
/// </summary>
public class GuestTests : GameTest
{
	/// <summary>
	/// Calls AppData.GetInstance on every use instead of caching it, so the accessors below follow
	/// whatever instance that call returns at the moment they are read.
	/// </summary>
	static AppData Ap { get { return AppData.GetInstance(); } }

	/// <summary>
	/// Tests write year, month, week, time and flag bits into this array before running frames, so
	/// the game picks up those values on its next step.
	/// </summary>
	static int[] Ints { get { return Ap.save_.ints; } }

	static GameForm Game { get { return Ap.frmGame_; } }

	/// <summary>
	/// Compares by reference with the form FormManager reports on top. It is false while a talk,
	/// dialog or menu screen covers the game screen.
	/// </summary>
	static bool OnTop(object form) { return FormManager.GetInstance().GetTopForm() == form; }

	/// <summary>
	/// Rooms[0].GetTotalEarnings() is used below as the price of one night, and guest money is set
	/// to exactly that amount to test guests who cannot afford more.
	/// </summary>
	static Building[] Rooms { get { return Ap.map_.GetTypeMapChips(ChipModel.TYPE_GUEST_ROOM); } }

	/** タイトルから新しいゲームを始め、宿を空にする (お客は各テストが呼ぶ) */
	void StartGame()
	{
		// NewGame picks the empty slot from the title, names the inn with the default name and
		// runs 2 frames. The talks shown at the start are then closed, so the game form is on top.
		NewGame(2);
		CloseTalks();
		// Clearing both the global lists and each building's occupants and reserved customer
		// leaves the inn empty. A test's own Reserve call then makes the only guest. Clearing only
		// the global lists would leave buildings still holding removed humans.
		Ap.humans_.RemoveAllElements();
		Ap.customerTask_.RemoveAllElements();
		for (int i = 0; i < Ap.map_.buildings_.Size(); i++) {
			Building b = (Building)Ap.map_.buildings_.ElementAt(i);
			b.humans_.RemoveAllElements();
			b.reserveCustomer_ = null;
		}
	}

	/** ゲーム画面 (または form) が一番上になるまで決定を押す */
	void CloseTalks() { CloseUntil(() => OnTop(Game)); }

	/// <summary>
	/// Checks done before each press and stops after 60 presses, then asserts. A screen that never
	/// closes fails the test instead of looping forever.
	/// </summary>
	void CloseUntil(System.Func<bool> done)
	{
		for (int i = 0; i < 60 && !done(); i++) Run("key select");
		Assert.True(done());
	}

	/// <summary>
	/// Null when the top form is not a SubForm, for example the game form itself. That is why
	/// callers test Top != null before reading type_.
	/// </summary>
	static SubForm Top { get { return FormManager.GetInstance().GetTopForm() as SubForm; } }

	/** 画面に描かれたお客を触る */
	void TapGuest(Human h)
	{
		// Taps the first paint position, 12 pixels above its stored Y. A guest painted at (100,
		// 200) is tapped at (100, 188).
		Run("tap " + h.paintInfo_[0][AppData.GOBJP_X] + " " + (h.paintInfo_[0][AppData.GOBJP_Y] - 12));
	}

	/** 客層 chara の予約客が現れる (CheckIn の予定と同じ形) */
	static Human Reserve(int chara)
	{
		// All task entries stay 0 except the character type and CTASK_INVEST, which is set to -1.
		// The returned human's reserve_ is the room the check-in test expects it to take.
		int[] task = new int[AppData.CTASK_END];
		task[AppData.CTASK_CHARA] = chara;
		task[AppData.CTASK_INVEST] = -1;
		return Game.AppearReserve(task);
	}

	/** 時計を hour 時 minute 分にする (時計の 1 日は ONE_DAY_WEEK 週) */
	static void SetClock(int hour, int minute)
	{
		// Scales clock seconds by ONE_DAY_WEEK, then splits them into whole 86400-second weeks and
		// the remainder. With a value of 4, 17:00 is 61200 s, so t is 244800, giving week 2 and
		// time 72000.
		int t = (hour * 3600 + minute * 60) * AppData.ONE_DAY_WEEK;
		Ints[AppData.SAVEI_WEEK] = t / 86400;
		Ints[AppData.SAVEI_TIME] = t % 86400;
	}

	/** 条件が成り立つまで進める (話が出たら閉じる) */
	void RunUntil(System.Func<bool> done, int max)
	{
		// Steps 10 frames at a time, so max counts frames and done is checked only every 10
		// frames. Talks that pop up are closed so the clock keeps running, since the first test
		// shows that covering screens stop time.
		for (int i = 0; i < max && !done(); i += 10) {
			Run("frames 10");
			if (!OnTop(Game)) CloseTalks();
		}
		Assert.True(done());
	}

	/** 画面の文字 text (の左上) を二度触る: 行を選んで決める */
	void Choose(string text)
	{
		// Screen lines have the form "a,b text", and the anchored Multiline match needs text to
		// fill the rest of a line. The tap uses the second number plus 4 as x and the first plus 6
		// as y, so "30,50 情報" taps (54, 36).
		System.Text.RegularExpressions.Match m = System.Text.RegularExpressions.Regex.Match(Screen(),
			@"^(-?\d+),(-?\d+) " + System.Text.RegularExpressions.Regex.Escape(text) + "$", System.Text.RegularExpressions.RegexOptions.Multiline);
		Assert.True(m.Success, text);
		string tap = "tap " + (int.Parse(m.Groups[2].Value) + 4) + " " + (int.Parse(m.Groups[1].Value) + 6);
		Run(tap, tap, "frames 2");
	}

	/// <summary>
	/// Scans the whole lodging log, whose entries are int arrays, and counts those whose LOG_TYPE
	/// slot matches.
	/// </summary>
	static int LogCount(int type)
	{
		int n = 0;
		for (int i = 0; i < Ap.lodgingLog_.Size(); i++) {
			if (((int[])Ap.lodgingLog_.ElementAt(i))[AppData.LOG_TYPE] == type) n++;
		}
		return n;
	}

	//______________________________________________________
	//		仕事ごと

	[Fact]
	public void TimePassesInTheMainStateAndMenusStopIt()
	{
		StartGame();
		SetClock(17, 0);
		Run("frames 8");
		// GetTime reports clock seconds. Each frame advances the clock by FRAME_TIME /
		// ONE_DAY_WEEK, so 8 frames from 17:00 add 8 * FRAME_TIME / ONE_DAY_WEEK.
		Assert.Equal(17 * 3600 + 8 * AppData.FRAME_TIME / AppData.ONE_DAY_WEEK, Ap.GetTime());
		Assert.Contains("12,109 5\n", Screen());		// 上段バーの時刻: 午後 5 時
		Assert.False(Ap.CheckNightTime());
		// 300 more frames reach night, and the lamp frame counter has started.
		Run("frames 300");
		Assert.True(Ap.CheckNightTime());
		Assert.True(Ints[AppData.SAVEI_LAMP_FRAME] > 0);
		// 5 月の終わりから 6 月 (夏) へ
		Ints[AppData.SAVEI_MONTH] = 4;
		SetClock(23, 58);
		Run("frames 10");
		Assert.Equal(5, Ints[AppData.SAVEI_MONTH]);
		Assert.Equal(1, Ap.loadedChipResourceSeason_);
		Assert.Contains("7,74 6\n", Screen());			// 上段バーの月
		int time = Ap.GetTime();
		// soft2 opens the menu. Twenty frames later the clock has not moved, because the game form
		// is no longer on top.
		Run("key soft2", "frames 20");
		Assert.False(OnTop(Game));
		Assert.Equal(time, Ap.GetTime());
	}

	[Fact]
	public void GuestsCheckInUseTheBathSleepAndCheckOut()
	{
		StartGame();
		GuideBookData book = Ap.guideBookData_[GuideBookData.ID_CHOUNAI];
		// Enters the book and sets type 5's voting ratio for it to 100. The vote checked at the
		// end is then read from this book's votes_.
		book.Entry();
		Ap.characters_[5].guideVotingRatio_[book.id_] = 100;
		Human guest = Reserve(5);
		Building room = guest.reserve_;
		Assert.NotNull(room);
		RunUntil(() => guest.home_ != null, 2000);
		Assert.Same(room, guest.home_);
		Assert.Same(guest, room.humans_.FirstElement());
		Assert.Equal(1, LogCount(AppData.LOGTYPE_CHECKIN));
		// The room charge is taken at check-in. The character's base money minus the guest's
		// remaining money equals the room's GetTotalEarnings.
		Assert.Equal(room.GetTotalEarnings(), guest.GetCharacter().money_ - guest.money_);
		// visitorRecord_ keeps one list per month, indexed by the current SAVEI_MONTH.
		Assert.Equal(5, ((int[])room.visitorRecord_[Ints[AppData.SAVEI_MONTH]].FirstElement())[Building.VRECORD_CHARA]);
		// 男湯へ行って払い、満足して戻る
		RunUntil(() => guest.actionRecord_.Size() == 2 && guest.state_ == Human.STATE_HOME, 3000);
		object[] bath = (object[])guest.actionRecord_.ElementAt(1);
		Assert.Equal(Ap.chipModels_[AppData.CHIP_BATH_MALE].earnings_, ((int[])bath[Human.ACTREC_INTARY])[Human.ACTRECINT_MONEY]);
		// 夜は客室が明かりを点け、やがて眠る。朝に帰る (満足して帰ると客層の評価が上がり、人気になる)
		Character chara = guest.GetCharacter();
		int popularity = chara.popularity_;
		// Moving the clock to 21:50 lets the night come quickly. The room sleeping, the checkout
		// log, the checkout flag bit, an empty room and a higher popularity are then checked in
		// that order.
		SetClock(21, 50);
		RunUntil(() => room.sleeping_, 1000);
		Assert.Equal(Human.STATE_SLEEP, guest.state_);
		RunUntil(() => LogCount(AppData.LOGTYPE_CHECKOUT) == 1, 3000);
		Assert.True(BitUtil.Check(guest.flag_, Human.FLAG_CHECKOUT));
		Assert.Equal(0, room.humans_.Size());
		Assert.True(chara.popularity_ > popularity);
		// 帰るお客はエントリー中のガイドブックに、満足度の点と一番よかった施設で投票する
		object[] vote = (object[])book.votes_.FirstElement();
		Assert.Equal(new[] { 5, guest.satisfaction_ }, (int[])vote[GuideBookData.VOTE_INTARY]);
		Assert.EndsWith("がよかった", (string)vote[GuideBookData.VOTE_VISIT]);
		// The guest stays in humans_ for a while after checkout and is only later removed.
		RunUntil(() => Ap.humans_.IndexOf(guest) == -1, 2000);
	}

	[Fact]
	public void MonthlyUpkeepIsPaidAndTheReportAndLogShowIt()
	{
		StartGame();
		Human guest = Reserve(7);
		RunUntil(() => guest.home_ != null, 2000);
		// Week 3 with one frame left is the last moment of a month (see the calendar test). That
		// single frame crosses into the next month, and money drops by exactly GetTotalUpkeep.
		int upkeep = Ap.GetTotalUpkeep();
		long money = Ap.save_.lngs[AppData.SAVEL_MONEY];
		Ints[AppData.SAVEI_WEEK] = 3;
		Ints[AppData.SAVEI_TIME] = 86400 - AppData.FRAME_TIME;
		Run("frames 1");
		Assert.Equal(money - upkeep, Ap.save_.lngs[AppData.SAVEL_MONEY]);
		CloseTalks();
		Run("key soft2", "frames 2");
		// Each Choose both selects and confirms a menu row. key right moves to the yearly balance
		// page and key down to the monthly one, where the upkeep row shows the same amount.
		Choose("情報");
		Choose("旅館情報");
		Run("key right", "frames 2");
		Assert.Contains("年間収支", Screen());
		Assert.Contains("171,182 " + SubForm.YEN("\\", upkeep) + "\n", Screen());	// 維持費の行
		Run("key down", "frames 2");
		Assert.Contains("月間収支", Screen());
		Assert.Contains("171,182 " + SubForm.YEN("\\", upkeep) + "\n", Screen());
		Assert.Contains("123,128 \\0\n", Screen());		// 月が替わって売上は 0 から
		// The next page is the lodging log, where this guest's check-in is listed.
		Run("key right", "frames 2");
		Assert.Contains("会社員", Screen());
		Assert.Contains("ﾁｪｯｸｲﾝ", Screen());
	}

	[Fact]
	public void FollowAGuestAndOpenItsInfoAndHistory()
	{
		StartGame();
		Human guest = Reserve(5);
		// Waits until the guest is drawn and visible, so paintInfo_ holds a screen position to
		// tap. The first tap focuses the guest, and the second opens a talk before the info form.
		RunUntil(() => guest.home_ != null && guest.draw_ && guest.Visible(), 3000);
		TapGuest(guest);
		Assert.Same(guest, Game.focus_);
		TapGuest(guest);
		CloseTalks();										// 追跡の説明
		Run("frames 6", "key select", "frames 2");
		// Page 1 of 2 shows the type, the stay and the guest's money. Page 2 shows the room's
		// model and name followed by the use history.
		Assert.Equal(SubForm.TYPE_CUSTOMER, Top.type_);
		string screen = Screen();
		Assert.Contains("宿泊客の情報 1/2", screen);
		Assert.Contains("大学生", screen);
		Assert.Contains(" 宿泊\n", screen);
		Assert.Contains(SubForm.YEN("円", guest.money_), screen);
		Run("key right", "frames 2");
		Assert.Contains(guest.home_.GetModel(true).name_ + " " + guest.home_.name_, Screen());
		Assert.Contains("利用した施設の履歴です", Screen());
	}

	[Fact]
	public void TargetSlotsTakeATypeOnceAndBringItMoreOften()
	{
		StartGame();
		Run("key soft2", "frames 2");
		Choose("客層");
		CloseUntil(() => Top != null && Top.type_ == SubForm.TYPE_CUSTOMER_LIST);
		// Two select presses fill slot 0 with a type. Moving right to slot 1 and choosing the same
		// row again only shows the already-set message and leaves slot 1 at -1, so one type can
		// hold only one slot.
		Run("key select", "frames 2", "key select", "frames 2");
		int chosen = Ap.customerSlot_[0];
		Assert.NotEqual(-1, chosen);
		Run("key right", "key select", "frames 2", "key select", "frames 2");
		Assert.Contains("既に設定されています", Screen());
		Assert.Equal(-1, Ap.customerSlot_[1]);
		// 宣伝している客層は予約が多い
		int other = chosen == 5 ? 6 : 5;
		int[] count = new int[Ap.characters_.Length];
		for (int i = 0; i < Ap.characters_.Length; i++) {
			// Marking every other type unfound and copying the popularity leaves the slot as the
			// only difference between the two types.
			if (i != chosen && i != other) Ap.characters_[i].state_ = Character.STATE_UNFINDED;
		}
		Ap.characters_[chosen].popularity_ = Ap.characters_[other].popularity_;
		for (int n = 0; n < 200; n++) {
			// Each ResetReserve(true) fills reserveCustomerNum_. Over 200 calls the two counts add
			// up to 200 times the room count, so every call deals one guest per room. With 3 rooms
			// that is 600, of which the chosen type must take over 400.
			Ap.ResetReserve(true);
			count[chosen] += Ap.reserveCustomerNum_[chosen];
			count[other] += Ap.reserveCustomerNum_[other];
		}
		Assert.Equal(200 * Rooms.Length, count[chosen] + count[other]);
		Assert.True(count[chosen] > 2 * count[other]);
	}

	[Fact]
	public void LodgingListShowsStayingTypesAndFollowsAGuest()
	{
		StartGame();
		Human guest = Reserve(7);
		RunUntil(() => guest.home_ != null, 3000);
		Run("key soft2", "frames 2");
		Choose("情報");
		Choose("旅館情報");
		// down and select open the list of staying guests grouped by type. select opens that
		// type's list with the room name and days stayed. select again returns to the game with
		// the guest focused.
		Run("key down", "key select", "frames 2");
		Assert.Contains("宿泊客の一覧", Screen());
		Assert.Contains("会社員", Screen());
		Run("key select", "frames 2");
		Assert.Contains("会社員一覧", Screen());
		Assert.Contains(guest.home_.name_, Screen());
		Assert.Contains("1日目", Screen());
		Run("key select", "frames 8");
		Assert.True(OnTop(Game));
		Assert.Same(guest, Game.focus_);
	}

	[Fact]
	public void TheTrialEndsAfterYear2Month3Week4()
	{
		StartGame();
		// Indices 1, 2 and 3 with two frames left in the day are the last moment of the trial.
		// Each round runs 20 frames, records whether the end message was shown and presses select.
		// The loop stops as soon as the host stops running.
		Ints[AppData.SAVEI_YEAR] = 1;
		Ints[AppData.SAVEI_MONTH] = 2;
		Ints[AppData.SAVEI_WEEK] = 3;
		Ints[AppData.SAVEI_TIME] = 86400 - 2 * AppData.FRAME_TIME;
		bool told = false;
		for (int i = 0; i < 40 && host_.IsRunning(); i++) {
			Run("frames 20");
			told |= Screen().Contains("Lite版は終了");
			Run("key select");
		}
		Assert.True(told);
		Assert.False(host_.IsRunning());
	}

	//______________________________________________________
	//		規則

	[Fact]
	public void CalendarRollsOverAndClearsTheTermReports()
	{
		StartGame();
		// One AddReport adds the amount to both the month and the year totals.
		Ap.AddReport(AppData.REPORTTYPE_IN, AppData.REPORT_ETC, 700);
		Assert.Equal(700, Ap.recordReports_[AppData.REPORTTERM_MONTH][AppData.REPORTTYPE_IN][AppData.REPORT_ETC]);
		Assert.Equal(700, Ap.recordReports_[AppData.REPORTTERM_YEAR][AppData.REPORTTYPE_IN][AppData.REPORT_ETC]);
		Ints[AppData.SAVEI_WEEK] = 0;
		Ints[AppData.SAVEI_TIME] = 86400 - 10;
		// From 10 s before the end of week 0, a 30-second step lands in week 1 at time 20 with the
		// month unchanged, so the month report keeps its 700.
		Game.ProgressTime(30, 0);
		Assert.Equal(new[] { 0, 3, 1, 20 }, new[] { Ints[AppData.SAVEI_YEAR], Ints[AppData.SAVEI_MONTH], Ints[AppData.SAVEI_WEEK], Ints[AppData.SAVEI_TIME] });
		Assert.Equal(700, Ap.recordReports_[AppData.REPORTTERM_MONTH][AppData.REPORTTYPE_IN][AppData.REPORT_ETC]);
		// With month 11 and week 3, a full day step wraps the week and month to 0 and adds a year,
		// keeping time 20. Both term reports are cleared, and a month log with argument 11, the
		// month that ended, is the first log entry.
		Ints[AppData.SAVEI_MONTH] = 11;
		Ints[AppData.SAVEI_WEEK] = 3;
		Game.ProgressTime(86400, 0);
		Assert.Equal(new[] { 1, 0, 0, 20 }, new[] { Ints[AppData.SAVEI_YEAR], Ints[AppData.SAVEI_MONTH], Ints[AppData.SAVEI_WEEK], Ints[AppData.SAVEI_TIME] });
		Assert.Equal(0, Ap.recordReports_[AppData.REPORTTERM_MONTH][AppData.REPORTTYPE_IN][AppData.REPORT_ETC]);
		Assert.Equal(0, Ap.recordReports_[AppData.REPORTTERM_YEAR][AppData.REPORTTYPE_IN][AppData.REPORT_ETC]);
		int[] log = (int[])Ap.lodgingLog_.FirstElement();
		Assert.Equal(new[] { AppData.LOGTYPE_MONTH, 11 }, new[] { log[AppData.LOG_TYPE], log[AppData.LOG_ARG] });
	}

	[Fact]
	public void AUseChargesTheFacilityTotalAndGivesItsSatisfaction()
	{
		StartGame();
		// Sets the male bath's bonus charge, bonus satisfaction and affinity for type 5's zone by
		// hand. The use record is then checked against the totals these produce.
		Building bath = Ap.map_.GetTypeMapChips(ChipModel.TYPE_BATH).First(b => b.GetModelId() == AppData.CHIP_BATH_MALE);
		bath.bonusCharge_ = 300;
		bath.bonusSatisfaction_ = 4;
		bath.customerZoneAffinity_[Ap.characters_[5].customerZone_] = 35;
		Human guest = Reserve(5);
		RunUntil(() => guest.actionRecord_.Size() == 2, 3000);
		int[] use = (int[])((object[])guest.actionRecord_.ElementAt(1))[Human.ACTREC_INTARY];
		Assert.Equal(bath.GetTotalEarnings(), use[Human.ACTRECINT_MONEY]);
		Assert.Equal(bath.GetTotalSatisfaction() + 3, use[Human.ACTRECINT_SATISFACTION]);
		Assert.True(bath.thisMonthProfit_ >= use[Human.ACTRECINT_MONEY]);
		Assert.True(bath.highestCharge_ == use[Human.ACTRECINT_MONEY]);
		// Looks for a satisfaction-up effect whose fourth value equals the satisfaction this use
		// gave.
		bool smile = false;									// 浮かぶ笑顔と満足度
		for (int i = 0; i < Ap.effect_.Size(); i++) {
			int[] eff = (int[])Ap.effect_.ElementAt(i);
			smile |= eff[0] == AppData.EFF_SATISFACTION_UP && eff[3] == use[Human.ACTRECINT_SATISFACTION];
		}
		Assert.True(smile);
		// The guest's satisfaction is the sum of the room record's and the bath record's
		// satisfaction.
		Assert.Equal(use[Human.ACTRECINT_SATISFACTION] + ((int[])((object[])guest.actionRecord_.FirstElement())[Human.ACTREC_INTARY])[Human.ACTRECINT_SATISFACTION], guest.satisfaction_);
		// お金の足りないお客は使わない
		Human poor = Reserve(6);
		// Money equal to one night's room price leaves nothing after check-in, so after 600 frames
		// only the room record exists.
		poor.money_ = Rooms[0].GetTotalEarnings();
		RunUntil(() => poor.home_ != null, 3000);
		Run("frames 600");
		Assert.Equal(1, poor.actionRecord_.Size());
	}

	[Fact]
	public void InTheMorningAGuestStaysAnotherNightOrChecksOut()
	{
		StartGame();
		Human stayer = Reserve(9);			// 宿泊希望の客層
		Human doctor = Reserve(26);
		// Type 26 gets only one night's money and popularity 10, while type 9 is expected to stay
		// on.
		doctor.money_ = Rooms[0].GetTotalEarnings();
		Character chara = doctor.GetCharacter();
		chara.popularity_ = 10;
		RunUntil(() => stayer.home_ != null && doctor.home_ != null, 3000);
		SetClock(21, 50);
		// After the night there is one checkout and one continue log. The stayer's maximum stay
		// becomes 2 days and it pays the room again, giving two charges after the first record.
		RunUntil(() => LogCount(AppData.LOGTYPE_CHECKOUT) == 1 && LogCount(AppData.LOGTYPE_CONTINUE) == 1, 3000);
		Assert.Equal(2, stayer.lodgingDaysMax_);
		Assert.NotNull(stayer.home_);
		Assert.Equal(2, stayer.actionRecord_.Size() - 1);	// 部屋代をもう一度
		int[] checkout = null;
		for (int i = 0; i < Ap.lodgingLog_.Size(); i++) {
			int[] log = (int[])Ap.lodgingLog_.ElementAt(i);
			if (log[AppData.LOG_TYPE] == AppData.LOGTYPE_CHECKOUT) checkout = log;
		}
		Assert.Equal(26, checkout[AppData.LOG_CHARA]);
		Assert.Equal(Rooms[0].GetTotalEarnings(), checkout[AppData.LOG_ARG]);
		// Popularity falls from 10 to 9.
		Assert.Equal(9, chara.popularity_);			// 満足が注文の厳しさに届かない
	}

	[Fact]
	public void StockArrivesAfterTheArrivalIntervalNotTheStockMaximum()
	{
		StartGame();
		// Takes the first auto-arrival item whose maximum is greater than its interval, so
		// arriving at the interval can be told apart from arriving at the maximum.
		ItemData item = Ap.itemData_.First(d => d.Check(ItemData.FLAG_AUTO_ARRIVAL));
		Assert.True(item.arrivalData_[ItemData.ARRIVAL_MAX] > item.arrivalData_[ItemData.ARRIVAL_INTERVAL]);
		Ints[AppData.SAVEI_FLAG] |= AppData.FLAG_MERCHANT;
		item.state_ = ItemData.STATE_FINDED;
		item.saleNum_ = 0;
		// Sets the item's month counter to its interval, with no stock and the merchant flag on.
		// Crossing the month end then restocks it and resets the counter to 0.
		item.arrivalMonth_ = item.arrivalData_[ItemData.ARRIVAL_INTERVAL];
		Ints[AppData.SAVEI_WEEK] = 3;
		Ints[AppData.SAVEI_TIME] = 86400 - 10;
		Game.ProgressTime(30, 0);
		Assert.True(item.saleNum_ > 0);
		Assert.Equal(0, item.arrivalMonth_);
	}
}
