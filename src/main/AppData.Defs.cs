/*
 * Constants for AppData: form ids, time rules, record-store keys and index maps into the save
 * arrays. They also cover bit flags; indices into the chip, character and event lists; the layouts
 * of report, log, task and draw-info arrays; window sizes; and image and sound indices. Most
 * values are positions in arrays or tables, so changing one shifts what it reads. Several name
 * only the first of a run of slots, and the next constant starts after that run.
 */
namespace main
{
	//______________________________________________________
	//		AppData の定数
	public partial class AppData
	{
		public const int APPLI_VERSION = 100;		// ver [1.00]

		// フォームID
		public const int FORMID_TITLE = 1;
		/// <summary>
		/// Form ids start at 1: title, game, sub, rank.
		/// </summary>
		public const int FORMID_GAME = 2;
		public const int FORMID_SUB = 3;
		public const int FORMID_RANK = 4;

		// 決定キー (Canvas のキービット 1 << 20)
		public const int PAD_SELECT = 1 << 20;

		// AdjustDataList の種類
		public const int DATA_CHARA = 0;

		// 百分率などの分母
		public const int ZLOW = 100;
		// 金額の最小単位
		public const int MONEY_MINIMUM_FIG = 100;

		//------------------------------------------------------
		// 時間
		// SAVEI_TIME は 1 週で 86400 進み、時計 (GetTime) はその 1/ONE_DAY_WEEK の速さで回る (時計の 1 日 = 1 か月)
		public const int ONE_DAY_WEEK = 4;
		/// <summary>
		/// Since SAVEI_TIME gains 86400 per week, gaining 60 per frame makes a week 1440 frames. At
		/// the clock's 1/4 speed, one clock day then lasts 4 weeks, or 5760 frames.
		/// </summary>
		public const int FRAME_TIME = 60;			// 1 フレームで進む SAVEI_TIME
		public const int CHECK_IN_HOUR = 10;
		/// <summary>
		/// Check-out hour 7 is earlier on the clock than check-in hour 10.
		/// </summary>
		public const int CHECK_OUT_HOUR = 7;
		public const int NIGHT_HOUR = 18;			// 日帰り客が戻ってくる時刻
		/// <summary>
		/// Same-day visits are bounded by hours 9 and 21, and NIGHT_HOUR 18 falls inside that span.
		/// </summary>
		public const int SAMEDAY_HOUR_START = 9;
		public const int SAMEDAY_HOUR_LAST = 21;
		public const int GW_MONTH = 5;				// 表示上の月
		public const int INVEST_GREET_MONTH = 5;
		public const int ENDING_YEAR = 10;

		// アイテム発見のタイミング
		public const int TIMING_ALWAYS = 0;
		/// <summary>
		/// The TIMING_* values are selectors, not bits: 0, 1 and 2.
		/// </summary>
		public const int TIMING_WEEK = 1;
		public const int TIMING_MONTH = 2;

		//------------------------------------------------------
		// レコードストア
		public const string RS_SYSTEM = "system";
		public const string RS_RESOURCE = "resource";
		public const int RSSYS_SYSTEM = 0;			// システムのセーブ
		/// <summary>
		/// AUTO1 owns records 1 and 2, so SAVE1 starts at 3 and owns 3 and 4. Record 0 is the
		/// system save.
		/// </summary>
		public const int RSSYS_AUTO1 = 1;			// + スロット (2 つ)
		public const int RSSYS_SAVE1 = 3;			// + スロット (2 つ)
		public const int RSRES_TITLE = 1;
		public const int RSRES_SEASON_CHIP = 2;
		public const int RSRES_EVENT = 3;
		/// <summary>
		/// An alias with the same value 3, so both names read one record.
		/// </summary>
		public const int RES_EVENT = RSRES_EVENT;	// SubForm のイベント画像も同じレコード

