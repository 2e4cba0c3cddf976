// Stand-in for the framework's canvas: key state fed by the host (key bits 1 << id), soft labels, the screen's Graphics and the browser.
namespace bririlin.unity.ui
{
	public class Canvas
	{
		// キー (1 << id): 0-9 数字, 10 '*', 11 '#', 16 左, 17 上, 18 右, 19 下, 20 決定, 21-23 ソフトキー
		public const int MASK_KEY3 = 1 << 3;
		public const int LEFT = 1 << 16;
		public const int UP = 1 << 17;
		public const int RIGHT = 1 << 18;
		public const int DOWN = 1 << 19;
		public const int MASK_UP = UP;
		public const int MASK_DOWN = DOWN;
		public const int MASK_ENTER = 1 << 20;
		public const int SOFTKEY1 = 1 << 21;
		public const int SOFTKEY2 = 1 << 22;
		public const int SOFTKEY3 = 1 << 23;
		/** ノートのリンクはソフトキー3として届く */
		public const int MASK_NOTES = SOFTKEY3;
		public const int MASK_CANCEL = 1 << 24;

		private static Canvas instance_;

		/** 次の DecideKeyState までに押されたキー */
		private int buffer_;
		/** このフレームのキー (押されたキーは1フレームだけ押されている) */
		private int state_;

		private readonly string[] softLabel_ = new string[4];
		/** このフレームのキーが押されたときに出ていたラベル */
		private readonly string[] pushedLabel_ = new string[2];
		private readonly Graphics graphics_ = new Graphics();
		private readonly bririlin.unity.surface.SurfaceManager surfaceManager_ = new bririlin.unity.surface.SurfaceManager();

		public static Canvas GetInstance()
		{
			if (instance_ == null) instance_ = new Canvas();
			return instance_;
		}

		/** 画面のフレームを描く Graphics */
		public Graphics GetGraphics()
		{
			return graphics_;
		}

		public bririlin.unity.surface.SurfaceManager GetSurfaceManager()
		{
			return surfaceManager_;
		}

		// ---- keys ---

		/** キーを押して離す (押したことは次の DecideKeyState で見える) */
		public void KeyClick(int keys)
		{
			buffer_ |= keys;
		}

		/** press が true ならキーを押す (離すまでを待たず、KeyClick と同じく1フレーム) */
		public void KeyDown(int keys, bool press)
		{
			if (press) buffer_ |= keys;
		}

		/** 押されたキーをこのフレームの状態に確定する */
		public void DecideKeyState()
		{
			state_ = buffer_;
			buffer_ = 0;
			pushedLabel_[0] = softLabel_[0];
			pushedLabel_[1] = softLabel_[1];
		}

		public void ClearKeyBuffer()
		{
			buffer_ = 0;
			state_ = 0;
		}

		public bool CheckKeyState(int keys)
		{
			return (state_ & keys) != 0;
		}

		/** 押された瞬間 (キーは1フレームだけ押されるので状態と同じ) */
		public bool CheckKeyPulse(int keys)
		{
			return (state_ & keys) != 0;
		}

		/** 押された瞬間とリピート (押し続けることはないのでパルスと同じ) */
		public bool CheckKeyRepeat(int keys)
		{
			return (state_ & keys) != 0;
		}

		// ---- soft labels ---

		public void SetSoftLabel(string left, string right, string label3, string label4)
		{
			softLabel_[0] = left;
			softLabel_[1] = right;
			softLabel_[2] = label3;
			softLabel_[3] = label4;
		}

		/** 表示の更新 (ラベルは GetSoftLabelL/R でそのまま読まれる) */
		public void UpdateSoftLabel()
		{
		}

		public string GetSoftLabelL()
		{
			return softLabel_[0];
		}

		/** ソフトキー (0 左, 1 右) が押されたときのラベル: 同じフレームでラベルが変わっても押した方 */
		public string GetPushedSoftLabel(int i)
		{
			return pushedLabel_[i];
		}

		public string GetSoftLabelR()
		{
			return softLabel_[1];
		}

		// ---- display ---

		public void SetBackground(int color)
		{
		}

		public void SetLinearFilterEnable(bool enable)
		{
		}

		/** ブラウザの代わりにアドレスを出す */
		public static void OpenBrowser(string url)
		{
			System.Console.WriteLine("[browser] " + url);
		}
	}
}
