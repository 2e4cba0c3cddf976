using bririlin.unity.ui;
using data;
using game;
using java.lang;
using java.util;

namespace main
{
	// マップ・施設・Zソート
	public partial class AppData
	{
		public game.Map map_;
		public int[] haveChipModels_;
		public Vector destructSmokes_ = new Vector ();

		public int[] GetIsometric (int xi, int yi)
		{
			throw new System.NotImplementedException ();
		}

		public int GetIsometricX (int xi, int yi)
		{
			throw new System.NotImplementedException ();
		}

		public int GetIsometricY (int xi, int yi)
		{
			throw new System.NotImplementedException ();
		}

		public int[] GetCellLocation (int x, int y)
		{
			throw new System.NotImplementedException ();
		}

		public int[] GetCellCenter (int xi, int yi)
		{
			return GetCellCenter (xi, yi, 0, 0);
		}

		public int[] GetCellCenter (int xi, int yi, int offsetX, int offsetY)
		{
			throw new System.NotImplementedException ();
		}

		public int[] TransormTopView (int x, int y)
		{
			throw new System.NotImplementedException ();
		}

		public void InsertGameObject (int type, int id, float depth, int seb, int frame, int x, int y)
		{
			InsertGameObject (type, id, depth, seb, frame, x, y, false);
		}

		public void InsertGameObject (int type, int id, float depth, int seb, int frame, int x, int y, bool gray)
		{
			throw new System.NotImplementedException ();
		}

		public void ClearZSortObjects ()
		{
			throw new System.NotImplementedException ();
		}

		public void DrawZSortObjects (Graphics g, bool staticRender)
		{
			DrawZSortObjects (g, staticRender, GOBJTYPEBITS_ALL);
		}

		public void DrawZSortObjects (Graphics g, bool staticRender, int typeBits)
		{
			throw new System.NotImplementedException ();
		}

		public int[] GetBRectSeb (Seb seb, int x, int y, int frame)
		{
			throw new System.NotImplementedException ();
		}

		public void DrawChipModel (Graphics g, ChipModel model, int x, int y, bool whole)
		{
			throw new System.NotImplementedException ();
		}

		public void DrawChipModel (Graphics g, ChipModel model, int x, int y, bool whole, int frame)
		{
			throw new System.NotImplementedException ();
		}

		public Graphics BeginTempRender (Graphics g)
		{
			throw new System.NotImplementedException ();
		}

		public Graphics EndTempRender (Graphics g, int alpha)
		{
			throw new System.NotImplementedException ();
		}

		public int GetTotalUpkeep ()
		{
			throw new System.NotImplementedException ();
		}

		public int[] GetEvenlyDivisionArea (int left, int right, int margin, int index, int num)
		{
			throw new System.NotImplementedException ();
		}

		public int[] IntegerVectorToIntAry (Vector v)
		{
			int[] ary = new int[v.Size ()];
			for (int i = 0; i < ary.Length; i++)
				ary [i] = ((JInteger)v.ElementAt (i)).IntValue ();
			return ary;
		}

		public static int SearchInteger (int[] ary, int value)
		{
			for (int i = 0; i < ary.Length; i++) {
				if (ary [i] == value)
					return i;
			}
			return -1;
		}
	}
}
