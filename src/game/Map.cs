/*
 * Holds a 31 by 31 grid of MapChip cells, starting as ground with a fenced lot and two sidewalks
 * whose ends are the exits humans walk to. Build and Destruct change cells and buildings_, then
 * run UpdateAll unless update_ is false. UpdateAll rebuilds the model table, combination matches,
 * bath efficacies, mood, affinity and room popularity, and marks entrances for relinking. SetView
 * derives the camera bounds from the lot through the isometric projection. GetWalkDistances and
 * GetReachDistance measure walking steps between buildings with a breadth-first search.
 */
using java.lang;
using java.util;

using data;
using main;

namespace game
{
	//______________________________________________________
	//		マップ（マップチップの格子、敷地、建物の一覧）
	public class Map
	{
		// アイソメトリックの１マスの大きさ（横はSTEP_X*2、縦はSTEP_Y*2）
		public const int STEP_X = 28;
		public const int STEP_Y = 14;
		public const int SIZE_W = STEP_X * 2;
		public const int SIZE_H = STEP_Y * 2;

		// 歩道の向き（appearPoints_の並びと同じ）
		public static readonly int[][] SIDEWALK_DIRECT = new int[][] {
			new int[] { 1, 0 },				// 0:横の歩道
			new int[] { 0, 1 },				// 1:縦の歩道
		};

		// マスの数と歩道の位置（歩道は敷地の下と右の外）
		public const int WIDTH_NUM = 31;
		public const int HEIGHT_NUM = 31;
		public const int SIDEWALK_X = 28;
		public const int SIDEWALK_Y = 28;
		// 最初の敷地の左上（買うと上と左に広がる）
		public const int LOT_LEFT = 18;
		public const int LOT_TOP = 18;
		// カメラが敷地の外に出られるマス数
		public const int VIEW_MARGIN = 3;
		// 庭の景色の届くマス数
		public const int MOOD_MARGIN = 2;

		public MapChip[][] mapchips_;
		public Vector buildings_ = new Vector();			// Building
		/// <summary>
		/// Filled by UpdateModelTable, which leaves out buildings under construction.
		/// </summary>
		public Vector[] modelTable_;						// モデルID毎のBuilding
		/// <summary>
		/// Counts buildings matching each combination, recounted by UpdateAroundCombination.
		/// </summary>
		public int[] combinations_;							// 組み合わせID毎の成立数
		public int[][][] appearPoints_;						// [歩道][点][xi,yi]

		// 敷地（right/bottomは含まない）
		public int lotLeft_;
		public int lotTop_;
		public int lotRight_;
		public int lotBottom_;

		// カメラの動ける範囲
		public int viewX_;
		public int viewY_;
		public int viewW_;
		public int viewH_;

		// falseの間は再計算しない（複数のチップをまとめて変えるとき）
		public bool update_ = true;

		// 地面だけの土地：敷地、上と左は外側・下と右は内側の塀、その外の歩道
		public Map() {
			AppData apdat = AppData.GetInstance();
			mapchips_ = new MapChip[HEIGHT_NUM][];
			for(int yi=0; yi<HEIGHT_NUM; yi++) {
				mapchips_[yi] = new MapChip[WIDTH_NUM];
				for(int xi=0; xi<WIDTH_NUM; xi++) {
					mapchips_[yi][xi] = new MapChip(xi, yi);
					int id = AppData.CHIP_GROUND;
					if(xi == SIDEWALK_X || yi == SIDEWALK_Y) {
						id = AppData.CHIP_SIDEWALK;
					} else if(LOT_LEFT - 1 <= xi && xi < SIDEWALK_X && LOT_TOP - 1 <= yi && yi < SIDEWALK_Y
							&& (yi == LOT_TOP - 1 || yi == SIDEWALK_Y - 1 || xi == LOT_LEFT - 1 || xi == SIDEWALK_X - 1)) {
						id = AppData.CHIP_FENCE;
					}
					mapchips_[yi][xi].SetModelId(id, 0);
				}
			}
			lotLeft_ = LOT_LEFT;
			lotTop_ = LOT_TOP;
			lotRight_ = SIDEWALK_X;
			lotBottom_ = SIDEWALK_Y;
			// Each sidewalk's two end cells, matching the order of SIDEWALK_DIRECT.
			appearPoints_ = new int[][][] {
				new int[][] { new int[] { 0, SIDEWALK_Y }, new int[] { WIDTH_NUM - 1, SIDEWALK_Y } },
				new int[][] { new int[] { SIDEWALK_X, 0 }, new int[] { SIDEWALK_X, HEIGHT_NUM - 1 } },
			};
			modelTable_ = new Vector[apdat.chipModels_.Length];
			for(int i=0; i<modelTable_.Length; i++) modelTable_[i] = new Vector();
			combinations_ = new int[apdat.combinationData_.Length];
			SetView();
		}

