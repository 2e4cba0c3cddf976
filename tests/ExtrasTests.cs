// Options, achievements, the video reward, help, exit, high scores and the ending.
using System;
using System.Linq;
using form;
using main;
using Xunit;

/// <summary>
/// The tests drive the program through the host's text commands and read back its screen. TapValue
/// and Choose act like a finger on that screen.
/// </summary>
public class ExtrasTests : GameTest
{
	private AppData Ap { get { return AppData.GetInstance(); } }

	/** screen に出ている、値が value のタッチ領域の中央を触る */
	private void TapValue(int value)
	{
		// The first touch line with the value is used. The space added at the end lets the value
		// match at the end of the line as well as before " *".
		string line = Screen().Split('\n').First(l => l.StartsWith("[touch]") && (l + " ").Contains(" value=0x" + value.ToString("x") + " "));
		string[] w = line.Split(' ');
		string[] xy = w[1].Split(',');
		string[] wh = w[2].Split('x');
		Run("tap " + (int.Parse(xy[0]) + int.Parse(wh[0]) / 2) + " " + (int.Parse(xy[1]) + int.Parse(wh[1]) / 2));
	}

	/** 文字 text の行を触って選び、決める (選ばれていなければ二度触る) */
	private void Choose(string text)
	{
		string s = Screen();
		string[] at = s.Split('\n').First(l => l.EndsWith(" " + text)).Split(' ')[0].Split(',');
		// Text lines give their position as y,x, the reverse of touch lines, and a point 4 pixels
		// in from that corner is taken as inside the text.
		int y = int.Parse(at[0]) + 4, x = int.Parse(at[1]) + 4;
		// Of the touch areas that contain that point, the last one listed is used.
		string touch = s.Split('\n').Last(l => {
			if (!l.StartsWith("[touch]")) return false;
			string[] w = l.Split(' '), xy = w[1].Split(','), wh = w[2].Split('x');
			int tx = int.Parse(xy[0]), ty = int.Parse(xy[1]);
			return tx <= x && x < tx + int.Parse(wh[0]) && ty <= y && y < ty + int.Parse(wh[1]);
		});
		string value = touch.Split("value=0x")[1].Split(' ')[0];
		TapValue(Convert.ToInt32(value, 16));
		// A row that was not selected before the tap but is selected after it only needed that tap
		// to become selected, so it is tapped once more to act.
		if (!touch.EndsWith(" *") && Screen().Contains("value=0x" + value + " *")) TapValue(Convert.ToInt32(value, 16));
		Run("frames 3");
	}

	/** タイトルから新しいゲームを始める */
	private void NewGame()
	{
		// Two selects on the title open a new game. The text command answers the name panel with
		// ゆけむり荘.
		Run("frames 5", "key select", "key select", "frames 3");
		if (Screen().Contains("最初から")) {		// 使っているスロットに上書きする
			Choose("最初から");
			Choose("はい");
		}
		Run("text ゆけむり荘", "frames 30");
	}

	[Fact]
	public void RankingShowsBothPagesWithNamesPagedByKeyAndArrows()
	{
		Run("frames 2");
		SaveRecord sys = Ap.sysSave_;
		// One high score per page, each with a name, and one normal customer marked in the
		// character record.
		sys.lngs[AppData.SYSSAVEL_HIGHSCORE] = 12345;
		sys.lngs[AppData.SYSSAVEL_HIGHSCORE + 1] = 9876500;
		sys.strs[AppData.SYSSAVES_HIGHSCORE_NAME] = "ゆけむり荘";
		sys.strs[AppData.SYSSAVES_HIGHSCORE_NAME + 1] = "湯の宿";
		sys.bins[AppData.SYSSAVEB_CHARAS] = new byte[Ap.characters_.Length];
		sys.bins[AppData.SYSSAVEB_CHARAS][Array.FindIndex(Ap.characters_, c => c.CheckNormalCustomer())] = 1;
		FormManager.GetInstance().Push(new RankForm());	// 正式版の入口 (体験版はここへ来ない)
		Run("frames 1");
		string s = Screen();
		Assert.Contains("ハイスコア 1/2", s);
		Assert.Contains("最高クリアポイント", s);
		Assert.Contains("ゆけむり荘", s);
		Assert.Contains("12,345P", s);
		// The right key turns to page 2/2. The arrow areas wrap: right from page 2 goes back to 1,
		// and left from page 1 goes to 2.
		Run("key right");
		s = Screen();
		Assert.Contains("ハイスコア 2/2", s);
		Assert.Contains(AppData.ENDING_YEAR + "年までの最高資金", s);
		Assert.Contains("湯の宿", s);
		Assert.Contains("9,876,500円", s);
		TapValue(surface.GameView.KEYID_RIGHT);
		Assert.Contains("ハイスコア 1/2", Screen());
		TapValue(surface.GameView.KEYID_LEFT);
		Assert.Contains("ハイスコア 2/2", Screen());
		// soft2 leaves the ranking for the title, which shows スタート.
		Run("key soft2");
		Assert.Contains("スタート", Screen());
		// 人気の出たお客が記録されていなくても、名前と得点は出る
		sys.bins[AppData.SYSSAVEB_CHARAS] = new byte[Ap.characters_.Length];
		FormManager.GetInstance().Push(new RankForm());
		Run("frames 1");
		Assert.Contains("12,345P", Screen());
	}

