/*
 * Represents a facility built on the map, anchored at its bottom-right base cell. It tracks the
 * construction countdown, speech-bubble timers, sleeping and check-in animation counters. It keeps
 * the appear points and guest rooms reachable on foot from an entrance, with their distances. It
 * also holds per-efficacy, per-combination and per-zone values and twelve monthly visitor records.
 * Earnings and satisfaction totals add the chip model's base and bonus values to the building's
 * own bonuses and to amounts derived from mood. Static helpers give the area around a footprint
 * and the strength of a cell inside that area.
 */
using java.lang;
using java.util;

using bririlin.unity.ui;

using data;
using main;

namespace game
{
	//______________________________________________________
	//		建物（マップ上に建てた施設）
	public class Building
	{
		public const int FUKIDASHI_HEIGHT = 20;

		// 来客記録 int[] の並び
		public const int VRECORD_CHARA = 0;
		public const int VRECORD_SATISFACTION = 1;
		public const int VRECORD_MONEY = 2;

		public int xi_;									// 基点のマス（右下）
		public int yi_;
		public string name_;
		public bool isNameChange_;

		public Vector humans_ = new Vector();			// 中に居る人 Human
		public bool sleeping_;
		public int sleepingCount_;
		/// <summary>
		/// int.MaxValue means no check-in animation is playing; Update advances any smaller value.
		/// </summary>
		public int checkInOutFrame_ = int.MaxValue;
		public Human reserveCustomer_;
		public int inviteInvestId_ = -1;

		// 吹き出し
		public int fukidashiNo_ = -1;
		public int fukidashiTime_;
		public int fukidashiTimeMax_;
		public int drawFukidashiNo_ = -1;
		public int drawFukidashiTime_;
		public int drawFukidashiTimeMax_;

		// 玄関
		public bool updateEntranceReserved_;
		public MapChip[] linkAppears_;
		public int[] linkAppearsDist_;
		public MapChip[] linkRooms_;
		public int[] linkRoomsDist_;

		public int mood_;
		public int[] efficacies_;						// 効能ID毎
		public int[] combinations_;						// 組み合わせID毎
		public int[] customerZoneAffinity_;				// 客層ID毎
		public int[] popularity_;						// 客層ID毎
		public int bonusSatisfaction_;
		public int bonusCharge_;

		/// <summary>
		/// One Vector per month, twelve in all, each holding int[] records indexed by VRECORD_*.
		/// </summary>
		public Vector[] visitorRecord_;					// 月毎 int[VRECORD_*]
		public int highestSatisfaction_;
		public int highestCharge_;
		public int thisMonthProfit_;
		public int lastMonthProfit_;

		public int modelId_;
		public int constructFrame_;						// 工事の残りフレーム（0で完成）
		public MapChip[] chips_;						// 建物のマス

		// 工事にかかるフレーム
		public const int BUILD_FRAME = 120;
		// 景色１あたりの料金と、満足度１あたりの景色
		public const int MOOD_CHARGE = 5;
		public const int MOOD_SATISFACTION = 10;

		public Building(int modelId, int xi, int yi, bool load) {
			AppData apdat = AppData.GetInstance();
			modelId_ = modelId;
			xi_ = xi;
			yi_ = yi;
			// Loaded buildings start finished; new ones wait BUILD_FRAME updates.
			if(!load) constructFrame_ = BUILD_FRAME;
			int num = 1;
			// With two buildings of the same model already in map_.buildings_, this one is named
			// "3号".
			for(int i=0; i<apdat.map_.buildings_.Size(); i++) {
				if(((Building)apdat.map_.buildings_.ElementAt(i)).modelId_ == modelId) num++;
			}
			name_ = num + "号";
			// The arrays are sized from the current data tables and start at zero.
			efficacies_ = new int[apdat.efficacyData_.Length];
			combinations_ = new int[apdat.combinationData_.Length];
			customerZoneAffinity_ = new int[apdat.customerZone_.Length];
			popularity_ = new int[apdat.customerZone_.Length];
			visitorRecord_ = new Vector[12];
			for(int i=0; i<visitorRecord_.Length; i++) visitorRecord_[i] = new Vector();
			linkAppears_ = new MapChip[0];
			linkAppearsDist_ = new int[0];
			linkRooms_ = new MapChip[0];
			linkRoomsDist_ = new int[0];
		}

