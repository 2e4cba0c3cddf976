/*
 * A map customer is driven by two per-frame calls. Control picks a new activity only while the
 * customer is idle, and Update advances whatever activity is running. Walk finds a cell path with
 * a breadth-first search and fills route_. Update steps along route_ and calls Arrive at the end,
 * which starts queueing, using a facility, entering the room or removal. Queue slots are shared
 * with every other human of the same type in AppData.humans_, and SetQueue and LeaveQueue shift
 * their indices to keep them contiguous. Payments and satisfaction gather in actionRecord_ and
 * satisfaction_, and Leave folds them into the character's estimation, popularity and guidebook
 * votes.
 */
using java.util;

using bririlin.unity.ui;
using bririlin.unity.util;

using data;
using main;

namespace game
{
	//______________________________________________________
	//		人（お客、マップ上を歩くキャラクター）
	public class Human
	{
		public const int TYPE_CUSTOMER = 0;

		// 状態
		public const int STATE_NORMAL = 0;
		public const int STATE_VISIT = 1;				// 施設利用中
		public const int STATE_SHOP = 2;
		public const int STATE_PINGPONG = 3;
		public const int STATE_HOME = 4;				// 客室に居る
		public const int STATE_SLEEP = 5;

		// フラグ
		public const int FLAG_ENTRANCE = 1 << 0;		// 玄関から入る（宿泊客）
		public const int FLAG_RECEIVED_KEY = 1 << 1;
		public const int FLAG_ALREADY_ROOM = 1 << 2;
		public const int FLAG_CHECKOUT = 1 << 3;
		public const int FLAG_EXIT = 1 << 4;
		public const int FLAG_RUN = 1 << 5;
		public const int FLAG_FIRE = 1 << 6;

		// 並び
		public const int QUEUETYPE_LOBBY_IN = 0;
		private const int QUEUETYPE_VISIT = 1;			// 施設の利用待ち

		// 命令 commands_ の int[]
		private const int CMD_MOVE = 0;					// {CMD_MOVE, x, y, wait}
		/// <summary>
		/// The fifth element picks which isometric axis StartCommand walks first before turning the
		/// corner.
		/// </summary>
		private const int CMD_MOVESTEP = 1;				// {CMD_MOVESTEP, x, y, wait, reverse}
		private const int CMD_REMOVE = 2;

		// 今していること act_
		private const int ACT_NONE = 0;					// 次を決める
		private const int ACT_WALK = 1;					// route_ を歩く
		private const int ACT_QUEUE = 2;				// 列で待つ
		private const int ACT_USE = 3;					// 施設を利用中
		private const int ACT_CHECKIN = 4;				// 受付で鍵を受け取る
		private const int ACT_HOME = 5;					// 客室に居る

		/// <summary>
		/// Update's ACT_CHECKIN branch calls ReceiveKey once frame_ reaches this value. frame_ is
		/// reset to 0 when the customer reaches the front of the lobby queue.
		/// </summary>
		private const int CHECKIN_FRAME = 35;			// 鍵の受け渡し (5 - 29 で鍵がカウンターに出る)
		/// <summary>
		/// Counted in wait_ only by customers behind the front of a QUEUETYPE_VISIT queue. Reaching
		/// it costs one satisfaction point, and that facility is skipped for the rest of the day.
		/// </summary>
		private const int QUEUE_PATIENCE = 200;			// 列で待てるフレーム

		// 行動記録 object[] の並び
		public const int ACTREC_NAME = 0;				// string
		public const int ACTREC_INTARY = 1;				// int[ACTRECINT_*]
		public const int ACTRECINT_MONEY = 0;
		public const int ACTRECINT_SATISFACTION = 1;

		public const int FUKIDASHI_HEIGHT = 8;

		public int type_;
		public int characterIndex_;
		public Human groupParent_;
		public int state_;
		/// <summary>
		/// Bit set of FLAG_* values, tested with BitUtil.Check.
		/// </summary>
		public int flag_;
		public int frame_;

		// 位置（x_,y_は足元、h_は地面からの高さ）
		public float x_;
		public float y_;
		public int h_;

		// 宿泊
		public Building home_;
		public Building reserve_;
		public Building visit_;
		public int visitTime_;
		public int lodgingDays_;
		public int lodgingDaysMax_;
		/// <summary>
		/// Index into apdat.investData_. The first call to Leave completes that entry and runs its
		/// success or failure script.
		/// </summary>
		public int inviteInvest_ = -1;
		/// <summary>
		/// Bedtime and wake-up are seconds of the day, read by CheckSleepTime and IsMorning.
		/// returnTime_ is the time after which a day visitor stops choosing facilities.
		/// </summary>
		public int bedtime_;
		public int wakeupTime_;
		public int returnTime_;
		public int money_;
		public int[] interests_;						// Character.interestsFacilitys_ 毎、-1は行かない
		public Vector actionRecord_ = new Vector();		// object[]{名前, int[]}

