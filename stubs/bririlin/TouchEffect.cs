// Stand-in for the framework's touch effect (a short animation where a touch landed); the stand-in draws none.
namespace bririlin.unity.surface
{
	public class TouchEffect
	{
		public const int ID_HUMAN = 0;
		public const int ID_MAPCHIP = 1;
		public const int ID_BUTTON = 2;
		public const int ID_BUILDTAB = 3;

		/** 効果の対象 (人なら Human、マスなら {x, y, 建物番号}) */
		public object arg_;
		public float vx_;

		public TouchEffect(int id, int x, int y, int tex, TouchComponent component)
		{
		}
	}
}
