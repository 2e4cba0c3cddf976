/*
 * Starts, saves and loads games, and reads and writes the separate system record. A game record
 * holds the version, then each data list's length and each element's fields, then a count followed
 * by name and value pairs for the fields in saveFields_. LoadGame reads these back in the same
 * order into this object. The system record holds settings, slot summaries and high scores, and is
 * rewritten after every new game, load and save.
 */
using bririlin.unity.io;
using form;
using java.lang;
using java.util;

namespace main
{
	// ニューゲーム・セーブ・ロード
	public partial class AppData
	{
		/// <summary>
		/// Values used: 1 before writing, 10+i while data list i is written, 100+i while saved
		/// field i is written, 2 just before the record write, and 3 while the summary is updated.
		/// </summary>
		public int saveLine_;					// セーブの進み具合 (失敗した時に表示する)

		// ニューゲームの値
		public const long NEWGAME_MONEY = 500000;
		public const int NEWGAME_MONTH = 3;		// 4月から
		public const int NEWGAME_WEEK = 1;
		public const int NEWGAME_TIME = 72000;	// 時計は 11 時 (昼、チェックインの後)

		// sysSave_.ints の初期値 (SYSSAVEI_* 順)
		public static int[] defSysSaveI_ = {
			0,					// CURRENT_SAVE
			3, 3,				// BGM_LEVEL, SE_LEVEL
			0,					// CURRENCY
			-1,					// SCREEN_ORIENTATION (回転する)
			0, 0,				// OPEN_HIGHSPEED, VIPROOM
			0, 0, 0, 0, 0, 0,	// AZALEA - LAKE
			-1, -1,				// AUTO1_DATE (-1 は空き)
			-1, -1				// SAVE1_DATE
		};

		// sysSave_.strs の初期値 (SYSSAVES_* 順)
		public static string[] defSysSaveS_ = {
			"", "",	// AUTO1_NAME
			"", "",	// SAVE1_NAME
			"", "",	// AUTO1_MONEY
			"", "",	// SAVE1_MONEY
			"", ""	// HIGHSCORE_NAME
		};

		// 旅館の名前に使えない言葉
		public static string[] ngWords_ = { "fuck", "shit", "死ね", "傻逼" };

		// ゲームのセーブに書く AppData のフィールド (データの行は GetDataLists)。ゲームの状態を足したらここに名前を足す
		public static string[] saveFields_ = {
			"save_", "map_", "haveChipModels_", "stock_", "humans_", "customerTask_", "customerSlot_",
			"reserveCustomerNum_", "lodgingLog_", "recordReports_", "delayEvents_", "executedEvents_", "popupScriptBuffer_"
		};

		/** 行ごとにセーブするデータ一覧 (ほかの物からは一覧と添字で指す) */
		private System.Array[] GetDataLists ()
		{
			// The order and count of these lists are part of the record layout, and LoadGame reads
			// them back in this same order.
			return new System.Array[] {
				characters_, chipModels_, itemData_, investData_, efficacyData_,
				guideBookData_, combinationData_, customerZone_, eventData_
			};
		}

		/** 新しいゲームを始める (名前に使えない言葉があれば false) */
		public bool NewGame (int slot, string name)
		{
			// The check is a case-insensitive substring match. When it matches, nothing is reset
			// or written.
			string lower = name.ToLower ();
			for (int i = 0; i < ngWords_.Length; i++) {
				if (lower.IndexOf (ngWords_ [i]) >= 0)
					return false;
			}
			ResetData ();
			// Each array is sized to its last index + 1.
			save_ = new SaveRecord (SAVEI_EFFORT_YINDAO + 1, SAVEL_MONEY + 1, SAVES_BEST_MOOD + 1, 0);
			save_.strs [SAVES_NAME] = name;
			save_.lngs [SAVEL_MONEY] = NEWGAME_MONEY;
			save_.ints [SAVEI_MONTH] = NEWGAME_MONTH;
			save_.ints [SAVEI_WEEK] = NEWGAME_WEEK;
			save_.ints [SAVEI_TIME] = NEWGAME_TIME;
			humans_ = new Vector ();
			customerTask_ = new Vector ();
			// There are three advertising slots, and -1 marks a slot as empty.
			customerSlot_ = new int[]{ -1, -1, -1 };
			reserveCustomerNum_ = new int[characters_.Length];
			effect_ = new Vector ();
			destructSmokes_ = new Vector ();
			lodgingLog_ = new Vector ();
			delayEvents_ = new Vector ();
			executedEvents_ = new Vector ();
			popupScriptBuffer_ = new Vector ();
			popupMessages_ = new Vector ();
			// Holds two terms, each with two report types of REPORTFLAGS.Length counters, indexed
			// by AddReport as [term][type][kind].
			recordReports_ = new long[2][][];
			for (int i = 0; i < recordReports_.Length; i++)
				recordReports_ [i] = new long[][]{ new long[REPORTFLAGS.Length], new long[REPORTFLAGS.Length] };
			// The map must exist before the cursor is placed, because the cursor position comes
			// from its entrance.
			NewMap ();
			// カーソルは玄関
			game.Building lobby = map_.GetTypeMapChips (data.ChipModel.TYPE_ENTRANCE) [0];
			int[] center = GetCellCenter (lobby.xi_, lobby.yi_);
			save_.ints [SAVEI_CURSOR_X] = center [0];
			save_.ints [SAVEI_CURSOR_Y] = center [1];
			GameForm.effortSave = new int[GameForm.effortSave.Length];
			// このスロットのセーブは上書きされる
			sysSave_.ints [SYSSAVEI_CURRENT_SAVE] = slot;
			// -1 marks a date slot as empty, as in defSysSaveI_, so both of this slot's old
			// summaries disappear.
			sysSave_.ints [SYSSAVEI_AUTO1_DATE + slot] = -1;
			sysSave_.ints [SYSSAVEI_SAVE1_DATE + slot] = -1;
			SaveSystem ();
			// Both records for the slot are overwritten with empty data, so the old game in that
			// slot is gone.
			RecordStore.WriteRecord (RS_SYSTEM, RSSYS_AUTO1 + slot, new byte[0]);
			RecordStore.WriteRecord (RS_SYSTEM, RSSYS_SAVE1 + slot, new byte[0]);
			return true;
		}

