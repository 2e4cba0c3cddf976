// Stand-in for the engine's debug log as the framework files name it (bare Debug): writes to standard error.
namespace bririlin.unity.util
{
	public static class Debug
	{
		public static void LogWarning(object message)
		{
			System.Console.Error.WriteLine(message);
		}
	}
}
