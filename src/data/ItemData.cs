/*
 * Holds one item, either a consumable sold by the merchant or a build ticket, from a table row. It
 * carries the price, stock and arrival settings, the purchase and execution scripts, and the find
 * timing with its conditions. For each group of facility IDs it keeps the effect pairs the item
 * applies there. SearchFacility maps a chip model ID to its effect group.
 */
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
		public int[][] useFacilities_;		// useEffect_ と同じ並びの、使える施設ID
		public int findTiming_;				// 商人が見つける時機 AppData.TIMING_*（-1 はスクリプトだけ）
		public int[][] findTermsScript_;	// その条件

		// 表の列（tables/item.txt）
		public const int COL_STOCK = 5;		// 始めの所持数（ResetData が stock_ に入れる）

		public ItemData(int index, string row)
		{
			string[] c = DataRow.Split(row);
			id_ = index;
			name_ = c[0];
			icon_ = DataRow.Int(c[1]);
			category_ = DataRow.Int(c[2]);
			// 'A', 'I' and 'U' set FLAG_AUTO_ARRIVAL, FLAG_INFINITY and FLAG_UNIQUE in that order.
			flag_ = DataRow.Flags(c[3], "AIU");
			state_ = DataRow.Int(c[4]);
			// Column COL_STOCK is skipped here and read by other code.
			price_ = DataRow.Int(c[6]);
			saleNum_ = DataRow.Int(c[7]);
			purchaseData_ = DataRow.Ints(c[8]);
			arrivalData_ = DataRow.Ints(c[9]);
			purchaseScript_ = DataRow.Lines(c[10]);
			execsScript_ = DataRow.Lines(c[11]);
			findTermsScript_ = DataRow.Find(c[12], out findTiming_);
			// 使う所 "施設ID..=効果コード 値 ..;..."
			string[] slots = c[13] == "-" ? new string[0] : c[13].Split(';');
			// "3 4=1 10 2 5;7=1 20" gives useFacilities_ {{3, 4}, {7}} and useEffect_ {{{1, 10},
			// {2, 5}}, {{1, 20}}}; each slot needs an '=' or indexing a[1] fails.
			useFacilities_ = new int[slots.Length][];
			useEffect_ = new int[slots.Length][][];
			for (int i = 0; i < slots.Length; i++) {
				string[] a = slots[i].Split('=');
				useFacilities_[i] = DataRow.Ints(a[0]);
				useEffect_[i] = DataRow.Pairs(a[1]);
			}
			explain_ = c[14];
		}

		public bool Check(int flag)
		{
			return (flag_ & flag) != 0;
		}

		public bool CheckCategory(int flag)
		{
			// category_ indexes CategoryData.FLAGS directly, so it must be one of the defined
			// category IDs.
			return (CategoryData.FLAGS[category_] & flag) != 0;
		}

		// 購入価格
		public int GetPurchaseCost()
		{
			// Returns price_ as stored, without applying purchaseData_.
			return price_;
		}

		// useEffect_ の何番目がその施設用か（無ければ-1）
		public int SearchFacility(int chipModelId)
		{
			// Returns the first slot whose ID list contains the chip model, so an ID listed in two
			// slots always resolves to the earlier one.
			for (int i = 0; i < useFacilities_.Length; i++) {
				if (main.AppData.SearchInteger(useFacilities_[i], chipModelId) != -1) {
					return i;
				}
			}
			return -1;
		}
	}
}
