// Stand-in for the framework's sound player: plays nothing.
namespace bririlin.unity.ui
{
	public class SoundPlayer
	{
		private static readonly SoundPlayer instance_ = new SoundPlayer();

		public static SoundPlayer GetInstance()
		{
			return instance_;
		}

		public void SetVolume(int channel, int volume)
		{
		}

		public void SetMute(int channel, bool mute)
		{
		}

		/** 音量とミュートを鳴っている音に反映する */
		public void ReflectVolumeAndMute()
		{
		}

		public void Play(Sound sound)
		{
		}
	}
}
