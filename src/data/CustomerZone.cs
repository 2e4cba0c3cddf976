/*
 * Holds one customer zone's ID and age label, plus a fixed grid pairing the male and female zone
 * IDs for each age.
 */
namespace data
{
	//______________________________________________________
	//		客層
	public class CustomerZone
	{
		// 年代ごとの行、列は男性・女性の客層ID
		public static int[][] GENDER_SEPARATE_LIST = new int[][]{
			new int[]{0, 1},
			new int[]{2, 3},
			new int[]{4, 5},
		};

		public int id_;
		public string age_;			// 年代の表示名

		// 表の１行（tables/zone.txt）
		public CustomerZone(int index, string row)
		{
			id_ = index;
			// Only the first column is kept; any further columns in the row are ignored.
			age_ = DataRow.Split(row)[0];
		}
	}
}
