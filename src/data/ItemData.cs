namespace data
{
	//______________________________________________________
	//		アイテム（商人が売る品物・建設券）
	public class ItemData
	{
		// 状態
		public const int STATE_UNFINDED = 0;
		public const int STATE_FINDED = 1;

		// フラグ
		public const int FLAG_AUTO_ARRIVAL = 1 << 0;	// 月ごとに入荷する
		public const int FLAG_INFINITY = 1 << 1;		// 何度使っても効果が減らない
		public const int FLAG_UNIQUE = 1 << 2;			// 在庫・所持数を表示しない

		// purchaseData_ の並び
		public const int PURCHASE_RAISE = 0;			// 購入ごとの値上げ額
		public const int PURCHASE_NUM = 1;				// 一度に入荷する数

		// arrivalData_ の並び
		public const int ARRIVAL_INTERVAL = 0;			// 入荷間隔（月）
		public const int ARRIVAL_MAX = 1;				// 入荷数の上限
		public const int ARRIVAL_THROW_INTERVAL = 2;	// 売れ残りを下げるまでの月数
		public const int ARRIVAL_DIFFICULTY = 3;		// 入荷の難しさ

		public int id_;
		public string name_;
		public string explain_;
		public int icon_;
		public int category_;				// CategoryData.ID_*
		public int flag_;
		public int state_;
		public bool new_;
		public int price_;
		public int saleNum_;				// 商人の在庫（-1は無制限）
		public int buyNum_;					// 購入回数
		public int useNum_;					// 使用回数
		public int[] purchaseData_;			// PURCHASE_*
		public int[] arrivalData_;			// ARRIVAL_*
		public int arrivalMonth_;
		public int[][] purchaseScript_;		// 購入時
		public int[][] execsScript_;
		public int[][][] useEffect_;		// 施設ごとの {効果コード, 値} の並び

		public ItemData(int index, string row)
		{
			throw new System.NotImplementedException();
		}

		public bool Check(int flag)
		{
			return (flag_ & flag) != 0;
		}

		public bool CheckCategory(int flag)
		{
			throw new System.NotImplementedException();
		}

		// 購入価格
		public int GetPurchaseCost()
		{
			throw new System.NotImplementedException();
		}

		// useEffect_ の何番目がその施設用か（無ければ-1）
		public int SearchFacility(int chipModelId)
		{
			throw new System.NotImplementedException();
		}
	}
}
