/*
 * Turns touch events on the map view into camera, cursor, focus and build actions. Screen points
 * become map points through camX_/camY_ and scale_, a zoom in percent. OnTouchCamera switches on
 * the event type and shares drag state between calls: touchDragCamera_ or touchBuildDrag_ decides
 * what a drag moves, buildLock_ holds back tiny moves, and touchCameraPoint_ holds recent drag
 * deltas that decide both the tap branch and the release speed. SetCameraPosition clamps the
 * camera to the map's view area and recentres the stored cursor, so scale changes and camera drags
 * always leave the cursor mid-screen.
 */
using bririlin.unity.m3d4.util3d;
using bririlin.unity.math;
using bririlin.unity.surface;
using bririlin.unity.util;
using data;
using main;
using game;
using surface;
namespace form {
	public partial class GameForm : MyFormBase {
		/// <summary>
		/// The state reached in case 0 decides what a later drag moves, so each case expects case 0
		/// to have run first for the same touch.
		/// </summary>
		public void OnTouchCamera (int type, int v, TouchEvent e) {
			TouchComponent comp = e.component;
			// Screen to map: for camX_ = 300, e.x = 50 and scale_ = 200 this gives 300 + 50 * 100
			// / 200 = 325; the y axis first removes the view's top offset VIEW_Y.
			int cursorX = camX_ + e.x * 100 / scale_,
				cursorY = camY_ + (e.y - VIEW_Y) * 100 / scale_;
			// The drag delta is scaled the same way, so at scale 200 a 10 pixel move is 5 map
			// units.
			float dx = e.dx * 100 / scale_, dy = e.dy * 100 / scale_;
			int[] tmp = null;
			switch (type) {
			//ドラッグ開始
			case 0:
				//タッチ履歴
				touchCameraPoint_.RemoveAllElements();
				touchCameraSpeed_.Set(0, 0, 0);
				touchDragCamera_ = true;
				touchBuildDrag_ = false;
				cursorHideWait_ = CURSOR_HIDE_WAIT;
				buildDownX_ = e.x;
				buildDownY_ = e.y;
				isBuildTrack_ = false;
				// buildLock_ stays set until the finger moves 4 or more pixels from
				// buildDownX_/buildDownY_ in case 8.
				buildLock_ = true;
				//ターン開始したらタッチでカーソル移動しないように
				//移動したら解除する
				touchBuildDragFrame_ = 0;
				//タッチ移動の軌跡をクリア（タッチ慣性用）
				cameraMoveTrace_.Clear();
				if (state_ == STATE_MAIN) {
					apdat_.save_.ints[AppData.SAVEI_CURSOR_X] = cursorX;
					apdat_.save_.ints[AppData.SAVEI_CURSOR_Y] = cursorY;
					touchCursorRevision_ = true;
					Human hu = GetHuman();
					if (hu == null) {
						// With no visitor under the cursor, an existing focus is dropped if the
						// touched cell carries FLAG_SELECT, or once focusWait_ has run out.
						if (focus_ != null)
						{
							int[] cellLocation = this.GetCurCellLocation();
							if (this.apdat_.map_.CheckDataRange(cellLocation[0], cellLocation[1]))
							{
								MapChip mapChip = this.apdat_.map_.mapchips_[cellLocation[1]][cellLocation[0]];
								if (mapChip.Check(data.ChipModel.FLAG_SELECT))
								{
									this.focus_ = null;
								}
							}
							if (this.focusWait_ <= 0)
							{
								this.focus_ = null;
							}
						}
					} else if (focus_ != hu) {
						// Touching a new visitor focuses it and arms focusWait_, so a touch
						// straight after does not clear it.
						focus_ = hu;
						focusWait_ = 6;
						trackingFocus_ = false;
						TouchEffect effect = view_.AddEffect(TouchEffect.ID_HUMAN, 0, 0, -1, null);
						effect.arg_ = focus_;
					}
				}
				else if(state_ == STATE_BUILD || state_ == STATE_BUILD_ROAD || state_ == STATE_DESTRUCT) {
					touchBuildDrag_ = false;
					int[] touchLocation = (int[])this.GetCellLocation(cursorX, cursorY).Clone();
					int[] lastLocation = this.GetBuildRoadLastLocation();
					// A drag moves the build cursor only when it starts on the current end cell or
					// inside that cell's widened hit box; otherwise it pans.
					if(touchLocation[0] == lastLocation[0] && touchLocation[1] == lastLocation[1] ||
					   this.CheckTouchCell(lastLocation[0], lastLocation[1], cursorX, cursorY)) {
						touchBuildDrag_ = true;
						touchDragCamera_ = false;
						// This extra entry makes touchCameraPoint_ non-empty, so the tap branch in
						// case 5 is skipped for this touch.
						if(state_ == STATE_BUILD_ROAD && buildRoadStartX_ == -1) {
							touchCameraPoint_.AddElement(new int[2]);
							canvas_.KeyClick(AppData.PAD_SELECT);
						}
					}
				}
				else if(state_ == STATE_GUIDE_ROOM) {
					touchBuildDrag_ = false;
					int[] guideLocation = (int[])this.GetCellLocation(cursorX, cursorY).Clone();
					int[] curCellLocation = this.GetCurCellLocation();
					if(guideLocation[0] == curCellLocation[0] && guideLocation[1] == curCellLocation[1] ||
					   this.CheckTouchCell(curCellLocation[0], curCellLocation[1], cursorX, cursorY)) {
						touchBuildDrag_ = true;
						touchDragCamera_ = false;
					}
				}
				lastCameraTouch_[0] = e.x; lastCameraTouch_[1] = e.y;
				break;
			//ドラッグ中
			case 8:
				// Moves under 4 screen pixels on either axis from the down point are ignored until
				// the lock is broken.
				if(buildLock_ && (java.lang.JMath.Abs(buildDownX_ - e.x) < 4 &&
				   java.lang.JMath.Abs(buildDownY_ - e.y) < 4)) {
					break;
				}
				buildLock_ = false;
				if(touchDragCamera_) {
					//タッチを受ける前の時点でドラッグ中に他の場所にカーソルを飛ばしていたらカーソルをカメラ座標中心に戻す
					if(touchCursorRevision_) {
						SetCursor(camX_ + GetGameWidth() / 2,
								camY_ + GetGameHeight() / 2);
						touchCursorRevision_ = false;
					}
					// A step longer than 25 map units, since 25 squared is 625, sets touchSkip_.
					if(dx*dx + dy*dy > 625) {
						touchSkip_ = true;
					}
					cursorHideWait_ = 0;
					// In build and guide states a camera drag moves the cursor against the finger
					// instead of moving the camera.
					if(state_ == STATE_BUILD || state_ == STATE_BUILD_ROAD || state_ == STATE_DESTRUCT || state_ == STATE_GUIDE_ROOM) {
						SetCursor(apdat_.save_.ints[AppData.SAVEI_CURSOR_X] - (int)dx,
								apdat_.save_.ints[AppData.SAVEI_CURSOR_Y] - (int)dy);
					}
					else {
						SetCameraPosition(camX_ - (int)dx, camY_ - (int)dy);
					}
				}
				// A build-cursor drag puts the cursor straight on the map point under the finger.
				if(touchBuildDrag_) {
					apdat_.save_.ints[AppData.SAVEI_CURSOR_X] = cursorX;
					apdat_.save_.ints[AppData.SAVEI_CURSOR_Y] = cursorY;
					touchCursorRevision_ = true;
				}
				if(state_ == STATE_BUILD || state_ == STATE_BUILD_ROAD || state_ == STATE_DESTRUCT || state_ == STATE_GUIDE_ROOM) {
					cursorHideWait_ = CURSOR_HIDE_WAIT;
				}
				tmp = null;
				// The newest delta goes to the front; past five entries the oldest array is
				// reused, so the list never grows beyond five.
				if(touchCameraPoint_.Size() < 5) {
					tmp = new int[]{(int)dx, (int)dy};
				}
				else {
					tmp = (int[])touchCameraPoint_.LastElement();
					tmp[0] = (int)dx;
					tmp[1] = (int)dy;
					touchCameraPoint_.RemoveElementAt(touchCameraPoint_.Size() - 1);
				}
				touchCameraPoint_.InsertElementAt(tmp, 0);
				lastCameraTouch_[0] = e.x; lastCameraTouch_[1] = e.y;
				break;
			// Tap handling runs only when no drag delta was recorded, so a touch that moved is
			// never also taken as a tap.
			case TouchEvent.PUSH_RELEASED:
				//タッチ移動フレームをカウントしない（タッチ職人対策対策）
				if(touchCameraPoint_.Size() == 0) {
					//フォーカス出来る
					if(state_ == STATE_MAIN) {
						if(focus_ != null) {
							if(trackingFocus_) {
								int x = camX_ + e.x * 100 / scale_,
									y = camY_ + (e.y - VIEW_Y) * 100 / scale_;
								// Hit box of 26 by 38 map units standing above the visitor's feet,
								// lifted by its height h_.
								int hw = 26, hh = 38;
								if(focus_.Visible() && BririlinMath.CheckHitPointRect(x, y, (int)focus_.x_
																				   - hw / 2, (int)(focus_.y_
																								   - hh - focus_.h_), hw, hh)) {
									canvas_.KeyClick(AppData.PAD_SELECT);
								}
							}
							else {
								// The first tap on a focused visitor recentres the cursor and
								// starts following it; the talk form shows once, then the flag
								// blocks it.
								apdat_.save_.ints[AppData.SAVEI_CURSOR_X] = camX_ + GetGameWidth() / 2;
								apdat_.save_.ints[AppData.SAVEI_CURSOR_Y] = camY_ + GetGameHeight() / 2;
								StartCatch(focus_);
								if(!BitUtil.Check(apdat_.save_.ints[AppData.SAVEI_FLAG], AppData.FLAG_EXPL_CUSTOMER_FOLLOW)) {
									//説明を一通り見た
									Push(SubForm.MakeTalkForm(0, "人の追跡を開始します。<br>" +
															  "このあと、もう一回人をタッチすると詳しい情報も見れます。", string.Empty));
									apdat_.save_.ints[AppData.SAVEI_FLAG] |= AppData.FLAG_EXPL_CUSTOMER_FOLLOW;
								}
							}
						}
						else {	//人が見つからなかったのでタッチ無効
							canvas_.KeyClick(AppData.PAD_SELECT);
						}
					}
					// Tapping the build cursor itself sends the key click and, in build mode, a
					// cell effect carrying the cell and buildNo_.
					if(touchBuildDrag_) {
						canvas_.KeyClick(AppData.PAD_SELECT);
						//エフェクト追加
						if(state_ == STATE_BUILD) {
							int[] loc = GetCurCellLocation();
							TouchEffect eff = view_.AddEffect(TouchEffect.ID_MAPCHIP, 0, 0, -1, null);
							eff.arg_ = new int[]{loc[0], loc[1], buildNo_};
						}
					}
					else if(state_ == STATE_BUILD || state_ == STATE_BUILD_ROAD || state_ == STATE_DESTRUCT || state_ == STATE_GUIDE_ROOM) {
						//タッチ職人対策
						int x = camX_ + e.x * 100 / scale_,
							y = camY_ + (e.y - VIEW_Y) * 100 / scale_;
						// Other taps in build states aim the cell under the tap and recentre the
						// cursor before StartCatch2.
						int[] catchLocation = this.GetCellLocation(x, y);
						apdat_.save_.ints[AppData.SAVEI_CURSOR_X] = camX_ + GetGameWidth() / 2;
						apdat_.save_.ints[AppData.SAVEI_CURSOR_Y] = camY_ + GetGameHeight() / 2;
						StartCatch2(this.apdat_.map_.mapchips_[catchLocation[1]][catchLocation[0]]);
					}
				}
				break;
			//ドラッグ終了
			case 1:
				//トレースを取る時間
				if(touchCameraPoint_.Size() > 0 && touchDragCamera_) {
					// The first element is the newest delta, so speed is the release delta minus
					// the last recorded one, on the x and z axes.
					tmp = (int[])touchCameraPoint_.FirstElement();
					touchCameraSpeed_.Set((int)dx - tmp[0], 0, (int)dy - tmp[1]);
					touchCameraDecimal_.Set(0, 0, 0);
				}
				touchDragCamera_ = false;
				break;
			//ピンチ(ピンチアウトが1、ピンチインが-1)
			case 12:
				touchBuildDrag_ = false;
				// The running value can go past the maximum by PINCH_SCALE_PADDING; values from
				// 100 up to 100 plus that padding all map to 100, so a pinch holds at 100 percent
				// before zooming further in.
				pinchScaleValue_ = AppData.Clamp(pinchScaleValue_ + e.pinch, GetScaleMin(), GetScaleMax() + PINCH_SCALE_PADDING);
				int pinchScaleValue = pinchScaleValue_;
				if(pinchScaleValue > 100) {
					pinchScaleValue = AppData.ClampMin(pinchScaleValue - PINCH_SCALE_PADDING, 100);
				}
				SetScale(pinchScaleValue);
				touchDragCamera_ = false;
				break;
			}
		}
		public void SetCameraPosition(int x,int y) {
			Map map = apdat_.map_;
			// mw and mh are the far edges of the view area in map units.
			int mw = map.viewX_ + map.viewW_, mh = map.viewY_ + map.viewH_;
			camX_ = AppData.Clamp(x, map.viewX_, mw - GetGameWidth());
			// Y is clamped low then high, so when the map is shorter than the screen the upper
			// bound wins.
			camY_ = AppData.ClampMin(y, map.viewY_);
			camY_ = AppData.ClampMax(camY_, mh - GetGameHeight());
			apdat_.save_.ints[AppData.SAVEI_CURSOR_X] = camX_ + GetGameWidth() / 2;
			apdat_.save_.ints[AppData.SAVEI_CURSOR_Y] = camY_ + GetGameHeight() / 2;
		}
		//タッチ系/////////////////////////////////////////////////////////
		//倍率や中央がずれすぎるので画面側で調整して合わせる
		private int[] GetScaleRange() {
			// Returns one shared array that each call overwrites.
			getScaleRange_tmp[0] = GetScaleMin();
			getScaleRange_tmp[1] = GetScaleMax();
			return getScaleRange_tmp;
		}
		private int GetScaleMin() {
			// Views wider than 240 pixels get a minimum of 75 percent, others 60.
			if(view_.GetGameWidth() > 240) {
				return 75;
			}
			return 60;
		}
		private int GetScaleMax() {
			return 200;
		}
		private void SetScale(int scale) {
			// Width and height are read before scale_ changes and again after, so the camera
			// shifts by half the change: at width 240, going from 100 to 200 shrinks the view to
			// 120 map units and moves camX_ right by 60, keeping the centre.
			int[] scaleRange = GetScaleRange();
			scale = AppData.Clamp(scale, scaleRange[0], scaleRange[1]);
			if(scale == scale_) {
				return;
			}
			int width = GetGameWidth(), height = GetGameHeight();
			scale_ = scale;
			SetCameraPosition(camX_ - (GetGameWidth() - width) / 2, camY_ - (GetGameHeight() - height) / 2);
		}
		public int GetGameWidth() {
			return (view_.GetGameWidth() - VIEW_X) * 100 / scale_;
		}
		public int GetGameHeight() {
			return (view_.GetGameHeight() - VIEW_Y) * 100 / scale_;
		}
		internal Human GetHuman() {
			return GetHuman(apdat_.save_.ints[AppData.SAVEI_CURSOR_X], apdat_.save_.ints[AppData.SAVEI_CURSOR_Y]);
		}
		internal Human GetHuman(int x, int y) {
			return GetHuman(x, y, 6, 6);
		}
		internal Human GetHuman(int x, int y, int px, int py) {
			// The default padding of 6 gives a 22 by 34 hit box above the feet; among visible
			// customers the one nearest a point 15 units above its feet wins, and null comes back
			// if none is hit.
			int hw = 8 + 8 + px, hh = 12 + 16 + py;
			Human result = null;
			int distance = int.MaxValue;
			for(int i = 0; i < apdat_.humans_.Size(); ++i) {
				Human hu = (Human)(apdat_.humans_.ElementAt(i));
				if(hu.Visible() && hu.type_ == Human.TYPE_CUSTOMER &&
				   BririlinMath.CheckHitPointRect(x, y, (int)hu.x_ - hw / 2, (int)(hu.y_ - hh - hu.h_), hw, hh)) {
					int dx = (int)(hu.x_ - (x)),
						dy = (int)(hu.y_ - 15 - (y));
					int d = dx * dx + dy * dy;
					if(d < distance) {
						result = hu; distance = d;
					}
				}
			}
			return result;
		}
		/// <summary>
		/// Targets a map cell instead of a visitor and records the cursor start for the catch
		/// frames.
		/// </summary>
		public void StartCatch2(MapChip mc) {
			focus_ = null;
			catchHuman_ = null;
			catchMapChip_ = mc;
			catchFrame_ = 0;
			catchStartCursorX_ = apdat_.save_.ints[AppData.SAVEI_CURSOR_X];
			catchStartCursorY_ = apdat_.save_.ints[AppData.SAVEI_CURSOR_Y];
			trackingFocus_ = false;
			isBuildTrack_ = true;
		}
		public int GetViewOffsetX() {
			return VIEW_X - camX_;
		}
		public int GetViewOffsetY() {
			return VIEW_Y - camY_;
		}
		public MapChip GetBuildRoadLast() {
			int[] loc = GetBuildRoadLastLocation();
			return apdat_.map_.mapchips_[loc[1]][loc[0]];
		}
		public int[] GetBuildRoadLastLocation() {
			int[] loc;
			java.util.Vector list = GetBuildRoadList();
			// With no road list the current cell is used; if the last entry is the road start, the
			// first entry is returned instead.
			if(list.Size() == 0) {
				loc = GetCurCellLocation();
			}
			else {
				loc = (int[])list.LastElement();
				if(loc[0] == buildRoadStartX_ && loc[1] == buildRoadStartY_) {
					loc = (int[])list.FirstElement();
				}
			}
			return loc;
		}
		private bool CheckTouchCell(int xi, int yi, int tx, int ty) {
			int[] loc = apdat_.TransformTopView(tx, ty);
			tx = loc[0]; ty = loc[1];
			int[] top;
			int x, y, w, h;
			// Margin in map units that grows as zoom falls: 20 at scale 100, 10 at scale 200.
			int mg = 2000 / scale_;
			loc = apdat_.GetIsometric(xi, yi);
			loc[0] += Map.STEP_X;
			top = apdat_.TransformTopView(loc[0], loc[1] - mg);
			x = top[0]; y = top[1];
			// The rectangle runs from above the cell's top to below its bottom, two STEP_Y steps
			// down, both in top view, and the touch is tested in the same space.
			top = apdat_.TransformTopView(loc[0], loc[1] + 2*Map.STEP_Y + mg);
			w = top[0]; h = top[1];
			return BririlinMath.CheckHitPointRect(tx, ty, x, y, w - x, h - y);
		}
		public void ResetCursor() {
			apdat_.save_.ints[AppData.SAVEI_CURSOR_X] = camX_ + GetGameWidth() / 2;
			apdat_.save_.ints[AppData.SAVEI_CURSOR_Y] = camY_ + GetGameHeight() / 2;
		}
		public override int GetHashCode() {
			return base.GetHashCode();
		}
		public void ResetOffscreen() {
			resetOffscreen_ = true;
		}
    }
}
