// The game screen: map, building, corridors, demolition, facility info and lists, lot purchase, and the rules the map computes.
using data;
using form;
using game;
using main;
using Xunit;

/// <summary>
/// Cells are addressed as (xi, yi), while mapchips_ is indexed [yi][xi]. Buildings are placed
/// either through the build menus or directly with Map.Build and Map.Destruct.
/// </summary>
public class MapTests : GameTest
{
	AppData Ap { get { return AppData.GetInstance(); } }
	GameForm Game { get { return Ap.frmGame_; } }
	Map M { get { return Ap.map_; } }
	/// <summary>
	/// Reads the save's money on every access, so a check after a build sees the amount charged.
	/// </summary>
	long Money { get { return Ap.save_.lngs[AppData.SAVEL_MONEY]; } }

	static SubForm Top()
	{
		return FormManager.GetInstance().GetTopForm() as SubForm;
	}

	/** タイトルから新しいゲームを始める */
	void StartGame()
	{
		// Asserts that the game form is on top after the start, so later key presses reach the
		// map.
		NewGame(3, "テスト荘");
		Assert.IsType<GameForm>(FormManager.GetInstance().GetTopForm());
	}

	/** 会話やイベントの画面を決定キーで閉じる */
	void SkipTalks()
	{
		// Stops after 40 presses, or as soon as the top is not a talk or event. A null Top, while
		// the game form is on top, also stops it.
		for (int i = 0; i < 40 && Top() != null && (Top().type_ == SubForm.TYPE_TALK || Top().type_ == SubForm.TYPE_EVENT); i++) Run("key select");
	}

	/** メニュー → 建築 (建設の画面) */
	void OpenBuild()
	{
		// soft2 opens the menu and select takes its first entry. Talks that appear in between are
		// skipped before the build screen is expected.
		Run("key soft2", "key select");
		SkipTalks();
		Assert.Equal(SubForm.TYPE_BUILD, Top().type_);
		Run("frames 3");
	}

	/** 建設の画面で select 番目 (0 廊下, 1 撤去, 2 フロント, 3 客室) を選ぶ */
	void Pick(params string[] keys)
	{
		// The build screen is a two-column grid: right adds 1 and down adds 2. No keys picks the
		// corridor, right picks demolition, and down plus right gives 3, the guest room.
		OpenBuild();
		Run(keys);
		Run("key select");
		SkipTalks();
	}

	/** カーソルをマスの真ん中に置く */
	void Cursor(int xi, int yi)
	{
		// SetCursor takes map coordinates, while TapCell adds the view offset to turn the same
		// cell center into a screen position.
		int[] c = Ap.GetCellCenter(xi, yi);
		Game.SetCursor(c[0], c[1]);
	}

	/** マスの真ん中を触る */
	void TapCell(int xi, int yi)
	{
		int[] c = Ap.GetCellCenter(xi, yi);
		Run("tap " + (c[0] + Game.GetViewOffsetX()) + " " + (c[1] + Game.GetViewOffsetY()));
	}

	Building At(int xi, int yi)
	{
		// Row first, then column. A cell with nothing built returns null, as the demolition checks
		// show.
		return M.mapchips_[yi][xi].GetBuilding();
	}

	[Fact]
	public void GameScreenShowsBarsMovesTheCursorAndScrollsInsideTheMap()
	{
		StartGame();
		string s = Screen();
		// A new inn starts with 500,000 yen shown in the bar.
		Assert.Contains("500,000円", s);
		Assert.Contains("[soft1] ｾｰﾌﾞ  [soft2] ﾒﾆｭｰ", s);
		int x = Ap.save_.ints[AppData.SAVEI_CURSOR_X];
		Run("key left");
		Assert.True(Ap.save_.ints[AppData.SAVEI_CURSOR_X] < x);
		int off = Game.GetViewOffsetX();
		// Dragging 60 pixels left lowers the X offset. Twenty rounds of large drags then pin it at
		// the map's right and top edges. For example viewX 0, viewW 800 and width 240 give an X
		// offset of -560.
		Run("drag 120 150 60 150");
		Assert.True(Game.GetViewOffsetX() < off);
		for (int i = 0; i < 20; i++) Run("drag 200 150 20 150", "drag 120 100 120 300");
		Assert.Equal(-(M.viewX_ + M.viewW_ - Game.GetGameWidth()), Game.GetViewOffsetX());
		Assert.Equal(GameForm.VIEW_Y - M.viewY_, Game.GetViewOffsetY());
		// つまむと縮尺が変わり、同じ点を触っても別のマスになる
		Run("drag 60 100 60 100");
		int[] cell = Ap.GetCellLocation(Ap.save_.ints[AppData.SAVEI_CURSOR_X], Ap.save_.ints[AppData.SAVEI_CURSOR_Y]);
		Run("pinch 40", "drag 60 100 60 100");
		Assert.NotEqual(cell, Ap.GetCellLocation(Ap.save_.ints[AppData.SAVEI_CURSOR_X], Ap.save_.ints[AppData.SAVEI_CURSOR_Y]));
	}

