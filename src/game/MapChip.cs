/*
 * Holds one map cell: its grid index, its isometric draw position fetched once from the AppData
 * singleton, the chip model and frame shown there, the covering building, and models saved
 * underneath. Model lookups index chipModels_ by modelId_, with -1 meaning none. DestructEnd
 * clears the building and restores the front saved model, or the ground chip when none is saved.
 */
using java.util;

using data;
using main;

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
		/// <summary>
		/// DestructEnd takes entries from index 0, so the earliest saved entry is restored first.
		/// </summary>
		public Vector underStack_ = new Vector();		// 下に残したモデル short[]{モデルID,フレーム}

		/// <summary>
		/// With -1, GetModel returns null and Check is false for every flag.
		/// </summary>
		public int modelId_ = -1;
		public int frame_;
		public Building building_;						// このマスを占める建物（道などは null）

		public MapChip() {
		}

		public MapChip(int xi, int yi) {
			xi_ = xi;
			yi_ = yi;
			drawX_ = AppData.GetInstance().GetIsometricX(xi, yi);
			drawY_ = AppData.GetInstance().GetIsometricY(xi, yi);
		}

		public int GetModelId() { return modelId_; }

		public int GetFrame() { return frame_; }

		public ChipModel GetModel() {
			if(modelId_ == -1) return null;
			return AppData.GetInstance().chipModels_[modelId_];
		}

		public void SetModelId(int id, int frame) {
			modelId_ = id;
			frame_ = frame;
		}

		public bool Check(int flag) {
			ChipModel model = GetModel();
			return model != null && model.Check(flag);
		}

		public Building GetBuilding() { return building_; }

		// 構造体の建物も含めて（１つの建物が全てのマスを持つので同じもの）
		public Building GetBuilding(bool structure) { return building_; }

		// 複数の部品で出来た建物（構造体）のときだけ
		public Building GetStructBuilding() {
			if(building_ == null) return null;
			ChipModel model = building_.GetModel(true);
			// A building counts as multi-cell when its row count times its first-row length
			// exceeds 1. A 2x3 structure gives 6 and returns the building; a 1x1 building returns
			// null.
			if(model.structure_.Length * model.structure_[0].Length > 1) return building_;
			return null;
		}

		public string GetModelAndBuildingName() {
			Building building = GetBuilding(true);
			if(building == null) return GetModel().name_;
			if(building.isNameChange_) return building.name_;
			return building.GetModel(true).name_ + " " + building.name_;
		}

		public bool IsConstructing() { return building_ != null && building_.IsConstructing(); }

		// 工事中の絵のフレーム
		public int GetBuildFrame() {
			AppData apdat = AppData.GetInstance();
			int max = apdat.resChip_.seb[apdat.chipModels_[AppData.CHIP_KOUZI].seb_].GetMaxFrame();
			// The frame advances once per 4 construct frames and wraps at the construction image's
			// frame count. If BUILD_FRAME minus constructFrame_ is 10 and there are 3 frames, this
			// gives 10/4 = 2, then 2 % 3 = 2.
			return (Building.BUILD_FRAME - building_.constructFrame_) / 4 % max;
		}

		// 地面からの高さ（マップは平ら）
		public int GetHeight() { return 0; }

		public int GetDestructCost() {
			Building building = GetStructBuilding();
			if(building != null) return building.GetModel(true).removal_;
			return GetModel().removal_;
		}

		// 撤去の完了：下に残したモデル（無ければ地面）に戻す
		public void DestructEnd(bool smoke) {
			if(smoke) {
				AppData.GetInstance().destructSmokes_.AddElement(new int[]{drawX_, drawY_, 0});
			}
			building_ = null;
			if(underStack_.Size() > 0) {
				short[] modelData = (short[])underStack_.FirstElement();
				underStack_.RemoveElementAt(0);
				SetModelId(modelData[0], modelData[1]);
			} else {
				SetModelId(AppData.CHIP_GROUND, 0);
			}
		}
	}
}
