// The data tables load when the program starts; the data rules the jobs rest on.
using System;
using data;
using form;
using java.util;
using main;
using Xunit;

/// <summary>
/// Each test starts a new game from the title through the base class's NewGame and then reads the
/// tables straight off the AppData singleton. So what is checked is the data as loaded at start,
/// plus what a few script calls change; only the tutorial test drives the screens.
/// </summary>
public class DataTests : GameTest
{
	/** タイトルから新しいゲームを始める */
	private AppData Start()
	{
		NewGame(2);
		return AppData.GetInstance();
	}

	[Fact]
	public void TablesLoadAtStartWithEveryIdTheCodeNames()
	{
		AppData ad = Start();
		ChipModel[] chips = ad.chipModels_;
		// The named chip ids index chipModels_, and each check pins one id to the model type the
		// code expects there. Ranges are walked inclusively, e.g. every id from CHIP_BATH_MALE
		// through CHIP_LBATH_FEMALE must be a bath, so any row placed between two named ends has
		// to have that type too.
		Assert.Equal(ChipModel.TYPE_ENTRANCE, chips[AppData.CHIP_LOBBY_OUTCOUNTER].type_);
		foreach (int id in new[] { AppData.CHIP_ROOM00, AppData.CHIP_ROOM01, AppData.CHIP_VIP_ROOM })
			Assert.Equal(ChipModel.TYPE_GUEST_ROOM, chips[id].type_);
		for (int id = AppData.CHIP_BATH_MALE; id <= AppData.CHIP_LBATH_FEMALE; id++)
			Assert.Equal(ChipModel.TYPE_BATH, chips[id].type_);
		for (int id = AppData.CHIP_BATHHOUSE_MALE; id <= AppData.CHIP_LBATHHOUSE_FEMALE; id++)
			Assert.Equal(ChipModel.TYPE_BATHHOUSE, chips[id].type_);
		Assert.Equal(ChipModel.TYPE_DINING, chips[AppData.CHIP_KITCHEN].type_);
		// Each id in effortBuild must be a unique guest room with at least one ground it can be
		// built on.
		foreach (int id in MyFormBase.effortBuild) {
			Assert.Equal(ChipModel.TYPE_GUEST_ROOM, chips[id].type_);
			Assert.True(chips[id].Check(ChipModel.FLAG_UNIQUE) && chips[id].buildGrounds_.Length > 0);
		}
		foreach (int id in Character.interestsFacilitys_)
			Assert.True(chips[id].Check(ChipModel.FLAG_VISIT));
		// the build menu's first tab needs a found model (the corridor)
		Assert.Contains(chips, m => m.state_ == ChipModel.STATE_FINDED && m.category_ == 0 && m.Check(ChipModel.FLAG_CONTINUE) && m.Check(ChipModel.FLAG_WALK));
		// Every chip model carries arrays parallel to other tables: one efficacy value per
		// efficacy row, one affinity per customer zone and one use count per item. Adding a row to
		// any of those tables therefore needs a new column in every model.
		foreach (ChipModel m in chips) {
			Assert.Equal(ad.efficacyData_.Length, m.efficacies_.Length);
			Assert.Equal(ad.customerZone_.Length, m.customerZoneAffinity_.Length);
			Assert.Equal(ad.itemData_.Length, m.itemUseNum_.Length);
		}

		// The character table has exactly 44 rows. Ids CHARA_MINAKO through CHARA_EDITOR are never
		// customers, and each of the twelve listed ids must pass CheckNormalCustomer.
		Assert.Equal(44, ad.characters_.Length);
		for (int i = AppData.CHARA_MINAKO; i <= AppData.CHARA_EDITOR; i++)
			Assert.False(ad.characters_[i].Check(Character.FLAG_CUSTOMER));
		Assert.True(ad.characters_[AppData.CHARA_CIMPAN].Check(Character.FLAG_SPECIAL));
		Assert.True(ad.characters_[AppData.CHARA_BRIRILIN].Check(Character.FLAG_SPECIAL));
		foreach (int i in new[] { 10, 11, 12, 13, 22, 23, 25, 28, 36, 41, 42, 43 })
			Assert.True(ad.characters_[i].CheckNormalCustomer());
		Assert.All(ad.characters_, c => Assert.Equal(ad.guideBookData_.Length, c.guideVotingRatio_.Length));

		// Items 15 to 25 are in the item category. For a build-category item, the second number of
		// the first purchase command ([0][1]) names a chip model, and that model must have build
		// grounds.
		for (int i = 15; i <= 25; i++)
			Assert.Equal(CategoryData.ID_ITEM, ad.itemData_[i].category_);
		foreach (ItemData item in ad.itemData_)
			if (item.category_ == CategoryData.ID_BUILD)
				Assert.True(chips[item.purchaseScript_[0][1]].buildGrounds_.Length > 0);
		Assert.False(ad.guideBookData_[GuideBookData.ID_CHOUNAI].Check(GuideBookData.FLAG_SPECIAL));
		Assert.InRange(ad.efficacyData_.Length, 1, 7);
		// There are two customer zones for each entry of GENDER_SEPARATE_LIST.
		Assert.Equal(CustomerZone.GENDER_SEPARATE_LIST.Length * 2, ad.customerZone_.Length);
		// the events the code calls by id never start on their own
		for (int id = 0; id <= AppData.EVENT_ED_LOWSCORE; id++)
			Assert.False(ad.CheckTermScript(ad.eventData_[id].termsScript_));
	}

