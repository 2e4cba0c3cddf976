// Stand-in for the ad and analytics SDK: no video plays, the reward arrives at once; the web page opens through the browser stand-in.
namespace bririlin.unity.util
{
	public static class TalkingDataGA
	{
		/** 動画を見終えたときの通知と同じく報酬の旗を立てる */
		public static void ShowRewardVideo(string placement)
		{
			global::form.GameDefines.isReward = true;
		}

		public static void JumpToWeb()
		{
			bririlin.unity.ui.Canvas.OpenBrowser(global::form.GameDefines.URL_SITE);
		}

		/** SDK の終了: フォームを全部取り除き、プログラムを終える */
		public static void DoSDKCallQuit()
		{
			global::form.FormManager.GetInstance().RemoveAllForms();
		}
	}
}
