// Stand-in for the framework's form: id, life-cycle hooks, touch values, soft labels; Push/Pop go through form.FormManager.
namespace bririlin.unity.form
{
	using bririlin.unity.ui;

	public class FormBase
	{
		private readonly int id_;
		/** このフォームのソフトキーラベル (左, 右, 3, 4) */
		private readonly string[] softLabel_ = new string[4];

		public FormBase(int id)
		{
			id_ = id;
		}

		public int GetId()
		{
			return id_;
		}

		public virtual bool Init() { return true; }
		public virtual bool Update() { return true; }
		public virtual void Draw(Graphics g) { }
		public virtual bool Resume() { return true; }
		public virtual bool Finish() { return true; }

		public virtual int GetTouchValue(int type, int index) { return 0; }
		public virtual void SetTouchValue(int type, int value) { }

		/** f をこのフォームの上に積む */
		public bool Push(FormBase f)
		{
			return global::form.FormManager.GetInstance().Push(this, f);
		}

		/** このフォームを取り除く */
		public bool Pop()
		{
			return global::form.FormManager.GetInstance().Pop(this);
		}

		public void SetSoftLabel(string left, string right)
		{
			SetSoftLabel(left, right, null, null);
		}

		public void SetSoftLabel(string left, string right, string label3, string label4)
		{
			softLabel_[0] = left;
			softLabel_[1] = right;
			softLabel_[2] = label3;
			softLabel_[3] = label4;
			ApplySoftLabel();
		}

		/** このフォームのラベルを画面に出す (フォームが一番上に戻ったとき) */
		public void ApplySoftLabel()
		{
			Canvas canvas = Canvas.GetInstance();
			canvas.SetSoftLabel(softLabel_[0], softLabel_[1], softLabel_[2], softLabel_[3]);
			canvas.UpdateSoftLabel();
		}
	}
}
