/*
 * Defines the pop-up form used for dialogs, talk, events, news, waits and menus, with one `type_`
 * value choosing each form's soft keys from `configData_`. It also holds the lookup tables for
 * menu labels, score rows and config entries. The static `Make*` factories build each kind of
 * form: they swap `arg` into the scripted text, split it on tabs, and fill the matching fields
 * (`selectButtons_`, `textAry_`/`textLay_`, `eventIds_`/`eventTexts_`, or `pagesNum_`). Each
 * factory sets `type_` itself, because the no-argument constructor leaves it at 0, which is
 * `TYPE_TALK`.
 */
using System;
using bririlin.unity.ui;
using bririlin.unity.util;
using java.lang;
using java.util;
using main;
using data;
using game;

namespace form
{
	public partial class SubForm : MyFormBase
	{
		/// <summary>
		/// Each TYPE_ value is also the row index into `configData_`, so these numbers must stay
		/// dense from 0 and in the same order as that table's rows.
		/// </summary>
		public static int TYPE_TALK = 0;
		public static int TYPE_DIALOG = 1;
		public static int TYPE_MAIN_MENU = 2;
		public static int TYPE_INFO_MENU = 3;
		public static int TYPE_SYSTEM_MENU = 4;
		public static int TYPE_EVENT = 5;
		public static int TYPE_CONFIG = 6;
		public static int TYPE_MANUAL = 7;
		public static int TYPE_SAVE = 8;
		public static int TYPE_NEWS = 9;
		public static int TYPE_WAIT = 10;			
		public static int TYPE_CLEARPOINT = 11;
		public static int TYPE_ENDING = 12;
		public static int TYPE_NO_MYMENU = 13;
		public static int TYPE_SAVE_MENU = 14;
		public static int TYPE_BUILD = 15;
		public static int TYPE_BUILD_INFO = 16;
		public static int TYPE_NEW_BUILD = 17;
		public static int TYPE_HOTEL_INFO = 18;
		public static int TYPE_REPORT = 19;
		public static int TYPE_CUSTOMER_LIST = 20;
		public static int TYPE_CUSTOMER = 21;
		public static int TYPE_PURCHASE = 22;
		public static int TYPE_CUSTOMER_TARGET = 23;
		public static int TYPE_GUIDE_BOOK = 24;
		public static int TYPE_USE_FACILITY = 25;
		public static int TYPE_COME_INVITE_CUSTOMER = 26;
		public static int TYPE_ITEM = 27;
		public static int TYPE_USE_ITEM = 28;
		public static int TYPE_INVEST_LIST = 29;
		public static int TYPE_INVEST_INFO = 30;
		public static int TYPE_UPKEEP = 31;
		public static int TYPE_GUIDEBOOK_LIST = 32; 
		public static int TYPE_GUIDEBOOK_ENTRY = 33; 
		public static int TYPE_PRIZE = 34;
		public static int TYPE_NEW_CUSTOMER = 35;
		public static int TYPE_FACILITY_GROUP_LIST = 36;
		public static int TYPE_FACILITY_LIST = 37; 
		public static int TYPE_LODGING_GROUP_LIST = 38;
		public static int TYPE_LODGING_LIST = 39; 
		public static int TYPE_MOOD_TOP10 = 40;
		public static int TYPE_NEW_EFFICACY = 41;
		public static int TYPE_DICTIONARY = 42;
		public static int TYPE_SORT_MENU = 43;
		public static int TYPE_NOTES = 44;
		public static int TYPE_VIDEO = 45;
		public static int TYPE_VIDEO_END = 46;
		public static int TYPE_EFFORT = 47;
		public static int TYPE_SHUOMING = 48;
		public static int TYPE_EFFORT_END = 49;

		/// <summary>
		/// Picks the row of `configData_` and the kind of form; the factories overwrite whatever
		/// the constructor set.
		/// </summary>
		public int type_;
		private int scrollMaximum_;
		private int scrollValue_;
		public bool untilActiveHide_;

