// Tests of SubForm._draw: each screen kind it draws, opened the way the program opens it, as seen on the host's screen.
using System.Text.RegularExpressions;
using bririlin.unity.surface;
using form;
using main;
using surface;
using Xunit;

/// <summary>
/// The helpers read the host's text screen. A touch area is a line "[touch] x,y wxh id=N
/// value=0xHEX", ending in " *" when selected. Any other line is a position pair followed by its
/// text.
/// </summary>
public class DrawTests : GameTest
{
	/** 画面に値 value のタッチ領域があるか */
	static bool HasTouch(string screen, int value)
	{
		// The pattern must end in an optional " *" and then the newline, so that a value cannot
		// match as a prefix: HasTouch(s, 0x2000) does not match a line ending "value=0x20000".
		return Regex.IsMatch(screen, " value=0x" + value.ToString("x") + "( \\*)?\n");
	}

	/** 選ばれている (*) タッチ領域があるか */
	static bool IsSelected(string screen, int value)
	{
		return screen.Contains(" value=0x" + value.ToString("x") + " *\n");
	}

	/** 値 value のタッチ領域 (一番上のもの) の中央を触る */
	void TapValue(int value)
	{
		// Every area with the value is kept, so the last one listed wins. The tap lands at x +
		// width/2, y + height/2; e.g. an area at 10,20 sized 40x16 is tapped at 30,28.
		Match hit = null;
		foreach (Match m in Regex.Matches(Screen(), @"\[touch\] (-?\d+),(-?\d+) (\d+)x(\d+) id=\d+ value=0x([0-9a-f]+)")) {
			if (System.Convert.ToInt32(m.Groups[5].Value, 16) == value) hit = m;
		}
		Assert.NotNull(hit);
		int x = int.Parse(hit.Groups[1].Value) + int.Parse(hit.Groups[3].Value) / 2;
		int y = int.Parse(hit.Groups[2].Value) + int.Parse(hit.Groups[4].Value) / 2;
		Run("tap " + x + " " + y);
	}

	/** 画面の文字列 (位置を除く) に text で始まる行があれば、その行 */
	static string Line(string screen, string text)
	{
		// The text must start right after the position, so a line that only contains it further in
		// does not count. The line is returned without its position.
		Match m = Regex.Match(screen, @"^-?\d+,-?\d+ (" + Regex.Escape(text) + ".*)$", RegexOptions.Multiline);
		return m.Success ? m.Groups[1].Value : null;
	}

	static SubForm Top()
	{
		return FormManager.GetInstance().GetTopForm() as SubForm;
	}

	/** プログラムが積むのと同じようにフォームを積んで、描かれるまで進める */
	void Open(SubForm f)
	{
		// Two frames after the push let the form draw before Screen is read.
		FormManager.GetInstance().Push(f);
		Run("frames 2");
	}

	/** タイトルから新しいゲームを始める */
	void StartGame()
	{
		NewGame(10);
		Assert.IsType<GameForm>(FormManager.GetInstance().GetTopForm());
	}

	/** ゲーム画面のメニュー (soft2) を開く */
	void OpenMainMenu()
	{
		StartGame();
		Run("key soft2", "frames 3");
	}

	/** 出ている会話を読み終える */
	void SkipTalks()
	{
		while (Top() != null && Top().type_ == SubForm.TYPE_TALK) Run("frames 30", "key select");
		// Three more frames let the form under the talks draw.
		Run("frames 3");
	}

	[Fact]
	public void NewsShowsOnePageAtATime()
	{
		StartGame();
		AppData ad = AppData.GetInstance();
		ad.map_.Build(AppData.CHIP_HYDRANGEA, 23, 22, true);	// 夏になると紫陽花の新聞が出る
		// Week 3 of month 4, one frame before the day's end (86400 - FRAME_TIME), so the single
		// frame that follows passes the end of the day.
		ad.save_.ints[AppData.SAVEI_MONTH] = 4;
		ad.save_.ints[AppData.SAVEI_WEEK] = 3;
		ad.save_.ints[AppData.SAVEI_TIME] = 86400 - AppData.FRAME_TIME;
		Run("frames 1");
		// There are at most ten rounds of reading and closing whatever is in front until the news
		// form is on top.
		for (int i = 0; i < 10 && Top() != null && Top().type_ != SubForm.TYPE_NEWS; i++) Run("frames 30", "key select");
		Run("frames 2");
		string s = Screen();
		Match title = Regex.Match(s, @"ゆけむり通信 1/(\d+)");
		Assert.True(title.Success);
		int pages = int.Parse(title.Groups[1].Value);
		Assert.True(pages > 1);
		// The right arrow turns to page 2 of the same page count.
		TapValue(GameView.KEYID_RIGHT);
		string s2 = Screen();
		Assert.Contains("ゆけむり通信 2/" + pages, s2);
		// 次のページには前のページの行が出ない
		foreach (Match m in Regex.Matches(s2, @"^\d+,47 (.+)$", RegexOptions.Multiline)) {
			// Lines whose second coordinate is 47 are the news body. No body line of page 2 may
			// appear as a whole line on page 1.
			Assert.DoesNotContain(" " + m.Groups[1].Value + "\n", s);
		}
		// pages - 1 selects from page 2 must close the news, so each select turns one page and the
		// one on the last page closes it.
		for (int i = 1; i < pages; i++) Run("key select");
		Assert.NotEqual(SubForm.TYPE_NEWS, Top() == null ? -1 : Top().type_);
	}

