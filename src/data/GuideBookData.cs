using java.util;

namespace data
{
	//______________________________________________________
	//		ガイドブック
	public class GuideBookData
	{
		public const int ID_CHOUNAI = 0;		// 町内の本

		// 状態
		public const int STATE_UNFINDED = 0;
		public const int STATE_FINDED = 1;

		// フラグ
		public const int FLAG_SPECIAL = 1 << 0;

		// votes_ の要素 object[] の並び
		public const int VOTE_VISIT = 0;		// string 感想
		public const int VOTE_INTARY = 1;		// int[VOTEINT_*]
		public const int VOTEINT_CHARA = 0;
		public const int VOTEINT_POINT = 1;

		public int id_;
		public string name_;
		public string explain_;
		public int icon_;
		public int trophyIcon_;
		public int flag_;
		public int state_;
		public bool new_;
		public int circulation_;			// 発行部数（万部）
		public int hotels_;					// 掲載店舗数
		public int publishInterval_;		// 発行間隔（月）
		public int passageMonth_;
		public bool entry_;					// エントリー中
		public int reEntryCount_;
		public int score_;
		public int points_;
		public int lastScore_;				// -1 は無し
		public int ranking_;				// -1 は圏外
		public int lastRanking_;
		public bool acquiredTrophy_;
		public Vector votes_;
		public Vector buildingVotePoints_;
		public int[][] trophyScript_;
		public int[][] hintScript_;

		public GuideBookData(int index, string row)
		{
			throw new System.NotImplementedException();
		}

		public bool Check(int flag)
		{
			return (flag_ & flag) != 0;
		}

		public void ChangeState(int state)
		{
			new_ |= state_ == STATE_UNFINDED && state != STATE_UNFINDED;
			state_ = state;
		}

		public void Entry()
		{
			throw new System.NotImplementedException();
		}

		// 発行：賞品 {アイテムID（-1はお金）, 数} の並びを返す
		public int[][] Publish()
		{
			throw new System.NotImplementedException();
		}
	}
}
