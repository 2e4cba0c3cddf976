// Events and scripts, the merchant, items, investments, guidebooks.
using bririlin.unity.form;
using data;
using form;
using game;
using main;
using Xunit;

public class ScriptTests : GameTest
{
	/// <summary>
	/// Reads AppData.GetInstance() on every use instead of caching it, so each line works on
	/// whatever instance is current when it runs.
	/// </summary>
	private AppData Ad { get { return AppData.GetInstance(); } }

	private FormBase Top()
	{
		// Tests compare this top form with Ad.frmGame_ to tell whether a dialog or talk is still
		// open.
		return FormManager.GetInstance().GetTopForm();
	}

	/** 会話などを閉じてゲームの画面に戻る */
	private void CloseForms()
	{
		// Presses select at most 30 times, 20 frames apart, until the game form is back on top.
		// The cap stops a form that never closes from looping forever, and the loop returns
		// without failing. The last 2 frames let the game form settle.
		for (int i = 0; i < 30 && Top() != Ad.frmGame_; i++) Run("frames 20", "key select");
		Run("frames 2");
	}

	/** 施設にカーソルを置く */
	private void PointAt(Building b)
	{
		// Converts the building's cell indices to the cell's centre and moves the game cursor
		// there. The 2 frames let the new cursor position take effect before the caller presses a
		// key.
		int[] c = Ad.GetCellCenter(b.xi_, b.yi_);
		Ad.frmGame_.SetCursor(c[0], c[1]);
		Run("frames 2");
	}

	// ---- jobs ----

	[Fact]
	public void ACompletedPlanReappearsAfterItsInterval()
	{
		NewGame(5);
		CloseForms();
		InvestData plan = Ad.investData_[2];
		// The investment flag bit is set in the save ints before the plan's state is forced, so
		// the plan is handled once time runs.
		Ad.save_.ints[AppData.SAVEI_FLAG] |= AppData.FLAG_INVEST;
		plan.state_ = InvestData.STATE_COMPLETE;
		// The reappearance time is built from the plan's own interval, so the test does not depend
		// on its concrete value. 100 frames later the plan must be back to found, with one
		// reappearance counted.
		plan.reAppearTime_ = plan.reAppearInterval_ * 24 * 60 * 60 * AppData.ONE_DAY_WEEK / 4;
		Run("frames 100");
		CloseForms();
		Assert.Equal(InvestData.STATE_FINDED, plan.state_);	// 知らせ (メッセージなし) を経て依頼一覧に戻る
		Assert.Equal(1, plan.reAppearCount_);
	}

	[Fact]
	public void ConditionalEventsPlayTheirTalkAndLinesOnce()
	{
		NewGame(5);
		Ad.save_.ints[AppData.SAVEI_YEAR] = 1;		// 2年目の和洋室
		Ad.save_.ints[AppData.SAVEI_MONTH] = 0;
		// The year and month are written directly, so within 20 frames the new room's notice
		// shows, then its talk line after one select.
		Run("frames 20");
		Assert.Contains("新たに和洋室が", Screen());
		Run("key select", "frames 20");
		Assert.Contains("新しい客室「和洋室」が建てら", Screen());
		CloseForms();
		Assert.Equal(ChipModel.STATE_FINDED, Ad.chipModels_[AppData.CHIP_ROOM01].state_);
		// Event 33 is recorded as done, and the 20 frames after it leave the game form on top, so
		// the event does not play a second time.
		Assert.True(Ad.CheckAlreadyEvent(33));
		Run("frames 20");
		Assert.Same(Ad.frmGame_, Top());
		// 臨時収入: お金が 50,000 円を切ったまま 100 フレーム
		Ad.save_.lngs[AppData.SAVEL_MONEY] = 10000;
		Run("frames 101");
		// 10,000 plus the 150,000 gift gives 160,000. The upper bound leaves room for up to 10,000
		// in guest payments during those frames.
		Assert.InRange(Ad.save_.lngs[AppData.SAVEL_MONEY], 160000, 170000);	// 客の支払いが混じってもよい
		// The gift message comes first, and its talk lines follow one select at a time.
		Run("frames 20", "key select", "frames 20");
		Assert.Contains("町の皆さんが15万円を用立ててく", Screen());
		Run("key select", "frames 20");
		Assert.Contains("お金が少なくなってしまいまし", Screen());
	}

