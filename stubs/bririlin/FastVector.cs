// Stand-in for the framework's FastVector: the same list as java.util.Vector.
namespace bririlin.unity.util
{
	public class FastVector : java.util.Vector
	{
	}
}