		/** スロットのゲーム (auto は中断データ) を読む */
		public void LoadGame (int slot, bool auto)
		{
			// Selects the interrupted-game record or the normal record for the given slot.
			byte[] data = RecordStore.ReadRecord (RS_SYSTEM, (auto ? RSSYS_AUTO1 : RSSYS_SAVE1) + slot);
			ResetData ();
			System.Array[] rows = GetDataLists ();
			BeginRead (data, rows);
			// The stored version is read and discarded.
			ReadInt ();		// APPLI_VERSION
			for (int i = 0; i < rows.Length; i++) {
				// The count is read from the record, but the elements are filled into the lists
				// built by this program. A record with more elements than a list holds would index
				// past its end.
				for (int j = 0, n = ReadInt (); j < n; j++)
					ReadFields (rows [i].GetValue (j));
			}
			ReadFields (this);
			EndRead ();
			// Popups, effects and smoke are not saved, so they start empty after loading.
			popupMessages_ = new Vector ();
			effect_ = new Vector ();
			destructSmokes_ = new Vector ();
			GameForm.effortSave = new int[GameForm.effortSave.Length];
			sysSave_.ints [SYSSAVEI_CURRENT_SAVE] = slot;
			SaveSystem ();
		}

		public void SaveGame ()
		{
			SaveGame (false);
		}

		/** 今のスロットにセーブする (auto は中断データ)。タイトルに出す概要はシステムのセーブに書く */
		public void SaveGame (bool auto)
		{
			// Writes to the slot last chosen by NewGame or LoadGame.
			int slot = sysSave_.ints [SYSSAVEI_CURRENT_SAVE];
			System.Array[] rows = GetDataLists ();
			saveLine_ = 1;
			BeginWrite (rows);
			WriteInt (APPLI_VERSION);
			for (int i = 0; i < rows.Length; i++) {
				saveLine_ = 10 + i;
				WriteInt (rows [i].Length);
				for (int j = 0; j < rows [i].Length; j++)
					WriteFields (rows [i].GetValue (j));
			}
			WriteInt (saveFields_.Length);
			for (int i = 0; i < saveFields_.Length; i++) {
				saveLine_ = 100 + i;
				WriteName (saveFields_ [i]);
				WriteValue (FindField (GetType (), saveFields_ [i]).GetValue (this));
			}
			saveLine_ = 2;
			RecordStore.WriteRecord (RS_SYSTEM, (auto ? RSSYS_AUTO1 : RSSYS_SAVE1) + slot, EndWrite ());
			saveLine_ = 3;
			// The date is packed as year*10000 + month*100 + week. For example, year 3, month 4,
			// week 2 gives 30402.
			sysSave_.ints [(auto ? SYSSAVEI_AUTO1_DATE : SYSSAVEI_SAVE1_DATE) + slot] =
				save_.ints [SAVEI_YEAR] * 10000 + save_.ints [SAVEI_MONTH] * 100 + save_.ints [SAVEI_WEEK];
			sysSave_.strs [(auto ? SYSSAVES_AUTO1_NAME : SYSSAVES_SAVE1_NAME) + slot] = save_.strs [SAVES_NAME];
			// Money is stored as text in the system strings.
			sysSave_.strs [(auto ? SYSSAVES_AUTO1_MONEY : SYSSAVES_SAVE1_MONEY) + slot] = JString.ValueOf (save_.lngs [SAVEL_MONEY]);
			SaveSystem ();
		}

		public void SaveSystem ()
		{
			// Passes null because the system record has no data lists.
			BeginWrite (null);
			WriteValue (sysSave_);
			RecordStore.WriteRecord (RS_SYSTEM, RSSYS_SYSTEM, EndWrite ());
		}

		/** 起動時: システムのセーブを読む (無ければ初期値) */
		public void LoadSystem ()
		{
			byte[] data = RecordStore.ReadRecord (RS_SYSTEM, RSSYS_SYSTEM);
			// A missing or empty record gets default values, which are not written until the next
			// SaveSystem.
			if (data == null || data.Length == 0) {
				// The +2 on each size holds two slots per per-slot field, matching the pairs in
				// the default tables.
				sysSave_ = new SaveRecord (SYSSAVEI_SAVE1_DATE + 2, SYSSAVEL_HIGHSCORE + 2, SYSSAVES_HIGHSCORE_NAME + 2, SYSSAVEB_EFFICACIES_FEMALE + 1);
				System.Array.Copy (defSysSaveI_, sysSave_.ints, defSysSaveI_.Length);
				System.Array.Copy (defSysSaveS_, sysSave_.strs, defSysSaveS_.Length);
				return;
			}
			BeginRead (data, null);
			sysSave_ = (SaveRecord)ReadValue ();
			EndRead ();
		}
	}
}
