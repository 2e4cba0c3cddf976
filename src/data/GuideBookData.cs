/*
 * Holds one guidebook from a table row and its voting cycle. Entry starts a fresh round by
 * clearing the collected votes and building vote points. Publish adds up the vote points and sorts
 * the votes from highest to lowest. From the score against rankScore_ and hotels_ it sets the
 * ranking and returns the prize list. The previous score and ranking are kept for comparison.
 */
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
		/// <summary>
		/// Publish casts every element of votes_ to object[] and this slot to int[], so any vote
		/// with another shape makes the cast fail.
		/// </summary>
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
		public int ranking_;				// -1 は未掲載
		public int lastRanking_;
		public bool acquiredTrophy_;
		public Vector votes_;
		public Vector buildingVotePoints_;
		public int[][] trophyScript_;
		public int[][] hintScript_;
		public int rankScore_;				// 1位になる点数
		public int[] prizeMoney_;			// 順位ごとの賞金（1位から）
		public int[] prizeItems_;			// 1位の副賞 {アイテムID, 数} の並び

		// 表の１行（tables/guidebook.txt）
		public GuideBookData(int index, string row)
		{
			string[] c = DataRow.Split(row);
			id_ = index;
			name_ = c[0];
			icon_ = DataRow.Int(c[1]);
			trophyIcon_ = DataRow.Int(c[2]);
			flag_ = DataRow.Flags(c[3], "S");
			state_ = DataRow.Int(c[4]);
			circulation_ = DataRow.Int(c[5]);
			hotels_ = DataRow.Int(c[6]);
			publishInterval_ = DataRow.Int(c[7]);
			rankScore_ = DataRow.Int(c[8]);
			prizeMoney_ = DataRow.Ints(c[9]);
			prizeItems_ = DataRow.Ints(c[10]);
			trophyScript_ = DataRow.Lines(c[11]);
			hintScript_ = DataRow.Lines(c[12]);
			explain_ = c[13];
			// Score and both rankings start at -1 until the first Publish.
			score_ = -1;
			lastScore_ = -1;
			ranking_ = -1;
			lastRanking_ = -1;
			votes_ = new Vector();
			buildingVotePoints_ = new Vector();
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

		// エントリーする：次の号に向けて票を集め直す
		public void Entry()
		{
			entry_ = true;
			passageMonth_ = 0;
			// Counts every entry, including the first one.
			reEntryCount_++;
			votes_ = new Vector();
			buildingVotePoints_ = new Vector();
		}

		// 発行：票を数えて点数と順位を決め、賞品 {アイテムID（-1はお金）, 数} の並びを返す
		public int[][] Publish()
		{
			// The previous results are saved before being overwritten, so after a first Publish
			// the last values stay -1.
			lastScore_ = score_;
			lastRanking_ = ranking_;
			points_ = 0;
			for (int i = 0; i < votes_.Size(); i++) {
				// Sums VOTEINT_POINT over all votes; with no votes points_ is 0.
				points_ += ((int[])((object[])votes_.ElementAt(i))[VOTE_INTARY])[VOTEINT_POINT];
			}
			// 点の高い票から並べる
			for (int i = 0; i < votes_.Size() - 1; i++) {
				for (int j = votes_.Size() - 1; j > i; j--) {
					object[] a = (object[])votes_.ElementAt(j - 1);
					object[] b = (object[])votes_.ElementAt(j);
					// Swapping only when strictly less keeps votes with equal points in their
					// original order.
					if (((int[])a[VOTE_INTARY])[VOTEINT_POINT] < ((int[])b[VOTE_INTARY])[VOTEINT_POINT]) {
						votes_.SetElementAt(b, j - 1);
						votes_.SetElementAt(a, j);
					}
				}
			}
			score_ = points_;
			// 1位の点数に足りない分だけ順位が下がる（票が無ければ最下位）
			if (score_ >= rankScore_) {
				ranking_ = 1;
			} else {
				// With rankScore_ 100, hotels_ 50 and score 60: 2 + 40 * 48 / 100 = 21; score 0
				// gives 2 + 48 = 50, the last place.
				ranking_ = 2 + (rankScore_ - score_) * (hotels_ - 2) / rankScore_;
			}
			Vector prizes = new Vector();
			// Rankings past the prizeMoney_ list get no prize at all, and an empty array is
			// returned; ranking 2 with prizeMoney_ {1000, 500} returns {{-1, 500}}.
			if (ranking_ <= prizeMoney_.Length) {
				prizes.AddElement(new int[]{ -1, prizeMoney_[ranking_ - 1] });
				// The extra items are added only for first place, read two numbers at a time as
				// {item ID, count}.
				for (int i = 0; ranking_ == 1 && i < prizeItems_.Length; i += 2) {
					prizes.AddElement(new int[]{ prizeItems_[i], prizeItems_[i + 1] });
				}
			}
			int[][] list = new int[prizes.Size()][];
			for (int i = 0; i < list.Length; i++) {
				list[i] = (int[])prizes.ElementAt(i);
			}
			return list;
		}
	}
}