	[Fact]
	public void OptionsChangeTheSettingsAndKeepThemAfterARestart()
	{
		NewGame();
		Run("key soft2", "frames 3");
		Choose("ｼｽﾃﾑ");
		Choose("設定変更");
		// Quality and speed are read back from save_, the per-game record.
		TapValue(FormConfig.TYPE_OPTIONS_QUALITY | 1);
		Assert.Equal(1, Ap.save_.ints[AppData.SAVEI_QUALITY]);
		Run("key down", "key right");			// 速度: エンディングを見るまでは変わらない
		Assert.Contains("普通", Screen());
		// Once SYSSAVEI_OPEN_HIGHSPEED is 1, the same right key moves the speed to 1.
		Ap.sysSave_.ints[AppData.SYSSAVEI_OPEN_HIGHSPEED] = 1;
		Run("key right");
		Assert.Equal(1, Ap.save_.ints[AppData.SAVEI_GAME_SPEED]);
		TapValue(FormConfig.TYPE_OPTIONS_BGM | 4);
		TapValue(FormConfig.TYPE_OPTIONS_BGM | 5);
		// The row after BGM is 効果音. The three lefts take it down to 0, which the check after the
		// restart reads at 176,206.
		Run("key down", "key down", "key left", "key left", "key left");
		TapValue(FormConfig.TYPE_OPTIONS_CURRENCY | 1);
		// Currency 1 shows the money as $5,000.
		Assert.Contains("$5,000", Screen());
		TapValue(FormConfig.TYPE_OPTIONS_ORIENTATION_LOCK | 0);
		Run("key soft2");
		Assert.DoesNotContain("通貨単位", Screen());
		Restart();
		NewGame();
		Run("key soft2", "frames 3");
		Choose("ｼｽﾃﾑ");
		Choose("設定変更");
		string s = Screen();					// 音量、通貨、画面回転はシステムの設定に残る
		// Each expected line is "y,x value": BGM 5 at y 152, 効果音 0 at 176, ドル at 200 and 固定 at
		// 224.
		foreach (string row in new[] { "152,206 5\n", "176,206 0\n", "200,150 ドル\n", "224,150 固定\n", " $5,000\n" }) Assert.Contains(row, s);
	}

	[Fact]
	public void AchievementClaimUnlocksTheRoomAndHelpOpensAndCloses()
	{
		NewGame();
		// Popularity 30 for both characters 28 and 23 opens the achievement, so 八方来客 appears in
		// the menu.
		Ap.characters_[28].popularity_ = 30;
		Ap.characters_[23].popularity_ = 30;
		Run("frames 2", "key soft2", "frames 3");
		Choose("八方来客");
		Assert.Contains("八方来客图", Screen());
		// The help button shows a text containing 吐蕃, and 明白了 closes it.
		TapValue(FormConfig.TYPE_HELP_BUTTON);
		Assert.Contains("吐蕃（", Screen());
		Choose("明白了");
		Assert.DoesNotContain("明白了", Screen());
		// Claiming writes 2 to SAVEI_EFFORT_TUBO and shows a reward panel naming the room. The
		// room's model must then be on the build palette.
		Choose("领取“吐蕃”解锁奖励");
		string s = Screen();
		Assert.Contains("成就奖励", s);
		Assert.Contains("吐蕃客房", s);
		Assert.Equal(2, Ap.save_.ints[AppData.SAVEI_EFFORT_TUBO]);
		Choose("好的");
		Run("key soft2", "frames 3");
		Choose("建築");
		// The top form's ToString is compared with "SubForm:" plus TYPE_BUILD, for at most ten
		// rounds.
		for (int i = 0; i < 10 && FormManager.GetInstance().GetTopForm().ToString() != "SubForm:" + SubForm.TYPE_BUILD; i++)
			Run("frames 20", "key select");	// 建設の説明を読み終える
		Run("frames 2");
		Assert.Contains(Ap.chipModels_[AppData.CHIP_TUBO_ROOM].name_, Screen());
	}

	[Fact]
	public void VideoRewardIsGrantedAndShown()
	{
		NewGame();
		// Money and stock are noted first. The reward is either 20,000 of money (rewardNum 0) or
		// one more stock item, so exactly one of the two differences is 1.
		long money = Ap.save_.lngs[AppData.SAVEL_MONEY];
		int stock = Ap.stock_.Sum();
		Run("key soft2", "frames 3");
		// The first 观看视频 opens the list of reward kinds and odds; the second one there starts the
		// video.
		Choose("观看视频");
		Assert.Contains("奖励物品种类及概率公示：", Screen());
		Choose("观看视频");
		Run("key soft2", "frames 3");		// 次に動く SubForm (メニュー) が報酬を渡す
		string s = Screen();
		Assert.Contains("恭喜获得了奖励：", s);
		Assert.Contains(AppData.rewardStr[AppData.rewardNum], s);
		Assert.Equal(AppData.rewardNum == 0 ? 1 : 0, (int)((Ap.save_.lngs[AppData.SAVEL_MONEY] - money) / 20000));
		Assert.Equal(AppData.rewardNum == 0 ? 0 : 1, Ap.stock_.Sum() - stock);
		Choose("好的");
		Assert.DoesNotContain("恭喜获得了奖励：", Screen());
	}