		/// <summary>
		/// One row per TYPE_ value, 0 through 49: left soft key, right soft key, then a third
		/// number (13, 12, 3 or 0). Adding a form type means adding a row here at the same index,
		/// or a lookup by the new type falls outside the array.
		/// </summary>
		static private int[][] configData_ =
		{
			new int[]{AppData.SOFT_NONE, AppData.SOFT_NONE, 13},		// TYPE_TALK
			new int[]{AppData.SOFT_NONE, AppData.SOFT_MODORU, 13},		// TYPE_DIALOG
			new int[]{AppData.SOFT_SAVE, AppData.SOFT_MODORU, 3},		// TYPE_MAIN_MENU
			new int[]{AppData.SOFT_NONE, AppData.SOFT_MODORU, 3},		// TYPE_INFO_MENU
			new int[]{AppData.SOFT_SITE, AppData.SOFT_MODORU, 3},		// TYPE_SYSTEM_MENU
			new int[]{AppData.SOFT_NONE, AppData.SOFT_NONE, 13},		// TYPE_EVENT
			new int[]{AppData.SOFT_NONE, AppData.SOFT_MODORU, 12},		// TYPE_CONFIG
			new int[]{AppData.SOFT_NONE, AppData.SOFT_MODORU, 13},		// TYPE_MANUAL
			new int[]{AppData.SOFT_NONE, AppData.SOFT_MODORU, 13},		// TYPE_SAVE
			new int[]{AppData.SOFT_NONE, AppData.SOFT_MODORU, 13},		// TYPE_NEWS
			new int[]{AppData.SOFT_NONE, AppData.SOFT_NONE, 13},		// TYPE_WAIT
			new int[]{AppData.SOFT_NONE, AppData.SOFT_MODORU, 0},		// TYPE_CLEARPOINT 
			new int[]{AppData.SOFT_NONE, AppData.SOFT_NONE, 0},	// TYPE_ENDING 
			new int[]{AppData.SOFT_NONE, AppData.SOFT_NONE, 13},		// TYPE_NO_MYMENU 
			new int[]{AppData.SOFT_NONE, AppData.SOFT_MODORU, 0},  // TYPE_SAVE_MENU 
			new int[]{AppData.SOFT_NONE, AppData.SOFT_MODORU, 0},  // TYPE_BUILD 
			new int[]{AppData.SOFT_NONE, AppData.SOFT_MODORU, 13},  // TYPE_BUILD_INFO
			new int[]{AppData.SOFT_NONE, AppData.SOFT_NONE, 13},  // TYPE_NEW_BUILD
			new int[]{AppData.SOFT_NONE, AppData.SOFT_MODORU, 13},  // TYPE_HOTEL_INFO
			new int[]{AppData.SOFT_NONE, AppData.SOFT_MODORU, 13},  // TYPE_REPORT
			new int[]{AppData.SOFT_NONE, AppData.SOFT_MODORU, 13},  // TYPE_CUSTOMER_LIST
			new int[]{AppData.SOFT_NONE, AppData.SOFT_MODORU, 13},  // TYPE_CUSTOMER
			new int[]{AppData.SOFT_NONE, AppData.SOFT_MODORU, 13},  // TYPE_PURCHASE 
			new int[]{AppData.SOFT_NONE, AppData.SOFT_MODORU, 13},  // TYPE_CUSTOMER_TARGET 
			new int[]{AppData.SOFT_NONE, AppData.SOFT_NONE, 13},  // TYPE_GUIDE_BOOK
			new int[]{AppData.SOFT_NONE, AppData.SOFT_NONE, 13},	// TYPE_USE_FACILITY
			new int[]{AppData.SOFT_NONE, AppData.SOFT_NONE, 13},	// TYPE_COME_INVITE_CUSTOMER 
			new int[]{AppData.SOFT_NONE, AppData.SOFT_MODORU, 13},  // TYPE_ITEM 
			new int[]{AppData.SOFT_NONE, AppData.SOFT_MODORU, 13},  // TYPE_USE_ITEM 
			new int[]{AppData.SOFT_NONE, AppData.SOFT_MODORU, 13},  // TYPE_INVEST_LIST
			new int[]{AppData.SOFT_NONE, AppData.SOFT_MODORU, 13},	// TYPE_INVEST_INFO 
			new int[]{AppData.SOFT_NONE, AppData.SOFT_MODORU, 13},	// TYPE_UPKEEP 
			new int[]{AppData.SOFT_HINT, AppData.SOFT_MODORU, 13}, // TYPE_GUIDEBOOK_LIST
			new int[]{AppData.SOFT_HINT, AppData.SOFT_NONE, 13},	// TYPE_GUIDEBOOK_ENTRY
			new int[]{AppData.SOFT_NONE, AppData.SOFT_NONE, 13},	// TYPE_PRIZE 
			new int[]{AppData.SOFT_NONE, AppData.SOFT_NONE, 13},  // TYPE_NEW_CUSTOMER 
			new int[]{AppData.SOFT_NONE, AppData.SOFT_MODORU, 13},    // TYPE_FACILITY_GROUP_LIST 
			new int[]{AppData.SOFT_SORT, AppData.SOFT_MODORU, 13},    // TYPE_FACILITY_LIST
			new int[]{AppData.SOFT_NONE, AppData.SOFT_MODORU, 13},    // TYPE_LODGING_GROUP_LIST 
			new int[]{AppData.SOFT_NONE, AppData.SOFT_MODORU, 13},    // TYPE_LODGING_LIST 
			new int[]{AppData.SOFT_NONE, AppData.SOFT_MODORU, 13},    // TYPE_MOOD_TOP10 
			new int[]{AppData.SOFT_NONE, AppData.SOFT_NONE, 13},    // TYPE_NEW_EFFICACY
			new int[]{AppData.SOFT_NONE, AppData.SOFT_MODORU, 13},    // TYPE_DICTIONARY
			new int[]{AppData.SOFT_MODORU, AppData.SOFT_MODORU, 0},   // TYPE_SORT_MENU
			new int[]{AppData.SOFT_NONE, AppData.SOFT_MODORU, 13},    // TYPE_NOTES
			new int[]{AppData.SOFT_NONE, AppData.SOFT_MODORU, 13},   // TYPE_VIDEO
			new int[]{AppData.SOFT_NONE, AppData.SOFT_MODORU, 13},    // TYPE_VIDEO_END
			new int[]{AppData.SOFT_NONE, AppData.SOFT_MODORU, 13},    // TYPE_EFFORT
			new int[]{AppData.SOFT_NONE, AppData.SOFT_MODORU, 13},    // TYPE_SHUOMING
			new int[]{AppData.SOFT_NONE, AppData.SOFT_MODORU, 13}    // TYPE_EFFORT_END
		};

