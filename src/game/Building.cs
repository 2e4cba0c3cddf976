using java.util;

using data;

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

		public Vector[] visitorRecord_;					// 月毎 int[VRECORD_*]
		public int highestSatisfaction_;
		public int highestCharge_;
		public int thisMonthProfit_;
		public int lastMonthProfit_;

		public int GetModelId() { throw new System.NotImplementedException(); }

		public ChipModel GetModel() { throw new System.NotImplementedException(); }

		public ChipModel GetModel(bool structure) { throw new System.NotImplementedException(); }

		public bool Check(int flag) { throw new System.NotImplementedException(); }

		public bool IsConstructing() { throw new System.NotImplementedException(); }

		public int GetHeight() { throw new System.NotImplementedException(); }

		public int GetUpkeep() { throw new System.NotImplementedException(); }

		public int GetBonusEarnings() { throw new System.NotImplementedException(); }

		public int GetBonusSatisfaction() { throw new System.NotImplementedException(); }

		public int GetMoodCharge() { throw new System.NotImplementedException(); }

		public int GetMoodSatisfaction() { throw new System.NotImplementedException(); }

		public int GetTotalEarnings() { throw new System.NotImplementedException(); }

		public int GetTotalSatisfaction() { throw new System.NotImplementedException(); }

		public int GetVisitorRecordNum() { throw new System.NotImplementedException(); }

		public void RemoveVisitorRecord(int month) { throw new System.NotImplementedException(); }

		public bool Update() { throw new System.NotImplementedException(); }

		public void UpdateEntrancies() { throw new System.NotImplementedException(); }

		public static int[] GetAroundRect(ChipModel model, int xi, int yi, int margin) { throw new System.NotImplementedException(); }

		public static int GetMoodEffectPower(int x, int y, int w, int h) { throw new System.NotImplementedException(); }
	}
}
