/*
 * Describes one kind of map chip, such as a facility or ground, read from a tab-separated table
 * row. It holds size and multi-cell structure, build and walk flags, costs and earnings, mood and
 * per-zone affinity, along with running use and profit counters. It shares the same found/new
 * state logic as the other data rows. Its width and height come from the structure grid when that
 * grid has more than one cell, and otherwise from the stated size.
 */
namespace data
{
	//______________________________________________________
	//		マップチップの種類（施設・地面など）
	public class ChipModel
	{
		// 状態
		public const int STATE_UNFINDED = 0;
		public const int STATE_FINDED = 1;

		// 種類（type_、0はその他）
		public const int TYPE_GUEST_ROOM = 1;
		public const int TYPE_BATH = 2;
		public const int TYPE_BATHHOUSE = 3;
		public const int TYPE_DINING = 4;
		public const int TYPE_ENTRANCE = 5;
		public const int TYPE_GATE = 6;

		// フラグ
		public const int FLAG_BUILD_ENABLE = 1 << 0;		// 建設できる
		public const int FLAG_VISIT = 1 << 1;				// お客が利用する
		public const int FLAG_SELECT = 1 << 2;				// 情報を開ける
		public const int FLAG_UNIQUE = 1 << 3;				// 所持数だけ建てられる
		public const int FLAG_WALK = 1 << 4;				// 歩ける
		public const int FLAG_ROAD = 1 << 5;
		public const int FLAG_ROAD_CHECK = 1 << 6;
		public const int FLAG_CONTINUE = 1 << 7;			// 道のように引いて建設する
		public const int FLAG_DESTRUCT = 1 << 8;			// 撤去できる
		public const int FLAG_GARDEN = 1 << 9;
		public const int FLAG_LAMP = 1 << 10;
		public const int FLAG_LIGHT = 1 << 11;
		public const int FLAG_LOWEST = 1 << 12;				// 一番下に描く
		public const int FLAG_LODGING_CUSTOMER = 1 << 13;	// 宿泊客だけが利用する

		// data_ の並び
		public const int DATA_BATHHOUSE_GENDER = 0;

		// 相性（customerZoneAffinity_）
		public const int AFFINITY_UNIT = 10;				// ハート半分
		/// <summary>
		/// With AFFINITY_UNIT at 10, the maximum of 100 is ten half-hearts.
		/// </summary>
		public const int AFFINITY_MAX = 100;

		public int id_;
		public string name_;
		public string explain_;
		public int type_;
		public int category_;				// 建設タブ
		public int sort_;					// 一覧の並び順
		public int flag_;
		public int state_;
		public bool new_;
		public int seb_;					// 100以上は季節のリソース
		public int frame_;
		public int depth_;
		public int sizeWidth_;
		public int sizeHeight_;
		public int[][] structure_;			// 複数チップの構成（施設ID）
		public int[][] structureTest_;
		public int[][] placements_;			// 配置物の位置 {x, y}
		public int[] buildGrounds_;			// 建設できる地面
		public int[][] removalTermScript_;	// 撤去の条件
		public int[] data_;					// DATA_*
		public int useTime_;
		public int animationInterval_;
		public int price_;
		public int removal_;				// 撤去費
		public int upkeep_;					// 月々の維持費
		public int earnings_;
		public int earningsMax_;
		public int bonusEarnings_;
		public int satisfaction_;
		public int bonusSatisfaction_;
		public int mood_;					// 景色
		public int moodBonus_;
		public int[] customerZoneAffinity_;	// 客層ごと 0..AFFINITY_MAX
		public int[] efficacies_;			// 効能ごと 0..EfficacyData.RANK_MAX
		public sbyte[] itemUseNum_;			// アイテムごとの使用回数
		public int useNum_;					// 利用回数
		public int thisMonthProfit_;
		public int lastMonthProfit_;		// -1 は無し

		// 表の列（tables/chip.txt）
		public const int COL_HAVE = 6;		// 始めの所持数（ResetData が haveChipModels_ に入れる）

		public ChipModel(int index, string row)
		{
			string[] c = DataRow.Split(row);
			id_ = index;
			name_ = c[0];
			type_ = DataRow.Int(c[1]);
			category_ = DataRow.Int(c[2]);
			sort_ = DataRow.Int(c[3]);
			// The fourteen letters map in order to FLAG_BUILD_ENABLE through
			// FLAG_LODGING_CUSTOMER, so 'B' sets bit 0 and 'Q' sets bit 13; reordering the letters
			// or constants breaks saved tables.
			flag_ = DataRow.Flags(c[4], "BVSUWRCNDGLTOQ");
			state_ = DataRow.Int(c[5]);
			// Column COL_HAVE is skipped here and read by other code.
			seb_ = DataRow.Int(c[7]);
			// The size column needs at least two numbers (width, height), and the use column below
			// needs two (use time, animation interval), or indexing fails.
			int[] size = DataRow.Ints(c[8]);
			sizeWidth_ = size[0];
			sizeHeight_ = size[1];
			// "-" makes a one-cell structure holding this chip's own index, which GetWidthNum and
			// GetHeightNum treat as single and fall back to sizeWidth_ and sizeHeight_.
			structure_ = c[9] == "-" ? new int[][]{ new int[]{ index } } : DataRow.Lines(c[9]);
			// Both fields refer to the same array object, so writing into the cells of one shows
			// through the other until either field is reassigned.
			structureTest_ = structure_;
			buildGrounds_ = DataRow.Ints(c[10]);
			data_ = DataRow.Ints(c[11]);
			int[] use = DataRow.Ints(c[12]);
			useTime_ = use[0];
			animationInterval_ = use[1];
			price_ = DataRow.Int(c[13]);
			removal_ = DataRow.Int(c[14]);
			upkeep_ = DataRow.Int(c[15]);
			earnings_ = DataRow.Int(c[16]);
			earningsMax_ = DataRow.Int(c[17]);
			satisfaction_ = DataRow.Int(c[18]);
			mood_ = DataRow.Int(c[19]);
			customerZoneAffinity_ = DataRow.Ints(c[20]);
			efficacies_ = DataRow.Ints(c[21]);
			placements_ = DataRow.Lines(c[22]);
			explain_ = c[23];
			// These start empty and lastMonthProfit_ starts at -1, meaning no previous month yet.
			removalTermScript_ = new int[0][];
			itemUseNum_ = new sbyte[0];
			lastMonthProfit_ = -1;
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

		public int GetWidthNum()
		{
			// A structure of 2 rows by 3 columns gives width 3 (and height 2 below); a 1 by 1
			// structure gives sizeWidth_ instead. The first row must exist, so structure_ may not
			// be empty.
			return structure_.Length * structure_[0].Length > 1 ? structure_[0].Length : sizeWidth_;
		}

		public int GetHeightNum()
		{
			return structure_.Length * structure_[0].Length > 1 ? structure_.Length : sizeHeight_;
		}

		public int GetMood()
		{
			return mood_ + moodBonus_;
		}
	}
}
