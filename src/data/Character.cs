/*
 * Holds one character parsed from a tab-separated table row into public fields. The fields cover
 * customer-kind bit flags, age, money, popularity and the strictness of their orders. A
 * found/unfound state raises new_ the first time the character is found. A formula sets how much
 * estimation is needed before the next popularity step. Static tables give the visitor event
 * labels and the facility chip IDs used for day-trip interests.
 */
using main;

namespace data
{
	//______________________________________________________
	//		キャラクター（客層・登場人物）
	public class Character
	{
		// 状態
		public const int STATE_UNFINDED = 0;
		public const int STATE_FINDED = 1;

		// フラグ
		public const int FLAG_CUSTOMER = 1 << 0;	// お客
		public const int FLAG_SPECIAL = 1 << 1;		// 特別なお客
		public const int FLAG_KFAMILY = 1 << 2;
		public const int FLAG_GROUP = 1 << 3;		// 団体客

		// 年代（age_）
		public const int AGE_YOUNG = 0;
		public const int AGE_MIDDLE = 1;

		public const int POPULARITY_MAX = 100;

		// 来館時の出来事（Human.VisitorEventCheck のビット番号）
		public const int VISITOREVENT_LODGING = 0;
		public static string[] VISITOREVENTSTR = { "宿泊希望" };

		// 日帰り客の興味（Human.interests_ と同じ並び）
		public static int[] interestsFacilitys_ = {
			AppData.CHIP_BATH_MALE, AppData.CHIP_BATH_FEMALE, AppData.CHIP_LBATH_MALE, AppData.CHIP_LBATH_FEMALE,
			AppData.CHIP_SHOP_REGI, AppData.CHIP_BAR, AppData.CHIP_ESTHE_ROOM, AppData.CHIP_READING,
			AppData.CHIP_PINBALL, AppData.CHIP_PINGPONG_R, AppData.CHIP_KARAOKE, AppData.CHIP_FORTUNE,
		};

		public int id_;
		public string name_;
		public int flag_;
		public int state_;
		public bool new_;
		public int talk_;					// 会話の立ち絵（-1は無し）
		public int customerZone_;
		public int gender_;
		public int age_;
		public int income_;
		public int money_;
		public int firstMoney_;
		public int popularity_;
		public int estimation_;
		public int claimLevel_;				// 注文の厳しさ
		public int lodgingCount_;
		public int visitorEventType_;		// VISITOREVENTSTR の番号（-1は無し）
		public int[] guideVotingRatio_;		// ガイドブックごとの投票率
		public int[][] specialExecScript_;

		// 表の１行（tables/chara.txt）
		public Character(int index, string row)
		{
			// Columns are read by fixed position from 0 to 13, so a row with fewer tab-separated
			// cells fails on indexing.
			string[] c = DataRow.Split(row);
			id_ = index;
			name_ = c[0];
			// Each letter's position in "CSKG" is the shift of the matching FLAG_ constant: "CG"
			// gives 1|8 = 9, so the letters must keep the same order as the constants.
			flag_ = DataRow.Flags(c[1], "CSKG");
			state_ = DataRow.Int(c[2]);
			talk_ = DataRow.Int(c[3]);
			customerZone_ = DataRow.Int(c[4]);
			gender_ = DataRow.Int(c[5]);
			age_ = DataRow.Int(c[6]);
			income_ = DataRow.Int(c[7]);
			money_ = DataRow.Int(c[8]);
			// Keeps the table's starting money, so money_ can change while the first value stays
			// available.
			firstMoney_ = money_;
			popularity_ = DataRow.Int(c[9]);
			claimLevel_ = DataRow.Int(c[10]);
			visitorEventType_ = DataRow.Int(c[11]);
			guideVotingRatio_ = DataRow.Ints(c[12]);
			specialExecScript_ = DataRow.Lines(c[13]);
		}

		public bool Check(int flag)
		{
			return (flag_ & flag) != 0;
		}

		public void ChangeState(int state)
		{
			// The |= means new_ only turns on when leaving STATE_UNFINDED and is never cleared
			// here, so later state changes leave it as it was.
			new_ |= state_ == STATE_UNFINDED && state != STATE_UNFINDED;
			state_ = state;
		}

		public bool CheckNormalCustomer()
		{
			// A special customer also carrying FLAG_CUSTOMER is not counted as normal.
			return Check(FLAG_CUSTOMER) && !Check(FLAG_SPECIAL);
		}

		public bool CheckGroupCustomer()
		{
			return Check(FLAG_GROUP);
		}

		// 評価の上限（注文が厳しいほど、人気が高いほど、次の人気アップまでの評価が多い）
		public int GetEstimationMax()
		{
			// Integer division drops the remainder: claimLevel_ 2 and popularity_ 45 give 3 + 2 +
			// 4 = 9.
			return 3 + claimLevel_ + popularity_ / 10;
		}
	}
}