		/// <summary>
		/// Each MENU_ value indexes `MENU_STR`, so the 29 constants (0–28) and the 29 labels must
		/// stay in the same order.
		/// </summary>
		static private int MENU_SYSTEM = 0;
		static private int MENU_SAVE = 1;
		static private int MENU_CONFIG = 2;
		static private int MENU_TUTORIAL = 3;
		static private int MENU_RANKING = 4;
		static private int MENU_EXIT = 5;
		static private int MENU_CONTINUE = 6;
		static private int MENU_NEWGAME = 7;
		static private int MENU_DELETE = 8;
		static private int MENU_BUILD = 9;
		static private int MENU_INFO = 10;
		static private int MENU_HOTEL_INFO = 11;
		static private int MENU_REPORT = 12;
		static private int MENU_CUSTOMER = 13;
		static private int MENU_PURCHASE = 14;
		static private int MENU_INVEST = 15;
		static private int MENU_ITEM = 16;
		static private int MENU_TITLE = 17;
		static private int MENU_GUIDEBOOK = 18;
		static private int MENU_FACILITY_LIST = 19;
		static private int MENU_CUSTOMER_LIST = 20;
		static private int MENU_DICTIONARY = 21;
		static private int MENU_SORT_POPULARITY = 22;
		static private int MENU_SORT_MOOD = 23;
		static private int MENU_SORT_CHARGE = 24;
		static private int MENU_SORT_VISITOR = 25;
		static private int MENU_SORT_PROFIT = 26;
		static private int MENU_VIDEO = 27;
		static private int MENU_EFFORT = 28;

		static private string[] MENU_STR =
		{
			"ｼｽﾃﾑ",
			"セーブ",
			"設定変更",
			"遊び方",
			"ハイスコア",
			"ｹﾞｰﾑ終了",
			"続きから",
			"最初から",
			"削除する",
			"建築",
			"情報",
			"旅館情報",
			"収支報告",
			"客層",
			"購入",
			"投資",
			"ｱｲﾃﾑ",
			"ﾀｲﾄﾙへ",
			"ｶﾞｲﾄﾞﾌﾞｯｸ",
			"施設一覧",
			"宿泊一覧",
			"相性辞典",
			"人気",
			"景色",
			"料金",
			"利用",
			"利益",
			"观看视频",
			"八方来客"
		};

		/// <summary>
		/// Static, so every SubForm instance shares this one counter.
		/// </summary>
		static private int formTime = 0;
		static private int MENUSTATE_DISABLE = 0;
		static private int MENUSTATE_ENABLE = 1;

