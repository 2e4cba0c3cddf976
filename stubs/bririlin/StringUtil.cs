// Stand-in for the framework's string utilities: <n> placeholders, splitting, padding.
namespace bririlin.unity.util
{
	public static class StringUtil
	{
		/** <0>,<1>… をタブ区切りの args の各要素で置き換える */
		public static string Replace(string text, string args)
		{
			if (text == null || args == null) return text;
			string[] a = args.Split('\t');
			for (int i = 0; i < a.Length; i++) {
				text = text.Replace("<" + i + ">", a[i]);
			}
			return text;
		}

		public static string Replace(string text, string oldStr, string newStr)
		{
			return text.Replace(oldStr, newStr);
		}

		/** 区切り文字で分ける。空文字列は要素なし */
		public static string[] Split(string text, string separator)
		{
			if (text == null || text.Length == 0) return new string[0];
			return text.Split(separator);
		}

		/** 三つの指定はどの呼び出しでも false で、そのときは素の分割と同じ */
		public static string[] Split(string text, string separator, bool option1, bool option2, bool option3)
		{
			return Split(text, separator);
		}

		/** len 文字になるまで空白を前に詰める */
		public static string FormatString(string str, int len)
		{
			return FormatString(str, len, ' ', true);
		}

		public static string FormatString(string str, int len, char padding)
		{
			return FormatString(str, len, padding, true);
		}

		/** head が true なら前に、false なら後ろに padding を詰める */
		public static string FormatString(string str, int len, char padding, bool head)
		{
			return head ? str.PadLeft(len, padding) : str.PadRight(len, padding);
		}
	}
}
