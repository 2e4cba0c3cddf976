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

		public CombinationData(int index, string row)
		{
			throw new System.NotImplementedException();
		}

		public bool Check(int flag)
		{
			return (flag_ & flag) != 0;
		}

		// 中心の施設名
		public string GetFacilityName()
		{
			throw new System.NotImplementedException();
		}

		// 効果範囲の表示
		public string GetEffectRange()
		{
			throw new System.NotImplementedException();
		}
	}
}