		public int GetWidthNum() { return mapchips_[0].Length; }

		public int GetHeightNum() { return mapchips_.Length; }

		public bool CheckDataRange(int xi, int yi) { return 0 <= xi && xi < GetWidthNum() && 0 <= yi && yi < GetHeightNum(); }

		public bool CheckLot(int xi, int yi) { return lotLeft_ <= xi && xi < lotRight_ && lotTop_ <= yi && yi < lotBottom_; }

		// 敷地の左上から地図の右下までを写す範囲
		void SetView() {
			int x0 = AppData.ClampMin(lotLeft_ - VIEW_MARGIN, 0);
			int y0 = AppData.ClampMin(lotTop_ - VIEW_MARGIN, 0);
			int x1 = GetWidthNum() - 1;
			int y1 = GetHeightNum() - 1;
			// Screen x is (xi - yi) * STEP_X and screen y is (xi + yi) * STEP_Y. For the starting
			// lot, x0=y0=15 and x1=y1=30 give view (-420, 420, 896, 448).
			viewX_ = (x0 - y1) * STEP_X;
			viewY_ = (x0 + y0) * STEP_Y;
			viewW_ = (x1 - y0) * STEP_X + SIZE_W - viewX_;
			viewH_ = (x1 + y1) * STEP_Y + SIZE_H - viewY_;
		}

		// モデルを置く（基点は右下のマス）。道など引いて敷くモデル以外は建物になる
		public MapChip Build(int id, int xi, int yi, bool load) {
			ChipModel[] models = AppData.GetInstance().chipModels_;
			ChipModel model = models[id];
			Building building = null;
			// Models with FLAG_CONTINUE only repaint cells, and those cells get a null building_.
			if(!model.Check(ChipModel.FLAG_CONTINUE)) {
				building = new Building(id, xi, yi, load);
			}
			Vector chips = new Vector();
			// Every placed cell starts at the model's frame, raised to at least 0.
			int frame = AppData.ClampMin(model.frame_, 0);
			for(int rowi=0; rowi<model.structure_.Length; rowi++) {
				for(int coli=0; coli<model.structure_[rowi].Length; coli++) {
					// The structure's last row and column land on (xi, yi). Each part fills
					// sizeWidth_ by sizeHeight_ cells toward the upper left of its slot.
					int structXi = xi - (model.structure_[rowi].Length - 1) + coli;
					int structYi = yi - (model.structure_.Length - 1) + rowi;
					ChipModel part = models[model.structure_[rowi][coli]];
					for(int hi=0; hi<part.sizeHeight_; hi++) {
						for(int wi=0; wi<part.sizeWidth_; wi++) {
							MapChip mapchip = mapchips_[structYi - hi][structXi - wi];
							mapchip.SetModelId(part.id_, frame);
							mapchip.building_ = building;
							chips.AddElement(mapchip);
						}
					}
				}
			}
			if(building != null) {
				building.chips_ = new MapChip[chips.Size()];
				for(int i=0; i<chips.Size(); i++) building.chips_[i] = (MapChip)chips.ElementAt(i);
				buildings_.AddElement(building);
			}
			if(update_) UpdateAll();
			// Returns the anchor cell passed in.
			return mapchips_[yi][xi];
		}

