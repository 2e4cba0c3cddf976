namespace main
{
	/// <summary>
	/// セーブデータ1件: the values of one game (save_) or of the system (sysSave_).
	/// </summary>
	public class SaveRecord
	{
		public int[] ints;
		public long[] lngs;
		public string[] strs;
		public byte[][] bins;
	}
}