		//------------------------------------------------------
		// save_.ints
		public const int SAVEI_YEAR = 0;
		/// <summary>
		/// Values are slot positions in save_.ints, so no two names may share one.
		/// </summary>
		public const int SAVEI_MONTH = 1;
		public const int SAVEI_WEEK = 2;
		public const int SAVEI_TIME = 3;
		public const int SAVEI_FLAG = 4;
		public const int SAVEI_CURSOR_X = 5;
		public const int SAVEI_CURSOR_Y = 6;
		public const int SAVEI_QUALITY = 7;
		public const int SAVEI_GAME_SPEED = 8;
		public const int SAVEI_ENDING = 9;
		public const int SAVEI_BUILD_HINT = 10;
		public const int SAVEI_NOTICE_GUIDE = 11;
		public const int SAVEI_LAMP_FRAME = 12;
		public const int SAVEI_RIDE_TALK_CHARA = 13;
		public const int SAVEI_CHECKIN_TIME_COUNT = 14;
		public const int SAVEI_DAY_LODGING_CUSTOMERS = 15;
		public const int SAVEI_TOTAL_LODGING_CUSTOMERS = 16;
		public const int SAVEI_LODGING_BOOM = 17;
		public const int SAVEI_SAMEDAY_BOOM = 18;
		public const int SAVEI_SAMEDAY_BOOM_WAIT = 19;
		public const int SAVEI_RACK_ROOM = 20;
		public const int SAVEI_RACK_MONEY_COUNT = 21;
		public const int SAVEI_ARRIVAL_MAX = 22;
		public const int SAVEI_ARRIVAL_SPEED = 23;
		public const int SAVEI_UPDATEITEM_WAIT = 24;
		public const int SAVEI_UPDATE_FIND_INVEST = 25;
		public const int SAVEI_UPDATE_FIND_INVEST_NUM = 26;
		public const int SAVEI_UPDATE_INVEST_WAIT = 27;
		public const int SAVEI_BEST_EFFICACY = 28;
		public const int SAVEI_BEST_MOOD = 29;
		// 成就 (MyFormBase.effortBuild の順、save_.ints[40 + i])
		public const int SAVEI_EFFORT_TUBO = 40;
		/// <summary>
		/// Effort i is stored at 40 + i, so i = 2 gives 42. The first six match reward chips 36 +
		/// i, so the same index gives CHIP_HUIHU_ROOM 38.
		/// </summary>
		public const int SAVEI_EFFORT_RIBEN = 41;
		public const int SAVEI_EFFORT_HUIHU = 42;
		public const int SAVEI_EFFORT_DASHI = 43;
		public const int SAVEI_EFFORT_GULUN = 44;
		public const int SAVEI_EFFORT_TIANZHU = 45;
		public const int SAVEI_EFFORT_EFFORTNUM = 46;
		public const int SAVEI_EFFORT_YINDAO = 47;

		// save_.lngs
		public const int SAVEL_MONEY = 0;

		// save_.strs
		public const int SAVES_NAME = 0;
		public const int SAVES_LODGING = 1;
		public const int SAVES_BEST_EFFICACY = 2;
		public const int SAVES_BEST_MOOD = 3;

		// SAVEI_FLAG のビット
		public const int FLAG_EXPL_BUILD = 1 << 0;
		/// <summary>
		/// Each is a single bit in the SAVEI_FLAG int, combined with | and tested with &amp;. For
		/// example, FLAG_INVEST is 32 and FLAG_MERCHANT is 64.
		/// </summary>
		public const int FLAG_EXPL_BUILD_ROAD = 1 << 1;
		public const int FLAG_EXPL_CUSTOMER_FOLLOW = 1 << 2;
		public const int FLAG_EXPL_GUIDEBOOK = 1 << 3;
		public const int FLAG_GUIDEBOOK = 1 << 4;
		public const int FLAG_INVEST = 1 << 5;
		public const int FLAG_MERCHANT = 1 << 6;