		/// <summary>
		/// Stays -1 unless a caller assigns an id after construction; no factory here sets it.
		/// </summary>
		public int dialogId_ = -1;
		private int select_;
		private int[] selectPosition_;
		private int x_;
		private int y_;
		private int loopCounter_;
		private int frame_;
		private int frame2_;
		/// <summary>
		/// Starts at the larger of the two menu heights (26 rather than 24). Reading the static
		/// here is fine, because static fields are set before any instance is built.
		/// </summary>
		private int menuHeight_ = MENUHEIGHT_L;

		private string name_;
		private TextLayout textLay_;
		private int[][] menus_;
		/// <summary>
		/// Filled by `InitDialog`, one label per tab-separated part of the button string.
		/// </summary>
		private string[] selectButtons_;

		/// <summary>
		/// Two button labels separated by a tab; `InitDialog` splits it into two buttons.
		/// </summary>
		public static string BUTTONSTR_HAI_IIE = "はい\tいいえ";

		public int value1_;
		public int value2_;
		public int value3_;

		public string error_;

		private string text_;
		/// <summary>
		/// The pages of a talk form, one per tab-separated piece of text; `textIdx_` is the page
		/// now loaded into `textLay_`.
		/// </summary>
		private string[] textAry_;
		private int textIdx_;
		/// <summary>
		/// Set only by `MakeNews`, from the laid-out text height; `page_` starts at 0 there.
		/// </summary>
		private int pagesNum_;
		public int page_;
		public int humanCharaIndex_;

		/// <summary>
		/// Holds the replacement argument so it stays with the form after the text is built.
		/// </summary>
		private string talkArg_;
		/// <summary>
		/// Read from the second tab field in the indexed `MakeTalkForm`; the overload that takes a
		/// character index sets it to -1.
		/// </summary>
		private int nextIndex_;

		private static int DICTIONARY_SPEED = 30;

		public int humanIndex_;
		public Human human_;
		public MapChip mapchip_;
		public ItemData item_;
		public data.Character chara_;
		public ChipModel chipModel_;
		public InvestData invest_;
		public GuideBookData guideBook_;
		public EfficacyData efficacy_;
		private bool guideBookExplain_;
		private int guideBookExplainFrame_;

		public int buildFrame_;
		public int workerFrame_;

		private static int SHOW_UPKEEP_H = 7;
		private static int SHOW_TRADE_H = 5;
		private static int SHOW_INVEST_H = 6;
		private static int SHOW_BUILD_RECORD_H = 6;
		private static int SHOW_CUSTOMER_TARGET_H = 5;
		private static int SHOW_BUILD_ITEM_H = 7;
		private static int SHOW_ITEM_H = 5;
		private static int SHOW_ACTREC_H = 7;
		private static int SHOW_FACILITY_H = 7;
		private static int SHOW_LODGING_H = 7;
		private static int SHOW_MOOD10_H = 7;
		private static int SHOW_COMBINATION_H = 7;
		private static int SHOW_LOG_H = 7;
		public int[] list1_;
		public int[] list2_;
		public int[] list3_;
		public int[][] qlist1_;
		public Vector ary1_;
		public Vector ary2_;
		public bool[] selectList_;

		public DelayEvent delayEvent_;

		/// <summary>
		/// The numeric ids that `MakeEvent` parses into `eventIds_`, one per event entry.
		/// </summary>
		public static int EVENT_HAPPY = 0;
		public static int EVENT_UNHAPPY = 1;
		public static int EVENT_SPECIAL = 2;
		public static int EVENT_REPORT_START = 3;
		public static int EVENT_REPORT_RESULT = 4;
		public static int EVENT_PRIZE = 5;
		public static int EVENT_END = 6;

		private static int RESHAPPY_SEB_BG = 0;
		private static int RESHAPPY_SEB_CHARA = 1;

		private static int RESSPECIAL_SEB_BOX = 1;
		private static int RESSPECIAL_SEB_MINIHAPPY = 2;

		private static int RESRESULT_SEB_TV = 1;

		private static int RESPRIZE_SEB_BG = 0;
		private static int RESPRIZE_SEB_CONFETTI = 1;
		private static int RESPRIZE_SEB_TROPHY_PLINTH = 2;
		private static int RESPRIZE_SEB_HOLE = 3;
		private static int RESPRIZE_SEB_PLAYER_STAND = 4;
		private static int RESPRIZE_SEB_PLAYER_JUMP = 5;
		private static int RESPRIZE_SEB_CHARA = 6;

