// Stand-in for the engine's script base class (the host calls Start and Update itself).
namespace UnityEngine
{
	public class MonoBehaviour
	{
	}
}