		//------------------------------------------------------
		// sysSave_.ints
		public const int SYSSAVEI_CURRENT_SAVE = 0;
		public const int SYSSAVEI_BGM_LEVEL = 1;
		/// <summary>
		/// BGM and SE levels sit at 1 and 2, after the current-save slot 0.
		/// </summary>
		public const int SYSSAVEI_SE_LEVEL = 2;
		public const int SYSSAVEI_CURRENCY = 3;
		public const int SYSSAVEI_SCREEN_ORIENTATION = 4;
		public const int SYSSAVEI_OPEN_HIGHSPEED = 5;
		public const int SYSSAVEI_VIPROOM = 6;
		public const int SYSSAVEI_AZALEA = 7;
		public const int SYSSAVEI_LANTERN = 8;
		public const int SYSSAVEI_BAMBOO = 9;
		public const int SYSSAVEI_MAPLE = 10;
		public const int SYSSAVEI_UME = 11;
		public const int SYSSAVEI_LAKE = 12;
		/// <summary>
		/// Each run takes two slots: AUTO1 dates at 13 and 14, SAVE1 dates at 15 and 16, after the
		/// single settings 0 to 12.
		/// </summary>
		public const int SYSSAVEI_AUTO1_DATE = 13;		// + スロット (2 つ)
		public const int SYSSAVEI_SAVE1_DATE = 15;		// + スロット (2 つ)

		// sysSave_.strs
		public const int SYSSAVES_AUTO1_NAME = 0;		// + スロット (2 つ)
		/// <summary>
		/// Each run takes two slots: names at 0–1 and 2–3, money at 4–5 and 6–7, and high-score
		/// names at 8–9.
		/// </summary>
		public const int SYSSAVES_SAVE1_NAME = 2;
		public const int SYSSAVES_AUTO1_MONEY = 4;
		public const int SYSSAVES_SAVE1_MONEY = 6;
		public const int SYSSAVES_HIGHSCORE_NAME = 8;	// + ページ (2 つ)

		// sysSave_.bins
		public const int SYSSAVEB_CHARAS = SYSSAVEB_POPULARITY;	// 同じ値: クリア時の人気 (> 0 は人気の出たお客)
		/// <summary>
		/// SYSSAVEB_CHARAS above refers forward to this value, which C# allows for constants, so
		/// both names read bins record 1.
		/// </summary>
		public const int SYSSAVEB_POPULARITY = 1;
		/// <summary>
		/// Male and female efficacy records sit at 2 and 3, after the shared popularity record 1.
		/// </summary>
		public const int SYSSAVEB_EFFICACIES_MALE = 2;
		public const int SYSSAVEB_EFFICACIES_FEMALE = 3;

		// sysSave_.lngs
		public const int SYSSAVEL_HIGHSCORE = 0;		// + ページ (2 つ: クリアポイント、資金)

		//------------------------------------------------------
		// チップモデル (chipModels_ の添字)
		public const int CHIP_GROUND = 0;
		/// <summary>
		/// These are positions in chipModels_, which ResetData fills in chip-table row order, so
		/// each value must equal its row's position. MapChip falls back to CHIP_GROUND after
		/// removal and reads the construction image's frame count through CHIP_KOUZI.
		/// </summary>
		public const int CHIP_KOUZI = 1;
		public const int CHIP_LOBBY_OUTCOUNTER = 2;
		public const int CHIP_LOBBY_INCOUNTER = 3;
		public const int CHIP_ROOM00 = 4;
		public const int CHIP_ROOM01 = 5;
		public const int CHIP_VIP_ROOM = 6;
		public const int CHIP_BATH_MALE = 7;
		public const int CHIP_BATH_FEMALE = 8;
		public const int CHIP_BATH_MALE_H = 9;
		public const int CHIP_BATH_FEMALE_H = 10;
		public const int CHIP_LBATH_MALE = 11;
		public const int CHIP_LBATH_FEMALE = 12;
		public const int CHIP_BATHHOUSE_MALE = 13;
		public const int CHIP_BATHHOUSE_FEMALE = 14;
		public const int CHIP_BATHHOUSE_MALE_H = 15;
		public const int CHIP_BATHHOUSE_FEMALE_H = 16;
		public const int CHIP_LBATHHOUSE_MALE = 17;
		public const int CHIP_LBATHHOUSE_FEMALE = 18;
		public const int CHIP_BATHTUB = 19;
		public const int CHIP_KITCHEN = 20;
		public const int CHIP_SHOP_REGI = 21;
		public const int CHIP_BAR = 22;
		public const int CHIP_ESTHE_ROOM = 23;
		public const int CHIP_READING = 24;
		public const int CHIP_PINBALL = 25;
		public const int CHIP_PINGPONG_R = 26;
		public const int CHIP_KARAOKE = 27;
		public const int CHIP_FORTUNE = 28;
		public const int CHIP_UME = 29;
		public const int CHIP_AZALEA = 30;
		public const int CHIP_HYDRANGEA = 31;
		public const int CHIP_MAPLE = 32;
		public const int CHIP_BAMBOO = 33;
		public const int CHIP_LANTERN = 34;
		public const int CHIP_LAKE = 35;
		// 成就の報酬 (MyFormBase.effortBuild の順に連番)
		public const int CHIP_TUBO_ROOM = 36;
		/// <summary>
		/// Reward rooms run 36 + i in effortBuild order, so inserting a chip before 36 shifts every
		/// reward.
		/// </summary>
		public const int CHIP_RIBEN_ROOM = 37;
		public const int CHIP_HUIHU_ROOM = 38;
		public const int CHIP_DASHI_ROOM = 39;
		public const int CHIP_GULUN_ROOM = 40;
		public const int CHIP_TIANZHU_ROOM = 41;
		// マップの地面 (建設メニュー以外の行)
		public const int CHIP_ROAD = 42;			// 道 (引いて敷く)
		/// <summary>
		/// Map ground rows continue after the rewards, at 42 to 45.
		/// </summary>
		public const int CHIP_SIDEWALK = 43;		// 敷地の外の歩道 (お客の出入り口)
		public const int CHIP_FENCE = 44;			// 敷地を囲む塀
		public const int CHIP_GATE = 45;			// 門 (塀に建てる、歩ける)