		// 描画
		public bool draw_;
		public int[][] paintInfo_;						// [n][AppData.GOBJP_*]
		public int paintNum_;
		public int headCenterX_;
		public int headTopY_;
		public int fukidashiNo_ = -1;
		public int fukidashiTime_;
		/// <summary>
		/// 0 means off. Setting it to 1 starts the effect, and Update counts it up and clears it
		/// after 30.
		/// </summary>
		public int lodgingEffectFrame_;
		/// <summary>
		/// Set to 40 by AddSatisfaction and counted down by Update.
		/// </summary>
		public int addSatisfactionFrame_;

		public int id_;									// AppData.SearchHumanId 用
		public int satisfaction_;						// 今回の滞在で得た満足度
		public int queueType_ = -1;						// 並んでいる列 (-1 は並んでいない)
		public int queueXi_;
		public int queueYi_;
		public int queueIndex_;

		/// <summary>
		/// One of the ACT_* values. Only ACT_NONE lets Control choose something new.
		/// </summary>
		private int act_;
		private Building target_;						// 向かっている・使っている建物
		private bool exit_;								// 出口 (歩道の出現点) に向かっている
		/// <summary>
		/// The first element is the next point to reach. Update removes points as they are reached.
		/// </summary>
		private Vector route_ = new Vector();			// 歩く点 int[]{x, y}
		/// <summary>
		/// int[] commands added by the AddCommand* methods. StartCommand takes them one at a time
		/// from the front.
		/// </summary>
		private Vector commands_ = new Vector();
		/// <summary>
		/// Visit skips these buildings. The list is cleared when a sleeping lodger wakes in the
		/// morning.
		/// </summary>
		private Vector visited_ = new Vector();			// 今日使った建物
		/// <summary>
		/// Shared counter. While walking it holds frames to pause before moving, set from a
		/// command. While queueing it counts frames waited.
		/// </summary>
		private int wait_;
		private int charge_;							// 利用中の施設に払った額
		private int visitorEvent_;						// 来館時の出来事 (1 << Character.VISITOREVENT_*、使うと消える)
		private float lastX_;
		private float lastY_;
		private float moveX_;
		private float moveY_;
		private int drawCamX_;
		private int drawCamY_;

		public Human() {
		}

		/// <summary>
		/// id_ ends one above the largest id among existing humans, or 0 when there are none. With
		/// ids 3 and 7 present, the new id is 8.
		/// </summary>
		public Human(int type, int charaId) {
			type_ = type;
			characterIndex_ = charaId;
			money_ = GetCharacter().money_;
			// At most one visitor-event bit is set. VisitorEventCheck tests it and renewing a stay
			// clears the lodging bit.
			if(GetCharacter().visitorEventType_ != -1) visitorEvent_ = 1 << GetCharacter().visitorEventType_;
			interests_ = new int[Character.interestsFacilitys_.Length];
			// A single paint entry, filled by UpdatePaintInfo, which always reports paintNum_ 1.
			paintInfo_ = new int[][] { new int[AppData.GOBJP_Y + 1] };
			Vector humans = AppData.GetInstance().humans_;
			for(int i=0; i<humans.Size(); i++) {
				id_ = AppData.Max(id_, ((Human)humans.ElementAt(i)).id_ + 1);
			}
		}

		public data.Character GetCharacter() { return AppData.GetInstance().characters_[characterIndex_]; }

		//______________________________________________________
		//		行動を決める（何もしていない時）
		public void Control(int step) {
			// A running activity finishes inside Update, and that returns act_ to ACT_NONE.
			if(act_ != ACT_NONE) return;
			AppData apdat = AppData.GetInstance();
			int now = apdat.GetTime();
			// A customer already leaving re-paths to an exit and is removed at once if none is
			// reachable.
			if(BitUtil.Check(flag_, FLAG_EXIT)) {
				if(!Walk(null, -1, -1)) Remove();
				return;
			}
			// Idle but still holding a queue slot: walk back to the queued building, and give up
			// if it is gone or unreachable.
			if(queueType_ != -1) {
				Building building = apdat.map_.mapchips_[queueYi_][queueXi_].GetBuilding();
				if(building == null || !Walk(building, -1, -1)) Leave();
				return;
			}
			if(commands_.Size() > 0) {
				// Lodgers and entrance guests follow their scripted commands first. Other
				// customers run a command only when Visit finds nothing to do.
				if(lodgingDaysMax_ > 0 || BitUtil.Check(flag_, FLAG_ENTRANCE) || !Visit(now)) StartCommand();
				return;
			}
			// With no commands left, try a facility, then the room, and otherwise leave.
			if(!Visit(now)) {
				if(home_ == null) Leave();
				else if(!Walk(home_, -1, -1)) Leave();
			}
		}

