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

		public EventData(int index, string row)
		{
			throw new System.NotImplementedException();
		}
	}
}