		// キャラクター (characters_ の添字、お客は 5 から)
		public const int CHARA_MINAKO = 0;
		/// <summary>
		/// The first five character indices are fixed roles; guests begin at 5.
		/// </summary>
		public const int CHARA_WAITRESS = 1;
		public const int CHARA_EDITOR = 2;
		public const int CHARA_CIMPAN = 3;
		public const int CHARA_BRIRILIN = 4;

		// イベント (eventData_ の添字)
		public const int EVENT_EXPL_BUILD = 0;
		/// <summary>
		/// Positions in eventData_, which is built from the event table in row order.
		/// </summary>
		public const int EVENT_EXPL_BATH = 1;
		public const int EVENT_EXPL_ITEM = 2;
		public const int EVENT_EXPL_MOOD = 3;
		public const int EVENT_EXPL_INVEST = 4;
		public const int EVENT_EXPL_TARGET_CUSTOMER = 5;
		public const int EVENT_PURCHASE_LOT = 6;
		public const int EVENT_BLOOM = 7;
		public const int EVENT_GW = 8;
		public const int EVENT_SECRET_MONEY1 = 9;
		public const int EVENT_INVEST_GREET = 10;
		public const int EVENT_INVEST_BRIRILIN = 11;
		public const int EVENT_GUIDE_ROOM = 12;
		public const int EVENT_PUMPKIN_INVEST = 13;
		public const int EVENT_PUMPKIN_INVEST2 = 14;
		public const int EVENT_NEW_MERCHANT = 15;
		public const int EVENT_MERCHANT_IN = 16;
		public const int EVENT_MERCHANT_OUT = 17;
		public const int EVENT_PURCHASE_FINISH = 18;
		public const int EVENT_GUIDEBOOK = 19;
		public const int EVENT_GUIDEBOOK_ENTRY = 20;
		public const int EVENT_GUIDEBOOK_ENTRY2 = 21;
		public const int EVENT_GUIDEBOOK_ENTRY_FINISH = 22;
		public const int EVENT_GUIDEBOOK_RESULT = 23;
		public const int EVENT_GUIDEBOOK_CONQUEST1 = 24;
		public const int EVENT_GUIDEBOOK_CONQUEST2 = 25;
		public const int EVENT_SPRING_GUIDEBOOK = 26;
		public const int EVENT_GOURMET_GUIDEBOOK = 27;
		public const int EVENT_MOOD_GUIDEBOOK = 28;
		public const int EVENT_RANKING_PREMIUM = 29;
		public const int EVENT_ED_START = 30;
		public const int EVENT_ED_HIGHSCORE = 31;
		/// <summary>
		/// Event ids run 0 to 32 without gaps, one per eventData_ row.
		/// </summary>
		public const int EVENT_ED_LOWSCORE = 32;