	[Fact]
	public void ExitAsksAndEndsTheProgram()
	{
		// いいえ must leave the host running; はい must stop it.
		NewGame();
		Run("key soft2", "frames 3");
		Choose("ｼｽﾃﾑ");
		Choose("ｹﾞｰﾑ終了");
		Assert.Contains("ゲームを終了します", Screen());
		Choose("いいえ");
		Assert.DoesNotContain("ゲームを終了します", Screen());
		Assert.True(host_.IsRunning());
		Run("key soft2", "frames 3");
		Choose("ｼｽﾃﾑ");
		Choose("ｹﾞｰﾑ終了");
		Choose("はい");
		Assert.False(host_.IsRunning());
	}

	[Fact]
	public void EndingTalliesAndRecordsAHigherScore()
	{
		NewGame();
		// Page 1 has to show 1,000,000円 as the final money and a 2,000P row. Character 5 gets
		// popularity 40.
		Ap.save_.lngs[AppData.SAVEL_MONEY] = 1000000;
		Ap.characters_[5].popularity_ = 40;
		FormManager.GetInstance().Push(new SubForm(SubForm.TYPE_CLEARPOINT));	// 正式版が ENDING_YEAR に積む画面
		Run("frames 30");
		string s = Screen();
		Assert.Contains("ｸﾘｱﾎﾟｲﾝﾄ 1/2", s);
		Assert.Contains("最終資金  1,000,000円", s);
		Assert.Contains("2,000P", s);
		Run("key select", "frames 30");
		// The total is taken from the 合計 line of page 2 exactly as printed, commas included. After
		// the restart it is compared with CommaSeparate of the stored high score.
		string total = Screen().Split('\n').First(l => l.Contains("合計 ")).Split("合計 ")[1].Split('P')[0];
		Run("key select", "frames 20");
		Assert.Contains("ゆけむり荘の得点は" + total + "点!!", Screen());
		// After Restart, the high score, both name slots and the money high score must still hold
		// the values from the ending.
		Restart();
		Run("frames 2");
		Assert.Equal(AppData.CommaSeparate(Ap.GetHighScore()), total);
		Assert.Equal(new[] { "ゆけむり荘", "ゆけむり荘" }, new[] { Ap.sysSave_.strs[AppData.SYSSAVES_HIGHSCORE_NAME], Ap.sysSave_.strs[AppData.SYSSAVES_HIGHSCORE_NAME + 1] });
		Assert.Equal(1000000, Ap.GetMoneyHighScore());
		FormManager.GetInstance().Push(new RankForm());
		Run("frames 1");
		Assert.Contains(total + "P", Screen());	// 人気の出たお客と、記録した旅館の名前
	}

	[Fact]
	public void AchievementGoesFromLockedToOpenToClaimedOnlyOnce()
	{
		NewGame();
		Ap.characters_[28].popularity_ = 30;		// 二つの客層のうち一つだけ
		Run("frames 2");
		// With only one of the two customers at 30, the achievement stays 0, locked.
		Assert.Equal(0, Ap.save_.ints[AppData.SAVEI_EFFORT_TUBO]);
		Ap.characters_[23].popularity_ = 30;
		Run("frames 2");
		// With both, the achievement becomes 1, the count of opened achievements is 1, and
		// effortSave[0] follows with 1.
		Assert.Equal(new[] { 1, 1, 1 }, new[] { Ap.save_.ints[AppData.SAVEI_EFFORT_TUBO], Ap.save_.ints[AppData.SAVEI_EFFORT_EFFORTNUM], GameForm.effortSave[0] });
		Ap.save_.ints[AppData.SAVEI_EFFORT_TUBO] = 2;	// 受け取った (ClickEffortReward が書く値)
		Run("frames 2");
		// After the claim, effortSave[0] follows to 2 but the count stays 1, so a claimed
		// achievement is not counted twice.
		Assert.Equal(new[] { 2, 1, 2 }, new[] { Ap.save_.ints[AppData.SAVEI_EFFORT_TUBO], Ap.save_.ints[AppData.SAVEI_EFFORT_EFFORTNUM], GameForm.effortSave[0] });
		Restart();
		NewGame();									// 次のゲームは前のゲームの実績を持ち越さない
		// effortSave belongs to GameForm itself, not to one game, so it must be six zeros again
		// once the next game starts.
		Assert.Equal(new int[6], GameForm.effortSave);
	}
}