	[Fact]
	public void BuildChargesTheRoomWhichIsConstructedThenFinished()
	{
		StartGame();
		Pick("key down", "key right");
		Assert.Equal(GameForm.STATE_BUILD, Game.state_);
		TapCell(20, 22);	// 離れたマスを触るとカーソルが動き、カーソルを触ると建てる
		Run("frames 8");
		TapCell(20, 22);
		Building b = At(20, 22);
		Assert.Equal(AppData.CHIP_ROOM00, b.GetModelId());
		// The room costs 30000, which is taken from money and added to the month's build expense.
		// The room first stands in construction, and build mode stays on.
		Assert.Equal(500000 - 30000, Money);
		Assert.Equal(30000, Ap.recordReports_[AppData.REPORTTERM_MONTH][AppData.REPORTTYPE_OUT][AppData.REPORT_BUILD]);
		Assert.True(b.IsConstructing());
		Assert.Equal(GameForm.STATE_BUILD, Game.state_);
		// Selecting a cell outside the map opens a dialog and charges nothing.
		Game.SetCursor(M.viewX_, M.viewY_ + M.viewH_);	// カメラの範囲の隅（マップの外）
		Run("key select", "frames 2");
		Assert.Equal(SubForm.TYPE_DIALOG, Top().type_);
		Assert.Contains("そこには建てられません", Screen());
		Assert.Equal(500000 - 30000, Money);
		// Closing the dialog and pressing soft2, then BUILD_FRAME + 2 frames, finish construction.
		// The room is added last to its model's table.
		Run("key select", "key soft2", "frames " + (Building.BUILD_FRAME + 2));
		Assert.False(b.IsConstructing());
		Assert.Equal(b, M.modelTable_[AppData.CHIP_ROOM00].LastElement());
	}

	[Fact]
	public void BuildIsRefusedWithoutMoneyAndAUniqueModelLeavesBuildMode()
	{
		StartGame();
		// Marks the VIP room found with one owned. With only 1000 money the room is refused and
		// nothing is built.
		Ap.chipModels_[AppData.CHIP_VIP_ROOM].state_ = ChipModel.STATE_FINDED;
		Ap.haveChipModels_[AppData.CHIP_VIP_ROOM] = 1;
		Pick("key down", "key right");
		Ap.save_.lngs[AppData.SAVEL_MONEY] = 1000;
		Cursor(20, 22);
		Run("key select", "frames 2");
		Assert.Equal(SubForm.TYPE_DIALOG, Top().type_);
		Assert.Contains("資金が足りません", Screen());
		Assert.Null(At(20, 22));
		Run("key select");
		Ap.save_.lngs[AppData.SAVEL_MONEY] = 500000;
		// Building the single owned VIP room uses up the count and returns the game to the main
		// state.
		Game.BuildMode(AppData.CHIP_VIP_ROOM);
		Cursor(20, 22);
		Run("key select");
		Assert.Equal(AppData.CHIP_VIP_ROOM, At(20, 22).GetModelId());
		Assert.Equal(0, Ap.haveChipModels_[AppData.CHIP_VIP_ROOM]);
		Assert.Equal(GameForm.STATE_MAIN, Game.state_);
	}

	[Fact]
	public void CorridorRunIsChargedPerCellAndCancelClearsTheStart()
	{
		StartGame();
		Pick();
		Assert.Equal(GameForm.STATE_BUILD_ROAD, Game.state_);
		Cursor(19, 20);
		// The first select sets the run's start, and soft2 clears it, leaving the pending list
		// empty.
		Run("key select");
		Cursor(19, 23);
		Run("key soft2");
		Assert.Equal(0, Game.GetBuildRoadList().Size());
		Cursor(19, 20);
		Run("key select");
		Cursor(22, 21);
		Run("key select");
		// From (19,20) to (22,21) the run is laid along row 20 across x 19 to 22, while (22,21)
		// stays ground. That is 4 cells at 500 each.
		for (int x = 19; x <= 22; x++) Assert.Equal(AppData.CHIP_ROAD, M.mapchips_[20][x].GetModelId());
		Assert.Equal(AppData.CHIP_GROUND, M.mapchips_[21][22].GetModelId());
		Assert.Equal(500000 - 4 * 500, Money);
		// カーソルを画面の端まで引いて指を置いたままにすると、画面が動く
		int ox = Game.GetViewOffsetX(), oy = Game.GetViewOffsetY();
		// The drag starts at the cursor's screen position, which is its map position plus the view
		// offset.
		Run("drag " + (Ap.save_.ints[AppData.SAVEI_CURSOR_X] + ox) + " " + (Ap.save_.ints[AppData.SAVEI_CURSOR_Y] + oy) + " 120 30 20");
		Assert.NotEqual(new[] { ox, oy }, new[] { Game.GetViewOffsetX(), Game.GetViewOffsetY() });
	}

