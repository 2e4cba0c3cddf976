namespace form
{
	//______________________________________________________
	//		タッチ値の種類 (上位 16 ビット)
	public static class FormConfig
	{
		// 設定 (SubForm.CONFIG_VALUES の順)
		public const int TYPE_OPTIONS_QUALITY = 0x60000;
		public const int TYPE_OPTIONS_GAME_SPEED = 0x70000;
		public const int TYPE_OPTIONS_BGM = 0x80000;
		public const int TYPE_OPTIONS_SE = 0x90000;
		public const int TYPE_OPTIONS_CURRENCY = 0xA0000;
		public const int TYPE_OPTIONS_ORIENTATION_LOCK = 0xB0000;

		// 動画・成就のボタン
		public const int TYPE_VIDEO_END_GOT = 0xC0000;			// 動画: 観る
		public const int TYPE_VIDEO_END_TORETURN = 0xD0000;		// 動画の報酬: 戻る
		public const int TYPE_EFFORT_GET = 0xE0000;				// 成就: 受け取る (| 番号)
		public const int TYPE_HELP_BUTTON = 0xF0000;			// 成就: 説明
		public const int TYPE_EFFORT_END_BACK = 0x110000;		// 成就の報酬: 戻る
		public const int TYPE_VIDEO_END_TOTALK = 0x130000;		// サイトへ
	}
}
