/*
 * Holds build-wide switches for the site address, SDK quit handling, ads and the language choice,
 * plus a static video-reward flag.
 */
namespace form
{
	//______________________________________________________
	//		配信先ごとの設定
	public static class GameDefines
	{
		public const string URL_SITE = "https://example.com/";
		public const bool B_NeedCallSDKQuit = false;	// 終了はゲームのダイアログで
		public const bool ADMOB_ENABLE = false;
		public const bool NoLanguageFrom = true;		// 日本語のみ
		public static bool isReward;					// 動画広告の視聴完了 (SDK が立てる)
	}
}