	[Fact]
	public void DemolitionChargesASingleFacilityAndARunOfCorridor()
	{
		StartGame();
		Pick("key right");
		Assert.Equal(GameForm.STATE_DESTRUCT, Game.state_);
		Cursor(19, 25);
		Run("key select");
		Assert.Null(At(19, 25));
		Assert.Equal(AppData.CHIP_GROUND, M.mapchips_[25][19].GetModelId());
		// Removing one facility costs 3000.
		Assert.Equal(500000 - 3000, Money);
		Cursor(18, 26);
		Run("key select");
		Cursor(21, 26);
		Run("key select");
		// A run from (18,26) to (21,26) removes 4 corridor cells at 50 each and leaves (22,26) as
		// road. Both removals are added to the month's build expense.
		for (int x = 18; x <= 21; x++) Assert.Equal(AppData.CHIP_GROUND, M.mapchips_[26][x].GetModelId());
		Assert.Equal(AppData.CHIP_ROAD, M.mapchips_[26][22].GetModelId());
		Assert.Equal(500000 - 3000 - 4 * 50, Money);
		Assert.Equal(3000 + 4 * 50, Ap.recordReports_[AppData.REPORTTERM_MONTH][AppData.REPORTTYPE_OUT][AppData.REPORT_BUILD]);
	}

	[Fact]
	public void FacilityInfoPagesAndRename()
	{
		StartGame();
		Cursor(19, 25);
		// select on a facility opens its 4-page info form. soft1 on page 1 asks for a new name and
		// sets isNameChange_.
		Run("key select", "frames 2");
		Assert.Equal(SubForm.TYPE_BUILD_INFO, Top().type_);
		Assert.Contains("客室 1号", Screen());
		Assert.Contains("施設情報 1/4", Screen());
		Run("key right");
		Assert.Contains("施設情報 2/4", Screen());
		Run("key left", "key soft1", "text 松の間");
		Assert.Equal("松の間", At(19, 25).name_);
		Assert.True(At(19, 25).isNameChange_);
	}

	[Fact]
	public void FacilityListSortsAndJumpsAndInnInfoShowsViewTopAndUpkeep()
	{
		StartGame();
		M.Build(AppData.CHIP_MAPLE, 23, 23, true);
		// This menu path opens the facility group list and then one group's list, where the
		// building at (23,25) comes first.
		Run("key soft2", "key down", "key down", "key select", "key select");
		SkipTalks();
		Assert.Equal(SubForm.TYPE_FACILITY_GROUP_LIST, Top().type_);
		Run("key select", "frames 2");
		SubForm list = Top();
		Assert.Equal(SubForm.TYPE_FACILITY_LIST, list.type_);
		Assert.Same(At(23, 25), list.ary1_.ElementAt(0));
		// soft1 opens the sort choice, two downs and select pick a sort, and soft2 closes it. The
		// same list form stays on top, now ordered by total earnings from high to low.
		Run("key soft1", "key down", "key down", "key select", "key soft2");
		Assert.Same(list, Top());
		for (int i = 1; i < list.ary1_.Size(); i++) {
			Assert.True(((Building)list.ary1_.ElementAt(i - 1)).GetTotalEarnings() >= ((Building)list.ary1_.ElementAt(i)).GetTotalEarnings());
		}
		Building first = (Building)list.ary1_.ElementAt(0);
		// Choosing the first entry returns to the game with the cursor on that building's cell.
		Run("key select", "frames 8");
		Assert.IsType<GameForm>(FormManager.GetInstance().GetTopForm());
		int[] cell = Ap.GetCellLocation(Ap.save_.ints[AppData.SAVEI_CURSOR_X], Ap.save_.ints[AppData.SAVEI_CURSOR_Y]);
		Assert.Equal(new int[] { first.xi_, first.yi_ }, cell);
		// The menu reaches the mood top-10 list and then the upkeep screen. The expected upkeep
		// total is 1000*2 + 800*2 + 2000 = 5600.
		Run("key soft2", "key select", "key down", "key select", "frames 2", "key select", "frames 2");
		Assert.Equal(SubForm.TYPE_MOOD_TOP10, Top().type_);
		Assert.Contains("男湯 1号", Screen());
		Run("key soft2", "key down", "key down", "key select", "frames 2");
		Assert.Equal(SubForm.TYPE_UPKEEP, Top().type_);
		Assert.Contains(YenText(1000 * 2 + 800 * 2 + 2000), Screen());
	}