		//______________________________________________________
		//		１フレーム進める
		public void Update(int step) {
			AppData apdat = AppData.GetInstance();
			int now = apdat.GetTime();
			frame_++;
			if(lodgingEffectFrame_ > 0 && ++lodgingEffectFrame_ > 30) lodgingEffectFrame_ = 0;
			if(addSatisfactionFrame_ > 0) addSatisfactionFrame_--;
			if(fukidashiNo_ != -1 && ++fukidashiTime_ >= 40) fukidashiNo_ = -1;
			// 使っている建物が壊されたら帰る
			if(Gone(home_) || Gone(reserve_) || Gone(target_)) {
				// Only references to removed buildings are cleared, but visit_ is always dropped
				// because the current use is abandoned.
				if(Gone(reserve_)) reserve_ = null;
				if(Gone(home_)) home_ = null;
				visit_ = null;
				ChangeState(STATE_NORMAL);
				Leave();
			}

			// Pause for wait_ frames, then move toward the first route point at 2 pixels per
			// frame, or 4 with FLAG_RUN. A point 10 pixels away is approached by 2 pixels along
			// the direction, and at 1.5 pixels the position snaps onto it.
			if(act_ == ACT_WALK) {
				if(wait_ > 0) { wait_--; return; }
				if(route_.Size() == 0) { Arrive(); return; }
				int[] p = (int[])route_.FirstElement();
				float dx = p[0] - x_, dy = p[1] - y_;
				float d = (float)System.Math.Sqrt(dx * dx + dy * dy);
				float speed = BitUtil.Check(flag_, FLAG_RUN) ? 4 : 2;
				if(d <= speed) {
					x_ = p[0]; y_ = p[1];
					route_.RemoveElementAt(0);
					if(route_.Size() == 0) Arrive();
				} else {
					x_ += dx * speed / d;
					y_ += dy * speed / d;
				}
			} else if(act_ == ACT_QUEUE) {
				// Only the customer at index 0 moves on. Everyone behind waits, and LeaveQueue
				// moves them forward.
				if(queueIndex_ != 0) {
					// 施設の列は待ちくたびれたら諦める
					if(queueType_ == QUEUETYPE_VISIT && ++wait_ >= QUEUE_PATIENCE) {
						AddSatisfaction(-1);
						visited_.AddElement(target_);
						LeaveQueue();
						target_ = null;
						act_ = ACT_NONE;
					}
				} else if(queueType_ == QUEUETYPE_LOBBY_IN) {
					// Registers at the reception building. ReceiveKey or Remove takes the customer
					// off again.
					target_.humans_.AddElement(this);
					fukidashiNo_ = AppData.FUKIDASHI_YOROSIKU;
					fukidashiTime_ = 0;
					frame_ = 0;
					act_ = ACT_CHECKIN;
				} else {
					ChipModel model = target_.GetModel();
					ChangeState(model.id_ == AppData.CHIP_SHOP_REGI ? STATE_SHOP : model.id_ == AppData.CHIP_PINGPONG_R ? STATE_PINGPONG : STATE_VISIT);
					visit_ = target_;
					// The fee is charged when use begins and kept in charge_ so EndUse can record
					// it.
					charge_ = Pay(target_);
					act_ = ACT_USE;
				}
			} else if(act_ == ACT_CHECKIN) {
				if(frame_ >= CHECKIN_FRAME) ReceiveKey();
			} else if(act_ == ACT_USE) {
				// Any use lasts at least 20 frames. A shop takes useTime frames to choose, then 20
				// frames at the register.
				int useTime = AppData.Max(visit_.GetModel().useTime_, 20);
				if(state_ == STATE_SHOP) {
					// 品物を選んで (visitTime_ 0)、レジで払う (visitTime_ 2)
					if(visitTime_ == 0 && frame_ >= useTime) { visitTime_ = 2; frame_ = 0; }
					else if(visitTime_ == 2 && frame_ >= 20) EndUse();
				} else if(++visitTime_ >= useTime) {
					EndUse();
				}
			} else if(act_ == ACT_HOME) {
				visitTime_++;
				if(state_ == STATE_SLEEP) {
					// Waking in the morning clears visited_, so facilities used yesterday can be
					// chosen again.
					if(IsMorning(now)) {
						home_.sleeping_ = false;
						ChangeState(STATE_HOME);
						visited_.RemoveAllElements();
					}
				} else if(lodgingDays_ >= lodgingDaysMax_ && IsMorning(now)) {
					if(reserve_ == home_) {
						// 連泊 (宿泊希望はこれで叶った)
						reserve_ = null;
						visitorEvent_ &= ~(1 << Character.VISITOREVENT_LODGING);
						lodgingDaysMax_++;
						lodgingEffectFrame_ = 1;
						apdat.AddLodgingLog(characterIndex_, AppData.LOGTYPE_CONTINUE, lodgingDaysMax_);
						AddSatisfaction(Pay(home_), home_);
					} else {
						CheckOut();
					}
				} else if(visitTime_ % 60 == 0 && Visit(now)) {
					ChangeState(STATE_NORMAL);
				}
			}
		}

