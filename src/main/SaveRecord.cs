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

		public SaveRecord ()
		{
		}

		/** 各配列を数だけ作る (文字列は ""、バイト列は空) */
		public SaveRecord (int intNum, int lngNum, int strNum, int binNum)
		{
			ints = new int[intNum];
			lngs = new long[lngNum];
			strs = new string[strNum];
			bins = new byte[binNum][];
			for (int i = 0; i < strNum; i++)
				strs [i] = "";
			for (int i = 0; i < binNum; i++)
				bins [i] = new byte[0];
		}
	}
}