		private static int PRIZECHARA_MASTER = 0;
		private static int PRIZECHARA_MASTER_PAPER = 1;
		private static int PRIZECHARA_DESK_DARK = 2;
		private static int PRIZECHARA_DESK = 3;
		private static int PRIZECHARA_DESK_GLASSES = 4;
		private static int PRIZECHARA_MINAKO_DARK = 5;
		private static int PRIZECHARA_MINAKO_HAPPY1 = 6;
		private static int PRIZECHARA_MINAKO_HAPPY2 = 7;
		private static int PRIZECHARA_NAKAI_DARK = 8;
		private static int PRIZECHARA_NAKAI_HAPPY1 = 9;
		private static int PRIZECHARA_NAKAI_HAPPY2 = 10;
		private static int PRIZECHARA_WRITER_DARK = 11;
		private static int PRIZECHARA_WRITER_HAPPY1 = 12;
		private static int PRIZECHARA_WRITER_HAPPY2 = 13;

		private static int PRIZESTATE_TROPHY = 0;
		private static int PRIZESTATE_GET = 1;

		/// <summary>
		/// `eventIds_` and `eventTexts_` are parallel arrays filled together by `MakeEvent`, so
		/// entry i of one belongs with entry i of the other.
		/// </summary>
		private int[] eventIds_;
		private int[] eventAnim_;
		private string[] eventTexts_;
		private int jingle_;
		private ResourceManager[] resEvents_;
		private int prizeState_;
		private int prizeFrame_;

		private int saveState_;
		private string[] edItems_;
		private long[] edPoints_;
		private long[] edEffectPoints_;

		/// <summary>
		/// Lines per news page; `MakeNews` adds one more when the language code is "th".
		/// </summary>
		public static int NEWS_LINES = 6;

		private int buildCategory_;
		private int[][][] buildList_;

		public int[] buildInfoPages_;
		public int arg1_;
		public int arg2_;
		public int wait_;

		private bool inputMode_;
		private int inputFig_;

		public int buildupMode_;
		public int buildupValue_;

		private SubForm submenuParent_;
		private int submenuIndex_;

		public long touchInvalidTime_;
		public object notes_;

		/// <summary>
		/// These indices address the parallel arrays `POINT_ADD`, `POINT_MUL`, `POINT_STR` and
		/// `POINT_LINES`, which each have 11 entries; `POINT_END` (11) is one past the last row.
		/// </summary>
		private static int POINT_MONEY = 0;
		private static int POINT_COMBINATION = 1;
		private static int POINT_INVESTS = 2;
		private static int POINT_CUSTOMERTYPE = 3;
		private static int POINT_CUSTOMERS = 4;
		private static int POINT_TOTAL1 = 5;
		private static int POINT_POPULARITY = 6;
		private static int POINT_TROPHY = 7;
		private static int POINT_SPRING = 8;
		private static int POINT_MOOD = 9;
		private static int POINT_TOTAL2 = 10;
		private static int POINT_END = 11;
		private static int[] POINT_ADD = {400, 400, 400, 400, 400, 1000000, 400, 400, 400, 400, 1000000};
		private static int[] POINT_MUL = {1, 800, 300, 350, 10, 1, 100, 5000, 3000, 90, 1};
		/// <summary>
		/// In each label, `&lt;0&gt;` is where a value is placed; rows 5 and 10 are the two
		/// subtotal lines.
		/// </summary>
		private static string[] POINT_STR =
		{
			"最終資金  <0>",
			"相性辞典  <0>個",
			"投資      <0>種",
			"客層      <0>種",
			"来客      <0>人",
			"小計 <0>P",
			"旅館人気  <0>  ",
			"ﾄﾛﾌｨｰ     <0>個",
			"最高温泉  効能<0>個",
			"最高景色  <0>  ",
			"合計 <0>P !!"
		};
		/// <summary>
		/// Holds 6 and 11. Rows 0–5 end at `POINT_TOTAL1` and rows 6–10 end at `POINT_TOTAL2`, just
		/// before `POINT_END`.
		/// </summary>
		private static int[] POINT_PAGE = {POINT_POPULARITY, POINT_END};
		private static int[] POINT_LINES = {2, 1, 1, 1, 1, 1, 1, 1, 2, 2, 1};

		/// <summary>
		/// `BCATEGORY_END` is the count of categories (3), one past the last valid index.
		/// </summary>
		private static int BCATEGORY_ENVIRONMENT = 0;
		private static int BCATEGORY_WORKSHOP = 1;
		private static int BCATEGORY_SIGHTSEEING = 2;
		private static int BCATEGORY_END = 3;