	[Fact]
	public void MerchantSellsRaisesThePriceAndClosesWhenSoldOut()
	{
		NewGame(5);
		Ad.save_.ints[AppData.SAVEI_FLAG] |= AppData.FLAG_MERCHANT;
		Ad.ExecuteScript(new int[][] { new int[]{15, 12}, new int[]{15, 0} });	// まんじゅうとバーの建設券が入荷
		Run("frames 2");
		Assert.Contains("商人に『バーの建設券』が入荷しました", Screen());
		// Only one dumpling is left for sale, so a single purchase sells the merchant out.
		Ad.itemData_[12].saleNum_ = 1;
		// The same key path from soft2 reaches the merchant's list. After buying, the game is
		// paused, so the money read next is not changed by guests.
		Run("key soft2", "frames 10", "key down", "key down", "key select", "frames 20", "key select", "frames 5");
		long money = Ad.save_.lngs[AppData.SAVEL_MONEY];	// ゲームは止まっている
		string s = Screen();
		Assert.Contains("バーの建設券", s);
		Assert.Contains("温泉まんじゅう", s);
		Run("key select", "frames 5");		// 建設券: 建てられる数が増え、新しい施設の知らせ
		// The construction ticket costs 50,000, and owning it adds one bar to haveChipModels_.
		Assert.Equal(money - 50000, Ad.save_.lngs[AppData.SAVEL_MONEY]);
		Assert.Equal(1, Ad.haveChipModels_[AppData.CHIP_BAR]);
		Assert.Contains("新たにバーが", Screen());
		Run("frames 20", "key select", "frames 5", "key select", "frames 5");	// まんじゅう: 在庫に入り、値上がり
		// The dumpling adds 1,500 to the 50,000 already paid, making 51,500. Its price then rises
		// to 1,600.
		Assert.Equal(money - 51500, Ad.save_.lngs[AppData.SAVEL_MONEY]);
		Assert.Equal(1, Ad.stock_[12]);
		Assert.Equal(1600, Ad.itemData_[12].price_);
		Assert.Contains("商人さん「またのお越しを!!」", Screen());
		// Selling out records EVENT_MERCHANT_OUT, and the list is closed as well as the talk.
		Assert.True(Ad.CheckAlreadyEvent(AppData.EVENT_MERCHANT_OUT));
		Run("frames 20", "key select");				// 売り切れで一覧も閉じている
		Assert.Same(Ad.frmGame_, Top());
	}

	[Fact]
	public void ItemUsedOnAFacilityRaisesItAndAnnouncesANewEfficacy()
	{
		NewGame(5);
		Building bath = Ad.map_.GetTypeMapChips(ChipModel.TYPE_BATH)[0];
		ChipModel model = bath.GetModel();
		Ad.stock_[18] = 1;					// 湧き水: 人気+3、冷え性+1
		PointAt(bath);
		// Select on the bath opens the item explanation first, which is closed before the facility
		// and then the item are chosen.
		Run("key select", "frames 5");
		CloseForms();						// アイテムの説明
		Run("key select", "frames 5");
		Assert.Contains("男湯 1号", Screen());
		Run("key select", "frames 5");
		Assert.Contains("湧き水", Screen());
		// One use takes the only stock to 0 and adds the water's 3 to bonusSatisfaction_.
		Run("key select", "frames 70");
		Assert.Equal(0, Ad.stock_[18]);
		Assert.Equal(3, model.bonusSatisfaction_);
		// Presses select, with 70 frames each time, until efficacy index 3 on the model becomes
		// nonzero, giving up after six tries.
		for (int i = 0; i < 6 && model.efficacies_[3] == 0; i++) Run("key select", "frames 70");
		Assert.Equal(1, model.efficacies_[3]);
		// The efficacy's global data also turns found, and its announcement names it.
		Assert.Equal(EfficacyData.STATE_FINDED, Ad.efficacyData_[3].state_);
		Run("frames 20");
		Assert.Contains("冷え性", Screen());
		Assert.Contains("見つかりました!!", Screen());
	}