		// 撤去：建物なら全てのマスを下のモデルに戻す
		public void Destruct(MapChip mapchip) {
			Building building = mapchip.GetBuilding();
			if(building == null) {
				mapchip.DestructEnd(true);
			} else {
				// Every chip of the building is reset, not just the one clicked.
				for(int i=0; i<building.chips_.Length; i++) building.chips_[i].DestructEnd(true);
				buildings_.RemoveElementAt(buildings_.IndexOf(building));
			}
			if(update_) UpdateAll();
		}

		// 敷地を買った後（上と左の塀と敷地の境界は GameForm のアニメで動いている）。下と右の内側の塀を新しい行と列にも伸ばす
		public void PurchaseLot() {
			// Only ground cells become fence, so buildings already in those rows and columns stay.
			for(int yi=lotTop_; yi<lotBottom_; yi++) CloseFence(lotRight_ - 1, yi);
			for(int xi=lotLeft_; xi<lotRight_; xi++) CloseFence(xi, lotBottom_ - 1);
			SetView();
			UpdateEntranceLink(true);
		}

		void CloseFence(int xi, int yi) {
			if(mapchips_[yi][xi].GetModelId() == AppData.CHIP_GROUND) mapchips_[yi][xi].SetModelId(AppData.CHIP_FENCE, 0);
		}

		/// <summary>
		/// Order matters. UpdateAroundCombination sets building.combinations_, which mood and
		/// affinity read, and UpdateRoomPopularity needs the affinity just computed.
		/// </summary>
		void UpdateAll() {
			UpdateModelTable();
			UpdateAroundCombination();
			UpdateSpringEfficacy(true);
			UpdateMood(true);
			UpdateAffinity(true);
			UpdateRoomPopularity(true);
			UpdateEntranceLink(true);
		}

		// 種類が type の建物
		public Building[] GetTypeMapChips(int type) {
			Vector list = new Vector();
			for(int i=0; i<buildings_.Size(); i++) {
				Building building = (Building)buildings_.ElementAt(i);
				// Buildings still under construction are included.
				if(building.GetModel(true).type_ == type) list.AddElement(building);
			}
			return ToArray(list);
		}

		// モデルが flag を持つ建物
		public Building[] GetMapChips(int flag) {
			Vector list = new Vector();
			for(int i=0; i<buildings_.Size(); i++) {
				Building building = (Building)buildings_.ElementAt(i);
				if(building.Check(flag)) list.AddElement(building);
			}
			return ToArray(list);
		}

		static Building[] ToArray(Vector list) {
			Building[] ary = new Building[list.Size()];
			for(int i=0; i<ary.Length; i++) ary[i] = (Building)list.ElementAt(i);
			return ary;
		}

		// 出来上がった建物をモデル毎に
		public void UpdateModelTable() {
			for(int i=0; i<modelTable_.Length; i++) modelTable_[i].RemoveAllElements();
			for(int i=0; i<buildings_.Size(); i++) {
				Building building = (Building)buildings_.ElementAt(i);
				if(!building.IsConstructing()) modelTable_[building.GetModelId()].AddElement(building);
			}
		}

		// 季節と夜で変わる景色も含めて
		public void UpdateMood() {
			UpdateMood(true);
			UpdateRoomPopularity(true);
		}

