// Stand-in for the framework's language support: only the Japanese texts exist, so nothing is translated.
namespace bririlin.unity.util
{
	public static class Language
	{
		/** 空のキーは引数そのもの ("<0>") */
		public static string TranslateText(string text, bool useTable)
		{
			if (text.Length == 0) return "<0>";
			return text;
		}

		public static bool Japanese()
		{
			return true;
		}

		public static bool English()
		{
			return false;
		}

		public static string GetLanguageCode()
		{
			return "ja-JP";
		}

		/** 年・月・週の順に並べる暦 */
		public static bool IsJapaneseStyleCalendar()
		{
			return true;
		}
	}
}