	[Fact]
	public void InvestmentPaysDevelopsAndRunsItsFinishScript()
	{
		NewGame(5);
		Ad.save_.ints[AppData.SAVEI_FLAG] |= AppData.FLAG_INVEST;
		Ad.ExecEvent(AppData.EVENT_EXPL_INVEST);
		// Plan 1 is made findable directly, so the investment list has an entry without waiting
		// for its trigger.
		Ad.SetFindInvest(1, true);
		CloseForms();
		Run("key soft2", "frames 10", "key down", "key down", "key select", "frames 5");
		Assert.Contains("商店街との提携", Screen());
		long money = Ad.save_.lngs[AppData.SAVEL_MONEY];
		Run("key select", "frames 5", "key select", "frames 5");
		Assert.Contains("100,000円を投資します", Screen());
		Run("key select", "frames 5");
		// Confirming takes exactly the 100,000 shown and moves the plan into development.
		Assert.Equal(money - 100000, Ad.save_.lngs[AppData.SAVEL_MONEY]);
		Assert.Equal(InvestData.STATE_DEVELOP, Ad.investData_[1].state_);
		Run("key soft2", "frames 2");
		// Development is set one step short of its maximum, so the next tick completes it. The
		// loop below waits at most 30 frames for that, and the popup must clear first.
		Ad.investData_[1].developTime_ = Ad.investData_[1].developTimeMax_ - 1;
		for (int i = 0; i < 30 && Ad.investData_[1].state_ != InvestData.STATE_COMPLETE; i++) Run("frames 1");	// ポップアップが消えてから
		Assert.Equal(InvestData.STATE_COMPLETE, Ad.investData_[1].state_);
		Assert.Contains("『商店街との提携』が完了", Screen());
		// For 48 frames after completion the game form stays on top. Three more frames bring up
		// the client's talk, which closes with a found character 20.
		Run("frames 48");
		Assert.Same(Ad.frmGame_, Top());
		Run("frames 3");
		Assert.Contains("商店主", Screen());				// 50 フレーム後に依頼主が話す
		CloseForms();
		Assert.Equal(Character.STATE_FINDED, Ad.characters_[20].state_);
	}