		// 景色：自分のモデルの景色、範囲に入っている庭の景色（外周は半分）と組み合わせの効果
		public void UpdateMood(bool all) {
			AppData apdat = AppData.GetInstance();
			for(int i=0; i<buildings_.Size(); i++) {
				Building building = (Building)buildings_.ElementAt(i);
				// Base mood plus combination effect code 2000. Each finished garden whose
				// surrounding rectangle covers any chip of this building adds its mood times the
				// strongest chip's power, halved. Garden mood 20 at power 1 adds 10.
				int mood = building.GetModel(true).GetMood() + GetCombinationEffect(building, 2000);
				for(int j=0; j<buildings_.Size(); j++) {
					Building garden = (Building)buildings_.ElementAt(j);
					ChipModel model = garden.GetModel(true);
					if(garden == building || garden.IsConstructing() || !model.Check(ChipModel.FLAG_GARDEN)) continue;
					int[] rect = Building.GetAroundRect(model, garden.xi_, garden.yi_, MOOD_MARGIN);
					int power = 0;
					for(int n=0; n<building.chips_.Length; n++) {
						int x = building.chips_[n].xi_ - rect[0];
						int y = building.chips_[n].yi_ - rect[1];
						if(0 <= x && x < rect[2] && 0 <= y && y < rect[3]) {
							power = AppData.Max(power, Building.GetMoodEffectPower(x, y, rect[2], rect[3]));
						}
					}
					// The result is clamped to 0 through 100.
					mood += GetGardenMood(apdat, model) * power / 2;
				}
				building.mood_ = AppData.Clamp(mood, 0, 100);
			}
		}

		// 花はその季節、灯りは夜に倍
		static int GetGardenMood(AppData apdat, ChipModel model) {
			int season = apdat.GetSeason(apdat.save_.ints[AppData.SAVEI_MONTH]);
			// Season 0 doubles plum and azalea, season 1 hydrangea, season 2 maple, and lamps
			// double at night.
			bool bloom = (season == 0 && (model.id_ == AppData.CHIP_UME || model.id_ == AppData.CHIP_AZALEA))
				|| (season == 1 && model.id_ == AppData.CHIP_HYDRANGEA)
				|| (season == 2 && model.id_ == AppData.CHIP_MAPLE);
			if(bloom || (model.Check(ChipModel.FLAG_LAMP) && apdat.CheckNightTime())) return model.GetMood() * 2;
			return model.GetMood();
		}

		// 温泉の効能：モデルの効能と、成り立っている組み合わせの効能の効果
		public void UpdateSpringEfficacy(bool all) {
			CombinationData[] datas = AppData.GetInstance().combinationData_;
			for(int i=0; i<buildings_.Size(); i++) {
				Building building = (Building)buildings_.ElementAt(i);
				ChipModel model = building.GetModel(true);
				// Cloned so the model's shared array is left unchanged. Combination effect codes
				// 1000 + e add to efficacy e.
				int[] ranks = (int[])model.efficacies_.Clone();
				for(int c=0; c<datas.Length; c++) {
					if(building.IsConstructing() || !CheckCombination(building, datas[c])) continue;
					for(int e=0; e<ranks.Length; e++) ranks[e] += GetEffect(datas[c], 1000 + e);
				}
				for(int e=0; e<building.efficacies_.Length; e++) {
					// Only bath buildings keep efficacies, limited to 0 through RANK_MAX. All
					// other buildings are zeroed.
					building.efficacies_[e] = model.type_ == ChipModel.TYPE_BATH ? AppData.Clamp(ranks[e], 0, EfficacyData.RANK_MAX) : 0;
				}
			}
		}

		// 組み合わせの効果コード code の値の合計（ItemData.useEffect_ と同じコード）
		static int GetEffect(CombinationData data, int code) {
			int value = 0;
			for(int i=0; i<data.effects_.Length; i++) {
				// effects_ holds {code, value} pairs, and repeated codes add up.
				if(data.effects_[i][0] == code) value += data.effects_[i][1];
			}
			return value;
		}

		// building で成り立っている組み合わせの効果コード code の値の合計
		int GetCombinationEffect(Building building, int code) {
			CombinationData[] datas = AppData.GetInstance().combinationData_;
			int value = 0;
			for(int c=0; c<datas.Length; c++) {
				// Reads building.combinations_, so values are as current as the last
				// UpdateAroundCombination.
				if(building.combinations_[c] > 0) value += GetEffect(datas[c], code);
			}
			return value;
		}

