// Stand-in for the framework's java.lang.Runtime port (free memory of the process).
namespace java.lang
{
	public class JRuntime
	{
		private static readonly JRuntime runtime_ = new JRuntime();

		public static JRuntime GetRuntime()
		{
			return runtime_;
		}

		public long FreeMemory()
		{
			return System.GC.GetGCMemoryInfo().TotalAvailableMemoryBytes - System.GC.GetTotalMemory(false);
		}
	}
}
