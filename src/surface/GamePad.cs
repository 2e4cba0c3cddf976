/*
 * Fixed values: mode 0 and scale 1, so the overlap mode is never reported.
 */
namespace surface
{
	//______________________________________________________
	//		画面のパッド (十字キーとボタン)
	public class GamePad
	{
		/** パッドがゲーム画面に重なって出る */
		public const int MODE_OVERLAP = 1;

		/** パッドは画面に重ならない (キーは本体から来る) */
		public int GetMode()
		{
			return 0;
		}

		public float GetScaleRatio()
		{
			return 1f;
		}
	}
}
