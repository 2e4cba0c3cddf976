// The program starts on the title screen; its menu, save slots, store and site links, exit dialog and taps.
using System;
using System.IO;
using form;
using main;
using Xunit;

public class TitleTests : GameTest
{
	/** 実行中に出力された行 (ブラウザの代わりの表示) */
	private string Printed(params string[] lines)
	{
		// Swaps Console.Out for a StringWriter and restores it in finally, even if Run throws. It
		// returns everything printed during those lines.
		TextWriter old = Console.Out;
		StringWriter sw = new StringWriter();
		Console.SetOut(sw);
		try {
			Run(lines);
		}
		finally {
			Console.SetOut(old);
		}
		return sw.ToString();
	}

	[Fact]
	public void MenuSelectsAndStartOpensTheSaveSlots()
	{
		Run("frames 5");
		string s = Screen();
		Assert.Contains("スタート", s);
		Assert.Contains("正式版へ", s);
		Assert.Contains("value=0x30000 *", s);
		Run("key down");
		Assert.Contains("value=0x30001 *", Screen());
		Run("key up", "key select");
		s = Screen();
		Assert.Contains("セーブスロット 1/2", s);
		Assert.Contains("中断データなし", s);
		Assert.Contains("空きスロット", s);
		Assert.Contains("データを選択してください", s);
	}

	[Fact]
	public void SlotScreenSwitchesSlotsAndRowsAndGoesBack()
	{
		Run("frames 2");
		SaveRecord sys = AppData.GetInstance().sysSave_;
		// Autosave fields written straight into sysSave_ fill the first slot row, so the slot list
		// shows the inn name.
		sys.ints[AppData.SYSSAVEI_AUTO1_DATE] = 10203;
		sys.strs[AppData.SYSSAVES_AUTO1_NAME] = "ゆけむり荘";
		sys.strs[AppData.SYSSAVES_AUTO1_MONEY] = "1000";
		Run("key select", "key right");
		Assert.Contains("セーブスロット 2/2", Screen());
		Run("key left");
		string s = Screen();
		Assert.Contains("セーブスロット 1/2", s);
		Assert.Contains("ゆけむり荘", s);
		Assert.Contains("value=0x20001 *", s);
		Run("key up");
		Assert.Contains("value=0x20000 *", Screen());
		Run("key soft2");
		Assert.Contains("スタート", Screen());
	}

	[Fact]
	public void FullVersionOpensTheStoreAndSiteKeyTheSite()
	{
		Run("frames 2");
		// Opening the store or the site only prints a browser line, and the title stays on screen.
		Assert.Contains("[browser] market://details?id=", Printed("key down", "key select"));
		Assert.Contains("[browser] " + GameDefines.URL_SITE, Printed("key soft1"));
		Assert.Contains("スタート", Screen());
	}

	[Fact]
	public void ExitAsksAndYesEndsTheProgram()
	{
		Run("frames 2", "key soft2", "frames 1");
		string s = Screen();
		Assert.Contains("ゲームを終了します", s);
		Assert.Contains("はい", s);
		Assert.Contains("いいえ", s);
		// Moving right and selecting picks "no", so the dialog closes and the host keeps running.
		// On the next dialog, selecting without moving ends the program.
		Run("key right", "key select", "frames 1");
		Assert.DoesNotContain("ゲームを終了します", Screen());
		Assert.True(host_.IsRunning());
		Run("key soft2", "frames 1", "key select", "frames 1");
		Assert.False(host_.IsRunning());
	}

	[Fact]
	public void TapsSelectRowsAndConfirmTheSelectedOne()
	{
		// A tap on an unselected row only moves the selection. A tap on the selected row confirms
		// it and opens the save slots.
		Run("frames 2", "tap 180 260");
		Assert.Contains("value=0x30001 *", Screen());
		Run("tap 180 240");
		Assert.Contains("value=0x30000 *", Screen());
		Run("tap 180 240");
		Assert.Contains("セーブスロット 1/2", Screen());
		Run("tap 212 112");
		Assert.Contains("セーブスロット 2/2", Screen());
		Run("tap 100 190");
		Assert.Contains("[panel] 旅館の名前", Screen());
	}

	// ---- the rules the title rests on ---

	[Fact]
	public void TapsDoNotReachTheFormsUnderTheTop()
	{
		// While the exit dialog is on top, a tap on the start row beneath it leaves the dialog
		// open and the program running.
		Run("frames 2", "key soft2", "frames 1", "tap 180 240", "frames 1");
		Assert.True(host_.IsRunning());
		Assert.Contains("ゲームを終了します", Screen());
	}
}