	[Fact]
	public void InvitePlanPicksAGuestRoomAndTheGuestArrivesLater()
	{
		NewGame(5);
		Ad.save_.ints[AppData.SAVEI_FLAG] |= AppData.FLAG_INVEST;
		Ad.ExecEvent(AppData.EVENT_EXPL_INVEST);
		// Plan 2 is the invite plan. After it is confirmed, the game asks for a guest room before
		// development starts.
		Ad.SetFindInvest(2, false);
		CloseForms();
		Run("key soft2", "frames 10", "key down", "key down", "key select", "frames 5");
		Run("key select", "frames 5", "key select", "frames 5", "key select", "frames 25");
		Assert.Contains("常連客様をお迎えする客室を選", Screen());
		Run("key select", "frames 5");
		Building room = Ad.map_.GetTypeMapChips(ChipModel.TYPE_GUEST_ROOM)[0];
		int[] c = Ad.GetCellCenter(room.xi_, room.yi_);
		// Screen position is the cell centre plus the view offset.
		int x = c[0] + Ad.frmGame_.GetViewOffsetX(), y = c[1] + Ad.frmGame_.GetViewOffsetY();
		// The drag amount comes from the room's current screen position, so the outcome does not
		// depend on where the map starts.
		Run("drag 20 60 " + (90 - x) + " " + (180 - y), "frames 30");	// 客室を画面の左上寄りへ (カーソルは真ん中)
		// The tap point is recomputed on each pass because the first tap moves the view and
		// changes the offsets.
		for (int i = 0; i < 2; i++)		// 客室を触るとカーソルが動き (画面も寄る)、もう一度触ると決まる
			Run("tap " + (c[0] + Ad.frmGame_.GetViewOffsetX()) + " " + (c[1] + Ad.frmGame_.GetViewOffsetY()), "frames 30");
		Run("key soft2", "frames 2");
		Assert.Equal(InvestData.STATE_DEVELOP, Ad.investData_[2].state_);
		Assert.Equal(2, room.inviteInvestId_);
		Ad.investData_[2].developTime_ = Ad.investData_[2].developTimeMax_ - 1;
		// Removing every human and clearing every reservation leaves the chosen room free for the
		// invited guest.
		Ad.humans_.RemoveAllElements();					// 部屋を空けておく
		for (int i = 0; i < Ad.map_.buildings_.Size(); i++) ((Building)Ad.map_.buildings_.ElementAt(i)).reserveCustomer_ = null;
		Ad.save_.ints[AppData.SAVEI_WEEK] = 1;			// 翌日のチェックイン (10時) の手前
		Ad.save_.ints[AppData.SAVEI_TIME] = 57000;
		// Runs at most 600 steps until the invited guest's arrival form is on top. It advances one
		// frame while the game form is on top and presses select on any other form.
		for (int i = 0; i < 600 && !(Top() is SubForm && ((SubForm)Top()).type_ == SubForm.TYPE_COME_INVITE_CUSTOMER); i++) {
			Run(Top() == Ad.frmGame_ ? "frames 1" : "key select");	// 途中の会話は閉じる
		}
		Run("frames 20");
		Assert.Contains("常連客さんが", Screen());
		// 満足しないまま帰ると失敗の話が出て、依頼は完了する
		Ad.characters_[Ad.investData_[2].inviteChara_].claimLevel_ = 1000;
		// Scans the humans for the one with inviteInvest_ 2, keeping the last match. The first
		// time the predicate holds, it jumps the clock once: the scaled seconds are divided by
		// 86,400 into a day and a remainder. It returns true only if the jump happened and the
		// failure text appeared within 3,000 steps.
		bool Leaves(System.Func<Human, bool> stays, int hour, int minute) {	// 客が部屋か受付を済ませたら時計を帰る手前へ
			bool moved = false, failed = false;
			for (int i = 0; i < 3000 && !failed; i++) {
				Human guest = null;
				for (int h = 0; h < Ad.humans_.Size(); h++) if (((Human)Ad.humans_.ElementAt(h)).inviteInvest_ == 2) guest = (Human)Ad.humans_.ElementAt(h);
				if (!moved && guest != null && stays(guest)) {
					int t = (hour * 3600 + minute * 60) * AppData.ONE_DAY_WEEK;
					Ad.save_.ints[AppData.SAVEI_WEEK] = t / 86400;
					Ad.save_.ints[AppData.SAVEI_TIME] = t % 86400;
					moved = true;
				}
				Run(Top() == Ad.frmGame_ ? "frames 5" : "frames 20");
				failed = Screen().Contains("常連さんはあまり満足");
				if (!failed && Top() != Ad.frmGame_) Run("key select");
			}
			return moved && failed;
		}
		// An overnight guest has a home_ room, and the clock jumps to 21:50 to bring the checkout
		// close.
		Assert.True(Leaves(g => g.home_ != null, 21, 50));		// 泊まって翌朝チェックアウト
		Assert.Equal(InvestData.STATE_COMPLETE, Ad.investData_[2].state_);
		// 客室が全部ふさがっていると日帰り客になり、夕方に帰る時に依頼が完了する
		CloseForms();
		// The plan is put back into development with its room, and every guest room gets a dummy
		// reservation so none is free.
		Ad.investData_[2].state_ = InvestData.STATE_DEVELOP;
		room.inviteInvestId_ = 2;
		foreach (Building b in Ad.map_.GetTypeMapChips(ChipModel.TYPE_GUEST_ROOM)) b.reserveCustomer_ = new Human();
		Ad.save_.ints[AppData.SAVEI_WEEK] = 1;
		Ad.save_.ints[AppData.SAVEI_TIME] = 57000;
		// With no room, the guest has a key and zero lodging days, meaning a day visitor. Leaving
		// in the evening completes the plan just the same.
		Assert.True(Leaves(g => (g.flag_ & Human.FLAG_RECEIVED_KEY) != 0 && g.lodgingDaysMax_ == 0, 17, 50));
		Assert.Equal(InvestData.STATE_COMPLETE, Ad.investData_[2].state_);
	}

