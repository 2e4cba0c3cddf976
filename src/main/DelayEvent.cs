namespace main
{
	/// <summary>
	/// 遅延イベント: a script run that waits (wait_ frames, after hour_ when not -1) and then
	/// resumes at line_ of the script that GetDelayScript(delayId_) returns.
	/// </summary>
	public class DelayEvent
	{
		public int delayId_;
		public int line_;
		public int wait_;
		public int hour_;
		public int rideChara_;
		public string args_;
		public int[] argi_;

		public DelayEvent ()
		{
		}

		public DelayEvent (int delayId, int line, int wait, int hour, int rideChara, string args, int[] argi)
		{
			delayId_ = delayId;
			line_ = line;
			wait_ = wait;
			hour_ = hour;
			rideChara_ = rideChara;
			args_ = args;
			argi_ = argi;
		}
	}
}
