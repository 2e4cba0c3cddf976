// Stand-in for the framework's image: a blank placeholder known by its name.
namespace bririlin.unity.ui
{
	public class Image
	{
		public enum Format { ARGB32 }
		public enum Filter { Point }

		private readonly string name_;

		public Image(string name)
		{
			name_ = name;
		}

		public override string ToString()
		{
			return name_;
		}
	}
}
