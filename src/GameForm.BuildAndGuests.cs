/*
 * Builds each day's guest arrival schedule, spawns guests at entrances and on the sidewalks, and
 * sets up the build, destruct, catch, lot-purchase and room-guide modes on the map. CheckIn fills
 * apdat_.customerTask_ with int[] tasks indexed by the CTASK_ constants, and AppearReserve turns
 * one such task into a Human, choosing a guest room and an entrance and linking room and guest
 * through reserve_ and reserveCustomer_. BuildMode and DestructMode fill buildPermissions_ once
 * per cell, and IsBuildPossible checks a model's whole footprint. GetBuildRoadList turns the road
 * start and the cursor cell into a straight run, which the price methods and the camera code
 * reuse. GetCellLocation and GetCurCellLocation hand back shared arrays that the next call
 * overwrites.
 */
using data;
using game;
using main;
using java.lang;
using java.util;
using bririlin.unity.ui;
using bririlin.unity.util;
using bririlin.unity.surface;

namespace form
{
	public partial class GameForm : MyFormBase
	{
		/// <summary>
		/// Schedules the day's arrivals in three groups: invite guests first, then friend visits,
		/// then reserved guests. Invite guests and friends each use up one reserved booking, so the
		/// day's total is not raised.
		/// </summary>
		void CheckIn()
		{
			int lodgingBoom = apdat_.save_.ints[AppData.SAVEI_LODGING_BOOM];
			// Only from a year above 0, and only when the month value plus one equals GW_MONTH,
			// the event runs and boom mode is forced on for this check-in.
			bool isGwMonth = 0 < apdat_.save_.ints[AppData.SAVEI_YEAR] && apdat_.save_.ints[AppData.SAVEI_MONTH] + 1 == AppData.GW_MONTH;
			if(isGwMonth) {
				apdat_.ExecEvent(AppData.EVENT_GW, null, null);
				lodgingBoom = 1;
			}
			apdat_.ResetReserve(isGwMonth);
			Vector customerTask = new Vector();
			// An invite investment is scheduled once its develop time reaches one less than its
			// maximum. Setting STATE_EXECUTE keeps this loop from picking it again, and inserting
			// at index 0 puts later investments first.
			for(int index = 0; index < apdat_.investData_.Length; index++) {
				InvestData invest = apdat_.investData_[index];
				if(invest.type_ == InvestData.TYPE_INVITE && invest.state_ == InvestData.STATE_DEVELOP
					&& invest.developTimeMax_ - 1 <= invest.developTime_) {
					int[] task = new int[AppData.CTASK_END];
					task[AppData.CTASK_CHARA] = invest.inviteChara_;
					task[AppData.CTASK_INVEST] = invest.id_;
					customerTask.InsertElementAt(task, 0);
					invest.state_ = InvestData.STATE_EXECUTE;
				}
			}
			// todayNum counts only the invite tasks, which sit at the front of customerTask.
			int todayNum = customerTask.Size();
			int friendNum = 0;
			// Each comma-separated entry is split on "&". Field 0 equal to 1 counts as a friend
			// here, and field 1 is read later as a character index.
			string[] friends_work = StringUtil.Split(apdat_.save_.strs[AppData.SAVES_LODGING], ",");
			for(int index = 0; index < friends_work.Length; index++) {
				string[] work = StringUtil.Split(friends_work[index], "&");
				if(JInteger.ParseInt(work[0]) == 1) {
					friendNum++;
				}
			}
			// Removes one reserved booking per invite task and per flagged friend. Characters not
			// already in a customer slot are chosen first, then any character with bookings left,
			// and the loop stops early when all counts are zero. For example, 2 invites and 1
			// flagged friend mean three random decrements.
			for(int index = customerTask.Size() + friendNum; 0 < index; index--) {
				Vector reserveVector = new Vector();
				for(int charaNo = 0; charaNo < apdat_.reserveCustomerNum_.Length; charaNo++) {
					if(0 < apdat_.reserveCustomerNum_[charaNo] && apdat_.GetCustomerSlot(charaNo) == -1) {
						reserveVector.AddElement(new JInteger(charaNo));
					}
				}
				if(reserveVector.Size() == 0) {
					for(int charaNo = 0; charaNo < apdat_.reserveCustomerNum_.Length; charaNo++) {
						if(0 < apdat_.reserveCustomerNum_[charaNo]) {
							reserveVector.AddElement(new JInteger(charaNo));
						}
					}
				}
				if(reserveVector.Size() == 0) {
					break;
				}
				int targetIndex = AppData.Random(reserveVector.Size());
				int targetNo = ((JInteger)reserveVector.ElementAt(targetIndex)).IntValue();
				apdat_.reserveCustomerNum_[targetNo]--;
			}
			// Each booking still left becomes one task with no investment, so a count of 3 adds
			// three tasks for that character.
			for(int charaNo = 0; charaNo < apdat_.reserveCustomerNum_.Length; charaNo++) {
				if(apdat_.reserveCustomerNum_[charaNo] <= 0) {
					continue;
				}
				for(int index = 0; index < apdat_.reserveCustomerNum_[charaNo]; index++) {
					int[] task = new int[AppData.CTASK_END];
					task[AppData.CTASK_CHARA] = charaNo;
					task[AppData.CTASK_INVEST] = -1;
					customerTask.AddElement(task);
				}
			}
			// The day's customer count is every remaining task, invites included, plus each guest
			// room whose reserved guest points back at that same room.
			apdat_.save_.ints[AppData.SAVEI_DAY_LODGING_CUSTOMERS] = customerTask.Size();
			Building[] list_reserve = apdat_.map_.GetTypeMapChips(ChipModel.TYPE_GUEST_ROOM);
			for(int index = 0; index < list_reserve.Length; index++) {
				if(list_reserve[index].reserveCustomer_ != null && list_reserve[index].reserveCustomer_.reserve_ == list_reserve[index]) {
					apdat_.save_.ints[AppData.SAVEI_DAY_LODGING_CUSTOMERS]++;
				}
			}
			// Shuffles only the reserve part: each position from todayNum on swaps with a random
			// position in that part. The invite tasks at the front stay where they are.
			for(int index = todayNum; index < customerTask.Size(); index++) {
				int[] task = (int[])customerTask.ElementAt(index);
				int swapIndex = todayNum + AppData.Random(customerTask.Size() - todayNum);
				if(swapIndex == index) {
					continue;
				}
				customerTask.SetElementAt(customerTask.ElementAt(swapIndex), index);
				customerTask.SetElementAt(task, swapIndex);
			}
			// Invite tasks go straight to apdat_.customerTask_. The first waits 0, and each next
			// one waits 15 plus Random(10) more. Any invite then sets the base wait for later
			// groups to 40; with no invites the base stays 0.
			int wait = 0;
			for(int index = 0; index < todayNum; index++) {
				int[] task = (int[])customerTask.ElementAt(index);
				task[AppData.CTASK_WAIT] = wait;
				apdat_.customerTask_.AddElement(task);
				wait += 15 + AppData.Random(10);
			}
			if(wait != 0) {
				wait = 40;
			}
			// After the invite tasks are dropped from the front, customerTask holds only reserve
			// tasks.
			for(int index = 0; index < todayNum; index++) {
				customerTask.RemoveElementAt(0);
			}
			// For example, 7 reserve tasks give 43200 + 7 * 14400 / 14 = 50400 with integer
			// division. unitTime converts the span from GetTime to that end with ONE_DAY_WEEK /
			// FRAME_TIME, minus the base wait, and serves as the range of random reserve waits. It
			// is computed before the friend loop adds to wait.
			int endTime = 43200;
			endTime = endTime + (customerTask.Size() * 14400 / 14);
			int unitTime = (((endTime - apdat_.GetTime()) * AppData.ONE_DAY_WEEK) / AppData.FRAME_TIME) - wait;
			// Every entry becomes a task, whatever its field 0. CTASK_EVENT = 1 sends it down
			// AppearReserve's event path. Friend waits are 0, 8, 16 and so on, and each friend
			// pushes the reserve base wait 8 further.
			if(StringEx.Length(apdat_.save_.strs[AppData.SAVES_LODGING]) > 0) {
				friends_work = StringUtil.Split(apdat_.save_.strs[AppData.SAVES_LODGING], ",");
				for(int index = 0; index < friends_work.Length; index++) {
					string[] work = StringUtil.Split(friends_work[index], "&");
					int[] task = new int[AppData.CTASK_END];
					task[AppData.CTASK_CHARA] = JInteger.ParseInt(work[1]);
					task[AppData.CTASK_EVENT] = 1;
					task[AppData.CTASK_INVEST] = -1;
					task[AppData.CTASK_WAIT] = index * 8;
					apdat_.customerTask_.AddElement(task);
					wait += 8;
				}
			}
			// Reserve tasks start at this index; only tasks from here on are sorted and reordered
			// below.
			int todayEndIndex = apdat_.customerTask_.Size();
			for(int index = 0; index < customerTask.Size(); index++) {
				int[] task = (int[])customerTask.ElementAt(index);
				int wait_time = wait;
				// On a normal day the first reserve task keeps the base wait and the others add
				// Random(unitTime). In boom mode they are spaced 10 apart in shuffled order. While
				// the check-in count is still 0, every reserve wait is 0.
				if(lodgingBoom == 0) {
					if(0 < index) {
						wait_time = wait_time + AppData.Random(unitTime);
					}
				} else {
					wait_time = wait_time + index * 10;
				}
				if(apdat_.save_.ints[AppData.SAVEI_CHECKIN_TIME_COUNT] == 0) {
					wait_time = 0;
				}
				if(0 < lodgingBoom) {
					task[AppData.CTASK_BOOM] = 1;
				}
				task[AppData.CTASK_WAIT] = wait_time;
				apdat_.customerTask_.AddElement(task);
			}
			// Each inner pass carries the smallest remaining wait down to srcIndex, giving
			// ascending waits. Swaps happen only on a strictly smaller wait, so equal waits keep
			// their order.
			for(int srcIndex = todayEndIndex; srcIndex < apdat_.customerTask_.Size() - 1; srcIndex++) {
				for(int dstIndex = apdat_.customerTask_.Size() - 1; srcIndex < dstIndex; dstIndex--) {
					int[] srcTask = (int[])apdat_.customerTask_.ElementAt(dstIndex - 1);
					int[] dstTask = (int[])apdat_.customerTask_.ElementAt(dstIndex);
					if(dstTask[AppData.CTASK_WAIT] < srcTask[AppData.CTASK_WAIT]) {
						apdat_.customerTask_.SetElementAt(srcTask, dstIndex);
						apdat_.customerTask_.SetElementAt(dstTask, dstIndex - 1);
					}
				}
			}
			// For each occupied customer slot, the first later task for that character is swapped
			// to roomCount. For example, with slots holding characters 3 and 7 and tasks [5,7,3],
			// character 3 moves to give [3,7,5], and 7 is then already next. Tasks moved this way
			// can fall out of wait order.
			int roomCount = todayEndIndex;
			for(int index = 0; index < apdat_.customerSlot_.Length; index++) {
				int customerNo = apdat_.customerSlot_[index];
				if(customerNo == -1) {
					continue;
				}
				for(int taskIndex = roomCount; taskIndex < apdat_.customerTask_.Size(); taskIndex++) {
					int[] task = (int[])apdat_.customerTask_.ElementAt(taskIndex);
					if(task[AppData.CTASK_CHARA] == customerNo) {
						if(taskIndex != roomCount) {
							object wkobj1 = apdat_.customerTask_.ElementAt(roomCount);
							apdat_.customerTask_.SetElementAt(task, roomCount);
							apdat_.customerTask_.SetElementAt(wkobj1, taskIndex);
						}
						roomCount++;
						break;
					}
				}
			}
			// AppearReserve reads this count; after the first check-in it is 1.
			apdat_.save_.ints[AppData.SAVEI_CHECKIN_TIME_COUNT] = AppData.ClampMax(apdat_.save_.ints[AppData.SAVEI_CHECKIN_TIME_COUNT] + 1, int.MaxValue);
			apdat_.save_.ints[AppData.SAVEI_RACK_ROOM] = 0;
		}
		/// <summary>
		/// seb_ below 100 indexes resChip_ directly; otherwise it indexes resChipSeason_ by seb_ %
		/// 100, so 105 selects season entry 5. GetChipResource uses the same split, so the two
		/// always agree.
		/// </summary>
		public Seb GetChipSeb(ChipModel model)
		{
			Seb resource = null;
			if(model.seb_ < 100) {
				resource = apdat_.resChip_.seb[model.seb_];
			} else {
				resource = apdat_.resChipSeason_.seb[model.seb_ % 100];
			}
			return resource;
		}
		public ResourceManager GetChipResource(ChipModel model)
		{
			if(model.seb_ < 100) {
				return apdat_.resChip_;
			}
			return apdat_.resChipSeason_;
		}
		/// <summary>
		/// no indexes chipModels_. Models with FLAG_CONTINUE enter the road state, where a start
		/// cell and the cursor span a line. The method always returns true.
		/// </summary>
		public bool BuildMode(int no)
		{
			ChipModel model = apdat_.chipModels_[no];
			buildNo_ = no;
			buildRoadStartX_ = -1;
			buildRoadStartY_ = -1;
			if(BitUtil.Check(model.flag_, ChipModel.FLAG_CONTINUE)) {
				ChangeState(STATE_BUILD_ROAD);
			} else {
				ChangeState(STATE_BUILD);
			}
			// ローテーションの設定
			if(model.id_ == AppData.CHIP_BATH_FEMALE || model.id_ == AppData.CHIP_BATH_MALE || model.id_ == AppData.CHIP_BATH_FEMALE_H || model.id_ == AppData.CHIP_BATH_MALE_H) {
				// softLabels_[state_] is read after ChangeState, so it uses the new build state's
				// label.
				SetSoftLabel(AppData.softLabels_[AppData.SOFT_ROTATE], AppData.softLabels_[softLabels_[state_][1]], null, null);
			}
			// The grid is indexed [y][x] and filled here once per cell, with one IsBuildPossible
			// call per cell.
			buildPermissions_ = JTool.MakeArray<bool[][]>(new int[]{apdat_.map_.GetHeightNum(), apdat_.map_.GetWidthNum()});
			for(int yi = 0; yi < buildPermissions_.Length; yi++) {
				for(int xi = 0; xi < buildPermissions_[yi].Length; xi++) {
					buildPermissions_[yi][xi] = IsBuildPossible(buildNo_, xi, yi);
				}
			}
			constructBlinkWait_ = 0;
			focus_ = null;
			trackingFocus_ = false;
			catchHuman_ = null;
			buildTouchFrame_ = 0;
			isBuildTrack_ = false;
			return true;
		}
		/// <summary>
		/// A cell can be destroyed only inside the lot, when its model has FLAG_DESTRUCT and any
		/// removal script passes. A cell under a structure building is judged by the building's
		/// model.
		/// </summary>
		public bool DestructMode()
		{
			ChangeState(STATE_DESTRUCT);
			buildRoadStartX_ = -1;
			buildRoadStartY_ = -1;
			buildPermissions_ = JTool.MakeArray<bool[][]>(new int[]{apdat_.map_.GetHeightNum(), apdat_.map_.GetWidthNum()});
			for(int yi = 0; yi < buildPermissions_.Length; yi++) {
				for(int xi = 0; xi < buildPermissions_[yi].Length; xi++) {
					MapChip mc = apdat_.map_.mapchips_[yi][xi];
					ChipModel model = mc.GetModel();
					if(mc.GetStructBuilding() != null) {
						model = mc.GetStructBuilding().GetModel();
					}
					buildPermissions_[yi][xi] = false;
					if(apdat_.map_.CheckLot(xi, yi)) {
						if(model != null) {
							buildPermissions_[yi][xi] = BitUtil.Check(model.flag_, ChipModel.FLAG_DESTRUCT);
						}
						// model is non-null here, because the permission can only be true after
						// the model check.
						if(buildPermissions_[yi][xi] && 0 < model.removalTermScript_.Length) {
							buildPermissions_[yi][xi] = apdat_.CheckTermScript(model.removalTermScript_);
						}
					}
				}
			}
			focus_ = null;
			trackingFocus_ = false;
			catchHuman_ = null;
			buildTouchFrame_ = 0;
			isBuildTrack_ = false;
			return true;
		}
		/// <summary>
		/// (xi, yi) is the bottom-right anchor. structure_ rows and columns are laid out up and to
		/// the left, and each part's size footprint reaches further up-left. For example, one row
		/// of two parts at xi = 5 sits on columns 4 and 5, and a part of width 2 at column 4 also
		/// covers column 3.
		/// </summary>
		public bool IsBuildPossible(int id, int xi, int yi)
		{
			MapChip[][] mapChips = apdat_.map_.mapchips_;
			ChipModel model = apdat_.chipModels_[id];
			for(int rowi = 0; rowi < model.structure_.Length; rowi++) {
				for(int coli = 0; coli < model.structure_[rowi].Length; coli++) {
					int structXi = xi - (model.structure_[rowi].Length - 1) + coli;
					int structYi = yi - (model.structure_.Length - 1) + rowi;
					ChipModel structModel = apdat_.chipModels_[model.structure_[rowi][coli]];
					for(int hi = 0; hi < structModel.sizeHeight_; hi++) {
						for(int wi = 0; wi < structModel.sizeWidth_; wi++) {
							int stackXi = structXi - wi;
							int stackYi = structYi - hi;
							if(apdat_.map_.CheckLot(stackXi, stackYi) == false) {
								return false;
							}
							MapChip mapChip = mapChips[stackYi][stackXi];
							ChipModel mapChipModel = mapChip.GetModel();
							if(mapChipModel == null) {
								return false;
							}
							int mapChipId = mapChipModel.id_;
							// A model cannot be built on a cell that already holds the same model.
							if(mapChipId == model.id_) {
								return false;
							}
							if(mapChipModel.removalTermScript_.Length > 0 && apdat_.CheckTermScript(mapChipModel.removalTermScript_) == false) {
								return false;
							}
							// A road cell is judged by the ground beneath it: element [0] of the
							// first underStack_ entry, or CHIP_GROUND when the stack is empty.
							if(mapChipModel.Check(ChipModel.FLAG_ROAD)) {
								int undeck = AppData.CHIP_GROUND;
								if(0 < mapChip.underStack_.Size()) {
									undeck = ((short[])mapChip.underStack_.FirstElement())[0];
								};
								mapChipId = undeck;
							}
							// Each part's buildGrounds_ must list the ground id found, or the
							// whole placement fails.
							if(AppData.SearchInteger(structModel.buildGrounds_, mapChipId) == -1) {
								return false;
							}
						}
					}
				}
			}
			return true;
		}
		/// <summary>
		/// Copies into its own array, so the result does not share storage with GetCellLocation's
		/// array. The next call still overwrites it, so callers that keep it must clone it.
		/// </summary>
		int[] GetCurCellLocation()
		{
			int[] xy = GetCellLocation(apdat_.save_.ints[AppData.SAVEI_CURSOR_X], apdat_.save_.ints[AppData.SAVEI_CURSOR_Y]);
			getCurCellLocation_tmp[0] = xy[0]; 
			getCurCellLocation_tmp[1] = xy[1];
			return getCurCellLocation_tmp;
		}
		/// <summary>
		/// Corrects for raised chips. For each CHECK offset inside the lot, the point is resolved
		/// again with y plus that neighbour's height, and the first neighbour that moves the result
		/// to a different cell wins.
		/// </summary>
		int[] GetCellLocation(int x, int y)
		{
			int[] xy = apdat_.GetCellLocation(x, y);
			int ix = xy[0];
			int iy = xy[1];
			for(int index = 0; index < CHECK.Length; index++) {
				int chkx = ix + CHECK[index][0];
				int chky = iy + CHECK[index][1];
				if(!apdat_.map_.CheckLot(chkx, chky)) {
					continue;
				}
				xy = apdat_.GetCellLocation(x, y + apdat_.map_.mapchips_[chky][chkx].GetHeight());
				if(xy[0] != ix || xy[1] != iy) {
					ix = xy[0];
					iy = xy[1];
					break;
				}
			}
			getCellLocation_tmp[0] = ix; 
			getCellLocation_tmp[1] = iy;
			return getCellLocation_tmp;
		}
		/// <summary>
		/// Returns an empty list until a road start is set. Each entry is {xi, yi, size}.
		/// </summary>
		public Vector GetBuildRoadList()
		{
			int[] currentTile = GetCurCellLocation();
			Vector list = new Vector();
			if(buildRoadStartX_ != -1) {
				int start_x = AppData.Min(buildRoadStartX_, currentTile[0]);
				int start_y = AppData.Min(buildRoadStartY_, currentTile[1]);
				int end_x = AppData.Max(buildRoadStartX_, currentTile[0]);
				int end_y = AppData.Max(buildRoadStartY_, currentTile[1]);
				// 縦か横か
				int size = 0;
				// A wider span runs along the start row, and ties run along the start column. For
				// example, start (2,3) and cursor (6,4) give dx 4 > dy 1, so cells x 2..6 on row 3
				// each get size 4.
				if(end_x - start_x > end_y - start_y) {
					end_y = start_y = buildRoadStartY_;
					size = 4;
				} else {
					end_x = start_x = buildRoadStartX_;
					size = 0;
				}
				for(int yi = start_y; yi <= end_y; yi++) {
					for(int xi = start_x; xi <= end_x; xi++) {
						// Cells off the map or without a model are skipped, so the list can be
						// shorter than the span.
						if(0 <= xi && xi < apdat_.map_.GetWidthNum() && 0 <= yi && yi < apdat_.map_.GetHeightNum()) {
							MapChip mapchip = apdat_.map_.mapchips_[yi][xi];
							ChipModel mapchip_model = mapchip.GetModel();
							if(mapchip_model != null) {
								list.AddElement(new int[]{mapchip.xi_, mapchip.yi_, size});
							}
						}
					}
				}
			}
			return list;
		}
		/// <summary>
		/// Charges the model's price only for cells where IsBuildPossible passes. modelNo indexes
		/// chipModels_, and that model's id_ is what gets passed.
		/// </summary>
		public int GetBuildRoadPrice(int modelNo) {
			Vector list = GetBuildRoadList();
			int price = 0;
			for(int index = 0; index < list.Size(); index++) {
				int[] dest = (int[])list.ElementAt(index);
				MapChip mapChip = apdat_.map_.mapchips_[dest[1]][dest[0]];
				if(IsBuildPossible(apdat_.chipModels_[modelNo].id_, mapChip.xi_, mapChip.yi_)) {
					price += apdat_.chipModels_[modelNo].price_;
				}
			}
			return price;
		}
		/// <summary>
		/// Here modelNo is compared with each cell's model id, and that cell's GetDestructCost is
		/// summed.
		/// </summary>
		public int GetDestructRoadPrice(int modelNo) {
			Vector list = GetBuildRoadList();
			int price = 0;
			for(int index = 0; index < list.Size(); index++) {
				int[] dest = (int[])list.ElementAt(index);
				MapChip mapChip = apdat_.map_.mapchips_[dest[1]][dest[0]];
				if(mapChip.GetModelId() == modelNo) {
					price += mapChip.GetDestructCost();
				}
			}
			return price;
		}
		public void BuildBefore()
		{
		}
		public void BuildAfter()
		{
			// Clears a model's new_ flag once it has been used in any mode other than destruct.
			if(state_ != STATE_DESTRUCT && buildNo_ != -1 && apdat_.chipModels_[buildNo_].new_) {
				apdat_.chipModels_[buildNo_].new_ = false;
			}
		}
		/// <summary>
		/// Follows a visitor: trackingFocus_ is set after ChangeState. The map chip overload below
		/// clears the focus instead. Both record the cursor start for the catch state.
		/// </summary>
		public void StartCatch(Human human)
		{
			focus_ = human;
			catchHuman_ = human;
			catchMapChip_ = null;
			catchFrame_ = 0;
			catchStartCursorX_ = apdat_.save_.ints[AppData.SAVEI_CURSOR_X];
			catchStartCursorY_ = apdat_.save_.ints[AppData.SAVEI_CURSOR_Y];
			ChangeState(STATE_CATCH);
			trackingFocus_ = true;
		}
		public void StartCatch(MapChip mc)
		{
			focus_ = null;
			catchHuman_ = null;
			catchMapChip_ = mc;
			catchFrame_ = 0;
			catchStartCursorX_ = apdat_.save_.ints[AppData.SAVEI_CURSOR_X];
			catchStartCursorY_ = apdat_.save_.ints[AppData.SAVEI_CURSOR_Y];
			ChangeState(STATE_CATCH);
			trackingFocus_ = false;
		}
		/// <summary>
		/// Stores the lot size for STATE_PURCHASE_LOT, turns on sceneMode_ and moves this form to
		/// the top.
		/// </summary>
		public void PurchaseLot(int w, int h)
		{
			focus_ = null;
			catchHuman_ = null;
			catchFrame_ = 0;
			catchStartCursorX_ = apdat_.save_.ints[AppData.SAVEI_CURSOR_X];
			catchStartCursorY_ = apdat_.save_.ints[AppData.SAVEI_CURSOR_Y];
			ChangeState(STATE_PURCHASE_LOT);
			trackingFocus_ = false;
			sceneMode_ = true;
			purchaseLotWidth_ = w;
			purchaseLotHeight_ = h;
			formMan_.MoveToTop(this);
		}
		public Human AppearReserve(int[] task)
		{
			return AppearReserve(task, null);
		}
		/// <summary>
		/// Matches rooms by coordinates, not by reference, and ignores entrances with no linked
		/// appear points.
		/// </summary>
		public bool CheckLinkRoomEntrance(Building[] entrancies, MapChip room)
		{
			bool isEntrance = false;
			for(int apperIndex=0; apperIndex < entrancies.Length; apperIndex++) {
				if(entrancies[apperIndex].linkAppears_.Length == 0) {
					continue;
				}
				for(int linkIndex=0; linkIndex < entrancies[apperIndex].linkRooms_.Length; linkIndex++) {
					MapChip mapchip = entrancies[apperIndex].linkRooms_[linkIndex];
					if(mapchip.xi_ == room.xi_ && mapchip.yi_ == room.yi_) {
						isEntrance = true;
						break;
					}
				}
				if(isEntrance) {
					break;
				}
			}
			return isEntrance;
		}
		public Human AppearReserve(int[] task, MapChip room)
		{
			// Refreshes the entrance links first, so linkAppears_, linkRooms_ and their distances
			// are current.
			apdat_.map_.UpdateEntranceLinkFlush();
			Building[] entrancies = apdat_.map_.GetTypeMapChips(ChipModel.TYPE_ENTRANCE);
			Character chara = apdat_.characters_[task[AppData.CTASK_CHARA]];
			int appearXi = 0;
			int appearYi = 0;
			// 出現位置
			Human human = new Human(Human.TYPE_CUSTOMER, chara.id_);
			Building appearEntrance = null;
			// Event tasks appear at appearPoints[1][0] and use the entrance linked to that point
			// with the smallest distance.
			if(task[AppData.CTASK_EVENT] == 1) {
				int[][][] appearPoints = apdat_.map_.appearPoints_;
				appearXi = appearPoints[1][0][0];
				appearYi = appearPoints[1][0][1];
				int minAprDist = int.MaxValue;
				Building minApr = null;
				for(int index = 0; index < entrancies.Length; index++) {
					Building entranceChip = entrancies[index];
					for(int aprIndex = 0; aprIndex < entranceChip.linkAppears_.Length; aprIndex++) {
						if(entranceChip.linkAppears_[aprIndex].xi_ == appearXi && entranceChip.linkAppears_[aprIndex].yi_ == appearYi
							&& entranceChip.linkAppearsDist_[aprIndex] < minAprDist) {
							minAprDist = entranceChip.linkAppearsDist_[aprIndex];
							minApr = entranceChip;
						}
					}
				}
				appearEntrance = minApr;
				// With no such entrance, the guest walks to appearPoints[0][0] and is removed. No
				// lobby queue is set, because appearEntrance stays null.
				if(appearEntrance == null) {
					human.AddCommandMove(apdat_.GetCellCenter(appearPoints[0][0][0], appearPoints[0][0][1]), 0);
					human.AddCommandRemove();
				}
			} else {
				// Chooses, among rooms reachable through an entrance, the highest popularity for
				// the character's customerZone_.
				Building findRoomPopurar = null;
				int findRoomPopurarValue = -1;
				Building findRoomPopurarOne = null;
				int findRoomPopurarOneValue = -1;
				Building[] guestRooms = apdat_.map_.GetTypeMapChips(ChipModel.TYPE_GUEST_ROOM);
				for(int index = 0; index < guestRooms.Length; index++) {
					Building room_building = guestRooms[index];
					if(!CheckLinkRoomEntrance(entrancies, apdat_.map_.mapchips_[room_building.yi_][room_building.xi_])) {
						continue;
					}
					int popurar = guestRooms[index].popularity_[chara.customerZone_];
					// A requested room gets int.MaxValue, so it always wins. Without a request,
					// invite rooms already held by their invite guest are skipped. With a request,
					// other invite rooms are skipped.
					if(room != null && room.xi_ == room_building.xi_ && room.yi_ == room_building.yi_) {
						popurar = int.MaxValue;
					} else {
						if(room == null && room_building.inviteInvestId_ != -1 && room_building.reserveCustomer_ != null && room_building.reserveCustomer_.inviteInvest_ == room_building.inviteInvestId_) {
							continue;
						}
						if(room != null && room_building.inviteInvestId_ != -1 && (room.xi_ != room_building.xi_ || room.yi_ != room_building.yi_)) {
							continue;
						}
					}
					if(findRoomPopurarValue < popurar) {
						findRoomPopurarValue = popurar;
						findRoomPopurar = guestRooms[index];
					}
					// The best unreserved room is preferred, and the best room overall is the
					// fallback.
					if(findRoomPopurarOneValue < popurar && guestRooms[index].reserveCustomer_ == null) {
						findRoomPopurarOneValue = popurar;
						findRoomPopurarOne = guestRooms[index];
					}
				}
				Building findedRoom = null;
				if(findRoomPopurarOne != null) {
					findedRoom = findRoomPopurarOne;
				} else {
					findedRoom = findRoomPopurar;
				}
				// Only an unreserved room is claimed, linked both ways. Otherwise the guest still
				// appears, but without a room.
				if(findedRoom != null && findedRoom.reserveCustomer_ == null) {
					human.reserve_ = findedRoom;
					findedRoom.reserveCustomer_ = human;
				}
				Building minEntrance = null;
				int minEntranceDist = int.MaxValue;
				if(findedRoom != null) {
					for(int index = 0; index < entrancies.Length; index++) {
						Building entranceChip = entrancies[index];
						if(entranceChip.linkAppears_.Length == 0) {
							continue;
						}
						int linkRoomIndex = -1;
						for(int roomIndex = 0; roomIndex < entranceChip.linkRooms_.Length; roomIndex++) {
							MapChip mapchip = entranceChip.linkRooms_[roomIndex];
							if(mapchip.xi_ == findedRoom.xi_ && mapchip.yi_ == findedRoom.yi_) {
								linkRoomIndex = roomIndex;
								break;
							}
						}
						if(linkRoomIndex == -1) {
							continue;
						}
						int unitAprDist = int.MaxValue;
						for(int aprIndex = 0; aprIndex < entranceChip.linkAppearsDist_.Length; aprIndex++) {
							if(entranceChip.linkAppearsDist_[aprIndex] < unitAprDist) {
								unitAprDist = entranceChip.linkAppearsDist_[aprIndex];
							}
						}
						// Score = room distance + nearest appear distance + twice the customer
						// queue. For example, 12 + 5 + 3 * 2 = 23, and the lowest score wins.
						int unitDist = entranceChip.linkRoomsDist_[linkRoomIndex] + unitAprDist
										+ (apdat_.GetQueueNum(entranceChip.xi_, entranceChip.yi_, Human.TYPE_CUSTOMER) * 2);
						if(unitDist < minEntranceDist) {
							minEntranceDist = unitDist;
							minEntrance = entranceChip;
						}
					}
				} else {
					// Without a room, a random entrance that has appear points is used.
					Vector list_entrance = new Vector();
					for(int index = 0; index < entrancies.Length; index++) {
						if(0 < entrancies[index].linkAppears_.Length) {
							list_entrance.AddElement(entrancies[index]);
						}
					}
					if(0 < list_entrance.Size()) {
						int rndEntrance = AppData.Random(list_entrance.Size());
						minEntrance = (Building)list_entrance.ElementAt(rndEntrance);
					}
				}
				// Returning null here means the guest is never added to humans_.
				if(minEntrance == null) {
					return null;
				}
				appearEntrance = minEntrance;
				// Normal guests start at the entrance's nearest appear point; boom guests start at
				// appearPoints[1][1].
				if(task[AppData.CTASK_BOOM] == 0) {
					int minAppearDist = int.MaxValue;
					MapChip minAppearMc = null;
					for(int index = 0; index < minEntrance.linkAppearsDist_.Length; index++) {
						if(minEntrance.linkAppearsDist_[index] < minAppearDist) {
							minAppearDist = minEntrance.linkAppearsDist_[index];
							minAppearMc = minEntrance.linkAppears_[index];
						}
					}
					appearXi = minAppearMc.xi_;
					appearYi = minAppearMc.yi_;
				} else {
					appearXi = apdat_.map_.appearPoints_[1][1][0];
					appearYi = apdat_.map_.appearPoints_[1][1][1];
				}
				// Up to and including the first check-in, when 2 or 3 tasks are queued, x is
				// offset from the first entrance (+4 or -3), and y comes from appearPoints[0][0].
				if(apdat_.save_.ints[AppData.SAVEI_CHECKIN_TIME_COUNT] <= 1 && 1 < apdat_.customerTask_.Size()) {
					Building[] entrance = apdat_.map_.GetTypeMapChips(ChipModel.TYPE_ENTRANCE);
					if(apdat_.customerTask_.Size() == 3) {
						appearXi = entrance[0].xi_ - 3;
					}
					if(apdat_.customerTask_.Size() == 2) {
						appearXi = entrance[0].xi_ + 4;
					}
					appearYi = apdat_.map_.appearPoints_[0][0][1];
				}
			}
			human.x_ = apdat_.GetIsometricX(appearXi, appearYi) + Map.STEP_X;
			human.y_ = apdat_.GetIsometricY(appearXi, appearYi) + Map.STEP_Y;
			human.lodgingDaysMax_ = 1;
			human.flag_ |= Human.FLAG_ENTRANCE;
			if(task[AppData.CTASK_INVEST] != -1) {
				human.inviteInvest_ = task[AppData.CTASK_INVEST];
			}
			human.ChangeState(Human.STATE_NORMAL);
			// Times are hours times 3600, plus Random(3600) minus 1800. AGE_YOUNG adds one hour,
			// so a young guest's bedtime centres on 24 * 3600 = 86400. Wake-up equals the return
			// time.
			int rndrange = 60 * 60;
			int wk_age = 0;
			if(chara.age_ == data.Character.AGE_YOUNG) {
				wk_age = 1;
			} else if(chara.age_ == data.Character.AGE_MIDDLE) {
				wk_age = 0;
			}
			human.bedtime_ = ((23 + wk_age) * 60 * 60) + AppData.Random(rndrange) - (rndrange / 2);
			human.returnTime_ = ((AppData.CHECK_OUT_HOUR + wk_age) * 60 * 60) + AppData.Random(rndrange) - (rndrange / 2);
			human.wakeupTime_ = human.returnTime_;
			if(appearEntrance != null) {
				if(task[AppData.CTASK_BOOM] == 1) {
					human.flag_ |= Human.FLAG_RUN;
				}
				// Only guests with an entrance join the lobby queue; boom guests also run.
				human.SetQueue(Human.QUEUETYPE_LOBBY_IN, appearEntrance.xi_, appearEntrance.yi_, -1);
			}
			apdat_.humans_.AddElement(human);
			return human;
		}
		/// <summary>
		/// Spawns a day visitor who walks from one sidewalk point to a point on another side and is
		/// removed there. The method always returns true.
		/// </summary>
		public bool AppearSameDayCustomer()
		{
			if(appearSameDayCustomer_tmp == null) {
				appearSameDayCustomer_tmp = new int[apdat_.characters_.Length];
			}
			int totalPopularity = 0;
			// Weight is popularity_. Characters that are not normal, still unfound, at zero
			// popularity or group customers get 0. Characters already lodging get half, but at
			// least 1.
			for(int index=0; index < appearSameDayCustomer_tmp.Length; index++) {
				appearSameDayCustomer_tmp[index] = 0;
				Character chara_work = apdat_.characters_[index];
				if(!chara_work.CheckNormalCustomer() || chara_work.state_ == Character.STATE_UNFINDED) {
					continue;
				}
				if(chara_work.popularity_ == 0) {
					continue;
				}
				if(chara_work.CheckGroupCustomer()) {
					continue;
				}
				bool isLodging = false;
				for(int chkIndex=0; chkIndex < apdat_.customerSlot_.Length; chkIndex++) {
					if(apdat_.customerSlot_[chkIndex] == index) {
						isLodging = true;
					}
				}
				// 重複の防止
				appearSameDayCustomer_tmp[index] = chara_work.popularity_;
				if(isLodging) {
					appearSameDayCustomer_tmp[index] = AppData.ClampMin(appearSameDayCustomer_tmp[index] / 2, 1);
				}
				totalPopularity += appearSameDayCustomer_tmp[index];
			}
			// Roulette pick over the running totals. For example, weights [0,4,3] give totals 0,
			// 4, 7, so pop_rnd 5 selects index 2.
			int pop_rnd = AppData.Random(totalPopularity);
			totalPopularity = 0;
			for(int index=0; index < appearSameDayCustomer_tmp.Length; index++) {
				totalPopularity += appearSameDayCustomer_tmp[index];
				if(pop_rnd < totalPopularity) {
					pop_rnd = index;
					break;
				}
			}
			Character chara = apdat_.characters_[pop_rnd];
			Human human = new Human(Human.TYPE_CUSTOMER, chara.id_);
			int[][][] appearPoints = apdat_.map_.appearPoints_;
			int rnd1 = AppData.Random(appearPoints.Length);
			int rnd2 = AppData.Random(appearPoints[rnd1].Length);
			// Adding 1..length-1 to rnd1, modulo the length, means rnd3 is never rnd1. With 4
			// sides and rnd1 = 2, rnd3 is 3, 0 or 1.
			int rnd3 = AppData.Random(appearPoints.Length - 1) + 1;
			rnd3 = (rnd3 + rnd1) % appearPoints.Length;
			int rnd4 = AppData.Random(appearPoints[rnd3].Length);
			int appearXi = appearPoints[rnd1][rnd2][0];
			int appearYi = appearPoints[rnd1][rnd2][1];
			// ro is a sideways offset of Random(10) minus 5. A SIDEWALK_DIRECT component of 0
			// gives factor 1, and 1 or -1 gives 0, so the offset applies only across the walk.
			int ro = AppData.Random(10) - 5;
			int[] cellCenter = apdat_.GetCellCenter(appearXi, appearYi, ro * ((Map.SIDEWALK_DIRECT[rnd1][0] + 1) % 2), ro * ((Map.SIDEWALK_DIRECT[rnd1][1] + 1) % 2));
			human.x_ = cellCenter[0];
			human.y_ = cellCenter[1];
			// lodgingDaysMax_ 0 marks a visitor who does not stay the night.
			human.lodgingDaysMax_ = 0;
			human.ChangeState(Human.STATE_NORMAL);
			// Drops interests in lodging-only facilities, and drops each non-bath facility with a
			// chance of one in two.
			for(int index=0; index < human.interests_.Length; index++) {
				ChipModel facular_model = apdat_.chipModels_[data.Character.interestsFacilitys_[index]];
				if(facular_model.Check(ChipModel.FLAG_LODGING_CUSTOMER)) {
					human.interests_[index] = -1;
				}
				if(facular_model.type_ != ChipModel.TYPE_BATH && AppData.Random(2) == 0) {
					human.interests_[index] = -1;
				}
			}
			// 夜に戻ってくる
			int rndrange = 60 * 60;
			human.returnTime_ = AppData.NIGHT_HOUR * 60 * 60 + AppData.Random(rndrange);
			// If the destination row is within one of the start row, a plain move is used; a row
			// difference of exactly 1 also steps rnd4 to the next point, wrapping around. Farther
			// rows use a stepped move, reversed when the start row is lower down than the
			// destination.
			int y1 = appearPoints[rnd3][rnd4][1] - appearPoints[rnd1][rnd2][1];
			if(-1 <= y1 && y1 <= +1) {
				if(y1 != 0) {
					rnd4 = (rnd4 + 1) % appearPoints[rnd3].Length;
				}
				appearXi = appearPoints[rnd3][rnd4][0];
				appearYi = appearPoints[rnd3][rnd4][1];
				cellCenter = apdat_.GetCellCenter(appearXi, appearYi, ro * ((Map.SIDEWALK_DIRECT[rnd3][0] + 1) % 2), ro * ((Map.SIDEWALK_DIRECT[rnd3][1] + 1) % 2));
				human.AddCommandMove(cellCenter, 0);
			} else {
				bool reverse = (appearPoints[rnd1][rnd2][1] > appearPoints[rnd3][rnd4][1]);
				appearXi = appearPoints[rnd3][rnd4][0];
				appearYi = appearPoints[rnd3][rnd4][1];
				cellCenter = apdat_.GetCellCenter(appearXi, appearYi, ro * ((Map.SIDEWALK_DIRECT[rnd3][0] + 1) % 2), ro * ((Map.SIDEWALK_DIRECT[rnd3][1] + 1) % 2));
				human.AddCommandMoveStep(cellCenter[0], cellCenter[1], 0, reverse);
			}
			human.AddCommandRemove();
			apdat_.humans_.AddElement(human);
			return true;
		}
		/// <summary>
		/// Stores the invitation for STATE_GUIDE_ROOM and passes the event the player name and the
		/// character name, joined by a tab.
		/// </summary>
		public void GuideRoomMode(InvestData invest)
		{
			inviteInvest_ = invest;
			Character chara = apdat_.characters_[invest.inviteChara_];
			apdat_.ExecEvent(AppData.EVENT_GUIDE_ROOM, apdat_.save_.strs[AppData.SAVES_NAME] + "\t" + chara.name_, null);
			apdat_.AddPopupMessage(AppData.POPUP_ASSIST, "客室を選んでください", 100, 10, (AppData.POPLENGTH * 2), 0);
			ChangeState(STATE_GUIDE_ROOM);
		}
		public override int GetTouchValue(int type, int index)
		{
			return base.GetTouchValue(type, index);
		}
		public override void SetTouchValue(int type, int value)
		{
			base.SetTouchValue(type, value);
		}
		public override bool OnTouchEvent(TouchEvent e)
		{
			// Component 17 is the camera view: its events go to OnTouchCamera and return false,
			// and all others return true.
			if(e.component.id == 17) {
				OnTouchCamera(e.type, e.component.value, e);
				return false;
			}
			return true;
		}
	}
}
