// Stand-in for the framework's Java string helpers (charAt, length, substring(begin, end)).
namespace java.lang
{
	public static class StringEx
	{
		public static char CharAt(string s, int index)
		{
			return s[index];
		}

		/** null は長さ 0 (GameForm.Time.cs は null のメッセージを渡して GameForm.Update.cs で長さを見る) */
		public static int Length(string s)
		{
			return s == null ? 0 : s.Length;
		}

		/** String.substring(begin, end): end is exclusive */
		public static string SubstringJ(string s, int begin, int end)
		{
			return s.Substring(begin, end - begin);
		}
	}
}
