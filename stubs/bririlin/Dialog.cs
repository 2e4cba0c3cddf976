// Stand-in for the platform's message dialog: prints its title and text.
namespace bririlin.unity.ui
{
	public class Dialog
	{
		private readonly string title_;
		private string text_;

		public Dialog(int type, string title)
		{
			title_ = title;
		}

		public void SetText(string text)
		{
			text_ = text;
		}

		public void Show()
		{
			System.Console.WriteLine("[dialog] " + title_ + ": " + text_);
		}
	}
}