	[Fact]
	public void ManualPagesTurnWithTheArrows()
	{
		OpenMainMenu();
		// Three downs and select reach ｼｽﾃﾑ, the fourth main-menu row. In the system menu, two
		// downs and select open 遊び方, its third row.
		Run("key down", "key down", "key down", "key select", "frames 3", "key down", "key down", "key select", "frames 3");
		AppData ad = AppData.GetInstance();
		string s = Screen();
		Assert.Contains("遊び方 1/" + ad.manualTexts_.Length, s);
		// Left on page 1 wraps round to the last page.
		TapValue(GameView.KEYID_LEFT);
		Assert.Contains("遊び方 " + ad.manualTexts_.Length + "/", Screen());
		Assert.NotEqual(s, Screen());
	}

	[Fact]
	public void MainMenuOpensTheInfoAndSystemSubmenus()
	{
		OpenMainMenu();
		string s = Screen();
		foreach (string row in new[] { "建築", "客層", "情報", "ｼｽﾃﾑ" }) Assert.NotNull(Line(s, row));
		// The first row, 0x20000, starts selected, and the row values count up from it, so 0x20003
		// is the fourth row.
		Assert.True(IsSelected(s, 0x20000) && HasTouch(s, 0x20003));
		// The first tap on a row that is not selected only selects it; the second opens the info
		// menu.
		TapValue(0x20002);
		TapValue(0x20002);
		Run("frames 3");
		s = Screen();
		Assert.Equal(SubForm.TYPE_INFO_MENU, Top().type_);
		foreach (string row in new[] { "施設一覧", "旅館情報", "相性辞典" }) Assert.NotNull(Line(s, row));
		// soft2 goes back to the main menu with 情報 still selected, so one down and select open
		// ｼｽﾃﾑ.
		Run("key soft2", "key down", "key select", "frames 3");
		Assert.Equal(SubForm.TYPE_SYSTEM_MENU, Top().type_);
		foreach (string row in new[] { "セーブ", "設定変更", "遊び方", "ハイスコア", "ｹﾞｰﾑ終了" }) Assert.NotNull(Line(Screen(), row));
	}

	[Fact]
	public void SortMenuOpensOverTheFacilityList()
	{
		OpenMainMenu();
		// Two downs and select open 情報. Two more selects are needed before the facility list is on
		// top.
		Run("key down", "key down", "key select", "frames 3", "key select", "frames 3", "key select", "frames 3");
		Assert.Equal(SubForm.TYPE_FACILITY_LIST, Top().type_);
		Run("key soft1", "frames 3");
		string s = Screen();
		Assert.Equal(SubForm.TYPE_SORT_MENU, Top().type_);
		foreach (string row in new[] { "人気", "景色", "料金", "利用", "利益" }) Assert.NotNull(Line(s, row));
		Assert.True(HasTouch(s, 0x20004));
	}

	[Fact]
	public void ConfigShowsSixRowsAndChangesAValueByTouch()
	{
		OpenMainMenu();
		// ｼｽﾃﾑ, then one down to its second row, 設定変更.
		Run("key down", "key down", "key down", "key select", "frames 3", "key down", "key select", "frames 3");
		AppData ad = AppData.GetInstance();
		string s = Screen();
		foreach (string row in new[] { "画面", "ｽﾋﾟｰﾄﾞ", "BGM", "効果音", "通貨単位", "画面回転" }) Assert.NotNull(Line(s, row));
		int bgm = ad.sysSave_.ints[AppData.SYSSAVEI_BGM_LEVEL];
		// BGM has to start below 5 so that a higher value can be tapped.
		Assert.True(bgm < 5);
		// 値の右半分は一つ上の値。スピードは開放されるまで変えられない
		TapValue(FormConfig.TYPE_OPTIONS_BGM | (bgm + 1));
		Assert.Equal(bgm + 1, ad.sysSave_.ints[AppData.SYSSAVEI_BGM_LEVEL]);
		Assert.DoesNotMatch(@"value=0x7000", Screen());
	}

