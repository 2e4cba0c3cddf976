// Stand-in for the framework's resource tables (img, seb, sound): any index yields a blank entry, made on first use.
namespace bririlin.unity.ui
{
	public class ResourceArray<T>
	{
		private readonly System.Collections.Generic.Dictionary<int, T> items_ = new System.Collections.Generic.Dictionary<int, T>();
		private readonly System.Func<int, T> create_;

		public ResourceArray(System.Func<int, T> create)
		{
			create_ = create;
		}

		public T this[int index]
		{
			get {
				if (!items_.TryGetValue(index, out T item)) {
					item = create_(index);
					items_[index] = item;
				}
				return item;
			}
		}
	}
}
