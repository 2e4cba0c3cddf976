namespace data
{
	//______________________________________________________
	//		アイテムのカテゴリ（ItemData.category_ の値）
	public class CategoryData
	{
		// カテゴリID
		public const int ID_ITEM = 0;			// 消耗品（stock_ で数える）
		public const int ID_BUILD = 1;			// 建設券（purchaseScript_[0][1] が施設ID）

		// フラグ（ItemData.CheckCategory）
		public const int FLAG_SALE = 1 << 0;	// 商人が売る

		// カテゴリIDごとのフラグ
		public static readonly int[] FLAGS = { FLAG_SALE, FLAG_SALE };
	}
}
