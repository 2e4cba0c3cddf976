/*
 * Keeps a singleton stack of forms in a list ordered from bottom to top. Each frame UpdateFrame
 * activates the top form, updates only that form and activates again, so a form pushed or
 * uncovered during the update is ready before drawing. Activation calls Init the first time a form
 * reaches the top and Resume when it returns there. DrawFrame draws every initialised form from
 * the bottom up. Removal calls Finish only for forms that were initialised.
 */
namespace form
{
	using System.Collections.Generic;
	using java.lang;
	using bririlin.unity.form;
	using bririlin.unity.ui;

	//______________________________________________________
	//		フォームの積み重ね
	//	一番上のフォームだけが更新され、すべてのフォームが下から描かれる。
	//	Init は最初の Update の前に一度、Resume は一番上に戻ったとき、Finish は取り除かれたとき。
	public class FormManager
	{
		private static FormManager instance_;

		/** 下から順のフォーム */
		private readonly List<FormBase> forms_ = new List<FormBase>();
		/** Init 済みで、まだ Finish していないフォーム */
		private readonly List<FormBase> inited_ = new List<FormBase>();
		/** 前に一番上にいたフォーム */
		private FormBase lastTop_;
		/** 更新中のフォーム */
		private FormBase current_;

		private int fps_;
		private int fpsFrames_;
		private long fpsTime_;

		public static FormManager GetInstance()
		{
			if (instance_ == null) instance_ = new FormManager();
			return instance_;
		}

		/** 起動: 空の積み重ねから始める */
		public static FormManager CreateInstance()
		{
			// Replaces the singleton with an empty stack; forms held by the previous instance are
			// not popped or finished here.
			instance_ = new FormManager();
			return instance_;
		}

		/** 一番上に積む */
		public bool Push(FormBase f)
		{
			forms_.Add(f);
			return true;
		}

		/** parent のすぐ上に積む (同じフレームに続けて積むと、先に積んだものが上に残り、呼んだ順に出る) */
		public bool Push(FormBase parent, FormBase f)
		{
			int index = forms_.IndexOf(parent);
			if (index < 0) return Push(f);
			forms_.Insert(index + 1, f);
			return true;
		}

		/** 一番上を取り除く */
		public bool Pop()
		{
			return Pop(GetTopForm());
		}

		public bool Pop(FormBase f)
		{
			// A null form or one not in the stack returns false and gets no Finish.
			if (f == null || !forms_.Remove(f)) return false;
			Finish(f);
			return true;
		}

		/** f だけを残す (b はどの呼び出しも false) */
		public bool ChangeCurrentForm(FormBase f, bool b)
		{
			// Walks from the top down, so every other form is removed and finished top first; if f
			// was not in the stack it is added as the only form.
			for (int i = forms_.Count - 1; i >= 0; i--) {
				if (forms_[i] != f) Pop(forms_[i]);
			}
			if (forms_.Count == 0) forms_.Add(f);
			return true;
		}

		public void MoveToTop(FormBase f)
		{
			// A form not in the stack is ignored; the new top is initialised or resumed at the
			// next Activate.
			if (forms_.Remove(f)) forms_.Add(f);
		}

		public void MoveToDown(FormBase f)
		{
			if (forms_.Remove(f)) forms_.Insert(0, f);
		}

		public bool RemoveAllForms()
		{
			// Pops from the top down, so each initialised form gets Finish in that order.
			for (int i = forms_.Count - 1; i >= 0; i--) {
				Pop(forms_[i]);
			}
			return true;
		}

		public FormBase GetTopForm()
		{
			return forms_.Count > 0 ? forms_[forms_.Count - 1] : null;
		}

		/** 更新中のフォーム (更新の外では一番上) */
		public FormBase GetCurrentForm()
		{
			return current_ != null ? current_ : GetTopForm();
		}

		/** 下から i 番目 */
		public FormBase GetForm(int i)
		{
			return forms_[i];
		}

		public int GetFormsNum()
		{
			return forms_.Count;
		}

		/** 画面を描き直す */
		public void DrawAllForms()
		{
			DrawFrame(Canvas.GetInstance().GetGraphics());
		}

		/** アプリは中断されない */
		public bool IsPause()
		{
			return false;
		}

		public int GetFps()
		{
			return fps_;
		}

		/** 1フレームの更新: 一番上のフォームだけ */
		public void UpdateFrame()
		{
			// Activating before the update gives a form pushed outside UpdateFrame its Init before
			// its first Update.
			Activate();
			FormBase top = GetTopForm();
			if (top != null) {
				current_ = top;
				// The finally resets current_ even if Update throws, so GetCurrentForm falls back
				// to the top form.
				try {
					top.Update();
				}
				finally {
					current_ = null;
				}
				// 積まれた・戻ったフォームをこのフレームの描画の前に用意する
				Activate();
			}
			fpsFrames_++;
			long now = JSystem.CurrentTimeMillis();
			// Frames are counted over windows of at least one second; fpsTime_ starts at 0, so the
			// first call closes a window at once and reports 1.
			if (now - fpsTime_ >= 1000) {
				fps_ = fpsFrames_;
				fpsFrames_ = 0;
				fpsTime_ = now;
			}
		}

		/** 1フレームの描画: Init 済みのフォームを下から。タッチ領域は描くたびに登録し直す (触れるのは一番上のものだけ) */
		public void DrawFrame(Graphics g)
		{
			g.Reset();
			surface.GameView.GetInstance().ClearTouchComponent();
			// Drawing works on a copy, so forms drawn here can push or pop without disturbing the
			// loop.
			FormBase[] forms = forms_.ToArray();
			for (int i = 0; i < forms.Length; i++) {
				if (!inited_.Contains(forms[i])) continue;
				// BeginTopForm is called only when the top form is itself initialised, since
				// uninitialised forms are skipped before this check.
				if (i == forms.Length - 1) surface.GameView.GetInstance().BeginTopForm();
				forms[i].Draw(g);
			}
		}

		/** 一番上のフォームを初めてなら Init、上に戻ったのなら Resume する */
		private void Activate()
		{
			FormBase top = GetTopForm();
			// Comparing with lastTop_ keeps Init and Resume from running again while the same form
			// stays on top.
			if (top == null || top == lastTop_) return;
			lastTop_ = top;
			if (!inited_.Contains(top)) {
				top.Init();
				inited_.Add(top);
			}
			else {
				top.ApplySoftLabel();
				top.Resume();
			}
		}

		private void Finish(FormBase f)
		{
			// Clearing lastTop_ and inited_ means a finished form pushed again is treated as new
			// and gets Init once more.
			if (f == lastTop_) lastTop_ = null;
			if (inited_.Remove(f)) f.Finish();
		}
	}
}
