// Stand-in for the framework's sound player: plays nothing, keeps the volume and mute of each channel (0 BGM, 1 SE) and the last sound played.
namespace bririlin.unity.ui
{
	public class SoundPlayer
	{
		private static readonly SoundPlayer instance_ = new SoundPlayer();

		public readonly int[] volume_ = new int[2];
		public readonly bool[] mute_ = new bool[2];
		public Sound last_;

		public static SoundPlayer GetInstance()
		{
			return instance_;
		}

		public void SetVolume(int channel, int volume)
		{
			volume_[channel] = volume;
		}

		public void SetMute(int channel, bool mute)
		{
			mute_[channel] = mute;
		}

		/** 音量とミュートを鳴っている音に反映する */
		public void ReflectVolumeAndMute()
		{
		}

		public void Play(Sound sound)
		{
			last_ = sound;
		}
	}
}