		// 施設の周りに必要な施設が揃っている組み合わせ
		public void UpdateAroundCombination() {
			CombinationData[] datas = AppData.GetInstance().combinationData_;
			for(int c=0; c<combinations_.Length; c++) combinations_[c] = 0;
			for(int i=0; i<buildings_.Size(); i++) {
				Building building = (Building)buildings_.ElementAt(i);
				for(int c=0; c<datas.Length; c++) {
					building.combinations_[c] = !building.IsConstructing() && CheckCombination(building, datas[c]) ? 1 : 0;
					if(building.combinations_[c] == 0) continue;
					combinations_[c]++;
					// The first match ever marks the combination as found and new.
					if(datas[c].state_ == CombinationData.STATE_UNFINDED) {
						datas[c].state_ = CombinationData.STATE_FINDED;
						datas[c].new_ = true;
					}
				}
				// Codes -2 and -1 carry the satisfaction and charge bonuses.
				building.bonusSatisfaction_ = GetCombinationEffect(building, -2);
				building.bonusCharge_ = GetCombinationEffect(building, -1);
			}
		}

		bool CheckCombination(Building building, CombinationData data) {
			int id = building.GetModelId();
			Vector needs = new Vector();
			for(int i=0; i<data.aroundFacility_.Length; i++) needs.AddElement(new JInteger(data.aroundFacility_[i]));
			// A building whose model is a centre facility needs all around facilities. One on the
			// around side counts only under FLAG_MUTUAL and removes one copy of its own model from
			// the needs.
			bool center = AppData.SearchInteger(data.facilities_, id) != -1;
			if(!center) {
				// 周りの側：自分の分を除いて、中心の施設のどれかが要る
				int index = AppData.SearchInteger(data.aroundFacility_, id);
				if(!data.Check(CombinationData.FLAG_MUTUAL) || index == -1) return false;
				needs.RemoveElementAt(index);
			}
			// 範囲に入っている出来上がった建物のモデル
			Vector around = new Vector();
			int[] rect = Building.GetAroundRect(building.GetModel(true), building.xi_, building.yi_, data.range_);
			for(int yi=rect[1]; yi<rect[1]+rect[3]; yi++) {
				for(int xi=rect[0]; xi<rect[0]+rect[2]; xi++) {
					if(!CheckDataRange(xi, yi)) continue;
					Building other = mapchips_[yi][xi].building_;
					// Each neighbouring building is counted once, whatever number of its cells
					// fall in range.
					if(other != null && other != building && !other.IsConstructing() && around.IndexOf(other) == -1) around.AddElement(other);
				}
			}
			bool hasCenter = center;
			for(int i=0; i<around.Size(); i++) {
				int otherId = ((Building)around.ElementAt(i)).GetModelId();
				// The first centre-model neighbour only meets the centre requirement and is not
				// also matched against the needs.
				if(!hasCenter && AppData.SearchInteger(data.facilities_, otherId) != -1) {
					hasCenter = true;
					continue;
				}
				for(int n=0; n<needs.Size(); n++) {
					// Each neighbour takes one matching need, so needing {A, A} requires two A
					// buildings in range.
					if(((JInteger)needs.ElementAt(n)).IntValue() == otherId) {
						needs.RemoveElementAt(n);
						break;
					}
				}
			}
			return hasCenter && needs.Size() == 0;
		}

		// 相性のボーナス：成り立っている組み合わせの客層の効果（モデルと合わせて最大まで）
		public void UpdateAffinity(bool all) {
			for(int i=0; i<buildings_.Size(); i++) {
				Building building = (Building)buildings_.ElementAt(i);
				ChipModel model = building.GetModel(true);
				for(int z=0; z<building.customerZoneAffinity_.Length; z++) {
					// The bonus is capped so model affinity plus bonus never exceeds AFFINITY_MAX.
					// A model value of 70 with max 100 allows 0 through 30.
					building.customerZoneAffinity_[z] = AppData.Clamp(GetCombinationEffect(building, z), 0, ChipModel.AFFINITY_MAX - model.customerZoneAffinity_[z]);
				}
			}
		}