		//------------------------------------------------------
		// 収支報告 recordReports_[REPORTTERM_*][REPORTTYPE_*][REPORT_*]
		public const int REPORTTERM_MONTH = 0;
		/// <summary>
		/// recordReports_ is indexed [term][type][item], so the yearly building outlay is at
		/// [1][1][2].
		/// </summary>
		public const int REPORTTERM_YEAR = 1;
		public const int REPORTTYPE_IN = 0;
		public const int REPORTTYPE_OUT = 1;
		/// <summary>
		/// Items 0–5 line up with the six REPORTTEXT labels.
		/// </summary>
		public const int REPORT_EARNINGS = 0;		// お客の支払い
		public const int REPORT_PRIZE = 1;
		public const int REPORT_BUILD = 2;
		public const int REPORT_MAINTENANCE = 3;
		public const int REPORT_PURCHASE = 4;
		public const int REPORT_ETC = 5;
		public const int REPORT_CUSTOMER = 6;		// 来客数 (金額の行ではない)
		/// <summary>
		/// Both bits together give 3, the value for rows shown on both sides.
		/// </summary>
		public const int REPORTFLAG_IN = 1 << 0;
		public const int REPORTFLAG_OUT = 1 << 1;
		/// <summary>
		/// REPORTFLAGS[i] says which sides row i belongs to. REPORT_BUILD (2) is outgoing only, and
		/// REPORT_ETC (5) is on both sides.
		/// </summary>
		public static readonly string[] REPORTTEXT = {
			"売上", "賞金", "建築", "維持費", "仕入れ", "その他"
		};
		// 最後の要素は合計の行
		public static readonly int[] REPORTFLAGS = {
			REPORTFLAG_IN,
			REPORTFLAG_IN,
			REPORTFLAG_OUT,
			REPORTFLAG_OUT,
			REPORTFLAG_OUT,
			REPORTFLAG_IN | REPORTFLAG_OUT,
			REPORTFLAG_IN | REPORTFLAG_OUT
		};

		// 宿泊記録 lodgingLog_ の int[]
		public const int LOG_TYPE = 0;
		/// <summary>
		/// These are the slots of each int[] in lodgingLog_. LOG_TYPE holds one of the LOGTYPE_*
		/// values 0–3.
		/// </summary>
		public const int LOG_ARG = 1;
		public const int LOG_CHARA = 2;
		public const int LOG_TIME = 3;			// 分
		public const int LOGTYPE_MONTH = 0;
		public const int LOGTYPE_CHECKIN = 1;
		public const int LOGTYPE_CHECKOUT = 2;
		public const int LOGTYPE_CONTINUE = 3;
		public const int LOGMAX = 50;

		// 来店予定 customerTask_ の int[]
		public const int CTASK_CHARA = 0;
		/// <summary>
		/// Slots 0–4 of each customerTask_ entry; CTASK_END is 5, one past the last slot.
		/// </summary>
		public const int CTASK_INVEST = 1;
		public const int CTASK_WAIT = 2;
		public const int CTASK_EVENT = 3;
		public const int CTASK_BOOM = 4;
		public const int CTASK_END = 5;

		// Zソートの描画情報 (Human.paintInfo_ の int[])
		public const int GOBJP_TYPE = 0;
		/// <summary>
		/// Slots 0–6 of a paintInfo_ entry.
		/// </summary>
		public const int GOBJP_ID = 1;
		public const int GOBJP_DEPTH = 2;
		public const int GOBJP_SEB = 3;
		public const int GOBJP_FRAME = 4;
		public const int GOBJP_X = 5;
		public const int GOBJP_Y = 6;
		/// <summary>
		/// 0x3ff is 1023, the ten low bits, one per type 0–9, so type t is selected by 1 &lt;&lt;
		/// t.
		/// </summary>
		public const int GOBJTYPEBITS_ALL = 0x3ff;		// 種類 0 - 9

