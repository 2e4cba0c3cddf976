// New game, save, continue, auto-save, overwrite and delete, and the system save, from the title as a player runs them.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using form;
using java.lang;
using java.util;
using main;
using Xunit;

/// <summary>
/// Tests run the title screens as a player would. Dump turns all saved AppData state into text, so
/// a save and load round trip can be compared exactly.
/// </summary>
public class SaveTests : GameTest
{
	private static AppData App()
	{
		return AppData.GetInstance();
	}

	private static object Top()
	{
		return FormManager.GetInstance().GetTopForm();
	}

	/** ゲームでセーブのソフトキーを押す (完了の表示が出たまま) */
	private string SaveBySoftKey()
	{
		// Returns the screen 2 frames after soft1, while the completion message is still shown.
		Run("key soft1", "frames 2");
		return Screen();
	}

	[Fact]
	public void NewGameStartsWithTheNameMoneyAndFirstMonthAndRefusesABannedName()
	{
		Run("frames 2", "key select", "key select");
		Assert.Contains("[panel] 旅館の名前", Screen());
		// cancel closes the name panel and returns to the title. The banned name then shows an
		// error, and no game form is made.
		Run("cancel");
		Assert.IsType<TitleForm>(Top());
		Assert.DoesNotContain("[panel]", Screen());
		Run("key select", "text 傻逼の宿", "frames 1");
		Assert.Contains("不可使用禁用词，请重试", Screen());
		Assert.Null(App().frmGame_);
		Run("key select", "key select", "text 湯けむり荘", "frames 2");
		Assert.IsType<GameForm>(Top());
		Assert.Contains(AppData.CommaSeparate(AppData.NEWGAME_MONEY) + "円", Screen());
		SaveRecord save = App().save_;
		Assert.Equal("湯けむり荘", save.strs[AppData.SAVES_NAME]);
		Assert.Equal(AppData.NEWGAME_MONEY, save.lngs[AppData.SAVEL_MONEY]);
		Assert.Equal(AppData.NEWGAME_MONTH, save.ints[AppData.SAVEI_MONTH]);
		Assert.Equal(0, save.ints[AppData.SAVEI_YEAR]);
		Assert.True(App().map_.buildings_.Size() > 0);
	}

	[Fact]
	public void SaveShowsTheSlotOnTheTitle()
	{
		NewGame(2, "湯けむり荘");
		// The money set just before saving must appear on the title's slot after a restart.
		App().save_.lngs[AppData.SAVEL_MONEY] = 123456;
		Assert.Contains("ゲームセーブ完了", SaveBySoftKey());
		Restart();
		Run("frames 2", "key select");
		string s = Screen();
		Assert.Contains("湯けむり荘", s);
		Assert.Contains(" 1年4 月2週", s);
		Assert.Contains("123,456円", s);
		Assert.Contains("中断データなし", s);
	}

	[Fact]
	public void ContinueResumesTheSavedGameWithItsWholeState()
	{
		NewGame(2, "湯けむり荘");
		Run("frames 300");
		// この時に空の一覧にも中身を入れておく (来店予定、遅延イベント、実行済みイベント、ポップアップのスクリプト)
		AppData app = App();
		// Filling lists that are empty at this point makes the Dump comparison also cover writing
		// and reading them back.
		app.customerTask_.AddElement(new int[] { 5, -1, 100, 0, 0 });
		app.delayEvents_.AddElement(new DelayEvent(AppData.EVENT_GW, 2, 30, -1, 0, "湯けむり荘", new int[] { 1 }));
		app.executedEvents_.AddElement(new JInteger(AppData.EVENT_GW));
		app.popupScriptBuffer_.AddElement(new object[] { new int[] { 0, 100 }, new JInteger(AppData.POPUP_ASSIST), "お知らせ" });
		SaveBySoftKey();
		string saved = Dump(App());
		int buildings = App().map_.buildings_.Size();
		int week = App().save_.ints[AppData.SAVEI_WEEK];
		Run("key select", "frames 5");
		Restart();
		Run("frames 2");
		// LoadGame(0, false) after a restart must give the same dump as before saving. A second
		// restart then continues through the title.
		App().LoadGame(0, false);
		Assert.Equal(saved, Dump(App()));
		Restart();
		Run("frames 2", "key select", "key select", "key select", "frames 2");
		Assert.IsType<GameForm>(Top());
		Assert.Equal("湯けむり荘", App().save_.strs[AppData.SAVES_NAME]);
		Assert.Equal(week, App().save_.ints[AppData.SAVEI_WEEK]);
		Assert.Equal(buildings, App().map_.buildings_.Size());
	}

	[Fact]
	public void TheDayTurningSavesToTheAutoRow()
	{
		NewGame(2, "湯けむり荘");
		SaveRecord save = App().save_;
		// With 600 s left in week 3, 20 frames cross the month. The auto date changes from -1 to
		// NEWGAME_MONTH*100 + 100, so a month index of 3 gives 400.
		save.ints[AppData.SAVEI_WEEK] = 3;
		save.ints[AppData.SAVEI_TIME] = 86400 - 600;
		Assert.Equal(-1, App().sysSave_.ints[AppData.SYSSAVEI_AUTO1_DATE]);
		Run("frames 20");
		Assert.Equal(AppData.NEWGAME_MONTH + 1, save.ints[AppData.SAVEI_MONTH]);
		Assert.Equal(AppData.NEWGAME_MONTH * 100 + 100, App().sysSave_.ints[AppData.SYSSAVEI_AUTO1_DATE]);
		Restart();
		// key up moves to the auto row, and select continues from it.
		Run("frames 2", "key select", "key up", "key select", "frames 2");
		Assert.IsType<GameForm>(Top());
		Assert.Equal(AppData.NEWGAME_MONTH + 1, App().save_.ints[AppData.SAVEI_MONTH]);
	}