		/// <summary>
		/// `BUILDINFOPAGE_END` (6) is the page count, one past the last page index.
		/// </summary>
		public static int BUILDINFOPAGE_DEFAULT = 0;
		public static int BUILDINFOPAGE_EFFICACY = 1;
		public static int BUILDINFOPAGE_AFFINITY = 2;
		public static int BUILDINFOPAGE_RECORD = 3;
		public static int BUILDINFOPAGE_ITEM = 4;
		public static int BUILDINFOPAGE_MOOD = 5;
		public static int BUILDINFOPAGE_END = 6;

		public static int BUILDUPMODE_SELECT = 0;
		public static int BUILDUPMODE_POWERUP = 1;

		public static int HOTELINFOPAGE_MAIN = 0;
		public static int HOTELINFOPAGE_REPORT = 1;
		public static int HOTELINFOPAGE_LOG = 2;
		public static int HOTELINFOPAGE_END = 3;

		/// <summary>
		/// Each CONFIG_ index addresses the same slot in `CONFIG_NAMES`, `CONFIG_VALUE_NAMES`,
		/// `CONFIG_VALUES`, `CONFIG_VALUE_REVERSE` and `CONFIG_VALUE_MAX`, so all six tables must
		/// keep six entries in this order.
		/// </summary>
		internal static int CONFIG_QUALITY = 0;
		internal static int CONFIG_SPEED = 1;
		internal static int CONFIG_BGM = 2;
		internal static int CONFIG_SE = 3;
		internal static int CONFIG_CURRENCY = 4;
		internal static int CONFIG_ORIENTATION = 5;

		internal static string[] CONFIG_NAMES =
		{
			"画面", "ｽﾋﾟｰﾄﾞ", "BGM", "効果音", "通貨単位", "画面回転"
		};
		/// <summary>
		/// BGM and sound effects have no label arrays, while `CONFIG_VALUE_MAX` gives them 6, so
		/// their settings cannot be shown by indexing these label lists.
		/// </summary>
		internal static string[][] CONFIG_VALUE_NAMES =
		{
			new string[]{"描画優先", "速度優先"},
			new string[]{"高速", "普通"},
			new string[]{},
			new string[]{},
			new string[]{"円", "ドル"},
			new string[]{"自動", "固定"}
		};
		/// <summary>
		/// One number per config entry, in `CONFIG_` order.
		/// </summary>
		internal static int[] CONFIG_VALUES =
		{
			FormConfig.TYPE_OPTIONS_QUALITY,
			FormConfig.TYPE_OPTIONS_GAME_SPEED,
			FormConfig.TYPE_OPTIONS_BGM,
			FormConfig.TYPE_OPTIONS_SE,
			FormConfig.TYPE_OPTIONS_CURRENCY,
			FormConfig.TYPE_OPTIONS_ORIENTATION_LOCK
		};
		/// <summary>
		/// True only for the first two entries, display quality and speed.
		/// </summary>
		internal static bool[] CONFIG_VALUE_REVERSE =
		{
			true, true, false, false, false, false
		};
		/// <summary>
		/// For the four labelled entries this equals the label count (2); BGM and sound effects use
		/// 6.
		/// </summary>
		internal static int[] CONFIG_VALUE_MAX =
		{
			2, 2, 6, 6, 2, 2
		};
		private static int MENUHEIGHT_L = 26;
		private static int MENUHEIGHT_M = 24;

		/// <summary>
		/// Leaves `type_` at 0 (`TYPE_TALK`); every factory that uses this constructor sets `type_`
		/// afterwards.
		/// </summary>
		public SubForm()
			: base(AppData.FORMID_SUB)
		{
			untilActiveHide_ = true;
		}

		/// <summary>
		/// Sets the type and resets the selection; position stays at 0, 0.
		/// </summary>
		public SubForm(int type)
			: base(AppData.FORMID_SUB)
		{
			type_ = type;
			select_ = 0;
			untilActiveHide_ = true;
		}

		/// <summary>
		/// Like the type-only constructor, but also places the form at `x`, `y`.
		/// </summary>
		public SubForm(int type, int x, int y)
			: base(AppData.FORMID_SUB)
		{
			type_ = type;
			x_ = x;
			y_ = y;
			select_ = 0;
			untilActiveHide_ = true;
		}

		public override string ToString()
		{
			return "SubForm:" + type_;
		}

