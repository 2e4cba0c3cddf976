// Stand-in for the framework's log: writes to standard error.
namespace bririlin.unity.util
{
	public static class Log
	{
		public static void Info(object message)
		{
			System.Console.Error.WriteLine(message);
		}

		public static void Info(object message, System.Exception e)
		{
			System.Console.Error.WriteLine(e == null ? message : message + " " + e);
		}
	}
}