	[Fact]
	public void GuidebookEntryPublishesRanksAndAwardsTheTrophy()
	{
		NewGame(5);
		Ad.save_.ints[AppData.SAVEI_FLAG] |= AppData.FLAG_GUIDEBOOK;
		Ad.ExecEvent(AppData.EVENT_GUIDEBOOK);		// 町内ガイドが見つかりエントリー
		CloseForms();
		Run("key soft2", "frames 10", "key down", "key down", "key select", "frames 10");
		Run("key down", "key down", "key down", "key select", "frames 10");
		Assert.Contains("町内の旅館やお店を紹介する小冊子です", Screen());
		Run("key soft1", "frames 30");				// ヒント
		Assert.Contains("このガイドブックによく票を入", Screen());
		while (Top() is SubForm && ((SubForm)Top()).type_ == SubForm.TYPE_TALK) Run("frames 20", "key select");
		Run("key soft2", "frames 2");
		Assert.Same(Ad.frmGame_, Top());
		GuideBookData gb = Ad.guideBookData_[GuideBookData.ID_CHOUNAI];
		gb.votes_.AddElement(new object[]{ "よい宿", new int[]{ 5, 40 } });
		// The book is one month short of its publish interval, and the week and time are set just
		// before release.
		gb.passageMonth_ = gb.publishInterval_ - 1;
		Ad.save_.ints[AppData.SAVEI_WEEK] = 2;		// 発売日 (正午) の手前
		Ad.save_.ints[AppData.SAVEI_TIME] = 2000;
		Run("frames 100");
		Assert.Contains("町内ガイド　", Screen());
		// The money is read after the result screen shows but before the prize, so the check below
		// sees only the 100,000 prize.
		long money = Ad.save_.lngs[AppData.SAVEL_MONEY];
		Assert.Contains("総合順位", Screen());
		Run("key select", "frames 100", "key select", "frames 100", "key select", "frames 100");
		Assert.Contains("1位を獲得しました!!", Screen());
		Run("key select", "frames 100", "key select", "frames 100");
		Assert.Contains("町内ガイドのトロフィーを手に", Screen());
		Assert.True(gb.acquiredTrophy_);
		Assert.Equal(money + 100000, Ad.save_.lngs[AppData.SAVEL_MONEY]);
		Run("key select", "frames 100", "key select", "frames 100");
		// After the trophy talk, the book offers entry again.
		Assert.Contains("エントリーする", Screen());
	}

