// Stand-in for the framework's java.lang.Integer port (boxed int, Integer.parseInt).
namespace java.lang
{
	public class JInteger
	{
		private readonly int value_;

		public JInteger(int value)
		{
			value_ = value;
		}

		public int IntValue()
		{
			return value_;
		}

		/** Integer.parseInt: an optional sign and decimal digits only, else FormatException */
		public static int ParseInt(string s)
		{
			return int.Parse(s, System.Globalization.NumberStyles.AllowLeadingSign, System.Globalization.CultureInfo.InvariantCulture);
		}
	}
}