	[Fact]
	public void TableScriptsNameExistingRowsAndTexts()
	{
		AppData ad = Start();
		// Every table's scripts go into one Vector as int[][], with one int[] per command whose
		// first number is its opcode.
		Vector scripts = new Vector();
		foreach (EventData e in ad.eventData_) scripts.AddElement(e.execsScript_);
		foreach (ItemData e in ad.itemData_) { scripts.AddElement(e.purchaseScript_); scripts.AddElement(e.execsScript_); }
		foreach (InvestData e in ad.investData_)
			foreach (int[][] s in new[] { e.findScript_, e.investScript_, e.finishScript_, e.successScript_, e.failureScript_ })
				scripts.AddElement(s);
		foreach (EfficacyData e in ad.efficacyData_) { scripts.AddElement(e.findScript_); scripts.AddElement(e.selectScript_); }
		foreach (GuideBookData e in ad.guideBookData_) { scripts.AddElement(e.trophyScript_); scripts.AddElement(e.hintScript_); }
		foreach (Character e in ad.characters_) scripts.AddElement(e.specialExecScript_);
		for (int n = 0; n < scripts.Size(); n++) {
			foreach (int[] l in (int[][])scripts.ElementAt(n)) {
				// The opcode selects the table that the command's second number indexes; e.g. {8,
				// CHIP_ROOM01} names a chip model, as in the next test. Opcodes not listed here
				// give null, and their numbers are not checked.
				Array rows = l[0] switch {
					1 => ad.eventData_, 2 => AppData.talks_, 3 => ad.newsTexts_, 4 => ad.eventMsgs_,
					6 or 15 => ad.itemData_, 8 or 29 => ad.chipModels_, 12 => ad.characters_, 18 => ad.investData_,
					19 or 20 => ad.efficacyData_, 21 or 22 => ad.guideBookData_, _ => null
				};
				if (rows != null)
					Assert.InRange(l[1], 0, rows.Length - 1);
				// For opcodes 2 and 4, every number after the row is an index into
				// EventData.stringTable_ and must fall inside it.
				if (l[0] == 2 || l[0] == 4)
					for (int i = 2; i < l.Length; i++)
						Assert.InRange(l[i], 0, EventData.stringTable_.Length - 1);
			}
		}
		// every talk and event picture parses the way the forms read it
		for (int i = 0; i < AppData.talks_.Length; i++)
			Assert.NotNull(SubForm.MakeTalkForm(i, "あ\tい"));
		foreach (string m in ad.eventMsgs_)
			Assert.NotNull(SubForm.MakeEvent(m, null));
	}

