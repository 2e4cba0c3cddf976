/*
 * Turns tab-separated table cells into ints, int arrays, nested arrays, code-value pairs and bit
 * flags for the data classes' constructors. "-" stands for an empty list in Ints and Lines and in
 * the helpers built on them. Fit pads or truncates an array to a given length.
 */
using java.lang;

namespace data
{
	//______________________________________________________
	//		表の１行の読み方（列はタブ区切り、"-" は空）
	public class DataRow
	{
		// 列に分ける
		public static string[] Split(string row)
		{
			return row.Split('\t');
		}

		public static int Int(string s)
		{
			return JInteger.ParseInt(s.Trim());
		}

		// 空白区切りの数の並び
		public static int[] Ints(string s)
		{
			// A lone "-" gives an empty array; otherwise the cell is split on single spaces, so "3
			// 4 5" gives {3, 4, 5}.
			if (s.Trim() == "-") {
				return new int[0];
			}
			string[] a = s.Trim().Split(' ');
			int[] r = new int[a.Length];
			for (int i = 0; i < a.Length; i++) {
				r[i] = Int(a[i]);
			}
			return r;
		}

		// スクリプトなど "/" 区切りの行の並び
		public static int[][] Lines(string s)
		{
			if (s.Trim() == "-") {
				return new int[0][];
			}
			// The cell is split on '/' and each part goes through Ints, so "1 2/3" gives {{1, 2},
			// {3}} and a "-" part becomes an empty row.
			string[] a = s.Split('/');
			int[][] r = new int[a.Length][];
			for (int i = 0; i < a.Length; i++) {
				r[i] = Ints(a[i]);
			}
			return r;
		}

		// {効果コード, 値} の組の並び
		public static int[][] Pairs(string s)
		{
			int[] e = Ints(s);
			// An odd count drops the last number: "5 10 7" gives {{5, 10}}.
			int[][] r = new int[e.Length / 2][];
			for (int i = 0; i < r.Length; i++) {
				r[i] = new int[]{ e[i * 2], e[i * 2 + 1] };
			}
			return r;
		}

		// 発見の列 "時機/条件の行/.."（"-" は自分では見つからない：時機 -1）。条件の行を返す
		public static int[][] Find(string s, out int timing)
		{
			int[][] a = Lines(s);
			// "0/3 1/4 2" gives timing 0 and terms {{3, 1}, {4, 2}}; "-" gives timing -1 and no
			// terms.
			timing = a.Length > 0 ? a[0][0] : -1;
			int[][] terms = new int[a.Length > 0 ? a.Length - 1 : 0][];
			for (int i = 0; i < terms.Length; i++) {
				terms[i] = a[i + 1];
			}
			return terms;
		}

		// フラグの文字（letters の n 文字目が 1 << n）
		public static int Flags(string s, string letters)
		{
			int flag = 0;
			foreach (char c in s) {
				// Characters not in letters are skipped and repeated letters set the same bit
				// again, so the result depends only on which letters appear.
				int n = letters.IndexOf(c);
				if (n >= 0) {
					flag |= 1 << n;
				}
			}
			return flag;
		}

		// 長さを n にそろえる（足りない所は 0）
		public static int[] Fit(int[] a, int n)
		{
			int[] r = new int[n];
			// {1, 2, 3} fitted to 2 gives {1, 2}; fitted to 5 it gives {1, 2, 3, 0, 0}.
			JSystem.Arraycopy(a, 0, r, 0, System.Math.Min(a.Length, n));
			return r;
		}
	}
}