		/// <summary>
		/// frame_ and visitTime_ restart only on a real change, so repeating the same state keeps
		/// the timers running.
		/// </summary>
		public void ChangeState(int state) {
			if(state_ != state) {
				frame_ = 0;
				visitTime_ = 0;
			}
			state_ = state;
		}

		// 寝ている時間か (bedtime_ から翌朝の wakeupTime_ まで)
		public bool CheckSleepTime(int time) {
			// Times before noon are moved a day later so the overnight span compares on one line.
			// With bedtime 79200 and wake-up 25200, the time 7200 becomes 93600, which lies
			// between 79200 and 111600, so the result is true. 46800 is not shifted and is below
			// bedtime, so the result is false.
			int t = time < 12 * 60 * 60 ? time + 24 * 60 * 60 : time;
			return bedtime_ <= t && t < wakeupTime_ + 24 * 60 * 60;
		}

		public bool VisitorEventCheck(int events) {
			return BitUtil.Check(visitorEvent_, events);
		}

		// 建物 (xi, yi) の列に並ぶ（index -1 は最後尾）
		public void SetQueue(int type, int xi, int yi, int index) {
			// Leaving the old queue first also clears queueType_, so the loop below never shifts
			// this customer.
			LeaveQueue();
			AppData apdat = AppData.GetInstance();
			int num = apdat.GetQueueNum(xi, yi, type_);
			// The index is clamped to the current length. Inserting at 1 into a queue of 3 moves
			// the customers at 1 and 2 to 2 and 3.
			if(index == -1 || index > num) index = num;
			for(int i=0; i<apdat.humans_.Size(); i++) {
				Human h = (Human)apdat.humans_.ElementAt(i);
				if(h.type_ == type_ && h.CheckQueue(xi, yi) && h.queueIndex_ >= index) h.queueIndex_++;
			}
			queueType_ = type;
			queueXi_ = xi;
			queueYi_ = yi;
			queueIndex_ = index;
			wait_ = 0;
		}

		public bool CheckQueue(int xi, int yi) {
			// Matches any queue type, only by the building's cell.
			return queueType_ != -1 && queueXi_ == xi && queueYi_ == yi;
		}

		public void AddCommandMove(int[] pos, int wait) {
			commands_.AddElement(new int[] { CMD_MOVE, pos[0], pos[1], wait });
		}

		public void AddCommandMoveStep(int x, int y, int wait, bool reverse) {
			commands_.AddElement(new int[] { CMD_MOVESTEP, x, y, wait, reverse ? 1 : 0 });
		}

		public void AddCommandRemove() {
			commands_.AddElement(new int[] { CMD_REMOVE });
		}

		// 前に描いた時からの動き（向きと歩きの絵に使う）
		public void RecordPosition() {
			// Movement since the previous call, which UpdatePaintInfo uses to choose the facing
			// and the walking frames.
			moveX_ = x_ - lastX_;
			moveY_ = y_ - lastY_;
			lastX_ = x_;
			lastY_ = y_;
		}

		public void UpdatePaintInfo(int camX, int camY) {
			drawCamX_ = camX;
			drawCamY_ = camY;
			// Positive or zero vertical movement faces down, otherwise right. Walking frames
			// appear only while the position changed.
			bool down = moveY_ >= 0;
			int motion = down ? AppData.RESBODY_STAND_D : AppData.RESBODY_STAND_R;
			if(moveX_ != 0 || moveY_ != 0) {
				motion = down ? AppData.RESBODY_WALK_D : AppData.RESBODY_WALK_R;
			} else if(state_ == STATE_VISIT && visit_.GetModel().type_ == ChipModel.TYPE_BATH) {
				motion = AppData.RESBODY_BATH;
			}
			int[] p = paintInfo_[0];
			p[AppData.GOBJP_TYPE] = 1;
			p[AppData.GOBJP_ID] = -1;
			// Depth follows the foot row, so customers lower on screen draw over those above.
			p[AppData.GOBJP_DEPTH] = (int)y_ + 1;
			p[AppData.GOBJP_SEB] = motion;
			// The animation advances every 4 frames and wraps at the motion's frame count.
			p[AppData.GOBJP_FRAME] = frame_ / 4 % GetResource().seb[motion].GetMaxFrame();
			p[AppData.GOBJP_X] = (int)x_ + camX;
			p[AppData.GOBJP_Y] = GetDrawY() + camY;
			paintNum_ = 1;
			headCenterX_ = (int)x_;
			// Reference point for balloons and the level-up effect in Leave.
			headTopY_ = GetDrawY() - 32;
		}

