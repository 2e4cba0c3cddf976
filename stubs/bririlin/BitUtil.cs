// Stand-in for the framework's bit-flag helpers.
namespace bririlin.unity.util
{
	public static class BitUtil
	{
		public static bool Check(int flags, int bits)
		{
			return (flags & bits) != 0;
		}

		public static int Off(int flags, int bits)
		{
			return flags & ~bits;
		}
	}
}