		// エフェクト
		public const int EFF_SURPLUS = 0;
		/// <summary>
		/// Effect ids, with the up and down variants in adjacent pairs from 1 to 6.
		/// </summary>
		public const int EFF_SATISFACTION_UP = 1;
		public const int EFF_SATISFACTION_DOWN = 2;
		public const int EFF_ESTIMATION_UP = 3;
		public const int EFF_ESTIMATION_DOWN = 4;
		public const int EFF_POPULARITY_UP = 5;
		public const int EFF_POPULARITY_DOWN = 6;
		public const int EFF_PR = 7;
		public const int EFF_LEVELUP = 8;

		// ポップアップ
		public const int POPUP_ASSIST = 0;
		public const int POPUP_MERCHANT = 1;
		public const int POPLENGTH = 22;

		// DrawHuman のフラグ
		public const int HUMANFLAG_BATHROBE = 1 << 0;
		/// <summary>
		/// Bits that combine with |: robe is 1, nude is 2, both together are 3.
		/// </summary>
		public const int HUMANFLAG_NUDE = 1 << 1;

		// タッチのフラグ
		public const int TOUCH_FLAG_CANCEL = 1 << 0;

		// 上右下左
		public static readonly int[][] DIRECT1 = {
			new int[]{ 0, -1},
			new int[]{ 1,  0},
			new int[]{ 0,  1},
			new int[]{-1,  0}
		};

		//------------------------------------------------------
		// ソフトキー (softLabels_ の添字)
		public const int SOFT_NONE = 0;
		/// <summary>
		/// Positions in softLabels_, counting from SOFT_NONE at 0.
		/// </summary>
		public const int SOFT_MODORU = 1;
		public const int SOFT_CANCEL = 2;
		public const int SOFT_MENU = 3;
		public const int SOFT_SAVE = 4;
		public const int SOFT_SITE = 5;
		public const int SOFT_HINT = 6;
		public const int SOFT_SORT = 7;
		public const int SOFT_SYOUSAI = 8;
		public const int SOFT_KAIMEI = 9;
		public const int SOFT_DICTIONARY = 10;
		public const int SOFT_ROTATE = 11;
		public const int SOFT_SYURYOU = 12;

		// ウィンドウの大きさ
		public const int WINDOW1_WIDTH = 220;
		/// <summary>
		/// Most windows are 220 by 200. Window 18 is 190 high, and windows 26 and 30 are 200 by
		/// 160.
		/// </summary>
		public const int WINDOW1_HEIGHT = 200;
		public const int WINDOW4_WIDTH = 220;
		public const int WINDOW4_HEIGHT = 200;
		public const int WINDOW10_WIDTH = 220;
		public const int WINDOW10_HEIGHT = 200;
		public const int WINDOW11_WIDTH = 220;
		public const int WINDOW11_HEIGHT = 200;
		public const int WINDOW17_WIDTH = 220;
		public const int WINDOW17_HEIGHT = 200;
		public const int WINDOW18_WIDTH = 220;
		public const int WINDOW18_HEIGHT = 190;
		public const int WINDOW21_WIDTH = 220;
		public const int WINDOW21_HEIGHT = 200;
		public const int WINDOW22_WIDTH = 220;
		public const int WINDOW22_HEIGHT = 200;
		public const int WINDOW24_WIDTH = 220;
		public const int WINDOW24_HEIGHT = 200;
		public const int WINDOW26_WIDTH = 200;
		public const int WINDOW26_HEIGHT = 160;
		public const int WINDOW30_WIDTH = 200;
		public const int WINDOW30_HEIGHT = 160;
		public const int WINDOW31_WIDTH = 220;
		public const int WINDOW31_HEIGHT = 200;
		public const int WINDOW32_WIDTH = 220;
		public const int WINDOW32_HEIGHT = 200;
		public const int WINDOW33_WIDTH = 220;
		public const int WINDOW33_HEIGHT = 200;
		public const int WINDOW34_WIDTH = 220;
		public const int WINDOW34_HEIGHT = 200;
		public const int WINDOW35_WIDTH = 220;
		public const int WINDOW35_HEIGHT = 200;
		public const int WINDOW36_WIDTH = 220;
		public const int WINDOW36_HEIGHT = 200;

