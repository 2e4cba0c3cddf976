/*
 * Holds one investment request from a table row. It carries its progress state, cost, client and
 * invited character, and the development and reappearance timing. It also holds the scripts for
 * finding, investing, finishing, success and failure, and the appearance timing with its
 * conditions.
 */
namespace data
{
	//______________________________________________________
	//		投資（依頼）
	public class InvestData
	{
		// 状態
		public const int STATE_UNFINDED = 0;
		public const int STATE_FINDED = 1;		// 依頼が来ている
		public const int STATE_DEVELOP = 2;		// 投資済み、開発中
		public const int STATE_EXECUTE = 3;		// 招待客が来る途中
		public const int STATE_COMPLETE = 4;

		// 種類
		public const int TYPE_NORMAL = 0;
		public const int TYPE_INVITE = 1;		// 客を招待する

		// 依頼の更新タイミング（AppData.UpdateFindInvest）
		public const int UPDATE_3MONTH = 0;
		public const int UPDATE_EVERY = 1;

		public int id_;
		public string name_;
		public string explain_;
		public int icon_;
		public int state_;
		public bool new_;
		public int type_;
		public int cost_;
		public int client_;					// 依頼主のキャラクター
		public int inviteChara_;			// 招待するキャラクター（-1は無し）
		public int developTime_;			// 秒
		public int developTimeMax_;
		public int finishTime_;
		public int reAppearCount_;
		public int reAppearCountMax_;		// -1 は無制限
		public int reAppearInterval_;
		public int reAppearTime_;
		public int[][] findScript_;
		public int[][] investScript_;
		public int[][] finishScript_;
		public int[][] successScript_;
		public int[][] failureScript_;
		public int updateTiming_;			// 依頼が来る時機 UPDATE_*（-1 はスクリプトだけ）
		public int[][] termsScript_;		// その条件

		// 表の１行（tables/invest.txt）
		public InvestData(int index, string row)
		{
			string[] c = DataRow.Split(row);
			id_ = index;
			name_ = c[0];
			icon_ = DataRow.Int(c[1]);
			type_ = DataRow.Int(c[2]);
			state_ = DataRow.Int(c[3]);
			cost_ = DataRow.Int(c[4]);
			client_ = DataRow.Int(c[5]);
			inviteChara_ = DataRow.Int(c[6]);
			// The column is in days and is stored in seconds: 3 days gives 3 * 24 * 60 * 60 =
			// 259200.
			developTimeMax_ = DataRow.Int(c[7]) * 24 * 60 * 60;
			// -1 marks no finish time yet.
			finishTime_ = -1;
			int[] re = DataRow.Ints(c[8]);
			// The reappear column needs two numbers: the maximum count (-1 for no limit) and the
			// interval.
			reAppearCountMax_ = re[0];
			reAppearInterval_ = re[1];
			findScript_ = DataRow.Lines(c[9]);
			investScript_ = DataRow.Lines(c[10]);
			finishScript_ = DataRow.Lines(c[11]);
			successScript_ = DataRow.Lines(c[12]);
			failureScript_ = DataRow.Lines(c[13]);
			// The first number of the column becomes updateTiming_ and the remaining lines become
			// termsScript_; "-" gives -1 and no conditions.
			termsScript_ = DataRow.Find(c[14], out updateTiming_);
			explain_ = c[15];
		}
	}
}
