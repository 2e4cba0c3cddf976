// Stand-in for the framework's offscreen buffer: holds a blank image and the callbacks the form registers; the host renders every live one once a frame.
namespace bririlin.unity.graphics
{
	using bririlin.unity.ui;

	public class Offscreen
	{
		public delegate bool RenderCallback(Graphics g, Offscreen offscreen);
		public delegate void LayoutCallback(out int width, out int height, out Image.Format format, out Image.Filter filter);

		private static readonly System.Collections.Generic.List<Offscreen> live_ = new System.Collections.Generic.List<Offscreen>();

		private readonly RenderCallback render_;
		private readonly RenderCallback statics_;
		private readonly Graphics graphics_ = new Graphics();
		private readonly Graphics staticsGraphics_ = new Graphics();

		/** 描いた結果の画像 (白紙) */
		public Image Image { get; } = new Image("offscreen");

		/** まだ一度も描いていない */
		public bool IsEmpty { get; private set; } = true;

		private Offscreen(RenderCallback render, RenderCallback statics)
		{
			render_ = render;
			statics_ = statics;
		}

		public static Offscreen CreateOffscreen(RenderCallback render, RenderCallback statics, LayoutCallback layout)
		{
			layout(out int width, out int height, out Image.Format format, out Image.Filter filter);
			Offscreen offscreen = new Offscreen(render, statics);
			live_.Add(offscreen);
			return offscreen;
		}

		public static void SetLowDepthScaling(int depth)
		{
		}

		/** 生きている全部の Offscreen を描く (エンジンが毎フレーム呼ぶ) */
		public static void RenderAll()
		{
			foreach (Offscreen offscreen in live_.ToArray()) {
				offscreen.graphics_.Reset();
				if (offscreen.render_(offscreen.graphics_, offscreen)) {
					offscreen.IsEmpty = false;
				}
			}
		}

		public void SetStaticsTransform(int x, int y)
		{
		}

		/** 静的な層を描き直す */
		public void RenderStatics()
		{
			staticsGraphics_.Reset();
			statics_(staticsGraphics_, this);
		}

		public void Dispose()
		{
			live_.Remove(this);
		}
	}
}
