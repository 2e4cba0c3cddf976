/*
 * Holds the touch-value type for the explanation screen's back button.
 */
namespace form
{
	//______________________________________________________
	//		説明画面のタッチ値
	public static class Form60011
	{
		public const int TYPE_BACK = 0x100000;		// 説明: 戻る
	}
}