		// 客室の中では見えない
		public bool Visible() {
			return state_ != STATE_HOME && state_ != STATE_SLEEP;
		}

		public int GetDrawX() { return (int)x_; }

		public int GetDrawY() { return (int)y_ - h_; }

		// 画面上の矩形 {x, y, w, h}
		public int[] GetBoundingRect() {
			// A 20 by 38 box centred on the feet, reaching 36 above the draw point. It uses the
			// camera saved by the last UpdatePaintInfo.
			return new int[] { GetDrawX() + drawCamX_ - 10, GetDrawY() + drawCamY_ - 36, 20, 38 };
		}

		public ResourceManager GetResource() { return AppData.GetInstance().resBody_; }

		//______________________________________________________
		//		内部
		private bool IsClosed(int now) {
			// Closed before SAMEDAY_HOUR_START or after SAMEDAY_HOUR_LAST; both bounds are open
			// hours.
			int hour = now / 3600;
			return hour < AppData.SAMEDAY_HOUR_START || AppData.SAMEDAY_HOUR_LAST < hour;
		}

		private bool IsMorning(int now) {
			// From wake-up time until noon.
			return wakeupTime_ <= now && now < 12 * 60 * 60;
		}

		private bool IsExit(int xi, int yi) {
			// Exits are the end points of every sidewalk in the map's appearPoints_.
			int[][][] points = AppData.GetInstance().map_.appearPoints_;
			for(int i=0; i<points.Length; i++) {
				for(int j=0; j<points[i].Length; j++) {
					if(points[i][j][0] == xi && points[i][j][1] == yi) return true;
				}
			}
			return false;
		}

		// 建物 goal（null なら (gx, gy)、gx -1 なら出口）まで歩く道を探す
		private bool Walk(Building goal, int gx, int gy) {
			AppData apdat = AppData.GetInstance();
			Map map = apdat.map_;
			int w = map.GetWidthNum();
			int[] cell = apdat.GetCellLocation((int)x_, (int)y_);
			int start = cell[1] * w + cell[0];
			// A start cell outside the grid means no path, and nothing is changed.
			if(!map.CheckDataRange(cell[0], cell[1])) return false;
			int[] from = new int[w * map.GetHeightNum()];
			// from holds each cell's predecessor and doubles as the visited mark. -1 means not
			// reached yet.
			for(int i=0; i<from.Length; i++) from[i] = -1;
			int[] open = new int[from.Length];
			int head = 0, tail = 0;
			from[start] = start;
			open[tail++] = start;
			int end = -1;
			while(head < tail && end == -1) {
				int p = open[head++];
				int xi = p % w, yi = p / w;
				MapChip chip = map.mapchips_[yi][xi];
				// Goal test: any cell of the goal building, otherwise an exit cell, otherwise the
				// exact target cell.
				if(goal != null ? chip.GetBuilding() == goal : gx == -1 ? IsExit(xi, yi) : (xi == gx && yi == gy)) {
					end = p;
					break;
				}
				for(int d=0; d<AppData.DIRECT1.Length; d++) {
					int nx = xi + AppData.DIRECT1[d][0], ny = yi + AppData.DIRECT1[d][1];
					if(!map.CheckDataRange(nx, ny) || from[ny * w + nx] != -1) continue;
					MapChip next = map.mapchips_[ny][nx];
					// Only walkable cells are entered, except cells of the goal building itself.
					if(!next.Check(ChipModel.FLAG_WALK) && (goal == null || next.GetBuilding() != goal)) continue;
					from[ny * w + nx] = p;
					open[tail++] = ny * w + nx;
				}
			}
			// On failure route_, target_ and act_ are left as they were.
			if(end == -1) return false;
			route_.RemoveAllElements();
			// The walk goes back through predecessors and inserts at the front, so route_ runs
			// from the start cell's centre to the goal cell's centre. The start marks itself as
			// its own predecessor, which ends the loop.
			for(int p=end; ; p=from[p]) {
				route_.InsertElementAt(apdat.GetCellCenter(p % w, p / w), 0);
				if(p == start) break;
			}
			target_ = goal;
			exit_ = goal == null && gx == -1;
			act_ = ACT_WALK;
			return true;
		}

