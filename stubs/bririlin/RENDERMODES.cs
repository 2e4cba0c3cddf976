// Stand-in for the framework's blend modes (the stand-in renderer ignores them).
namespace bririlin.unity.graphics
{
	public enum RENDERMODES
	{
		NORMAL = 0,
		ADD_ALPHA = 1,
	}
}