	[Fact]
	public void DictionaryPagesThroughFoundCombinationsOrSaysNoneIsFound()
	{
		NewGame(5);
		// With the first combination unfound, the dictionary says none has been found. With two
		// found, it pages 1/2 and then 2/2.
		Ad.combinationData_[0].state_ = CombinationData.STATE_UNFINDED;
		Run("key soft2", "frames 10", "key down", "key down", "key select", "frames 10", "key down", "key down", "key select", "frames 5");
		Assert.Contains("一つも見つかっていません", Screen());
		Run("key select", "frames 5");
		Ad.combinationData_[0].state_ = CombinationData.STATE_FINDED;
		Ad.combinationData_[1].state_ = CombinationData.STATE_FINDED;
		Run("key select", "frames 5");
		Assert.Contains("1/2", Screen());
		Run("key right", "frames 5");
		Assert.Contains("2/2", Screen());
	}

	// ---- script rules ----

	[Fact]
	public void LinesRunInOrderAndShowTheirFormsInThatOrder()
	{
		Run("frames 2");
		Ad.NewGame(0, "テスト");
		long money = Ad.save_.lngs[AppData.SAVEL_MONEY];
		int item = 8;
		int stock = Ad.stock_[item];
		// The assertions show the money line with int.MinValue taking its amount from the int
		// table, adding 700. The talk line picks from the tab-separated string table.
		SubForm f = Ad.ExecuteScript(new int[][] {
			new int[]{0, int.MinValue},				// お金 (整数引数)
			new int[]{10, AppData.FLAG_MERCHANT | AppData.FLAG_INVEST},
			new int[]{11, AppData.FLAG_MERCHANT},
			new int[]{6, item, 2},					// アイテム
			new int[]{8, AppData.CHIP_BAR},			// 施設
			new int[]{2, 7, 1, 0},					// 会話 (文字列の表で引数を並べ替える)
		}, true, "春\t梅", new int[]{ 700 }, 0);
		Assert.Equal(money + 700, Ad.save_.lngs[AppData.SAVEL_MONEY]);
		Assert.Equal(AppData.FLAG_INVEST, Ad.save_.ints[AppData.SAVEI_FLAG] & (AppData.FLAG_MERCHANT | AppData.FLAG_INVEST));
		Assert.Equal(stock + 2, Ad.stock_[item]);
		Assert.Contains("2個入手", (string)((object[])Ad.popupMessages_.LastElement())[0]);
		Assert.Equal(ChipModel.STATE_FINDED, Ad.chipModels_[AppData.CHIP_BAR].state_);
		// 最後に出したフォームを返し、呼んだ順に上から並ぶ
		Assert.Same(f, Top());
		Assert.Equal(SubForm.TYPE_TALK, f.type_);
		FormManager fm = FormManager.GetInstance();
		// Forms stack in call order, so the facility's new-build form sits just below the talk.
		Assert.Equal(SubForm.TYPE_NEW_BUILD, ((SubForm)fm.GetForm(fm.GetFormsNum() - 2)).type_);
		Run("frames 10");
		Assert.Contains("春になり、梅の花が見", Screen());
		// A script that opens no form returns null.
		Assert.Null(Ad.ExecuteScript(new int[][] { new int[]{10, 1} }));
	}

