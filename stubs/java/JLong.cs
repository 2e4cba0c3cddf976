// Stand-in for the framework's java.lang.Long port (Long.parseLong).
namespace java.lang
{
	public static class JLong
	{
		/** Long.parseLong: an optional sign and decimal digits only, else FormatException */
		public static long ParseLong(string s)
		{
			return long.Parse(s, System.Globalization.NumberStyles.AllowLeadingSign, System.Globalization.CultureInfo.InvariantCulture);
		}
	}
}
