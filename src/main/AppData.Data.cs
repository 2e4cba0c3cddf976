/*
 * Rebuilds the game's data lists from embedded text tables. ResetData reads each table with
 * ReadTable and turns every row into an object with MakeRows, passing the row's index and text.
 * The chip and character lists then go through AdjustDataList, so their per-ID arrays match the
 * lengths of the zone, efficacy, guidebook and item lists. Those lists must be built first, and
 * the order of ResetData keeps that.
 */
using data;

namespace main
{
	// データ一覧
	public partial class AppData
	{
		// AdjustDataList の種類 (DATA_CHARA は AppData.Defs.cs)
		public const int DATA_CHIP = 1;

		public string[] characterSource_;
		public Character[] characters_;
		public ChipModel[] chipModels_;
		public ItemData[] itemData_;
		public InvestData[] investData_;
		public EfficacyData[] efficacyData_;
		public GuideBookData[] guideBookData_;
		public CombinationData[] combinationData_;
		public CustomerZone[] customerZone_;
		public EventData[] eventData_;

		public static string[] talks_;
		public string[] eventMsgs_;
		public string[] newsTexts_;
		public string[] manualTexts_;

		// 行が持つ「ほかの一覧のID ごとの配列」を、その一覧の長さにそろえる
		public object[] AdjustDataList (object[] list, int kind)
		{
			// Works on the array in place and returns the same reference, so callers cast it back
			// to its element type.
			for (int i = 0; i < list.Length; i++) {
				if (kind == DATA_CHARA) {
					Character c = (Character)list [i];
					c.guideVotingRatio_ = DataRow.Fit (c.guideVotingRatio_, guideBookData_.Length);
				} else if (kind == DATA_CHIP) {
					ChipModel m = (ChipModel)list [i];
					m.customerZoneAffinity_ = DataRow.Fit (m.customerZoneAffinity_, customerZone_.Length);
					m.efficacies_ = DataRow.Fit (m.efficacies_, efficacyData_.Length);
					// Always a fresh array of zeros with one slot per item row, so any earlier
					// counts are dropped.
					m.itemUseNum_ = new sbyte[itemData_.Length];
				}
			}
			return list;
		}

		// 表からデータを作り直す (起動時、ニューゲームとロードの前)。所持数 stock_ と haveChipModels_ も始めの値にする
		public void ResetData ()
		{
			string[] items = ReadTable ("item");
			string[] chips = ReadTable ("chip");
			customerZone_ = MakeRows (ReadTable ("zone"), (i, r) => new CustomerZone (i, r));
			efficacyData_ = MakeRows (ReadTable ("efficacy"), (i, r) => new EfficacyData (i, r));
			guideBookData_ = MakeRows (ReadTable ("guidebook"), (i, r) => new GuideBookData (i, r));
			itemData_ = MakeRows (items, (i, r) => new ItemData (i, r));
			// This must run after zones, efficacies and items exist, and the characters below
			// after guidebooks, because AdjustDataList reads those lengths.
			chipModels_ = (ChipModel[])AdjustDataList (MakeRows (chips, (i, r) => new ChipModel (i, r)), DATA_CHIP);
			investData_ = MakeRows (ReadTable ("invest"), (i, r) => new InvestData (i, r));
			combinationData_ = MakeRows (ReadTable ("combination"), (i, r) => new CombinationData (i, r));
			eventData_ = MakeRows (ReadTable ("event"), (i, r) => new EventData (i, r));
			characterSource_ = ReadTable ("chara");
			characters_ = (Character[])AdjustDataList (MakeRows (characterSource_, (i, r) => new Character (i, r)), DATA_CHARA);
			// Starting counts come from the raw item and chip rows, one int per row, taken from
			// the COL_STOCK and COL_HAVE columns of the split text.
			stock_ = MakeRows (items, (i, r) => DataRow.Int (DataRow.Split (r) [ItemData.COL_STOCK]));
			haveChipModels_ = MakeRows (chips, (i, r) => DataRow.Int (DataRow.Split (r) [ChipModel.COL_HAVE]));

			talks_ = ReadTable ("talk");
			eventMsgs_ = ReadTable ("eventmsg");
			newsTexts_ = ReadTable ("news");
			manualTexts_ = ReadTable ("manual");
			EventData.stringTable_ = ReadTable ("string");
		}

		private static T[] MakeRows<T> (string[] rows, System.Func<int, string, T> make)
		{
			// Index i is the row's position after ReadTable dropped blank and # lines, so it
			// matches the list index.
			T[] list = new T[rows.Length];
			for (int i = 0; i < rows.Length; i++)
				list [i] = make (i, rows [i]);
			return list;
		}

		// 埋め込みの表 tables/<name>.txt の行。空行と # の行は飛ばし、行末の "\t#..." は注釈
		private static string[] ReadTable (string name)
		{
			System.IO.Stream st = typeof(AppData).Assembly.GetManifestResourceStream ("tables/" + name + ".txt");
			string text = new System.IO.StreamReader (st, System.Text.Encoding.UTF8).ReadToEnd ();
			System.Collections.Generic.List<string> rows = new System.Collections.Generic.List<string> ();
			foreach (string line in text.Split ('\n')) {
				string s = line.TrimEnd ('\r');
				// Only a tab followed by # starts a trailing note. For example, "a\tb\t# x" keeps
				// "a\tb", while a # without a tab before it stays in the row.
				int c = s.IndexOf ("\t#");
				if (c >= 0)
					s = s.Substring (0, c);
				if (s.Length > 0 && s [0] != '#')
					rows.Add (s);
			}
			return rows.ToArray ();
		}
	}
}
