// Stand-in for the framework's build settings (bririlin.common.cfg.Config): a trial build, no debug output.
namespace bririlin.common.cfg
{
	public static class Config
	{
		public const bool TRIAL_VERSION = true;

		public const bool DEBUG = false;
		public const bool PRINT = false;
		public const bool SHOW_DEBUG = false;
		public const bool SHOW_FPS = false;
		public const bool SHOW_MEM = false;
		public const bool PTW = false;
		public const bool DEBUG_FAST = false;
		public const bool DEBUG_CMD = false;
		public const bool DEBUG_MONEYUP = false;
	}
}
