using java.util;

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

		public MapChip[][] mapchips_;
		public Vector buildings_ = new Vector();			// Building
		public Vector[] modelTable_;						// モデルID毎のBuilding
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

		public Map() {
		}

		public int GetWidthNum() { return mapchips_[0].Length; }

		public int GetHeightNum() { return mapchips_.Length; }

		public bool CheckDataRange(int xi, int yi) { return 0 <= xi && xi < GetWidthNum() && 0 <= yi && yi < GetHeightNum(); }

		public bool CheckLot(int xi, int yi) { return lotLeft_ <= xi && xi < lotRight_ && lotTop_ <= yi && yi < lotBottom_; }

		public MapChip Build(int id, int xi, int yi, bool load) { throw new System.NotImplementedException(); }

		public void Destruct(MapChip mapchip) { throw new System.NotImplementedException(); }

		public void PurchaseLot() { throw new System.NotImplementedException(); }

		public Building[] GetTypeMapChips(int type) { throw new System.NotImplementedException(); }

		public Building[] GetMapChips(int flag) { throw new System.NotImplementedException(); }

		public void UpdateModelTable() { throw new System.NotImplementedException(); }

		public void UpdateMood() { throw new System.NotImplementedException(); }

		public void UpdateMood(bool all) { throw new System.NotImplementedException(); }

		public void UpdateSpringEfficacy(bool all) { throw new System.NotImplementedException(); }

		public void UpdateAroundCombination() { throw new System.NotImplementedException(); }

		public void UpdateAffinity(bool all) { throw new System.NotImplementedException(); }

		public void UpdateRoomPopularity(bool all) { throw new System.NotImplementedException(); }

		public void UpdateEntranceLink(bool all) { throw new System.NotImplementedException(); }

		public void UpdateEntranceLinkFlush() { throw new System.NotImplementedException(); }
	}
}
