// Stand-in for the framework's Java array helper (new T[d0][d1]... as a jagged array).
namespace java.lang
{
	public static class JTool
	{
		/** 例: MakeArray<bool[][]>(new int[]{h, w}) は h 行 w 列の bool[][] */
		public static T MakeArray<T>(int[] dims)
		{
			return (T)(object)Make(typeof(T), dims, 0);
		}

		private static System.Array Make(System.Type type, int[] dims, int depth)
		{
			System.Type element = type.GetElementType();
			System.Array array = System.Array.CreateInstance(element, dims[depth]);
			if (depth + 1 < dims.Length) {
				for (int i = 0; i < dims[depth]; i++) {
					array.SetValue(Make(element, dims, depth + 1), i);
				}
			}
			return array;
		}
	}
}