		//------------------------------------------------------
		// 画像 (各リソースの seb 番号)
		public const int RESCOM_SEB_AFFINITY = 0;
		/// <summary>
		/// Seb positions within the common resource. RESGAME_SEB_*, RESBODY_* and RESRESIDENT_SEB_*
		/// each count from 0 in their own resource, so equal numbers in different groups are
		/// unrelated.
		/// </summary>
		public const int RESCOM_SEB_AMPM = 1;
		public const int RESCOM_SEB_BARW = 2;
		public const int RESCOM_SEB_BAR_BG = 3;
		public const int RESCOM_SEB_BTMBAR = 4;
		public const int RESCOM_SEB_BUILD_EFFECT = 5;
		public const int RESCOM_SEB_CALENDER = 6;
		public const int RESCOM_SEB_CHARA = 7;
		public const int RESCOM_SEB_CURSOR = 8;
		public const int RESCOM_SEB_ESTIMATION_BAR = 9;
		public const int RESCOM_SEB_ESTIMATION_BAR_BG = 10;
		public const int RESCOM_SEB_ESTIMATION_STAR = 11;
		public const int RESCOM_SEB_FINGER_D = 12;
		public const int RESCOM_SEB_FINGER_L = 13;
		public const int RESCOM_SEB_FINGER_R = 14;
		public const int RESCOM_SEB_HOTEL = 15;
		public const int RESCOM_SEB_ICON = 16;
		public const int RESCOM_SEB_INVEST = 17;
		public const int RESCOM_SEB_ITEM_USE_FAILURE = 18;
		public const int RESCOM_SEB_ITEM_USE_SUCCESS = 19;
		public const int RESCOM_SEB_LEVELUP = 20;
		public const int RESCOM_SEB_MENU = 21;
		public const int RESCOM_SEB_MINI_ARW = 22;
		public const int RESCOM_SEB_NEW = 23;
		public const int RESCOM_SEB_NUM4 = 24;
		public const int RESCOM_SEB_NUM9 = 25;
		public const int RESCOM_SEB_NUM10 = 26;
		public const int RESCOM_SEB_NUM11 = 27;
		public const int RESCOM_SEB_NUM13 = 28;
		public const int RESCOM_SEB_NUM13_OPT = 29;
		public const int RESCOM_SEB_NUM20 = 30;
		public const int RESCOM_SEB_NUM21 = 31;
		public const int RESCOM_SEB_POPULARITY = 32;
		public const int RESCOM_SEB_PUSH = 33;
		public const int RESCOM_SEB_RESERVE = 34;
		public const int RESCOM_SEB_SAVELOAD = 35;
		public const int RESCOM_SEB_SEASON = 36;
		public const int RESCOM_SEB_SMILE = 37;
		public const int RESCOM_SEB_STAR = 38;
		public const int RESCOM_SEB_TROPHY = 39;
		public const int RESCOM_SEB_WBAR = 40;

		/// <summary>
		/// Positions 0–37 in the game resource's seb list.
		/// </summary>
		public const int RESGAME_SEB_BAG = 0;
		public const int RESGAME_SEB_BALL = 1;
		public const int RESGAME_SEB_BARTEN = 2;
		public const int RESGAME_SEB_BAR_CHAIR = 3;
		public const int RESGAME_SEB_BAR_DESK = 4;
		public const int RESGAME_SEB_BATHHOUSE00_NOREN = 5;
		public const int RESGAME_SEB_BED = 6;
		public const int RESGAME_SEB_BUILD_ENABLE = 7;
		public const int RESGAME_SEB_CHECK_IN = 8;
		public const int RESGAME_SEB_CHEF_RUN = 9;
		public const int RESGAME_SEB_CHEF_STAND = 10;
		public const int RESGAME_SEB_CLERK_RUN = 11;
		public const int RESGAME_SEB_CLERK_STAND = 12;
		public const int RESGAME_SEB_DESTRUCT = 13;
		public const int RESGAME_SEB_DESTRUCT_RUN = 14;
		public const int RESGAME_SEB_ESTHETICIAN_RUN = 15;
		public const int RESGAME_SEB_ESTHETICIAN_STAND = 16;
		public const int RESGAME_SEB_ESTHE_BED = 17;
		public const int RESGAME_SEB_FIRE = 18;
		public const int RESGAME_SEB_FORTUNE_CHAIR = 19;
		public const int RESGAME_SEB_FORTUNE_TELLER = 20;
		public const int RESGAME_SEB_FUKIDASHI = 21;
		public const int RESGAME_SEB_GRASS = 22;
		public const int RESGAME_SEB_HUTONN = 23;
		public const int RESGAME_SEB_KARAOKE_STAND = 24;
		public const int RESGAME_SEB_KEY = 25;
		public const int RESGAME_SEB_LOBBY_PARTS = 26;
		public const int RESGAME_SEB_MAT = 27;
		public const int RESGAME_SEB_PAN = 28;
		public const int RESGAME_SEB_PINBALL_CHAIR = 29;
		public const int RESGAME_SEB_PINGPONG_TABLE = 30;
		public const int RESGAME_SEB_RANGE = 31;
		public const int RESGAME_SEB_READING_DESK = 32;
		public const int RESGAME_SEB_SBED = 33;
		public const int RESGAME_SEB_SELECT = 34;
		public const int RESGAME_SEB_TOUCH_ARROW = 35;
		public const int RESGAME_SEB_TOUCH_SCR_ARW = 36;
		public const int RESGAME_SEB_TOUCH_SCR_BAR = 37;

