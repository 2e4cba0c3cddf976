using bririlin.unity.ui;
using data;
using form;
using game;
using java.lang;
using java.util;

namespace main
{
	// イベント・スクリプト・ポップアップ・アイテム・投資・ガイドブック
	public partial class AppData
	{
		public Vector delayEvents_ = new Vector ();
		public Vector popupMessages_ = new Vector ();
		public Vector popupScriptBuffer_ = new Vector ();
		public int[] stock_;

		public int scriptArgCharacter_ = -1;
		public MapChip scriptArgMapChip_;
		public int scriptArgVisitMoney_ = -1;
		public int scriptArgVisitSatisfaction_ = -1;
		public int scriptArgEstimation_;

		public SubForm ExecuteScript (int[] scr, bool popup, string args, int[] argi)
		{
			return ExecuteScript (scr, popup, args, argi, null);
		}

		public SubForm ExecuteScript (int[][] script, bool popup, string args, int[] argi, int line)
		{
			throw new System.NotImplementedException ();
		}

		public SubForm ExecuteScript (int[][] script, bool popup, string args)
		{
			return ExecuteScript (script, popup, args, null, 0);
		}

		public SubForm ExecuteScript (int[][] script)
		{
			return ExecuteScript (script, true, null, null, 0);
		}

		public SubForm ExecEvent (int id)
		{
			return ExecEvent (id, null, null);
		}

		public SubForm ExecEvent (int id, string args)
		{
			return ExecEvent (id, args, null);
		}

		public SubForm ExecEvent (int id, string args, int[] argi)
		{
			throw new System.NotImplementedException ();
		}

		public bool CheckAlreadyEvent (int id)
		{
			throw new System.NotImplementedException ();
		}

		public void AddPopupMessage (int type, string text)
		{
			throw new System.NotImplementedException ();
		}

		public void AddPopupMessage (int type, string text, int id, int delay, int length, int flag)
		{
			throw new System.NotImplementedException ();
		}

		public void UpdatePopupMessage ()
		{
			throw new System.NotImplementedException ();
		}

		public void DrawPopupMessage (Graphics g, int bottom)
		{
			throw new System.NotImplementedException ();
		}

		public void DrawPopupMessage (Graphics g, int bottom, bool front)
		{
			throw new System.NotImplementedException ();
		}

		public void RemovePopupMessages (int id)
		{
			throw new System.NotImplementedException ();
		}

		public void AddPopupScriptBuffer (int[] line, int popupType, string msg)
		{
			popupScriptBuffer_.AddElement (new object[]{ line, new JInteger (popupType), msg });
		}

		public void UpdatePassiveScript ()
		{
			throw new System.NotImplementedException ();
		}

		public void SetFindItem (int id, bool popup)
		{
			throw new System.NotImplementedException ();
		}

		public void SetFindInvest (int id, bool popup)
		{
			throw new System.NotImplementedException ();
		}

		public void SetFindEfficacy (int id, bool popup)
		{
			throw new System.NotImplementedException ();
		}

		public bool UpdateFindItems (int timing, bool popup, bool find)
		{
			throw new System.NotImplementedException ();
		}

		public int UpdateFindInvest (bool popup, bool find, int timing)
		{
			throw new System.NotImplementedException ();
		}

		public void StartInvest (InvestData invest)
		{
			throw new System.NotImplementedException ();
		}

		public void PublishGuideBook (int id)
		{
			throw new System.NotImplementedException ();
		}

		public int GetManualEntryGuideBook ()
		{
			throw new System.NotImplementedException ();
		}

		public void DrawIcon (Graphics g, int x, int y, int icon)
		{
			throw new System.NotImplementedException ();
		}

		public void DrawTropy (Graphics g, GuideBookData guideBook, int x, int y, int frame)
		{
			throw new System.NotImplementedException ();
		}
	}
}