	[Fact]
	public void TermsHoldWithinTheirRangeAndNegationInvertsThem()
	{
		Run("frames 2");
		Ad.NewGame(0, "テスト");
		Ad.save_.lngs[AppData.SAVEL_MONEY] = 150;
		// Money is 150: the range 100 to 200 holds, a lower bound alone of 100 holds, and 160 or
		// 100 to 140 fail. A first element of 1 inverts the result.
		Assert.True(Ad.CheckTermScript(new int[]{0, 1, 100, 200}));
		Assert.True(Ad.CheckTermScript(new int[]{0, 1, 100}));
		Assert.False(Ad.CheckTermScript(new int[]{0, 1, 160}));
		Assert.False(Ad.CheckTermScript(new int[]{0, 1, 100, 140}));
		Assert.True(Ad.CheckTermScript(new int[]{1, 1, 100, 140}));
		// A list fails as soon as one term fails, and an empty list holds.
		Assert.False(Ad.CheckTermScript(new int[][] { new int[]{0, 1, 100}, new int[]{0, 0} }));
		Assert.True(Ad.CheckTermScript(new int[0][]));
		// 25: 目玉のお客の数 (範囲つき)
		Ad.customerSlot_ = new int[]{ 5, 6, -1 };
		int zone = Ad.characters_[5].customerZone_;
		int n = Ad.characters_[6].customerZone_ == zone ? 2 : 1;
		Assert.True(Ad.CheckTermScript(new int[]{0, 25, 1000 + zone, n, n}));
		Assert.False(Ad.CheckTermScript(new int[]{0, 25, 1000 + zone, n + 1, n + 1}));
		// 35: 確率
		for (int i = 0; i < 20; i++) {
			Assert.True(Ad.CheckTermScript(new int[]{0, 35, 100}));
			Assert.False(Ad.CheckTermScript(new int[]{0, 35, 0}));
			Assert.True(Ad.CheckTermScript(new int[]{1, 35, 0}));
		}
	}

	[Fact]
	public void GuidebookThatReachesItsIntervalIsPublishedWithItsPrize()
	{
		NewGame(5);
		Ad.save_.ints[AppData.SAVEI_FLAG] |= AppData.FLAG_GUIDEBOOK | AppData.FLAG_EXPL_GUIDEBOOK;
		Ad.ExecuteScript(new int[][] { new int[]{21, 0}, new int[]{22, 0}, new int[]{21, 2}, new int[]{22, 2} });
		GuideBookData special = Ad.guideBookData_[2];		// 名湯百選: 特別な本、手でエントリーした町内ガイドと並ぶ
		Assert.True(Ad.guideBookData_[GuideBookData.ID_CHOUNAI].entry_);
		// Book 2 is also entered by the script, yet the manually entered book is still the town
		// guide.
		Assert.Equal(GuideBookData.ID_CHOUNAI, Ad.GetManualEntryGuideBook());
		special.votes_.AddElement(new object[]{ "よい湯", new int[]{ 5, 99 } });
		special.passageMonth_ = special.publishInterval_ - 1;
		Ad.save_.ints[AppData.SAVEI_WEEK] = 2;
		Ad.save_.ints[AppData.SAVEI_TIME] = 2000;
		Run("frames 100");
		Assert.Contains("名湯百選　", Screen());
		long money = Ad.save_.lngs[AppData.SAVEL_MONEY];
		// Publishing the special book also moves the town guide's month count on to 1.
		Assert.Equal(1, Ad.guideBookData_[GuideBookData.ID_CHOUNAI].passageMonth_);
		Assert.Equal(2, special.ranking_);
		Run("key select", "frames 30");
		// Rank 2 in the special book pays 200,000, added as the prize message is reached.
		Assert.Equal(money + 200000, Ad.save_.lngs[AppData.SAVEL_MONEY]);
		Assert.Contains("名湯百選の賞金は200,000円で", Screen());
		Run("key select", "frames 30");
		Assert.Contains(" 名湯百選の結果でした。", Screen());
	}

	[Fact]
	public void EfficacyRowsRunTheirSelectScriptAndPaddedRowsNothing()
	{
		NewGame(5);
		Building bath = Ad.map_.GetTypeMapChips(ChipModel.TYPE_BATH)[0];
		PointAt(bath);
		Run("key select", "frames 5", "key right", "frames 5");
		Assert.Contains("温泉の効能表", Screen());
		// Two presses of up land on an empty padding row among the seven. Selecting it leaves the
		// build-info form on top.
		Run("key up", "key up", "key select", "frames 5");	// 7 行のうち下の空き行: 何もしない
		Assert.Equal(SubForm.TYPE_BUILD_INFO, ((SubForm)Top()).type_);
		Run("key down", "key down", "key select", "frames 30");
		Assert.Contains("疲労回復の湯です。", Screen());
	}
}
