/*
 * Derives the game clock, season and BGM from week and time in save_. It tracks money and monthly
 * and yearly reports, keeps a capped lodging log, and answers queue queries over humans_. Each
 * day, ResetReserve draws one weighted customer type for each free guest room that passes a demand
 * roll, weighting found normal types by popularity and tripling advertised ones.
 */
using data;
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
		/// <summary>
		/// Indexed by month from 0, so index 3 is April, matching NEWGAME_MONTH.
		/// </summary>
		private int[] drawMoney_tmp2 = new int[16];

		// 月ごとの客足 (百分率、GW・夏休み・年末年始が多い)
		private static readonly int[] CUSTOMER_DEMAND = {
			120, 80, 100, 100, 130, 90, 110, 140, 100, 110, 90, 120
		};

		public int GetTime ()
		{
			return GetTime (save_.ints [SAVEI_WEEK], save_.ints [SAVEI_TIME]);
		}

		// 時計 (0 - 86399 秒) は ONE_DAY_WEEK 週で 1 日回る
		public int GetTime (int week, int time)
		{
			// Example: if ONE_DAY_WEEK were 4, week 1 with time 7200 gives (86400 + 7200) / 4 =
			// 23400, which is 6:30.
			return (week * 86400 + time) / ONE_DAY_WEEK;
		}

		public bool CheckNightTime ()
		{
			return CheckNightTime (GetTime ());
		}

		// 夜は NIGHT_HOUR から朝 6 時まで
		public bool CheckNightTime (int time)
		{
			int hour = time / 3600;
			return hour < 6 || NIGHT_HOUR <= hour;
		}

		// 0:春(3-5月) 1:夏 2:秋 3:冬
		public int GetSeason (int month)
		{
			// Months count from 0. March (2) gives 12 % 12 / 3 = 0, December (11) gives 9 / 3 = 3,
			// and February (1) gives 11 / 3 = 3.
			return (month + 10) % 12 / 3;
		}

		// 季節の曲、夜は夜の曲 (上段バーの季節アイコンと同じ並び)
		public int GetMainBGM ()
		{
			// Night uses offset 4, the slot after the four seasons.
			return RESSOUND_SND_BGM + (CheckNightTime () ? 4 : GetSeason (save_.ints [SAVEI_MONTH]));
		}

		public void AddMoney (long money)
		{
			// There is no limit, so money can go below zero through SubMoney.
			save_.lngs [SAVEL_MONEY] += money;
		}

		public void SubMoney (long money)
		{
			save_.lngs [SAVEL_MONEY] -= money;
		}

		// 今月と今年の収支に足す
		public void AddReport (int type, int kind, long value)
		{
			recordReports_ [REPORTTERM_MONTH] [type] [kind] += value;
			recordReports_ [REPORTTERM_YEAR] [type] [kind] += value;
		}

		// 新しい記録を先頭に入れ、LOGMAX 件まで残す
		public void AddLodgingLog (int chara, int type, int arg)
		{
			// The array is sized LOG_TIME + 1, so LOG_TIME is the last index. The time is stored
			// in minutes.
			int[] log = new int[LOG_TIME + 1];
			log [LOG_TYPE] = type;
			log [LOG_ARG] = arg;
			log [LOG_CHARA] = chara;
			log [LOG_TIME] = GetTime () / 60;
			lodgingLog_.InsertElementAt (log, 0);
			// The oldest entries are dropped from the end.
			while (lodgingLog_.Size () > LOGMAX)
				lodgingLog_.RemoveElementAt (lodgingLog_.Size () - 1);
		}

		public int GetCustomerDemand (int month)
		{
			return CUSTOMER_DEMAND [month];
		}

		public int GetCustomerSlot (int chara)
		{
			return SearchInteger (customerSlot_, chara);
		}

		// 建物 (xi, yi) の列の index 番目 (0 は利用中・受付中)
		public Human GetQueueHuman (int xi, int yi, int type, int index)
		{
			for (int i = 0; i < humans_.Size (); i++) {
				Human h = (Human)humans_.ElementAt (i);
				if (h.type_ == type && h.CheckQueue (xi, yi) && h.queueIndex_ == index)
					return h;
			}
			return null;
		}

		public int GetQueueNum (int xi, int yi, int type)
		{
			int num = 0;
			for (int i = 0; i < humans_.Size (); i++) {
				Human h = (Human)humans_.ElementAt (i);
				if (h.type_ == type && h.CheckQueue (xi, yi))
					num++;
			}
			return num;
		}

		// 今日の予約数を客層ごとに決める
		public void ResetReserve (bool gw)
		{
			// Reallocated when null or when the number of characters differs from the array
			// length.
			if (reserveCustomerNum_ == null || reserveCustomerNum_.Length != characters_.Length)
				reserveCustomerNum_ = new int[characters_.Length];
			for (int i = 0; i < reserveCustomerNum_.Length; i++)
				reserveCustomerNum_ [i] = 0;
			int[] weights = new int[characters_.Length];
			int total = 0;
			for (int i = 0; i < characters_.Length; i++) {
				Character c = characters_ [i];
				if (!c.CheckNormalCustomer () || c.state_ == Character.STATE_UNFINDED)
					continue;
				// Adding 10 gives zero-popularity types a chance. For example, popularity 20 when
				// advertised gives (20 + 10) * 3 = 90.
				weights [i] = c.popularity_ + 10;
				if (GetCustomerSlot (i) != -1)
					weights [i] *= 3;		// 宣伝している客層
				total += weights [i];
			}
			if (total == 0)
				return;
			// 空いている客室の数だけ、客足に応じて予約が入る
			int per = Clamp (GetCustomerDemand (save_.ints [SAVEI_MONTH]) * (50 + GetHotelPopularity ()) / 100, 20, 100);
			// The chance per room is demand * (50 + average popularity) / 100, clamped to 20–100.
			// For example, demand 130 with popularity 30 gives 104, clamped to 100. These
			// conditions force it to 100.
			if (gw || save_.ints [SAVEI_LODGING_BOOM] > 0 || save_.ints [SAVEI_CHECKIN_TIME_COUNT] == 0)
				per = 100;
			Building[] rooms = map_.GetTypeMapChips (ChipModel.TYPE_GUEST_ROOM);
			for (int r = 0; r < rooms.Length; r++) {
				// Rooms being built, already reserved or tied to an investment are skipped; every
				// other room that passes the roll adds one reservation.
				if (rooms [r].IsConstructing () || rooms [r].reserveCustomer_ != null || rooms [r].inviteInvestId_ != -1 || Random (100) >= per)
					continue;
				// Weighted pick: with weights {30, 0, 90}, total 120 and pick 50, subtracting
				// gives 20, then 20, then -70, so index 2 is chosen.
				int pick = Random (total);
				for (int i = 0; i < weights.Length; i++) {
					pick -= weights [i];
					if (pick < 0) {
						reserveCustomerNum_ [i]++;
						break;
					}
				}
			}
		}

		// 見つけた客層の人気の平均 (0 - 100)
		public int GetHotelPopularity ()
		{
			int sum = 0, num = 0;
			for (int i = 0; i < characters_.Length; i++) {
				Character c = characters_ [i];
				if (!c.CheckNormalCustomer () || c.state_ == Character.STATE_UNFINDED)
					continue;
				sum += c.popularity_;
				num++;
			}
			// Returns 0 when no type has been found, which avoids dividing by zero.
			return (num == 0) ? 0 : sum / num;
		}

		public Human SearchHumanId (int id)
		{
			for (int i = 0; i < humans_.Size (); i++) {
				Human h = (Human)humans_.ElementAt (i);
				if (h.id_ == id)
					return h;
			}
			return null;
		}
	}
}
