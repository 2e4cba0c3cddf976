using java.util;

using bririlin.unity.ui;

using main;

namespace game
{
	//______________________________________________________
	//		人（お客、マップ上を歩くキャラクター）
	public class Human
	{
		public const int TYPE_CUSTOMER = 0;

		// 状態
		public const int STATE_NORMAL = 0;
		public const int STATE_VISIT = 1;				// 施設利用中
		public const int STATE_SHOP = 2;
		public const int STATE_PINGPONG = 3;
		public const int STATE_HOME = 4;				// 客室に居る
		public const int STATE_SLEEP = 5;

		// フラグ
		public const int FLAG_ENTRANCE = 1 << 0;		// 玄関から入る（宿泊客）
		public const int FLAG_RECEIVED_KEY = 1 << 1;
		public const int FLAG_ALREADY_ROOM = 1 << 2;
		public const int FLAG_CHECKOUT = 1 << 3;
		public const int FLAG_EXIT = 1 << 4;
		public const int FLAG_RUN = 1 << 5;
		public const int FLAG_FIRE = 1 << 6;

		// 並び
		public const int QUEUETYPE_LOBBY_IN = 0;

		// 行動記録 object[] の並び
		public const int ACTREC_NAME = 0;				// string
		public const int ACTREC_INTARY = 1;				// int[ACTRECINT_*]
		public const int ACTRECINT_MONEY = 0;
		public const int ACTRECINT_SATISFACTION = 1;

		public const int FUKIDASHI_HEIGHT = 8;

		public int type_;
		public int characterIndex_;
		public Human groupParent_;
		public int state_;
		public int flag_;
		public int frame_;

		// 位置（x_,y_は足元、h_は地面からの高さ）
		public float x_;
		public float y_;
		public int h_;

		// 宿泊
		public Building home_;
		public Building reserve_;
		public Building visit_;
		public int visitTime_;
		public int lodgingDays_;
		public int lodgingDaysMax_;
		public int inviteInvest_ = -1;
		public int bedtime_;
		public int wakeupTime_;
		public int returnTime_;
		public int money_;
		public int[] interests_;						// Character.interestsFacilitys_ 毎、-1は行かない
		public Vector actionRecord_ = new Vector();		// object[]{名前, int[]}

		// 描画
		public bool draw_;
		public int[][] paintInfo_;						// [n][AppData.GOBJP_*]
		public int paintNum_;
		public int headCenterX_;
		public int headTopY_;
		public int fukidashiNo_ = -1;
		public int fukidashiTime_;
		public int lodgingEffectFrame_;
		public int addSatisfactionFrame_;

		public Human() {
		}

		public Human(int type, int charaId) { throw new System.NotImplementedException(); }

		public data.Character GetCharacter() { return AppData.GetInstance().characters_[characterIndex_]; }

		public void Control(int step) { throw new System.NotImplementedException(); }

		public void Update(int step) { throw new System.NotImplementedException(); }

		public void ChangeState(int state) { throw new System.NotImplementedException(); }

		public bool CheckSleepTime(int time) { throw new System.NotImplementedException(); }

		public bool VisitorEventCheck(int events) { throw new System.NotImplementedException(); }

		public void SetQueue(int type, int xi, int yi, int index) { throw new System.NotImplementedException(); }

		public void AddCommandMove(int[] pos, int wait) { throw new System.NotImplementedException(); }

		public void AddCommandMoveStep(int x, int y, int wait, bool reverse) { throw new System.NotImplementedException(); }

		public void AddCommandRemove() { throw new System.NotImplementedException(); }

		public void RecordPosition() { throw new System.NotImplementedException(); }

		public void UpdatePaintInfo(int camX, int camY) { throw new System.NotImplementedException(); }

		public bool Visible() { throw new System.NotImplementedException(); }

		public int GetDrawX() { throw new System.NotImplementedException(); }

		public int GetDrawY() { throw new System.NotImplementedException(); }

		public int[] GetBoundingRect() { throw new System.NotImplementedException(); }

		public ResourceManager GetResource() { throw new System.NotImplementedException(); }
	}
}
