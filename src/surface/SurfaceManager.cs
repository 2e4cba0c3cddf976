/*
 * Static slots for the shared GameView, read by GameView.GetInstance, and GamePad.
 */
namespace surface
{
	//______________________________________________________
	//		画面 (ゲーム画面とパッド)。Main.Start が作る
	public class SurfaceManager
	{
		public static GameView view_;
		public static GamePad gpad_;
	}
}
