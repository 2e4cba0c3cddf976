// Stand-in for the framework's java.util.Vector port (object elements, Java method names).
namespace java.util
{
	public class Vector
	{
		private readonly System.Collections.Generic.List<object> list_ = new System.Collections.Generic.List<object>();

		public void AddElement(object obj)
		{
			list_.Add(obj);
		}

		public object ElementAt(int index)
		{
			return list_[index];
		}

		public object FirstElement()
		{
			if (list_.Count == 0) throw new System.InvalidOperationException("NoSuchElementException");
			return list_[0];
		}

		public object LastElement()
		{
			if (list_.Count == 0) throw new System.InvalidOperationException("NoSuchElementException");
			return list_[list_.Count - 1];
		}

		public void InsertElementAt(object obj, int index)
		{
			list_.Insert(index, obj);
		}

		public void SetElementAt(object obj, int index)
		{
			list_[index] = obj;
		}

		public void RemoveElementAt(int index)
		{
			list_.RemoveAt(index);
		}

		public void RemoveAllElements()
		{
			list_.Clear();
		}

		public int IndexOf(object obj)
		{
			return list_.IndexOf(obj);
		}

		public int Size()
		{
			return list_.Count;
		}
	}
}
