/*
 * Holds one hot-spring efficacy from a table row, with its found state and the scripts run on
 * discovery and on selection.
 */
namespace data
{
	//______________________________________________________
	//		温泉の効能
	public class EfficacyData
	{
		/// <summary>
		/// Upper bound for per-efficacy values such as ChipModel.efficacies_.
		/// </summary>
		public const int RANK_MAX = 5;

		// 状態
		public const int STATE_UNFINDED = 0;
		public const int STATE_FINDED = 1;

		public int id_;
		public string name_;
		public string explain_;
		public int state_;
		public int[][] findScript_;			// 発見時
		public int[][] selectScript_;		// 効能ページで選んだ時

		// 表の１行（tables/efficacy.txt）
		public EfficacyData(int index, string row)
		{
			string[] c = DataRow.Split(row);
			id_ = index;
			name_ = c[0];
			state_ = DataRow.Int(c[1]);
			findScript_ = DataRow.Lines(c[2]);
			selectScript_ = DataRow.Lines(c[3]);
			explain_ = c[4];
		}
	}
}
