/*
 * Describes one facility combination from a table row. A centre facility from facilities_ with the
 * needed surrounding facilities in range gets the listed effects. It can build a display name that
 * merges duplicate facility names and a text for the range.
 */
namespace data
{
	//______________________________________________________
	//		施設の組み合わせ（相性辞典）
	public class CombinationData
	{
		// 状態
		public const int STATE_UNFINDED = 0;
		public const int STATE_FINDED = 1;

		// フラグ
		public const int FLAG_MUTUAL = 1 << 0;	// 周囲の施設の側でも成立する

		public int id_;
		public int state_;
		public bool new_;
		public int flag_;
		public int[] facilities_;			// 中心の施設ID（いずれか）
		public int[] aroundFacility_;		// 周囲に必要な施設ID
		public string explain_;				// 効果
		public int range_;					// 効果範囲（中心の施設の周りのマス数）
		public int[][] effects_;			// 中心の施設への {効果コード, 値}（ItemData.useEffect_ と同じコード）

		// 表の１行（tables/combination.txt）
		public CombinationData(int index, string row)
		{
			string[] c = DataRow.Split(row);
			id_ = index;
			// 'M' is the only letter, so it sets FLAG_MUTUAL and every other character is ignored.
			flag_ = DataRow.Flags(c[0], "M");
			state_ = DataRow.Int(c[1]);
			facilities_ = DataRow.Ints(c[2]);
			aroundFacility_ = DataRow.Ints(c[3]);
			range_ = DataRow.Int(c[4]);
			effects_ = DataRow.Pairs(c[5]);
			explain_ = c[6];
		}

		public bool Check(int flag)
		{
			return (flag_ & flag) != 0;
		}

		// 中心の施設名（向きちがいなど同じ名前は一度だけ）
		public string GetFacilityName()
		{
			ChipModel[] models = main.AppData.GetInstance().chipModels_;
			string s = models[facilities_[0]].name_;
			for (int i = 1; i < facilities_.Length; i++) {
				string name = models[facilities_[i]].name_;
				// Each new name is compared against the names joined so far, so facilities named
				// A, A, B give "A／B"; at least one facility ID is needed for the first lookup.
				if (System.Array.IndexOf(s.Split('／'), name) < 0) {
					s += "／" + name;
				}
			}
			return s;
		}

		// 効果範囲の表示
		public string GetEffectRange()
		{
			// A range_ of 2 gives "周囲2マス".
			return "周囲" + range_ + "マス";
		}
	}
}