		private void Arrive() {
			// Exit walks end in removal. Walks to a plain point end idle.
			if(exit_) {
				Remove();
			} else if(target_ == null) {
				act_ = ACT_NONE;
			} else if(queueType_ != -1 && CheckQueue(target_.xi_, target_.yi_)) {
				wait_ = 0;
				act_ = ACT_QUEUE;
			} else if(target_ == home_) {
				target_ = null;
				ChangeState(STATE_HOME);
				act_ = ACT_HOME;
				// checkInOutFrame_ is reset only on the first arrival in the room during a stay.
				if(!BitUtil.Check(flag_, FLAG_ALREADY_ROOM)) {
					flag_ |= FLAG_ALREADY_ROOM;
					home_.checkInOutFrame_ = 0;
				}
			} else {
				// Any other building is a facility, so the customer joins the end of its queue.
				SetQueue(QUEUETYPE_VISIT, target_.xi_, target_.yi_, -1);
				act_ = ACT_QUEUE;
			}
		}

		private void StartCommand() {
			// Commands are consumed even when the walk that follows finds no path.
			int[] cmd = (int[])commands_.FirstElement();
			commands_.RemoveElementAt(0);
			if(cmd[0] == CMD_REMOVE) {
				Leave();
				return;
			}
			AppData apdat = AppData.GetInstance();
			int[] cell = apdat.GetCellLocation(cmd[1], cmd[2]);
			// 敷地に寄り道した後は道を通って戻る
			if(visited_.Size() == 0 || !Walk(null, cell[0], cell[1])) {
				route_.RemoveAllElements();
				if(cmd[0] == CMD_MOVESTEP) {
					// 斜めの２軸に分けて角を曲がる
					float a = ((cmd[1] - x_) / Map.STEP_X + (cmd[2] - y_) / Map.STEP_Y) / 2;
					float b = ((cmd[2] - y_) / Map.STEP_Y - (cmd[1] - x_) / Map.STEP_X) / 2;
					route_.AddElement(cmd[4] == 1 ? new int[] { (int)(x_ - b * Map.STEP_X), (int)(y_ + b * Map.STEP_Y) }
												   : new int[] { (int)(x_ + a * Map.STEP_X), (int)(y_ + a * Map.STEP_Y) });
				}
				target_ = null;
				exit_ = false;
				act_ = ACT_WALK;
			}
			route_.AddElement(new int[] { cmd[1], cmd[2] });
			// Pause before walking, in frames, taken from the command.
			wait_ = cmd[3];
		}

		// 行きたい施設を選んで歩き出す
		private bool Visit(int now) {
			AppData apdat = AppData.GetInstance();
			// Day visitors (lodgingDaysMax_ 0) stop at returnTime_. Everyone stops outside opening
			// hours.
			if(IsClosed(now) || (lodgingDaysMax_ == 0 && now >= returnTime_)) return false;
			Character chara = GetCharacter();
			Building best = null;
			int bestScore = -1;
			for(int i=0; i<apdat.map_.buildings_.Size(); i++) {
				Building building = (Building)apdat.map_.buildings_.ElementAt(i);
				ChipModel model = building.GetModel();
				if(!model.Check(ChipModel.FLAG_VISIT) || building.IsConstructing() || visited_.IndexOf(building) != -1) continue;
				if(model.type_ == ChipModel.TYPE_GUEST_ROOM || model.type_ == ChipModel.TYPE_ENTRANCE) continue;
				int interest = AppData.SearchInteger(Character.interestsFacilitys_, model.id_);
				// An interest of -1 means this customer will not use that kind of facility.
				if(interest != -1 && interests_[interest] == -1) continue;
				if(lodgingDaysMax_ == 0 && model.Check(ChipModel.FLAG_LODGING_CUSTOMER)) continue;
				if((model.type_ == ChipModel.TYPE_BATH || model.type_ == ChipModel.TYPE_BATHHOUSE)
				   && model.data_ != null && model.data_.Length > ChipModel.DATA_BATHHOUSE_GENDER
				   && model.data_[ChipModel.DATA_BATHHOUSE_GENDER] != chara.gender_) continue;
				// Skips facilities the customer cannot afford or whose queue already holds 3
				// customers of the same type.
				if(building.GetTotalEarnings() > money_ || apdat.GetQueueNum(building.xi_, building.yi_, type_) >= 3) continue;
				// Random score plus the building's affinity bonus for the customer's zone. The
				// highest total wins.
				int score = AppData.Random(50) + (building.customerZoneAffinity_ != null ? building.customerZoneAffinity_[chara.customerZone_] : 0);
				if(score > bestScore) {
					bestScore = score;
					best = building;
				}
			}
			if(best == null) return false;
			if(Walk(best, -1, -1)) return true;
			// An unreachable choice is marked visited, so the next try picks something else.
			visited_.AddElement(best);
			return false;
		}

