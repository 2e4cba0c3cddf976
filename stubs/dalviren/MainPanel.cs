// Stand-in for the platform's text-input panel: Show waits for the host's "text NAME" or "cancel" and calls back with the text or null.
namespace dalviren.panel
{
	public class MainPanel
	{
		private static MainPanel waiting_;

		private readonly string title_;
		private readonly string text_;
		/** 入力できる文字数 (0 は制限なし) */
		private readonly int maxLength_;
		private System.Action<string> callback_;

		public MainPanel() : this(null, null, 0)
		{
		}

		public MainPanel(string title, string text) : this(title, text, 0)
		{
		}

		public MainPanel(string title, string text, int maxLength)
		{
			title_ = title;
			text_ = text;
			maxLength_ = maxLength;
		}

		public void Show(bririlin.unity.ui.Canvas canvas, System.Action<string> callback)
		{
			callback_ = callback;
			waiting_ = this;
			System.Console.WriteLine("[panel] " + title_ + ": " + text_);
		}

		/** 入力を待っているパネルの題 (無ければ null) */
		public static string GetWaitingTitle()
		{
			return waiting_ == null ? null : waiting_.title_;
		}

		/** 待っているパネルを答えずに閉じる */
		public static void Close()
		{
			waiting_ = null;
		}

		/** 待っているパネルに答える (null は取り消し)。パネルが無ければ false */
		public static bool Answer(string text)
		{
			MainPanel panel = waiting_;
			if (panel == null) return false;
			waiting_ = null;
			if (text != null && panel.maxLength_ > 0 && text.Length > panel.maxLength_) {
				text = text.Substring(0, panel.maxLength_);
			}
			panel.callback_(text);
			return true;
		}
	}
}
