/*
 * Holds the touch-value type for the video ad entry.
 */
namespace form
{
	//______________________________________________________
	//		動画広告への入口のタッチ値
	public static class Form30006
	{
		public const int TYPE_LOOK = 0x120000;
	}
}