		//EFFORT-----------------------占位成就处理事件
		private void effortTalk()
		{
			System.Threading.Thread.Sleep(500);
			apdat_.save_.ints[AppData.SAVEI_EFFORT_YINDAO] = 1;
		}
		//成就检测方法是否已经经解锁；
		public string isUnlock(int i)
		{
			//成就解锁并且未领取时间为2状态；
			string effortstring;
			if (apdat_.save_.ints[i] > 1)
			{
				effortstring = "已解锁";
			}
			else
			{
				effortstring = "未解锁";
			}
			return effortstring;

		}

		#region コンストラクタ

		/// <summary>
		/// Resets position and selection on every call, so a caller that wants another default
		/// choice must set `select_` afterwards.
		/// </summary>
		public void InitDialog(string text, string buttons)
		{
			x_ = 0;
			y_ = 0;
			select_ = 0;
			text_ = text;
			// An empty button string becomes the single label "了解", so the dialog always has at
			// least one button.
			if(StringEx.Length(buttons) == 0)
			{
				buttons = "了解";
			}
			// For example, "はい\tいいえ" becomes two buttons, where index 0 is "はい" and index 1 is
			// "いいえ".
			selectButtons_ = bririlin.unity.util.StringUtil.Split(buttons, "\t");
		}

		public static SubForm MakeDialog(string text, string buttons)
		{
			SubForm form = new SubForm();
			form.type_ = SubForm.TYPE_DIALOG;
			form.InitDialog(text, buttons);
			return form;
		}

		/// <summary>
		/// Passes an empty button string, which gives a one-button dialog labelled "了解".
		/// </summary>
		public static SubForm MakeDialog(string text)
		{
			return MakeDialog(text, string.Empty);
		}

		public static SubForm MakeDialog(string text, string buttons, int defaultSelect)
		{
			SubForm form = MakeDialog(text, buttons);
			// Must come after `MakeDialog`, because `InitDialog` inside it resets `select_` to 0.
			form.select_ = defaultSelect;
			return form;
		}

		public static SubForm MakeNoMymenu(string text)
		{
			// Builds an ordinary yes/no dialog first, then replaces its type. Setting the type
			// before this call would be undone, since `MakeDialog` writes `TYPE_DIALOG`.
			SubForm form = MakeDialog(text, BUTTONSTR_HAI_IIE);
			form.type_ = SubForm.TYPE_NO_MYMENU;
			return form;
		}

		public static SubForm MakeWait(int wait)
		{
			// The object initializer sets `wait_` after the constructor has run.
			return new SubForm(TYPE_WAIT){wait_ = wait};
		}

		// textは \t で分割して配列にする。
		public static SubForm MakeTalkForm(int msgId, string arg)
		{
			// Looks up the scripted text by message id, then parses it with the overload below.
			return MakeTalkForm(AppData.talks_[msgId], arg);
		}

		/// <summary>
		/// Expects at least three tab fields: character index, next index, then one or more pages.
		/// For example, "-1\t5\tHello\tBye" takes the character from the saved slot, sets
		/// `nextIndex_` to 5 and gives `textAry_` = {"Hello", "Bye"}. With only two fields
		/// `textAry_` is empty and loading page 0 throws.
		/// </summary>
		public static SubForm MakeTalkForm(string text, string arg)
		{
			AppData ad = AppData.GetInstance();

			// Placeholders are replaced before the tab split, so the field positions are read from
			// the final text.
			if(arg != null)
			{
				text = bririlin.unity.util.StringUtil.Replace(text, arg);
			}
			string[] texts = bririlin.unity.util.StringUtil.Split(text, "\t");
			int i = java.lang.JInteger.ParseInt(texts[0]);
			// A character index of -1 means use the one saved in `SAVEI_RIDE_TALK_CHARA`; if that
			// is also -1, the index falls back to 0.
			if(i == - 1)
			{
				i = ad.save_.ints[AppData.SAVEI_RIDE_TALK_CHARA];
			}
			if(i == - 1)
			{
				i = 0;
			}
			data.Character ch = ad.characters_[i];
			SubForm form = new SubForm();
			form.talkArg_ = arg;
			form.type_ = TYPE_TALK;
			form.x_ = 0;
			form.y_ = 0;
			form.select_ = 0;
			form.humanCharaIndex_ = i;
			form.nextIndex_ = java.lang.JInteger.ParseInt(texts[1]);
			form.textAry_ = new string[texts.Length - 2];
			// Copies every field after the first two, so `textAry_` holds only the page texts.
			JSystem.Arraycopy(texts, 2, form.textAry_, 0, texts.Length - 2);
			form.textIdx_ = 0;
			form.textLay_ = new TextLayout();
			// Both talk overloads set up the layout the same way: a 172×60 box, speed 3000, a dark
			// text colour and line spacing 4. Only the first page is loaded here; `textIdx_` is
			// advanced elsewhere.
			form.textLay_.SetSize(172, 60);
			form.textLay_.SetSpeed(3000);
			form.textLay_.SetColor(Graphics.GetColorOfRGB(37, 35, 54));
			form.textLay_.SetLineSpace(4);
			form.textLay_.SetText(form.textAry_[form.textIdx_]);
			form.textLay_.SetTextCheckSize(-1);
			return form;
		}