	[Fact]
	public void OverwriteAndDeleteEmptyTheSlotForGood()
	{
		NewGame(2, "一の宿");
		SaveBySoftKey();
		Restart();
		// 最初から (確認して) 新しいゲーム: 前のセーブは消える
		Run("frames 2", "key select", "key select", "key down", "key select", "key left", "key select", "frames 2", "text 二の宿", "frames 2");
		Assert.IsType<GameForm>(Top());
		Assert.Equal(-1, App().sysSave_.ints[AppData.SYSSAVEI_SAVE1_DATE]);
		SaveBySoftKey();
		Restart();
		Run("frames 2", "key select");
		Assert.Contains("二の宿", Screen());
		// 削除する (確認して)
		Run("key select", "key down", "key down", "key select", "key left", "key select", "frames 2");
		Assert.Contains("空きスロット", Screen());
		Restart();
		Run("frames 2", "key select");
		string s = Screen();
		Assert.Contains("空きスロット", s);
		Assert.DoesNotContain("二の宿", s);
		Assert.Empty(bririlin.unity.io.RecordStore.ReadRecord(AppData.RS_SYSTEM, AppData.RSSYS_SAVE1));
	}

	[Fact]
	public void TheCurrentSlotSurvivesARestart()
	{
		// スロット 2 で始めると、起動し直したタイトルはスロット 2 を開く (BGM・効果音・通貨が残るのは ExtrasTests の設定のテスト)
		Run("frames 2", "key select", "key right", "key select", "text 二番の宿", "frames 2");
		Restart();
		Run("frames 2", "key select");
		Assert.Contains("セーブスロット 2/2", Screen());
	}

	//------------------------------------------------------
	// ゲームの状態の全体 (AppData のフィールドを参照の形ごと文字に)

	// 保存しないもの: 画面の演出と、毎フレーム作り直す値
	private static readonly string[] TRANSIENT = {
		"popupMessages_", "effect_", "destructSmokes_", "saveLine_", "passiveBuilding_", "drawMoney_tmp1", "drawMoney_tmp2", "loadedChipResourceSeason_",
		"scriptArgCharacter_", "scriptArgMapChip_", "scriptArgVisitMoney_", "scriptArgVisitSatisfaction_", "scriptArgEstimation_"
	};

	private static string Dump(AppData app)
	{
		StringBuilder sb = new StringBuilder();
		// One seen map is shared across all fields, so an object reachable from two fields prints
		// as @id the second time. Matching dumps therefore also need the same sharing of
		// references.
		Dictionary<object, int> seen = new Dictionary<object, int>(ReferenceEqualityComparer.Instance);
		foreach (FieldInfo f in typeof(AppData).GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)) {
			// Skips fields named in TRANSIENT and fields whose type is neither primitive nor a
			// state type. Each remaining field prints as name=value on its own line.
			if (Array.IndexOf(TRANSIENT, f.Name) >= 0 || !IsState(f.FieldType) && !f.FieldType.IsPrimitive) continue;
			sb.Append(f.Name).Append('=');
			Dump(f.GetValue(app), sb, seen);
			sb.Append('\n');
		}
		return sb.ToString();
	}

	private static bool IsState(Type t)
	{
		// State types are strings, arrays, Vector, SaveRecord, DelayEvent and any type in the game
		// or data namespaces.
		return t == typeof(string) || t.IsArray || t == typeof(Vector) || t.Namespace == "game" || t.Namespace == "data" || t == typeof(SaveRecord) || t == typeof(DelayEvent);
	}

	private static void Dump(object v, StringBuilder sb, Dictionary<object, int> seen)
	{
		if (v == null) { sb.Append("null"); return; }
		Type t = v.GetType();
		// Primitives and strings print with the invariant culture, and JInteger prints its value.
		if (t.IsPrimitive || v is string) { sb.Append(Convert.ToString(v, System.Globalization.CultureInfo.InvariantCulture)); return; }
		if (v is JInteger) { sb.Append(((JInteger)v).IntValue()); return; }
		// Any other non-state type prints only its name, so its contents are not compared.
		if (!IsState(t)) { sb.Append(t.Name); return; }
		if (seen.TryGetValue(v, out int id)) { sb.Append('@').Append(id); return; }
		// The id is stored before recursing, so a cycle ends at @id. For example a building
		// reached first as #12Building{...} prints as @12 the next time.
		seen[v] = seen.Count;
		sb.Append('#').Append(seen.Count - 1).Append(t.Name).Append('{');
		if (v is Vector vec) {
			for (int i = 0; i < vec.Size(); i++) { Dump(vec.ElementAt(i), sb, seen); sb.Append(','); }
		} else if (v is Array ary) {
			// foreach visits every element of a multi-dimensional array as one flat list.
			foreach (object e in ary) { Dump(e, sb, seen); sb.Append(','); }
		} else {
			// Walks up to object with DeclaredOnly, so each inherited field prints once.
			for (Type c = t; c != typeof(object); c = c.BaseType) {
				foreach (FieldInfo f in c.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					sb.Append(f.Name).Append(':');
					Dump(f.GetValue(v), sb, seen);
					sb.Append(',');
				}
			}
		}
		sb.Append('}');
	}
}