		// 料金を払う
		private int Pay(Building building) {
			AppData apdat = AppData.GetInstance();
			// The charge is the price clamped to the money held. A price of 500 with 300 in hand
			// charges 300.
			int charge = AppData.Clamp(building.GetTotalEarnings(), 0, money_);
			// The customer is counted once, at the first payment made before any action has been
			// recorded.
			if(actionRecord_.Size() == 0) apdat.AddReport(AppData.REPORTTYPE_IN, AppData.REPORT_CUSTOMER, 1);
			money_ -= charge;
			apdat.AddMoney(charge);
			apdat.AddReport(AppData.REPORTTYPE_IN, AppData.REPORT_EARNINGS, charge);
			ChipModel model = building.GetModel();
			model.useNum_++;
			model.thisMonthProfit_ += charge;
			building.thisMonthProfit_ += charge;
			building.highestCharge_ = AppData.Max(building.highestCharge_, charge);
			apdat.AddEffectSurplus((int)x_, GetDrawY() - 40, charge);
			return charge;
		}

		// 施設を使い終えた満足度と記録
		private void AddSatisfaction(int charge, Building building) {
			AppData apdat = AppData.GetInstance();
			Character chara = GetCharacter();
			int sati = building.GetTotalSatisfaction();
			// The zone affinity bonus adds in steps of AFFINITY_UNIT.
			if(building.customerZoneAffinity_ != null) sati += building.customerZoneAffinity_[chara.customerZone_] / ChipModel.AFFINITY_UNIT;
			AddSatisfaction(sati);
			string name = building.isNameChange_ ? building.name_ : building.GetModel(true).name_ + " " + building.name_;
			actionRecord_.AddElement(new object[] { name, new int[] { charge, sati } });
			// Per-month visitor log, indexed by the current month.
			building.visitorRecord_[apdat.save_.ints[AppData.SAVEI_MONTH]].AddElement(new int[] { characterIndex_, sati, charge });
			building.highestSatisfaction_ = AppData.Max(building.highestSatisfaction_, sati);
		}

		private void AddSatisfaction(int sati) {
			AppData apdat = AppData.GetInstance();
			satisfaction_ += sati;
			addSatisfactionFrame_ = 40;
			// The effect shows the size of the change, upward or downward by sign.
			if(sati >= 0) {
				apdat.AddEffectSatisfactionUp((int)x_, GetDrawY() - 30, sati);
			} else {
				apdat.AddEffectSatisfactionDown((int)x_, GetDrawY() - 30, -sati);
			}
		}

		private void EndUse() {
			AddSatisfaction(charge_, visit_);
			visited_.AddElement(visit_);
			int interest = AppData.SearchInteger(Character.interestsFacilitys_, visit_.GetModelId());
			// A day visitor loses interest in a facility kind after one use. Lodgers keep coming
			// back.
			if(interest != -1 && lodgingDaysMax_ == 0) interests_[interest] = -1;
			visit_ = null;
			target_ = null;
			LeaveQueue();
			ChangeState(STATE_NORMAL);
			act_ = ACT_NONE;
		}

		// 受付で鍵を受け取って客室へ
		private void ReceiveKey() {
			AppData apdat = AppData.GetInstance();
			RemoveFrom(target_.humans_);
			LeaveQueue();
			target_ = null;
			flag_ |= FLAG_RECEIVED_KEY;
			act_ = ACT_NONE;
			// Without a reserved room the guest stays as a day visitor until NIGHT_HOUR and the
			// SAVEI_RACK_ROOM counter is increased.
			if(reserve_ == null) {
				// 部屋が無いので日帰り
				lodgingDaysMax_ = 0;
				returnTime_ = AppData.NIGHT_HOUR * 60 * 60;
				apdat.save_.ints[AppData.SAVEI_RACK_ROOM]++;
				return;
			}
			// The reservation becomes the room, and the room is paid for at check-in.
			home_ = reserve_;
			reserve_ = null;
			home_.humans_.AddElement(this);
			apdat.save_.ints[AppData.SAVEI_TOTAL_LODGING_CUSTOMERS]++;
			GetCharacter().lodgingCount_++;
			apdat.AddLodgingLog(characterIndex_, AppData.LOGTYPE_CHECKIN, 0);
			lodgingEffectFrame_ = 1;
			AddSatisfaction(Pay(home_), home_);
		}

		private void CheckOut() {
			AppData apdat = AppData.GetInstance();
			int spent = 0;
			// Total spent over every recorded action, logged at checkout.
			for(int i=0; i<actionRecord_.Size(); i++) {
				spent += ((int[])((object[])actionRecord_.ElementAt(i))[ACTREC_INTARY])[ACTRECINT_MONEY];
			}
			apdat.AddLodgingLog(characterIndex_, AppData.LOGTYPE_CHECKOUT, spent);
			flag_ |= FLAG_CHECKOUT;
			ChangeState(STATE_NORMAL);
			Leave();
		}

