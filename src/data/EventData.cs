/*
 * Holds one event's condition and execution scripts parsed from a row, plus a shared string table
 * that all events use.
 */
namespace data
{
	//______________________________________________________
	//		イベント
	public class EventData
	{
		// スクリプトの文字列引数（番号で引く）
		public static string[] stringTable_;

		public int id_;
		public int[][] termsScript_;		// 発生条件
		public int[][] execsScript_;		// 実行内容

		// 表の１行（tables/event.txt）
		public EventData(int index, string row)
		{
			string[] c = DataRow.Split(row);
			id_ = index;
			// Both columns go through Lines, so "-" gives an empty script.
			termsScript_ = DataRow.Lines(c[0]);
			execsScript_ = DataRow.Lines(c[1]);
		}
	}
}
