/*
 * Holds the video-reward and achievement-building name tables, and keeps high scores in the system
 * save. The slot at SYSSAVEL_HIGHSCORE holds the clear score, and the next slot holds the best
 * money, with the inn name stored at the matching string index. The net-score getters return the
 * same local values.
 */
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
		/// <summary>
		/// Index into rewardStr of the reward currently being granted.
		/// </summary>
		public static int rewardNum;

		// 成就奖励の建物 (MyFormBase.effortBuild 順)
		public static string[] effortRewardBuildString = {
			"吐蕃客房", "日本客房", "回鹘客房", "大食客房", "骨伦国客房", "天竺客房"
		};
		public static int effortRewardBuildStringNum;
		public static int effortRewardStringNum;

		// ハイスコア (sysSave_.lngs [SYSSAVEL_HIGHSCORE + ページ]、名前は sysSave_.strs [SYSSAVES_HIGHSCORE_NAME + ページ])
		public long GetHighScore ()
		{
			return sysSave_.lngs [SYSSAVEL_HIGHSCORE];
		}

		/** クリアポイントの記録 (エンディングで記録を超えた時)。その時の資金も記録を超えていれば旅館の名前と残す */
		public void SetHighScore (long score)
		{
			// The clear score is written without a comparison, so the caller must check that it
			// beats the record. Money and inn name are replaced together, and only when the
			// current money is strictly above the stored best.
			sysSave_.lngs [SYSSAVEL_HIGHSCORE] = score;
			if (GetMoneyHighScore () < save_.lngs [SAVEL_MONEY]) {
				sysSave_.lngs [SYSSAVEL_HIGHSCORE + 1] = save_.lngs [SAVEL_MONEY];
				sysSave_.strs [SYSSAVES_HIGHSCORE_NAME + 1] = save_.strs [SAVES_NAME];
			}
		}

		/** ENDING_YEAR 年までの最高資金 */
		public long GetMoneyHighScore ()
		{
			return sysSave_.lngs [SYSSAVEL_HIGHSCORE + 1];
		}

		// ネットランキングは無いので、端末の記録がそのままネットの記録
		public long GetNetHighScore ()
		{
			return GetHighScore ();
		}

		public long GetMoneyNetHighScore ()
		{
			return GetMoneyHighScore ();
		}

		public static string CommaSeparate (long value)
		{
			return form.MyFormBase.Comma (value);
		}
	}
}