		// 帰る：客層の評価を付けて出口へ
		private void Leave() {
			AppData apdat = AppData.GetInstance();
			// Only the first call completes an invitation and rates the stay. Later calls just
			// clear queue and room links.
			bool first = !BitUtil.Check(flag_, FLAG_EXIT);
			if(first && inviteInvest_ != -1) {
				// 招待した客が帰ると依頼の完了 (満足して帰れば成功、でなければ失敗)
				InvestData invest = apdat.investData_[inviteInvest_];
				invest.state_ = InvestData.STATE_COMPLETE;
				invest.reAppearTime_ = 0;
				if(home_ != null && home_.inviteInvestId_ == inviteInvest_) home_.inviteInvestId_ = -1;
				apdat.save_.ints[AppData.SAVEI_RIDE_TALK_CHARA] = invest.inviteChara_;
				// The script depends on whether the stay's satisfaction reached the character's
				// claim level.
				apdat.ExecuteScript(satisfaction_ >= GetCharacter().claimLevel_ ? invest.successScript_ : invest.failureScript_, true, null, null, 0);
			}
			LeaveQueue();
			flag_ |= FLAG_EXIT;
			target_ = null;
			// With act_ at ACT_NONE and FLAG_EXIT set, the next Control paths to an exit.
			act_ = ACT_NONE;
			if(home_ != null) {
				RemoveFrom(home_.humans_);
				home_.checkInOutFrame_ = 0;
				if(home_.reserveCustomer_ == this) home_.reserveCustomer_ = null;
				home_ = null;
			}
			// 客層の評価は泊まり・受付を通ったお客だけ
			if(!first || actionRecord_.Size() == 0 || !BitUtil.Check(flag_, FLAG_ENTRANCE)) return;
			Character chara = GetCharacter();
			int max = chara.GetEstimationMax();
			// Estimation moves by satisfaction minus claim level. With max 100, estimation 90,
			// satisfaction 30 and claim 10, it reaches 110, so popularity rises by one and
			// estimation becomes 10. Going below 0 takes a level back, or stops at 0 when
			// popularity is already 0.
			chara.estimation_ += satisfaction_ - chara.claimLevel_;
			fukidashiNo_ = satisfaction_ >= chara.claimLevel_ ? AppData.FUKIDASHI_MATA_KOYOU : -1;
			fukidashiTime_ = 0;
			while(chara.estimation_ >= max) {
				chara.estimation_ -= max;
				chara.popularity_ = AppData.ClampMax(chara.popularity_ + 1, Character.POPULARITY_MAX);
				AppData.GetInstance().AddEffectLevelUp((int)x_, headTopY_ - 10, 0, id_);
			}
			while(chara.estimation_ < 0) {
				if(chara.popularity_ == 0) {
					chara.estimation_ = 0;
				} else {
					chara.popularity_--;
					chara.estimation_ += max;
				}
			}
			// エントリー中のガイドブックに、一番よかった施設の感想と満足度で投票する
			string visit = null;
			int best = int.MinValue;
			for(int i=0; i<actionRecord_.Size(); i++) {
				object[] rec = (object[])actionRecord_.ElementAt(i);
				// The record with the highest satisfaction gives the comment text; the earliest
				// one wins a tie.
				if(((int[])rec[ACTREC_INTARY])[ACTRECINT_SATISFACTION] > best) {
					best = ((int[])rec[ACTREC_INTARY])[ACTRECINT_SATISFACTION];
					visit = (string)rec[ACTREC_NAME] + "がよかった";
				}
			}
			for(int i=0; i<apdat.guideBookData_.Length; i++) {
				GuideBookData book = apdat.guideBookData_[i];
				// Entered books get a vote only when satisfaction is positive and a random roll
				// passes the zone's voting ratio for that book.
				if(book.entry_ && satisfaction_ > 0 && AppData.Random(100) < chara.guideVotingRatio_[i]) {
					book.votes_.AddElement(new object[] { visit, new int[] { characterIndex_, satisfaction_ } });
				}
			}
		}

		private void LeaveQueue() {
			if(queueType_ == -1) return;
			Vector humans = AppData.GetInstance().humans_;
			for(int i=0; i<humans.Size(); i++) {
				Human h = (Human)humans.ElementAt(i);
				// Customers behind this one in the same queue move forward by one.
				if(h != this && h.type_ == type_ && h.CheckQueue(queueXi_, queueYi_) && h.queueIndex_ > queueIndex_) h.queueIndex_--;
			}
			queueType_ = -1;
		}

		private void Remove() {
			LeaveQueue();
			// A customer removed during check-in must also leave the reception building's list.
			if(act_ == ACT_CHECKIN) RemoveFrom(target_.humans_);
			RemoveFrom(AppData.GetInstance().humans_);
		}

		private bool Gone(Building building) {
			// A null reference is never treated as gone.
			return building != null && AppData.GetInstance().map_.buildings_.IndexOf(building) == -1;
		}

		private void RemoveFrom(Vector v) {
			int n = v.IndexOf(this);
			if(n != -1) v.RemoveElementAt(n);
		}
	}
}
