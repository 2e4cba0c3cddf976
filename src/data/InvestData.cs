namespace data
{
	//______________________________________________________
	//		投資（依頼）
	public class InvestData
	{
		// 状態
		public const int STATE_UNFINDED = 0;
		public const int STATE_FINDED = 1;		// 依頼が来ている
		public const int STATE_DEVELOP = 2;		// 投資済み、開発中
		public const int STATE_EXECUTE = 3;		// 招待客が来る途中
		public const int STATE_COMPLETE = 4;

		// 種類
		public const int TYPE_NORMAL = 0;
		public const int TYPE_INVITE = 1;		// 客を招待する

		// 依頼の更新タイミング（AppData.UpdateFindInvest）
		public const int UPDATE_3MONTH = 0;
		public const int UPDATE_EVERY = 1;

		public int id_;
		public string name_;
		public string explain_;
		public int icon_;
		public int state_;
		public bool new_;
		public int type_;
		public int cost_;
		public int client_;					// 依頼主のキャラクター
		public int inviteChara_;			// 招待するキャラクター（-1は無し）
		public int developTime_;			// 秒
		public int developTimeMax_;
		public int finishTime_;
		public int reAppearCount_;
		public int reAppearCountMax_;		// -1 は無制限
		public int reAppearInterval_;
		public int reAppearTime_;
		public int[][] findScript_;
		public int[][] investScript_;
		public int[][] finishScript_;
		public int[][] successScript_;
		public int[][] failureScript_;

		public InvestData(int index, string row)
		{
			throw new System.NotImplementedException();
		}
	}
}
