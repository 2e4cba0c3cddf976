// Stand-in for the engine: the process entry point. It creates the start class Main, calls Start() once and Update() once a frame,
// renders the offscreens, and reads typed commands (frames, key, tap, drag, pinch, text, cancel, screen, quit) until the form stack is empty.
namespace UnityEngine
{
	using bririlin.unity.ui;

	public class EngineHost
	{
		private readonly global::Main main_;
		private bool running_ = true;

		/** Main を作り、Start() を一度呼ぶ (前のキーと入力パネルは残さない) */
		public EngineHost()
		{
			Canvas.GetInstance().ClearKeyBuffer();
			dalviren.panel.MainPanel.Close();
			main_ = new global::Main();
			main_.Start();
		}

		/** フォームが残っていて quit されていない */
		public bool IsRunning()
		{
			return running_;
		}

		/** 1フレーム進める。フォームが無くなったら止まる */
		public void Frame()
		{
			if (!running_) return;
			// Unlike Unity, which calls Update every frame on its own, this host calls it only
			// from Frame, so the game stands still between commands and each key, tap, drag, pinch
			// or text answer advances it by the frames its method runs.
			main_.Update();
			bririlin.unity.graphics.Offscreen.RenderAll();
			if (global::form.FormManager.GetInstance().GetFormsNum() == 0) running_ = false;
		}

		public void Frames(int n)
		{
			for (int i = 0; i < n && running_; i++) Frame();
		}

		/** キーを押して離し、1フレーム進める */
		public void Key(string name)
		{
			Canvas.GetInstance().KeyClick(KeyBit(name));
			Frame();
		}

		/** left, up, right, down, select, soft1, soft2, 0-9, *, # のキーの値 (1 << id)。知らない名前は 0 */
		public static int KeyBit(string name)
		{
			switch (name) {
			case "left": return Canvas.LEFT;
			case "up": return Canvas.UP;
			case "right": return Canvas.RIGHT;
			case "down": return Canvas.DOWN;
			case "select": return Canvas.MASK_ENTER;
			case "soft1": return Canvas.SOFTKEY1;
			case "soft2": return Canvas.SOFTKEY2;
			case "*": return 1 << 10;
			case "#": return 1 << 11;
			}
			if (name.Length == 1 && '0' <= name[0] && name[0] <= '9') return 1 << (name[0] - '0');
			return 0;
		}

		/** (x, y) を触って離し、1フレーム進める */
		public void Tap(int x, int y)
		{
			global::surface.SurfaceManager.view_.Tap(x, y);
			Frame();
		}

		/** (x1, y1) から (x2, y2) へ引き、指を hold フレーム置いてから離して、1フレーム進める */
		public void Drag(int x1, int y1, int x2, int y2, int hold)
		{
			global::surface.SurfaceManager.view_.Drag(x1, y1, x2, y2);
			Frames(hold);
			global::surface.SurfaceManager.view_.Release();
			Frame();
		}

		/** steps 段つまんで (正は拡大)、1フレーム進める */
		public void Pinch(int steps)
		{
			global::surface.SurfaceManager.view_.Pinch(steps);
			Frame();
		}

		/** 入力パネルに答えて (null は取り消し) 1フレーム進める */
		public bool Text(string text)
		{
			if (!dalviren.panel.MainPanel.Answer(text)) return false;
			Frame();
			return true;
		}

		/** 最後のフレームの文字列 (上から、左から)、ソフトキーラベルと触れるタッチ領域 (* は選ばれている値: 触ると決定) */
		public string Screen()
		{
			var texts = new System.Collections.Generic.List<Graphics.Drawn>();
			foreach (Graphics.Drawn d in Canvas.GetInstance().GetGraphics().GetDrawn()) {
				if (!string.IsNullOrEmpty(d.text)) texts.Add(d);
			}
			texts.Sort((a, b) => a.y != b.y ? a.y.CompareTo(b.y) : a.x.CompareTo(b.x));
			var sb = new System.Text.StringBuilder();
			foreach (Graphics.Drawn d in texts) {
				sb.Append(d.y).Append(',').Append(d.x).Append(' ').Append(d.text).Append('\n');
			}
			Canvas canvas = Canvas.GetInstance();
			sb.Append("[soft1] ").Append(canvas.GetSoftLabelL()).Append("  [soft2] ").Append(canvas.GetSoftLabelR()).Append('\n');
			global::surface.GameView view = global::surface.SurfaceManager.view_;
			foreach (bririlin.unity.surface.TouchComponent c in view.GetComponents()) {
				sb.Append("[touch] ").Append(c.paintX).Append(',').Append(c.paintY).Append(' ').Append(c.width).Append('x').Append(c.height)
					.Append(" id=").Append(c.id).Append(" value=0x").Append(c.value.ToString("x")).Append(view.IsSelected(c) ? " *" : "").Append('\n');
			}
			string panel = dalviren.panel.MainPanel.GetWaitingTitle();
			if (panel != null) sb.Append("[panel] ").Append(panel).Append('\n');
			return sb.ToString();
		}

		/** 一行のコマンドを実行する。続けるなら true */
		public bool Run(string line)
		{
			line = line.Trim();
			string[] w = line.Split(' ', System.StringSplitOptions.RemoveEmptyEntries);
			int[] n = new int[w.Length];
			bool numbers = true;
			for (int i = 1; i < w.Length; i++) numbers &= int.TryParse(w[i], out n[i]);
			string command = w.Length == 0 ? string.Empty : w[0];
			if (command == "frames" && w.Length == 2 && numbers) {
				Frames(n[1]);
			} else if ((command == "key" || command == "tap" || command == "drag" || command == "pinch") && dalviren.panel.MainPanel.GetWaitingTitle() != null) {
				// 文字入力パネルは画面を覆う: 答えるまでキーもタッチも届かない
				System.Console.WriteLine("the text panel is waiting: text NAME or cancel");
			} else if (command == "key" && w.Length == 2 && KeyBit(w[1]) != 0) {
				Key(w[1]);
			} else if (command == "tap" && w.Length == 3 && numbers) {
				Tap(n[1], n[2]);
			} else if (command == "drag" && (w.Length == 5 || w.Length == 6) && numbers) {
				Drag(n[1], n[2], n[3], n[4], w.Length == 6 ? n[5] : 0);
			} else if (command == "pinch" && w.Length == 2 && numbers) {
				Pinch(n[1]);
			} else if (command == "text" || command == "cancel") {
				if (!Text(command == "text" ? line.Substring(4).Trim() : null)) System.Console.WriteLine("no panel is waiting");
			} else if (command == "screen") {
				System.Console.Write(Screen());
			} else if (command == "quit") {
				running_ = false;
			} else if (command.Length > 0) {
				System.Console.WriteLine("commands: frames N, key NAME (left up right down select soft1 soft2 0-9 * #), tap X Y, drag X1 Y1 X2 Y2 [F], pinch N, text NAME, cancel, screen, quit");
			}
			return running_;
		}

		/// <summary>
		/// Unity starts a game itself and runs no Main of its scripts; here this Main is the
		/// process entry point, and the loop ends on quit, at the end of standard input, or once
		/// Frame finds no forms left.
		/// </summary>
		public static void Main(string[] args)
		{
			EngineHost host = new EngineHost();
			string line;
			while (host.IsRunning() && (line = System.Console.ReadLine()) != null) {
				host.Run(line);
			}
		}
	}
}