		public int GetModelId() { return modelId_; }

		public ChipModel GetModel() { return GetModel(true); }

		// structure: 建てたモデル（構造体全体）、false なら基点のマスの部品
		public ChipModel GetModel(bool structure) {
			AppData apdat = AppData.GetInstance();
			if(structure) return apdat.chipModels_[modelId_];
			// With false, the model comes from the map chip at the base cell, which for a
			// multi-cell structure is the part there and not the whole.
			return apdat.map_.mapchips_[yi_][xi_].GetModel();
		}

		public bool Check(int flag) { return GetModel(true).Check(flag); }

		public bool IsConstructing() { return constructFrame_ > 0; }

		// 絵の高さ（マスより上に出る分）
		public int GetHeight() {
			AppData apdat = AppData.GetInstance();
			ChipModel model = GetModel(true);
			// seb_ below 100 picks the normal chip resource; otherwise the seasonal one, at index
			// seb_ % 100, so 103 picks entry 3.
			ResourceManager res = model.seb_ < 100 ? apdat.resChip_ : apdat.resChipSeason_;
			int[] rect = apdat.GetBRectSeb(res.seb[model.seb_ % 100], 0, 0, AppData.ClampMin(model.frame_, 0));
			// Takes the fourth value of the frame rectangle as the picture height minus one cell
			// height, never below 0.
			return AppData.ClampMin(rect[3] - Map.SIZE_H, 0);
		}

		public int GetUpkeep() { return GetModel(true).upkeep_; }

		/// <summary>
		/// Model bonus, building bonus and mood charge are added together, and GetTotalEarnings
		/// adds the model's base earnings on top.
		/// </summary>
		public int GetBonusEarnings() { return GetModel(true).bonusEarnings_ + bonusCharge_ + GetMoodCharge(); }

		public int GetBonusSatisfaction() { return GetModel(true).bonusSatisfaction_ + bonusSatisfaction_ + GetMoodSatisfaction(); }

		// 景色による料金（10円単位）
		public int GetMoodCharge() { return mood_ * MOOD_CHARGE / 10 * 10; }

		/// <summary>
		/// Integer division: mood 25 gives 2.
		/// </summary>
		public int GetMoodSatisfaction() { return mood_ / MOOD_SATISFACTION; }

		public int GetTotalEarnings() { return GetModel(true).earnings_ + GetBonusEarnings(); }

		public int GetTotalSatisfaction() { return GetModel(true).satisfaction_ + GetBonusSatisfaction(); }

		// 一年間の利用客数
		public int GetVisitorRecordNum() {
			int num = 0;
			// Adds up the records of all twelve months.
			for(int i=0; i<visitorRecord_.Length; i++) num += visitorRecord_[i].Size();
			return num;
		}

		/// <summary>
		/// month must be 0 to 11.
		/// </summary>
		public void RemoveVisitorRecord(int month) { visitorRecord_[month].RemoveAllElements(); }