	static string YenText(long v)
	{
		// Formats with group separators, so 5600 becomes "5,600円" under a culture that groups with
		// commas.
		return v.ToString("#,0") + "円";
	}

	[Fact]
	public void PurchasedLotWidensUpAndLeftAndCanBeBuiltOn()
	{
		StartGame();
		int top = M.lotTop_, left = M.lotLeft_;
		// The cell 2 left and 3 above the lot corner is outside the lot and cannot be built on
		// before the purchase.
		Assert.False(Game.IsBuildPossible(AppData.CHIP_ROOM00, left - 2, top - 3));
		Ap.save_.ints[AppData.SAVEI_FLAG] |= AppData.FLAG_MERCHANT;
		Ap.ExecuteScript(new int[][] { new int[] { 15, 26 } });	// 商人に土地の権利書 (16 3 3) が入荷
		Run("frames 2", "key soft2", "frames 10", "key down", "key down", "key select", "frames 20", "key select", "frames 5");
		Assert.Contains("土地の権利書", Screen());
		Run("key select", "frames 5");
		// Runs up to 40 rounds of 20 frames, skipping talks, until the game is back in its main
		// state with no sub form on top.
		for (int i = 0; i < 40 && (Game.state_ != GameForm.STATE_MAIN || Top() != null); i++) {
			Run("frames 20");
			SkipTalks();
		}
		Assert.Equal(GameForm.STATE_MAIN, Game.state_);
		// The lot grows 3 cells up and 3 left. Fences move to the new edges, and the row where the
		// old top fence stood becomes ground.
		Assert.Equal(top - 3, M.lotTop_);
		Assert.Equal(left - 3, M.lotLeft_);
		Assert.Equal(AppData.CHIP_FENCE, M.mapchips_[M.lotTop_ - 1][left + 3].GetModelId());
		Assert.Equal(AppData.CHIP_FENCE, M.mapchips_[top + 3][M.lotLeft_ - 1].GetModelId());
		Assert.Equal(AppData.CHIP_GROUND, M.mapchips_[top - 1][left + 3].GetModelId());
		Assert.Equal(AppData.CHIP_FENCE, M.mapchips_[M.lotTop_][M.lotRight_ - 1].GetModelId());
		Assert.Equal(AppData.CHIP_FENCE, M.mapchips_[M.lotBottom_ - 1][M.lotLeft_].GetModelId());
		Assert.True(Game.IsBuildPossible(AppData.CHIP_ROOM00, left - 2, top - 3));
	}

	[Fact]
	public void DemolishedCellsGoBackToWhatWasUnder()
	{
		StartGame();
		// The lake takes 4 cells, with (21,22) and (20,21) sharing one building, so it covers x 20
		// to 21 and y 21 to 22.
		M.Build(AppData.CHIP_LAKE, 21, 22, true);
		Assert.Equal(4, At(21, 22).chips_.Length);
		Assert.Same(At(21, 22), At(20, 21));
		// Puts a plum under the cell before a room is built on it. Removing the room then brings
		// the plum back.
		M.mapchips_[22][23].underStack_.InsertElementAt(new short[] { AppData.CHIP_UME, 0 }, 0);
		M.Build(AppData.CHIP_ROOM00, 23, 22, true);
		// Destructing any cell of the lake removes the whole building. The 4 lake cells and the
		// room make the 5 smokes.
		M.Destruct(M.mapchips_[21][20]);
		M.Destruct(M.mapchips_[22][23]);
		Assert.Equal(AppData.CHIP_GROUND, M.mapchips_[21][20].GetModelId());
		Assert.Null(M.mapchips_[22][21].GetBuilding());
		Assert.Equal(AppData.CHIP_UME, M.mapchips_[22][23].GetModelId());
		Assert.Equal(5, Ap.destructSmokes_.Size());
		// A corridor is a plain cell, not a building.
		M.Build(AppData.CHIP_ROAD, 20, 20, true);
		Assert.Null(M.mapchips_[20][20].GetBuilding());
	}