	[Fact]
	public void SaveShowsProgressThenTheResult()
	{
		StartGame();
		// soft1 on the game screen opens the save form. After one frame it shows progress with no
		// 0x20000 area. After the next frame it shows completion, and tapping 0x20000 returns to
		// the game.
		Run("key soft1", "frames 1");
		Assert.Equal(SubForm.TYPE_SAVE, Top().type_);
		string s = Screen();
		Assert.NotNull(Line(s, "ゲームセーブ中"));
		Assert.False(HasTouch(s, 0x20000));
		Run("frames 1");
		Assert.NotNull(Line(Screen(), "ゲームセーブ完了"));
		TapValue(0x20000);
		Assert.IsType<GameForm>(FormManager.GetInstance().GetTopForm());
	}

	[Fact]
	public void ClearPointTotalsAgreeWithTheRowsShown()
	{
		StartGame();
		AppData ad = AppData.GetInstance();
		// These fixed values make page 1 show the line 来客      50人 and a 500P row.
		ad.save_.lngs[AppData.SAVEL_MONEY] = 1000000;
		ad.save_.ints[AppData.SAVEI_TOTAL_LODGING_CUSTOMERS] = 50;
		ad.save_.ints[AppData.SAVEI_BEST_EFFICACY] = 2;
		ad.save_.ints[AppData.SAVEI_BEST_MOOD] = 10;
		Open(new SubForm(SubForm.TYPE_CLEARPOINT));
		// Over two pages, the rows ending in P, plus the total carried from the page before, must
		// equal that page's total: 小計 on page 1, 合計 on page 2. E.g. if page 1 showed only 500P and
		// 2,000P, 小計 would have to be 2,500P.
		long carried = 0;
		for (int page = 0; page < 2; page++) {
			Run("frames 60");
			string s = Screen();
			long sum = carried;
			// Commas are thousands separators and are removed before parsing; the 小計 and 合計 lines
			// do not match this pattern.
			foreach (Match m in Regex.Matches(s, @"^\d+,\d+ ([\d,]+)P$", RegexOptions.Multiline)) sum += long.Parse(m.Groups[1].Value.Replace(",", ""));
			Match total = Regex.Match(s, page == 0 ? @"小計 ([\d,]+)P" : @"合計 ([\d,]+)P");
			Assert.True(total.Success);
			carried = long.Parse(total.Groups[1].Value.Replace(",", ""));
			Assert.Equal(sum, carried);
			if (page == 0) {
				Assert.NotNull(Line(s, "来客      50人"));
				Assert.Contains("500P", s);
			}
			Run("key select");
		}
		Assert.NotEqual(SubForm.TYPE_CLEARPOINT, Top() == null ? -1 : Top().type_);
	}

	[Fact]
	public void BuildPaletteHasTabsPricesAndTheDemolishEntry()
	{
		OpenMainMenu();
		// Select on 建築, the first main-menu row, opens the build palette, which may come behind
		// explanation talks.
		Run("key select", "frames 3");
		SkipTalks();
		AppData ad = AppData.GetInstance();
		string s = Screen();
		Assert.Equal(SubForm.TYPE_BUILD, Top().type_);
		foreach (string tab in new[] { "環境", "工房", "観光" }) Assert.NotNull(Line(s, tab));
		// A tab's value is TYPE_BUILDTAB with its category in the low bits, so | 1 and | 2 are
		// categories 1 and 2.
		Assert.True(HasTouch(s, TouchComponent.TYPE_BUILDTAB | 1) && HasTouch(s, TouchComponent.TYPE_BUILDTAB | 2) && HasTouch(s, GameView.KEYID_LEFT) && HasTouch(s, GameView.KEYID_RIGHT));
		Assert.NotNull(Line(s, "撤去"));
		// 観光のタブ: その種類の見つかった施設と値段
		TapValue(TouchComponent.TYPE_BUILDTAB | 2);
		s = Screen();
		Assert.Null(Line(s, "撤去"));
		foreach (data.ChipModel m in ad.chipModels_) {
			// Only found models of category 2 that have a ground to be built on are listed. Each
			// one must show its name and its price as formatted by YEN.
			if (m == null || m.state_ != data.ChipModel.STATE_FINDED || m.category_ != 2 || m.buildGrounds_.Length == 0) continue;
			Assert.NotNull(Line(s, m.name_));
			Assert.NotNull(Line(s, MyFormBase.YEN("円", m.price_)));
		}
		// 環境に戻って撤去を選ぶと、撤去モードのゲーム画面になる
		TapValue(GameView.KEYID_RIGHT);
		// Two taps on 0x20001, the 撤去 row: one to select it, one to act.
		TapValue(0x20001);
		TapValue(0x20001);
		Assert.IsType<GameForm>(FormManager.GetInstance().GetTopForm());
		Assert.Equal(GameForm.STATE_DESTRUCT, ad.frmGame_.state_);
	}
}
