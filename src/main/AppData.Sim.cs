using game;
using java.util;

namespace main
{
	// 時間・お金・収支・客
	public partial class AppData
	{
		public Vector humans_ = new Vector ();
		public Vector customerTask_ = new Vector ();
		public int[] customerSlot_;
		public int[] reserveCustomerNum_;
		public Vector lodgingLog_ = new Vector ();
		public long[][][] recordReports_;
		public Vector effect_ = new Vector ();
		private int[] drawMoney_tmp1 = new int[16];
		private int[] drawMoney_tmp2 = new int[16];

		public int GetTime ()
		{
			return GetTime (save_.ints [SAVEI_WEEK], save_.ints [SAVEI_TIME]);
		}

		public int GetTime (int week, int time)
		{
			throw new System.NotImplementedException ();
		}

		public bool CheckNightTime ()
		{
			return CheckNightTime (GetTime ());
		}

		public bool CheckNightTime (int time)
		{
			throw new System.NotImplementedException ();
		}

		public int GetSeason (int month)
		{
			throw new System.NotImplementedException ();
		}

		public int GetMainBGM ()
		{
			throw new System.NotImplementedException ();
		}

		public void AddMoney (long money)
		{
			save_.lngs [SAVEL_MONEY] += money;
		}

		public void SubMoney (long money)
		{
			save_.lngs [SAVEL_MONEY] -= money;
		}

		public void AddReport (int type, int kind, long value)
		{
			throw new System.NotImplementedException ();
		}

		public void AddLodgingLog (int chara, int type, int arg)
		{
			throw new System.NotImplementedException ();
		}

		public int GetCustomerDemand (int month)
		{
			throw new System.NotImplementedException ();
		}

		public int GetCustomerSlot (int chara)
		{
			return SearchInteger (customerSlot_, chara);
		}

		public Human GetQueueHuman (int xi, int yi, int type, int index)
		{
			throw new System.NotImplementedException ();
		}

		public int GetQueueNum (int xi, int yi, int type)
		{
			throw new System.NotImplementedException ();
		}

		public void ResetReserve (bool gw)
		{
			throw new System.NotImplementedException ();
		}

		public int GetHotelPopularity ()
		{
			throw new System.NotImplementedException ();
		}

		public Human SearchHumanId (int id)
		{
			throw new System.NotImplementedException ();
		}
	}
}
