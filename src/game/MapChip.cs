using java.util;

using data;

namespace game
{
	//______________________________________________________
	//		マップチップ（マップの１マス）
	public class MapChip
	{
		public int xi_;
		public int yi_;
		public int drawX_;								// 描画位置（マスの左上）
		public int drawY_;
		public Vector underStack_ = new Vector();		// 下に残したモデル short[]{モデルID,フレーム}

		public MapChip() {
		}

		public int GetModelId() { throw new System.NotImplementedException(); }

		public int GetFrame() { throw new System.NotImplementedException(); }

		public ChipModel GetModel() { throw new System.NotImplementedException(); }

		public void SetModelId(int id, int frame) { throw new System.NotImplementedException(); }

		public bool Check(int flag) { throw new System.NotImplementedException(); }

		public Building GetBuilding() { throw new System.NotImplementedException(); }

		public Building GetBuilding(bool structure) { throw new System.NotImplementedException(); }

		public Building GetStructBuilding() { throw new System.NotImplementedException(); }

		public string GetModelAndBuildingName() { throw new System.NotImplementedException(); }

		public bool IsConstructing() { throw new System.NotImplementedException(); }

		public int GetBuildFrame() { throw new System.NotImplementedException(); }

		public int GetHeight() { throw new System.NotImplementedException(); }

		public int GetDestructCost() { throw new System.NotImplementedException(); }

		public void DestructEnd(bool smoke) { throw new System.NotImplementedException(); }
	}
}