		/// <summary>
		/// Body frames 0–7: walk and stand, each in D and R form, then bow, bath, bath D and
		/// bust-up.
		/// </summary>
		public const int RESBODY_WALK_D = 0;
		public const int RESBODY_WALK_R = 1;
		public const int RESBODY_STAND_D = 2;
		public const int RESBODY_STAND_R = 3;
		public const int RESBODY_BOW_R = 4;
		public const int RESBODY_BATH = 5;
		public const int RESBODY_BATH_D = 6;
		public const int RESBODY_BUSTUP = 7;

		public const int RESRESIDENT_SEB_BUSTUP = 0;
		public const int RESRESIDENT_SEB_TALK = 1;

		public const int RESGUIDE_SEB_GUIDE = 0;

		// 音 (resSound_.sound の添字)
		public const int RESSOUND_SND_TITLE = 0;
		public const int RESSOUND_SND_NYUUKIN = 1;
		public const int RESSOUND_SND_DENKYU = 2;
		public const int RESSOUND_SND_SE01 = 3;
		public const int RESSOUND_SND_SE02 = 4;
		public const int RESSOUND_SND_HAPPY = 5;
		public const int RESSOUND_SND_SAD = 6;
		public const int RESSOUND_SND_LHAPPY1 = 7;
		public const int RESSOUND_SND_LHAPPY2 = 8;
		/// <summary>
		/// Add the season 0–3, then 4 more at night. For example, season 2 at night plays 9 + 2 + 4
		/// = 15.
		/// </summary>
		public const int RESSOUND_SND_BGM = 9;		// ゲーム中の曲 (+季節 0-3、夜は +4)

		// 画像のフレーム番号
		public const int CURSOR_NORMAL = 0;
		/// <summary>
		/// Frame numbers inside one image. Each group's prefix matches a seb name, such as
		/// LOBBY_PARTS_* with RESGAME_SEB_LOBBY_PARTS and ICON_* with RESCOM_SEB_ICON.
		/// </summary>
		public const int CURSOR_NO = 1;
		public const int LOBBY_PARTS_DESK = 0;
		public const int LOBBY_PARTS_DESK2 = 1;
		public const int LOBBY_PARTS_DESK3 = 2;
		public const int LOBBY_PARTS_TREE = 3;
		public const int ICON_BUILD = 0;
		public const int ICON_CUSTOMER = 1;
		public const int ICON_PURCHASE = 2;
		public const int ICON_INVEST = 3;
		public const int ICON_INFO = 4;
		public const int ICON_SYSTEM = 5;
		// 吹き出し
		public const int FUKIDASHI_YOROSIKU = 0;
		/// <summary>
		/// Balloon frames 0–3, matching RESGAME_SEB_FUKIDASHI by name.
		/// </summary>
		public const int FUKIDASHI_MATA_KOYOU = 1;
		public const int FUKIDASHI_MICHIGANAI = 2;
		public const int FUKIDASHI_MANZOKU5 = 3;
	}
}
