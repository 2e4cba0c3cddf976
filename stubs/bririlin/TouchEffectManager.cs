// Stand-in for the framework's touch-effect manager: no effect is drawn, so there is nothing to drop.
namespace bririlin.unity.surface
{
	public class TouchEffectManager
	{
		private static readonly TouchEffectManager instance_ = new TouchEffectManager();

		public static TouchEffectManager GetInstance()
		{
			return instance_;
		}

		/** view に出ているエフェクトを消す */
		public void RemoveSurface(global::surface.GameView view)
		{
		}
	}
}