	[Fact]
	public void FindingByScriptMarksTheRowNewOnlyOnce()
	{
		AppData ad = Start();
		ChipModel room = ad.chipModels_[AppData.CHIP_ROOM01];
		// Opcode 8 finds a chip model. The first run moves the room from unfound to found and sets
		// new_. new_ is then cleared by hand, and the second run (with a third number) must leave
		// it cleared.
		Assert.Equal(ChipModel.STATE_UNFINDED, room.state_);
		ad.ExecuteScript(new int[] { 8, AppData.CHIP_ROOM01 }, true, null, null, null);
		Assert.Equal(ChipModel.STATE_FINDED, room.state_);
		Assert.True(room.new_);
		room.new_ = false;
		ad.ExecuteScript(new int[] { 8, AppData.CHIP_ROOM01, 0 }, true, null, null, null);
		Assert.False(room.new_);
		// After the two script runs, the room's owned count is 2.
		Assert.Equal(2, ad.haveChipModels_[AppData.CHIP_ROOM01]);

		// new customer types: only the unfound ones are announced
		SubForm f = ad.ExecuteScript(new int[] { 12, 5, 11 }, true, null, null, null);
		// ExecuteScript returns a SubForm whose list1_ holds the ids to announce. Character 5 must
		// already be found at the start of a new game, so only 11 is listed and marked new.
		Assert.Equal(new[] { 11 }, f.list1_);
		Assert.True(ad.characters_[11].new_);
		Assert.False(ad.characters_[5].new_);
	}

	[Fact]
	public void TutorialMonthsOpenTheInvestmentsTheGuidebookAndTheMerchant()
	{
		AppData ad = Start();
		for (int month = AppData.INVEST_GREET_MONTH - 1; month <= 6; month++) {	// 5 月、6 月、7 月の正午の手前から
			// Each month from INVEST_GREET_MONTH - 1 through 6 is set to week 2 at time 2000. Then
			// 80 steps run: five frames while the game form is on top, otherwise a select to close
			// whatever talk or panel stands in front.
			ad.save_.ints[AppData.SAVEI_MONTH] = month;
			ad.save_.ints[AppData.SAVEI_WEEK] = 2;
			ad.save_.ints[AppData.SAVEI_TIME] = 2000;
			for (int i = 0; i < 80; i++) Run(FormManager.GetInstance().GetTopForm() == ad.frmGame_ ? "frames 5" : "key select");
		}
		// The flag word is masked to the three bits, so other flags set by then do not matter.
		int flags = AppData.FLAG_INVEST | AppData.FLAG_GUIDEBOOK | AppData.FLAG_MERCHANT;
		Assert.Equal(flags, ad.save_.ints[AppData.SAVEI_FLAG] & flags);
		Assert.Contains(ad.investData_, v => v.state_ == InvestData.STATE_FINDED && v.type_ == InvestData.TYPE_NORMAL);
		Assert.Contains(ad.itemData_, v => v.state_ == ItemData.STATE_FINDED && v.category_ == CategoryData.ID_ITEM);
		Assert.Contains(ad.itemData_, v => v.state_ == ItemData.STATE_FINDED && v.category_ == CategoryData.ID_BUILD);
		Assert.Equal(ItemData.STATE_FINDED, ad.itemData_[9].state_);		// 花の種: 商人が来たあと、月ごとの入荷で
		Assert.True(ad.guideBookData_[GuideBookData.ID_CHOUNAI].entry_);
		Assert.Equal(GuideBookData.STATE_FINDED, ad.guideBookData_[GuideBookData.ID_CHOUNAI].state_);
	}
}
