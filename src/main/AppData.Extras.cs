namespace main
{
	// 報酬・ハイスコア・表示の補助
	public partial class AppData
	{
		// 動画報酬 (MyFormBase.RandomReward の rewardNum 順)
		public static string[] rewardStr = {
			"200金钱", "山泉水", "灵芝", "秋葵", "海产品", "牛奶",
			"蜂蜜", "蘑菇", "水墨画", "瓷器", "陶器", "屏风"
		};
		public static int rewardNum;

		// 成就奖励の建物 (MyFormBase.effortBuild 順)
		public static string[] effortRewardBuildString = {
			"吐蕃客房", "日本客房", "回鹘客房", "大食客房", "骨伦国客房", "天竺客房"
		};
		public static int effortRewardBuildStringNum;
		public static int effortRewardStringNum;

		public long GetHighScore ()
		{
			throw new System.NotImplementedException ();
		}

		public void SetHighScore (long score)
		{
			throw new System.NotImplementedException ();
		}

		public long GetMoneyHighScore ()
		{
			throw new System.NotImplementedException ();
		}

		public long GetNetHighScore ()
		{
			throw new System.NotImplementedException ();
		}

		public long GettMoneyNetHighScore ()
		{
			throw new System.NotImplementedException ();
		}

		public static string CommaSeparate (long value)
		{
			return value.ToString ("#,0", System.Globalization.CultureInfo.InvariantCulture);
		}
	}
}
