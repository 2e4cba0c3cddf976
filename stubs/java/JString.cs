// Stand-in for the framework's java.lang.String port (String.valueOf).
namespace java.lang
{
	public static class JString
	{
		public static string ValueOf(long value)
		{
			return value.ToString(System.Globalization.CultureInfo.InvariantCulture);
		}

		public static string ValueOf(object obj)
		{
			return obj == null ? "null" : obj.ToString();
		}
	}
}
