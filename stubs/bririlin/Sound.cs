// Stand-in for the framework's sound clip: silent, known by its index.
namespace bririlin.unity.ui
{
	public class Sound
	{
		public readonly int id_;

		public Sound(int id)
		{
			id_ = id;
		}
	}
}
