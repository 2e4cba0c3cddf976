// Stand-in for the framework's surface manager behind Canvas.GetSurfaceManager(): the stand-in screen never rotates.
namespace bririlin.unity.surface
{
	public class SurfaceManager
	{
		/** 画面回転の後にタッチ領域を計算し直す (回転しないので何もしない) */
		public void CheckScreenRotation(bool force)
		{
		}
	}
}