		// 毎フレーム：工事、吹き出し、睡眠、チェックインの絵。工事が終わったら true
		public bool Update() {
			bool finished = false;
			if(constructFrame_ > 0) {
				constructFrame_--;
				// Returns true only on the update where the count reaches 0, so completion is
				// reported once.
				finished = constructFrame_ == 0;
			}
			// The bubble counter advances only while a bubble is shown, and the bubble is cleared
			// once its time reaches the maximum.
			if(fukidashiNo_ != -1 && ++fukidashiTime_ >= fukidashiTimeMax_) {
				fukidashiNo_ = -1;
			}
			if(sleeping_) {
				// Counts consecutive sleeping frames and resets to 0 as soon as sleeping_ is off.
				sleepingCount_++;
			} else {
				sleepingCount_ = 0;
			}
			if(checkInOutFrame_ < int.MaxValue) {
				checkInOutFrame_++;
				// Stops at the check-in animation's frame count by going back to the idle value.
				if(checkInOutFrame_ >= AppData.GetInstance().resGame_.seb[AppData.RESGAME_SEB_CHECK_IN].GetMaxFrame()) {
					checkInOutFrame_ = int.MaxValue;
				}
			}
			return finished;
		}

		// 玄関から歩いて行ける出入り口と客室
		public void UpdateEntrancies() {
			AppData apdat = AppData.GetInstance();
			Map map = apdat.map_;
			updateEntranceReserved_ = false;
			Vector appears = new Vector();
			Vector appearsDist = new Vector();
			Vector rooms = new Vector();
			Vector roomsDist = new Vector();
			// While under construction no paths are searched, so both link lists end up empty.
			if(!IsConstructing()) {
				int[][] dist = map.GetWalkDistances(this);
				for(int i=0; i<map.appearPoints_.Length; i++) {
					for(int j=0; j<map.appearPoints_[i].Length; j++) {
						MapChip mc = map.mapchips_[map.appearPoints_[i][j][1]][map.appearPoints_[i][j][0]];
						// Negative distances are treated as unreachable, and an appear point
						// listed twice is kept once.
						if(dist[mc.yi_][mc.xi_] < 0 || appears.IndexOf(mc) != -1) continue;
						appears.AddElement(mc);
						appearsDist.AddElement(new JInteger(dist[mc.yi_][mc.xi_]));
					}
				}
				Building[] list = map.GetTypeMapChips(ChipModel.TYPE_GUEST_ROOM);
				for(int i=0; i<list.Length; i++) {
					// Rooms still under construction count as unreachable and are left out.
					int d = list[i].IsConstructing() ? -1 : map.GetReachDistance(dist, list[i]);
					if(d < 0) continue;
					rooms.AddElement(map.mapchips_[list[i].yi_][list[i].xi_]);
					roomsDist.AddElement(new JInteger(d));
				}
			}
			// Each chip array and its distance array share the same index order.
			linkAppears_ = new MapChip[appears.Size()];
			for(int i=0; i<linkAppears_.Length; i++) linkAppears_[i] = (MapChip)appears.ElementAt(i);
			linkAppearsDist_ = apdat.IntegerVectorToIntAry(appearsDist);
			linkRooms_ = new MapChip[rooms.Size()];
			for(int i=0; i<linkRooms_.Length; i++) linkRooms_[i] = (MapChip)rooms.ElementAt(i);
			linkRoomsDist_ = apdat.IntegerVectorToIntAry(roomsDist);
		}

		// 建物を中心に左上右下へ margin マス広げた範囲 {左, 上, 幅, 高さ}
		public static int[] GetAroundRect(ChipModel model, int xi, int yi, int margin) {
			int w = model.GetWidthNum();
			int h = model.GetHeightNum();
			// Since xi and yi are the bottom-right cell, a 2 by 2 model at (10, 10) with margin 1
			// gives {8, 8, 4, 4}.
			return new int[]{xi - (w - 1) - margin, yi - (h - 1) - margin, w + margin * 2, h + margin * 2};
		}

		// 範囲の中の位置の強さ（外周が 1、その内側が 2）
		public static int GetMoodEffectPower(int x, int y, int w, int h) {
			// ring is the distance from the nearest edge; in a 5 by 5 area (0, 2) gives 1, and (1,
			// 1) or (2, 2) give 2 after the clamp.
			int ring = AppData.Min(AppData.Min(x, y), AppData.Min(w - 1 - x, h - 1 - y));
			return AppData.Clamp(ring + 1, 1, 2);
		}
	}
}