		// textは \t で分割して配列にする。
		public static SubForm MakeTalkForm(int characterIndex, string text, string arg)
		{
			if(arg != null)
			{
				text = bririlin.unity.util.StringUtil.Replace(text, arg);
			}
			SubForm form = new SubForm();
			form.talkArg_ = arg;
			form.type_ = TYPE_TALK;
			form.x_ = 0;
			form.y_ = 0;
			form.select_ = 0;
			form.humanCharaIndex_ = characterIndex;
			form.nextIndex_ = -1;
			form.textAry_ = bririlin.unity.util.StringUtil.Split(text, "\t");
			form.textIdx_ = 0;
			form.textLay_ = new TextLayout();
			form.textLay_.SetSize(172, 60);
			form.textLay_.SetSpeed(3000);
			form.textLay_.SetColor(Graphics.GetColorOfRGB(37, 35, 54));
			form.textLay_.SetLineSpace(4);
			form.textLay_.SetText(form.textAry_[form.textIdx_]);
			form.textLay_.SetTextCheckSize(-1);
			return form;
		}

		// evtは "& "で区切って配列にして、種類と説明文を渡す
		// argは説明文で$Nを置換するための物
		// 種類: 0 幸運, 1 不幸, 2 客変動, 3 報告書, 4 報告書結果
		public static SubForm MakeEvent(string evt, string arg)
		{
			evt = bririlin.unity.util.StringUtil.Replace(evt, arg);
			string[] texts = bririlin.unity.util.StringUtil.Split(evt, "\t");
			SubForm form = new SubForm();
			form.eventIds_ = new int[texts.Length];
			form.eventTexts_ = new string[texts.Length];
			for(int i = 0; i < texts.Length; ++i)
			{
				string[] textsAry = bririlin.unity.util.StringUtil.Split(texts[i], "&", false, false, false);
				form.eventIds_[i] = java.lang.JInteger.ParseInt(textsAry[0]);
				form.eventTexts_[i] = textsAry[1];
			}
			form.type_ = TYPE_EVENT;
			form.x_ = 0;
			form.y_ = 0;
			form.select_ = 0;
			// Four animation slots are allocated for every event form, whatever the number of
			// entries.
			form.eventAnim_ = new int[4];
			return form;
		}

		public static SubForm MakeNews(int id, string arg)
		{
			AppData ad = AppData.GetInstance();
			// `id` indexes `newsTexts_` directly; the text keeps its tabs and goes to the layout
			// whole.
			string text = bririlin.unity.util.StringUtil.Replace(ad.newsTexts_[id], arg);

			SubForm form = new SubForm();
			form.type_ = TYPE_NEWS;
			form.x_ = 0;
			form.y_ = 0;
			form.select_ = 0;
			form.text_ = text;

			form.textLay_ = new TextLayout(false, true);

			form.textLay_.SetSize(146, 106);
			form.textLay_.SetColor(Graphics.GetColorOfRGB(37, 35, 54));
			form.textLay_.SetLineSpace(6);
			form.textLay_.SetText(text);
			// The page count below uses the laid-out height, so the text is set and flushed first.
			form.textLay_.Flush();
			int lines = NEWS_LINES;
			if (bririlin.unity.util.Language.GetLanguageCode() == "th")
			{
				lines = NEWS_LINES + 1;
			}
			form.page_ = 0;
			// This computes the ceiling of (height + 6) / (lineStep × lines). For example, with a
			// line step of 18 and 6 lines: a height of 100 gives (100 + 6 + 90) / 108 = 1 page,
			// and a height of 120 gives 216 / 108 = 2 pages.
			form.pagesNum_ = (form.textLay_.GetHeight() + 6 + form.textLay_.GetLineStep() * (lines - 1)) / (form.textLay_.GetLineStep() * lines);
			return form;
		}
		#endregion

		/// <summary>
		/// A static array, so all SubForm instances share these three slots.
		/// </summary>
		static private object[] getNotes_result = new object[3];
	}
}
