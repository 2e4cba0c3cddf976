// Stand-in for the framework's sound clip: silent.
namespace bririlin.unity.ui
{
	public class Sound
	{
		public Sound(int id)
		{
		}
	}
}
