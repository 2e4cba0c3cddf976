// Stand-in for the framework's record store: each record is a file "<store>.<index>" in the folder named by PROGRAM_DATA, else ./savedata.
namespace bririlin.unity.io
{
	public static class RecordStore
	{
		/** 保存先のフォルダ */
		public static string DataFolder()
		{
			string folder = System.Environment.GetEnvironmentVariable("PROGRAM_DATA");
			return string.IsNullOrEmpty(folder) ? "savedata" : folder;
		}

		/** レコードを読む (無ければ null) */
		public static byte[] ReadRecord(string store, int index)
		{
			string path = System.IO.Path.Combine(DataFolder(), store + "." + index);
			return System.IO.File.Exists(path) ? System.IO.File.ReadAllBytes(path) : null;
		}

		public static void WriteRecord(string store, int index, byte[] data)
		{
			System.IO.Directory.CreateDirectory(DataFolder());
			System.IO.File.WriteAllBytes(System.IO.Path.Combine(DataFolder(), store + "." + index), data);
		}
	}
}