		// 客室の客層毎の人気：満足度と相性の半分
		public void UpdateRoomPopularity(bool all) {
			for(int i=0; i<buildings_.Size(); i++) {
				Building building = (Building)buildings_.ElementAt(i);
				ChipModel model = building.GetModel(true);
				if(model.type_ != ChipModel.TYPE_GUEST_ROOM) continue;
				for(int z=0; z<building.popularity_.Length; z++) {
					// Integer halving: affinities 5 and 4 add 4.
					building.popularity_[z] = building.GetTotalSatisfaction() + (model.customerZoneAffinity_[z] + building.customerZoneAffinity_[z]) / 2;
				}
			}
		}

		// 玄関の繋がりを計算し直す印（メインで１フレームに１つずつ計算する）
		public void UpdateEntranceLink(bool all) {
			Building[] entrancies = GetTypeMapChips(ChipModel.TYPE_ENTRANCE);
			// Only sets markers. Building.UpdateEntrancies does the work later, or immediately
			// through UpdateEntranceLinkFlush.
			for(int i=0; i<entrancies.Length; i++) entrancies[i].updateEntranceReserved_ = true;
		}

		// 印の付いた玄関を今すぐ計算する
		public void UpdateEntranceLinkFlush() {
			Building[] entrancies = GetTypeMapChips(ChipModel.TYPE_ENTRANCE);
			for(int i=0; i<entrancies.Length; i++) {
				if(entrancies[i].updateEntranceReserved_) entrancies[i].UpdateEntrancies();
			}
		}

		// 建物の隣から歩けるマスを辿った歩数 [yi][xi]（-1は行けない）
		public int[][] GetWalkDistances(Building from) {
			int[][] dist = new int[GetHeightNum()][];
			for(int yi=0; yi<dist.Length; yi++) {
				dist[yi] = new int[GetWidthNum()];
				for(int xi=0; xi<dist[yi].Length; xi++) dist[yi][xi] = -1;
			}
			Vector queue = new Vector();
			// Walkable neighbours of the building's chips start at distance 1. The queue Vector
			// grows while it is scanned, which makes the loop a breadth-first search.
			for(int i=0; i<from.chips_.Length; i++) Walk(dist, queue, from.chips_[i].xi_, from.chips_[i].yi_, 1);
			for(int n=0; n<queue.Size(); n++) {
				MapChip mapchip = (MapChip)queue.ElementAt(n);
				Walk(dist, queue, mapchip.xi_, mapchip.yi_, dist[mapchip.yi_][mapchip.xi_] + 1);
			}
			return dist;
		}

		void Walk(int[][] dist, Vector queue, int xi, int yi, int step) {
			for(int dir=0; dir<AppData.DIRECT1.Length; dir++) {
				int nextXi = xi + AppData.DIRECT1[dir][0];
				int nextYi = yi + AppData.DIRECT1[dir][1];
				// A cell keeps its first and smallest distance, and non-walkable cells are never
				// entered.
				if(!CheckDataRange(nextXi, nextYi) || dist[nextYi][nextXi] != -1 || !mapchips_[nextYi][nextXi].Check(ChipModel.FLAG_WALK)) continue;
				dist[nextYi][nextXi] = step;
				queue.AddElement(mapchips_[nextYi][nextXi]);
			}
		}

		// GetWalkDistances の結果で建物に入るまでの歩数（-1は行けない）
		public int GetReachDistance(int[][] dist, Building to) {
			int min = -1;
			for(int i=0; i<to.chips_.Length; i++) {
				for(int dir=0; dir<AppData.DIRECT1.Length; dir++) {
					int xi = to.chips_[i].xi_ + AppData.DIRECT1[dir][0];
					int yi = to.chips_[i].yi_ + AppData.DIRECT1[dir][1];
					if(!CheckDataRange(xi, yi) || dist[yi][xi] < 0) continue;
					// One more step enters the building, so a neighbour at distance 3 gives 4. The
					// result is the smallest over all chips and directions.
					if(min == -1 || dist[yi][xi] + 1 < min) min = dist[yi][xi] + 1;
				}
			}
			return min;
		}
	}
}