	[Fact]
	public void ViewComesFromGardensInRangeDoubledInSeason()
	{
		StartGame();
		Building room = At(19, 25);
		int mood = room.mood_;
		M.Build(AppData.CHIP_MAPLE, 19, 23, true);
		// A maple at (19,23) adds 15, and one more at (20,24) makes 45 in total. A third at
		// (19,21) adds nothing.
		Assert.Equal(mood + 15, room.mood_);
		M.Build(AppData.CHIP_MAPLE, 20, 24, true);
		Assert.Equal(mood + 45, room.mood_);
		M.Build(AppData.CHIP_MAPLE, 19, 21, true);
		Assert.Equal(mood + 45, room.mood_);
		// Month index 9 doubles the garden view from 45 to 90 once UpdateMood runs.
		Ap.save_.ints[AppData.SAVEI_MONTH] = 9;
		M.UpdateMood();
		Assert.Equal(mood + 90, room.mood_);
		// With false as the last argument, building the lake leaves the room's mood at +90.
		M.Build(AppData.CHIP_LAKE, 22, 23, false);
		Assert.Equal(mood + 90, room.mood_);
	}

	[Fact]
	public void CombinationsGiveTheirEffectsAroundTheFacility()
	{
		StartGame();
		Building bath = At(23, 25);		// 男湯の周りに梅: 満足度+5 料金+100 (combination.txt の 0、梅の側でも成り立つ)
		// A plum at (23,22) gives no combination, while one at (23,23) counts on both the bath and
		// the plum. The map total is then at least 2.
		M.Build(AppData.CHIP_UME, 23, 22, true);
		Assert.Equal(0, bath.combinations_[0]);
		M.Build(AppData.CHIP_UME, 23, 23, true);
		Assert.Equal(1, bath.combinations_[0]);
		Assert.Equal(1, At(23, 23).combinations_[0]);
		Assert.True(M.combinations_[0] >= 2);
		Assert.Equal(5, bath.bonusSatisfaction_);
		Assert.Equal(100, bath.bonusCharge_);
		ChipModel model = bath.GetModel();
		// Total earnings and satisfaction each add the model values, the combination bonus and the
		// mood part.
		Assert.Equal(model.earnings_ + model.bonusEarnings_ + 100 + bath.GetMoodCharge(), bath.GetTotalEarnings());
		Assert.Equal(model.satisfaction_ + model.bonusSatisfaction_ + 5 + bath.GetMoodSatisfaction(), bath.GetTotalSatisfaction());
		// まだ見つかっていない組み合わせ (食事処の隣に売店、1) は、建ったときに見つかる
		CombinationData c = Ap.combinationData_[1];
		Assert.Equal(CombinationData.STATE_UNFINDED, c.state_);
		M.Build(AppData.CHIP_KITCHEN, 20, 22, true);
		M.Build(AppData.CHIP_SHOP_REGI, 21, 22, true);
		Assert.Equal(CombinationData.STATE_FINDED, c.state_);
		Assert.True(c.new_);
		Assert.Equal(200, At(20, 22).bonusCharge_);
	}

	[Fact]
	public void RoomPopularityAndEntranceLinksFollowTheMap()
	{
		StartGame();
		Building room = At(19, 25);
		ChipModel model = room.GetModel();
		// Popularity for a zone is total satisfaction plus half the zone affinity. For example 20
		// and 30 give 35.
		Assert.Equal(room.GetTotalSatisfaction() + model.customerZoneAffinity_[2] / 2, room.popularity_[2]);
		Building lobby = M.GetTypeMapChips(ChipModel.TYPE_ENTRANCE)[0];
		// The entrance links 2 rooms and 4 appear points, and the room at (19,25) is 8 away.
		Assert.Equal(2, lobby.linkRooms_.Length);
		Assert.Equal(4, lobby.linkAppears_.Length);
		int i = System.Array.IndexOf(lobby.linkRooms_, M.mapchips_[25][19]);
		Assert.Equal(8, lobby.linkRoomsDist_[i]);
		// A new room at (20,22) leaves the lobby linking 2 rooms.
		M.Build(AppData.CHIP_ROOM00, 20, 22, true);
		M.UpdateEntranceLinkFlush();
		Assert.Equal(2, lobby.linkRooms_.Length);
		// Destructing (27,24) leaves a fence and empties linkAppears_.
		M.Destruct(M.mapchips_[27][24]);
		Assert.Equal(AppData.CHIP_FENCE, M.mapchips_[27][24].GetModelId());
		M.UpdateEntranceLinkFlush();
		Assert.Empty(lobby.linkAppears_);
	}
}
