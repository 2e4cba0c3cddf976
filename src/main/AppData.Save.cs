namespace main
{
	// ニューゲーム・セーブ・ロード
	public partial class AppData
	{
		public int saveLine_;

		// sysSave_.strs の初期値 (SYSSAVES_* 順)
		public static string[] defSysSaveS_ = {
			"", "",	// AUTO1_NAME
			"", "",	// SAVE1_NAME
			"", "",	// AUTO1_MONEY
			"", "",	// SAVE1_MONEY
			"", ""	// HIGHSCORE_NAME
		};

		public bool NewGame (int slot, string name)
		{
			throw new System.NotImplementedException ();
		}

		public void LoadGame (int slot, bool auto)
		{
			throw new System.NotImplementedException ();
		}

		public void SaveGame ()
		{
			SaveGame (false);
		}

		public void SaveGame (bool auto)
		{
			throw new System.NotImplementedException ();
		}

		public void SaveSystem ()
		{
			throw new System.NotImplementedException ();
		}
	}
}
