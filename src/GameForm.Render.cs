/*
 * Draws one frame of the isometric game view. Map chips, buildings, room props, staff animations,
 * speech balloons, characters, status bars and edit markers are first queued through
 * apdat_.InsertGameObject as typed, depth-keyed objects. apdat_.DrawZSortObjects then draws the
 * queue in several passes chosen by type mask, with blink overlays, the build preview and counters
 * drawn between those passes. Smoke, road range markers, effects, the focus finger and the cursor
 * are drawn straight to the Graphics afterwards, so they sit over everything queued. VIEW_W and
 * VIEW_H are widened to the full game area while drawing and restored before the method returns.
 */
using bririlin.unity.ui;
using main;
using game;
using data;
using bririlin.unity.math;
using bririlin.unity.util;
using bririlin.unity.graph;
using bririlin.unity.graphics;
using java.lang;
using java.util;
using bririlin.unity;
using Map = game.Map;

namespace form
{
	public partial class GameForm : MyFormBase
	{

        /// <summary>
        /// Returns false and draws nothing when the offscreen buffer already holds content and this
        /// form is not the top form. Returns true after a full pass. The visibility and paint data
        /// computed for humans in the first loop are read again by the character loop further down,
        /// so the two loops must stay in this order.
        /// </summary>
        public bool RenderGameScreen(Graphics g, Offscreen offscreen) {
            // These widths are left in VIEW_W/VIEW_H when the method returns early. After a full
            // pass, the finally block puts them back.
            VIEW_W = view_.GetGameWidth() - VIEW_X;
            VIEW_H = view_.GetGameHeight() - VIEW_Y;
            // The upper bound allows PINCH_SCALE_PADDING beyond GetScaleMax(), so a pinch can
            // overshoot slightly. SetScale is called only when the value actually changed, which
            // avoids resetting scale state every frame.
            int clampScale = main.AppData.Clamp(scale_, GetScaleMin(), GetScaleMax() + PINCH_SCALE_PADDING);
            if (clampScale != scale_) {
                SetScale(clampScale);
            }
            // When the offscreen is empty the frame is always drawn, even under another form. When
            // it has content, only the top form redraws, and a covered form keeps what it drew
            // before.
            if (!offscreen.IsEmpty && !apdat_.IsTopForm(this)) {
                return false;
            }
            // The view size from above is saved here and restored in finally. Every bounds test
            // below runs against the full game width and height instead.
            int buf_view_w = VIEW_W;
            int buf_view_h = VIEW_H;
            try {
                VIEW_W = GetGameWidth();
                VIEW_H = GetGameHeight();
                int drawCamX = VIEW_X - camX_;
                int drawCamY = VIEW_Y - camY_;
                bririlin.unity.ui.ResourceManager res = null;
                bririlin.unity.ui.Seb seb = null;
                // Human
                for (int i = 0; i < apdat_.humans_.Size(); i++) {
                    Human h = (Human)apdat_.humans_.ElementAt(i);
                    h.draw_ = false;

                    // Each human gets a fixed 80×85 box around its feet: 40 pixels either side of
                    // x_, from 80 above the raised position (y_ - h_) to 5 below it. A loose box
                    // like this decides draw_ before any sprite bounds exist.
                    int drawIsoX = (int)h.x_ + drawCamX - 40;
                    int drawIsoY = (int)h.y_ + drawCamY - h.h_ - 80;
                    int drawIsoW = 80;
                    int drawIsoH = 85;
                    // The edges are inclusive, so a box that only touches the view still counts as
                    // visible. Only humans marked here record their position and rebuild
                    // paintInfo_ for this camera offset. Humans that fail keep draw_ false, and
                    // the character loop skips them completely.
                    if (VIEW_X <= drawIsoX + drawIsoW &&
                            VIEW_Y <= drawIsoY + drawIsoH &&
                            VIEW_X + GetGameWidth() >= drawIsoX &&
                            VIEW_Y + GetGameHeight() >= drawIsoY) {
                        h.draw_ = true;
                        h.RecordPosition();
                        h.UpdatePaintInfo(drawCamX, drawCamY);
                    }
                }

                // 描画情報の事前計算
                bool nightTime = apdat_.CheckNightTime();
                // A quality setting of 1 turns on the extra additive DrawZSortObjects pass further
                // down. Any other value skips that pass.
                bool isQualityHigh = apdat_.save_.ints[main.AppData.SAVEI_QUALITY] == 1;
                int[] cursor = GetCurCellLocation();
                // isOutLot guards every later index into mapchips_ and buildPermissions_ at the
                // cursor. Outside the lot, onMouse stays null.
                bool isOutLot = !apdat_.map_.CheckLot(cursor[0], cursor[1]);
                // isPlaying is false in scene mode. That hides building balloons, human balloons,
                // effects, the focus finger and the cursor.
                bool isPlaying = !sceneMode_;

                // Map
                errLine_ = 6;
                Map map = apdat_.map_;

                // マップのストラクチャ
                int drawMapStructX = VIEW_X - camX_;
                int drawMapStructY = VIEW_Y - camY_;

                // drawMapStructX/Y turn map coordinates into screen coordinates. For example,
                // VIEW_X 0 and camX_ 300 give -300, so a chip with drawX_ 340 is drawn at screen x
                // 40.
                offscreen.SetStaticsTransform(drawMapStructX, drawMapStructY);
                // The camera depth is twice the camera's vertical map offset, so depth follows
                // vertical scrolling.
                g.SetCameraDepth(- drawMapStructY * 2);

                // Static geometry is re-rendered into the offscreen only when resetOffscreen_ is
                // set. Otherwise the statics drawn earlier are reused with the new transform.
                if (resetOffscreen_) {
                    offscreen.RenderStatics();
                }

                // The z-sort queue is emptied once per frame before anything is inserted.
                // Otherwise objects from the previous frame would be drawn again.
                apdat_.ClearZSortObjects();

                MapChip onMouse = null;
                ChipModel onMouseModel = null;

                // When the cursor is on any chip of a building, onMouse is moved to the building's
                // anchor chip (xi_, yi_). onMouseModel is then the whole building's model, not the
                // model of the one cell under the cursor.
                if (!isOutLot) {
                    onMouse = apdat_.map_.mapchips_[cursor[1]][cursor[0]];
                    if (onMouse.GetBuilding() != null) {
                        Building onMouseBuilding = onMouse.GetBuilding();
                        onMouse = apdat_.map_.mapchips_[onMouseBuilding.yi_][onMouseBuilding.xi_];
                    }
                    onMouseModel = onMouse.GetModel();
                }

                MapChip[][] mapchips = apdat_.map_.mapchips_;

                errLine_ = 7;

                errLine_ = 8;

                //
                // 矩形
                // (開始マスとマスの数を求めるのでclampして計算）
                int startIndexX = main.AppData.ClampMin( apdat_.GetCellLocation(camX_, camY_)[0], 0);
                // Screen corners are converted to cells. On this isometric map the smallest x
                // index lies at the top-left corner, the largest x at bottom-right, the smallest y
                // at top-right and the largest y at bottom-left. One extra cell is added at each
                // upper end, and the range is clamped to the map, so chips that stick into the
                // view from just outside are still visited.
                int endIndexX = main.AppData.ClampMax( apdat_.GetCellLocation(VIEW_W + camX_, VIEW_H + camY_)[0] + 1, map.GetWidthNum() - 1);

                int startIndexY = main.AppData.ClampMin( apdat_.GetCellLocation(VIEW_W + camX_, camY_)[1], 0);
                int endIndexY = main.AppData.ClampMax( apdat_.GetCellLocation(camX_, VIEW_H + camY_)[1] + 1, map.GetHeightNum() - 1);

                for (int y = startIndexY; y <= endIndexY; y++) {
                    for (int x = startIndexX; x <= endIndexX; x++) {
                        MapChip mapchip = mapchips[y][x];
                        ChipModel chipmodel = mapchip.GetModel();
                        Building building = mapchip.GetBuilding();

                        int ix = mapchip.xi_;
                        int iy = mapchip.yi_;

                        // For a multi-cell building, only the anchor chip carries the drawing. Its
                        // loop over structureTest_ draws every part. The other cells are skipped
                        // so no part is drawn twice. During construction every cell continues, and
                        // each draws its own construction chip.
                        if (building != null && (chipmodel.structureTest_.Length * chipmodel.structureTest_[0].Length > 1) &&
                                ((ix != building.xi_) || (iy != building.yi_)) && !building.IsConstructing()) {
                            // 建物は最上位を0としたstructureListを持つ。
                            // その中の0以外の要素は描画しない
                            continue;
                        }

                        /**** 出力 ********************************************/
                        int drawIsoX = mapchip.drawX_ + drawMapStructX;
                        // The depth key is the chip's map-space drawY_, not its screen Y, so
                        // sorting does not change with the camera. Objects add small offsets to it
                        // to layer themselves within a cell.
                        int drawIsoY = mapchip.drawY_ + drawMapStructY;
                        int drawDepth = mapchip.drawY_;

                        // 夜モードによって光タイルを光らせない
                        bool isNightToDraw = false;
                        // At night, chips without FLAG_LIGHT are marked for night drawing. A guest
                        // room is also marked when its building is sleeping or has no humans, so
                        // only occupied, awake rooms stay lit.
                        if (nightTime) {
                            isNightToDraw = !mapchip.Check(ChipModel.FLAG_LIGHT);
                            if (chipmodel.type_ == ChipModel.TYPE_GUEST_ROOM) {
                                if (building.sleeping_ || building.humans_.Size() == 0) {
                                    isNightToDraw = true;
                                }
                            }
                        }

                        // A chip under construction is drawn with the CHIP_KOUZI model and its
                        // build frame, whatever model it will become.
                        if (mapchip.IsConstructing()) {
                            // kouzi
                            chipmodel = apdat_.chipModels_[main.AppData.CHIP_KOUZI];

                            int chipFrame = mapchip.GetBuildFrame();
                            int[] rect = apdat_.GetBRectSeb(apdat_.resChip_.seb[chipmodel.seb_], drawIsoX, drawIsoY, chipFrame);

                            if (BririlinMath.CheckHitRect(VIEW_X, VIEW_Y, VIEW_W, VIEW_H, rect[0], rect[1], rect[2], rect[3])) {
                                // The construction sprite is queued twice: as type 3 one hundred
                                // depth units lower, and as type 2 at the normal depth, so the two
                                // layers can sort separately. The id packs model, row and column:
                                // model 5 at iy 12, ix 34 gives 51234. The packing stays distinct
                                // per cell only while both indices are below 100.
                                apdat_.InsertGameObject(3, chipmodel.id_ * 10000 + iy * 100 + ix, 
                                    drawDepth + (Map.STEP_Y - 100), 
                                    chipmodel.seb_, chipFrame, drawIsoX, drawIsoY, isNightToDraw);

                                apdat_.InsertGameObject(2, chipmodel.id_ * 10000 + iy * 100 + ix, 
                                    drawDepth + Map.STEP_Y, 
                                    chipmodel.seb_, chipFrame, drawIsoX, drawIsoY, isNightToDraw);
                            }
                        } else {
                            // structure_test to structure.
                            if (chipmodel != null) {
                                Seb chipSeb = null;
                                int[] rect = null;
                                // structureTest_ is a grid of chip-model numbers. Every entry is
                                // drawn at its own map chip, with the anchor's animation frame.
                                for (int j = 0; j < chipmodel.structureTest_.Length; j++) {
                                    for (int i = 0; i < chipmodel.structureTest_[j].Length; i++) {
                                        int cno = chipmodel.structureTest_[j][i];
                                        ChipModel cm = apdat_.chipModels_[cno];
                                        chipSeb = GetChipSeb(cm);

                                        // The anchor is the bottom-right entry of the grid. For a
                                        // 2×2 grid anchored at (ix 10, iy 7), entry j 0, i 0 maps
                                        // to chip (9, 6), and entry j 1, i 1 maps to the anchor
                                        // itself.
                                        MapChip offsetChip = apdat_.map_.mapchips_[iy - (chipmodel.structureTest_.Length - 1) + j][ix - (chipmodel.structureTest_[j].Length - 1) + i];

                                        int chipIsoX = offsetChip.drawX_ + drawMapStructX;
                                        int chipIsoY = offsetChip.drawY_ + drawMapStructY;
                                        int chipDepth = offsetChip.drawY_;

                                        // rect holds the sprite's screen bounds as x, y, width,
                                        // height. The test below is an inclusive overlap with the
                                        // view.
                                        rect = apdat_.GetBRectSeb(chipSeb, chipIsoX, chipIsoY, mapchip.GetFrame());

                                        bool viewInComp = VIEW_X <= rect[0] + rect[2] &&
                                                          VIEW_Y <= rect[1] + rect[3] &&
                                                          VIEW_X + VIEW_W >= rect[0] &&
                                                          VIEW_Y + VIEW_H >= rect[1];
                                        // 街灯はピック描画
                                        if (viewInComp &&
                                                BitUtil.Check(cm.flag_, ChipModel.FLAG_LAMP)) {
                                            // Lamp parts are queued as type 7. Their depth is
                                            // lowered by the part model's depth_ and raised by 16
                                            // on top of the chip's STEP_Y.
                                            apdat_.InsertGameObject(7, cm.id_ * 10000 + iy * 100 + ix,
                                                chipDepth + Map.STEP_Y - cm.depth_ + 16,
                                                cm.seb_, mapchip.GetFrame(), chipIsoX, chipIsoY, isNightToDraw);
                                        }
                                        // The reservation marker is queued before the visibility
                                        // continue. An invite on a guest room building therefore
                                        // queues its marker for every part, even parts whose own
                                        // sprite is off screen.
                                        if (cm.type_ == ChipModel.TYPE_GUEST_ROOM &&
                                        building.inviteInvestId_ != -1) {
                                            int reserveY = chipIsoY - 25;
                                            apdat_.InsertGameObject(5, iy * 100 + ix,
                                                chipDepth + (Map.STEP_Y + 2),
                                                main.AppData.RESCOM_SEB_RESERVE, 0, chipIsoX + Map.STEP_X, reserveY, isNightToDraw);
                                        }

                                        // Every prop below needs the part to be on screen. An
                                        // off-screen part skips all of them.
                                        if (!viewInComp) {
                                            continue;
                                        }

                                        // The first visiting human whose visit_ is this building
                                        // is found by scanning every human. The loop stops at the
                                        // first match. The pan sprite is shown only while such a
                                        // visitor exists, and only if its own bounds are in view.
                                        if (cm.type_ == ChipModel.TYPE_DINING) {
                                            Human visitHuman = null;
                                            for (int ii = 0; ii < apdat_.humans_.Size(); ii++) {
                                                Human visitedHuman = (Human)apdat_.humans_.ElementAt(ii);
                                                if (visitedHuman.state_ == Human.STATE_VISIT &&
                                                        visitedHuman.visit_ == mapchip.GetBuilding()) {
                                                    visitHuman = visitedHuman;
                                                    break;
                                                }
                                            }
                                            if (visitHuman != null) {
                                                int drawRestX = chipIsoX + Map.STEP_X - 3;
                                                int drawRestY = chipIsoY + Map.STEP_Y - 4;
                                                int drawDepth2 = chipDepth + Map.STEP_Y - 4;

                                                seb = apdat_.resGame_.seb[main.AppData.RESGAME_SEB_PAN];
                                                rect = apdat_.GetBRectSeb(seb, drawRestX, drawRestY, 0);
                                                if (BririlinMath.CheckHitRect(VIEW_X, VIEW_Y, VIEW_W, VIEW_H, rect[0], rect[1], rect[2], rect[3])) {
                                                    apdat_.InsertGameObject(4, iy * 100 + ix,
                                                        drawDepth2 + Map.STEP_Y - cm.depth_,
                                                        main.AppData.RESGAME_SEB_PAN, 0,
                                                        drawRestX, drawRestY, isNightToDraw);
                                                }
                                            }
                                        }

                                        if (cm.type_ == ChipModel.TYPE_GUEST_ROOM) {
                                            // In CHIP_ROOM01, a small-bed sprite is drawn while
                                            // the building is awake. When the building sleeps, the
                                            // bed animation further down takes its place.
                                            if (cm.id_ == main.AppData.CHIP_ROOM01) {
                                                if (!building.sleeping_) {
                                                    int drawRestX = chipIsoX + 30;
                                                    int drawRestY = chipIsoY + 5;
                                                    int drawDepth2 = chipDepth + 5;
                                                    apdat_.InsertGameObject(4, iy * 100 + ix, 
                                                        drawDepth2 + 10 + 1,
                                                        main.AppData.RESGAME_SEB_SBED, 0, drawRestX, drawRestY, isNightToDraw);
                                                }
                                            }
                                            // Key and bag state is worked out only at the
                                            // building's anchor cell, so a multi-cell room shows
                                            // one set. isUnhandedKey becomes false if any occupant
                                            // has received the key. isAlreadyCheckedIn becomes
                                            // true if any occupant is in the room.
                                            if (building.xi_ == ix &&
                                                    building.yi_ == iy) {
                                                bool isUnhandedKey = true;
                                                bool isAlreadyCheckedIn = false;
                                                for (int h = 0; h < building.humans_.Size(); h++) {
                                                    Human checkingInHuman = (Human)building.humans_.ElementAt(h);
                                                    if (BitUtil.Check(checkingInHuman.flag_, Human.FLAG_RECEIVED_KEY)) {
                                                        isUnhandedKey = false;
                                                    }
                                                    if (BitUtil.Check(checkingInHuman.flag_, Human.FLAG_ALREADY_ROOM)) {
                                                        isAlreadyCheckedIn = true;
                                                    }
                                                }

                                                int drawBagX = chipIsoX + Map.STEP_X;
                                                int drawBagY = chipIsoY + Map.STEP_Y - 11;

                                                if (cm.id_ == main.AppData.CHIP_ROOM01) {
                                                    drawBagY -= 2;
                                                }
                                                if (!isUnhandedKey) {
                                                    // A checkInOutFrame_ of int.MaxValue skips the
                                                    // check-in sprite. Otherwise the bag is lifted 8
                                                    // pixels, then passed to Graph.Easing between its
                                                    // value and 15 pixels higher, with the check-in
                                                    // sprite's frame count minus 10 as length and cic as
                                                    // position. The CHECK_IN sprite is drawn at frame
                                                    // cic.
                                                    if (building.checkInOutFrame_ < int.MaxValue) {
                                                        drawBagY -= 8;
                                                        int cic = building.checkInOutFrame_;
                                                        drawBagY = Graph.Easing(drawBagY, drawBagY - 15, apdat_.resGame_.seb[main.AppData.RESGAME_SEB_CHECK_IN].GetMaxFrame() - 10, cic, 50);
                                                        apdat_.InsertGameObject(4, iy * 100 + ix,
                                                            chipDepth + Map.STEP_Y + 2,
                                                            main.AppData.RESGAME_SEB_CHECK_IN, cic,
                                                            drawBagX, drawBagY, isNightToDraw);
                                                    }

                                                    // The bag appears only after both a key is handed
                                                    // over and a guest has entered. It uses frame 0 in
                                                    // ROOM00 and VIP rooms and frame 1 in ROOM01. In
                                                    // ROOM01 it moves 4 right and 2 down while the room
                                                    // sleeps. Its depth offset of 0.5 keeps it between
                                                    // the room and the check-in sprite.
                                                    if (isAlreadyCheckedIn) {
                                                        if (cm.id_ == main.AppData.CHIP_ROOM00 || cm.id_ == main.AppData.CHIP_VIP_ROOM) {
                                                            apdat_.InsertGameObject(4, iy * 100 + ix,
                                                                chipDepth + Map.STEP_Y + 0.5f,
                                                                main.AppData.RESGAME_SEB_BAG, 0,
                                                                drawBagX + 12, drawBagY, isNightToDraw);
                                                        }
                                                        if (cm.id_ == main.AppData.CHIP_ROOM01) {
                                                            if (building.sleeping_) {
                                                                drawBagX += 4;
                                                                drawBagY += 2;
                                                            }
                                                            apdat_.InsertGameObject(4, iy * 100 + ix,
                                                                chipDepth + Map.STEP_Y + 0.5f,
                                                                main.AppData.RESGAME_SEB_BAG, 1,
                                                                drawBagX - 6, drawBagY - 1, isNightToDraw);
                                                        }
                                                    }
                                                }
                                            }

                                            if (building.sleeping_) {
                                                int drawBedX, drawBedY, drawPillowX, drawPillowY;
                                                if (cm.id_ == main.AppData.CHIP_ROOM01) {
                                                    drawBedX = chipIsoX + 31;
                                                    drawBedY = chipIsoY + 9;

                                                    drawPillowX = drawBedX + 12;
                                                    drawPillowY = drawBedY - 11;

                                                    // The bed animation advances one frame every 20
                                                    // sleeping counts and wraps at the sprite's frame
                                                    // count. With sleepingCount_ 130 and 4 frames,
                                                    // 130/20 = 6 and 6 % 4 gives frame 2.
                                                    apdat_.InsertGameObject(4, iy * 100 + ix,
                                                        chipDepth + Map.STEP_Y + 2,
                                                        main.AppData.RESGAME_SEB_BED, building.sleepingCount_ / 20 % apdat_.resGame_.seb[main.AppData.RESGAME_SEB_BED].GetMaxFrame(), drawBedX, drawBedY, isNightToDraw);
                                                }
                                                else {
                                                    // Other guest rooms place the futon from the model's
                                                    // first placement offset, moved 2 left and 1 up, and
                                                    // use the same 20-count frame step.
                                                    drawBedX = chipIsoX + cm.placements_[0][0] - 2;
                                                    drawBedY = chipIsoY + cm.placements_[0][1] - 1;

                                                    drawPillowX = drawBedX + 12;
                                                    drawPillowY = drawBedY - 12;

                                                    apdat_.InsertGameObject(4, iy * 100 + ix,
                                                        chipDepth + Map.STEP_Y + 2,
                                                        main.AppData.RESGAME_SEB_HUTONN, building.sleepingCount_ / 20 % apdat_.resGame_.seb[main.AppData.RESGAME_SEB_HUTONN].GetMaxFrame(), drawBedX, drawBedY, isNightToDraw);
                                                }
                                            }
                                        }
                                        // ロビー
                                        if (cm.id_ == main.AppData.CHIP_LOBBY_OUTCOUNTER) {
                                            // The offset sums come to chipIsoX + 18 and chipIsoY +
                                            // 18, and the key is drawn at (+20, +3) from the chip.
                                            // The in-counter below works out to (+40, +3). Both
                                            // keys end at depth chipDepth + 24.
                                            int drawTagX = chipIsoX + 42 + 10 - 30 - 4;
                                            int drawTagY = chipIsoY + 2 - 5 + 15 + 6;
                                            int drawDepth2 = chipDepth + 2 - 5 + 15 + 6;

                                            Building regiBuilding = mapchip.GetBuilding();
                                            Human c = regiBuilding.humans_.Size() > 0 ? (Human)regiBuilding.humans_.FirstElement() : null;
                                            // Only the first human in the building's list is
                                            // looked at. The key shows while that human's frame_
                                            // is between 5 and 29 inclusive.
                                            if (c != null && 5 <= c.frame_ && c.frame_ <= 29) {
                                                apdat_.InsertGameObject(4, iy * 100 + ix,
                                                    drawDepth2 + 5 + 1,
                                                    main.AppData.RESGAME_SEB_KEY, 0, drawTagX + 2, drawTagY - 16 + 1, isNightToDraw);
                                            }
                                        }
                                        if (cm.id_ == main.AppData.CHIP_LOBBY_INCOUNTER) {
                                            int drawTagX = chipIsoX + 33 + 10 - 3;
                                            int drawTagY = chipIsoY + 14 - 5 + 3;
                                            int drawDepth2 = chipDepth + 14 - 5 + 3;

                                            Building regiBuilding = mapchip.GetBuilding();
                                            Human c = regiBuilding.humans_.Size() > 0 ? (Human)regiBuilding.humans_.FirstElement() : null;
                                            if (c != null && 5 <= c.frame_ && c.frame_ <= 29) {
                                                apdat_.InsertGameObject(4, iy * 100 + ix,
                                                    drawDepth2 + 11 + 1,
                                                    main.AppData.RESGAME_SEB_KEY, 0, drawTagX, drawTagY - 9, isNightToDraw);
                                            }
                                        }

                                        if (cm.id_ == main.AppData.CHIP_ESTHE_ROOM) {
                                            // The staff sprite always shows. It switches to the
                                            // running animation only while the first queued
                                            // customer is visiting and visitTime_ lies between 10
                                            // and useTime_ - 10. animationInterval_ must not be
                                            // zero, since the frame divides by it.
                                            Human visitor = apdat_.GetQueueHuman(ix, iy, Human.TYPE_CUSTOMER, 0);
                                            int drawTagX = chipIsoX + 30 - 5;
                                            int drawTagY = chipIsoY + 15 - 5;
                                            drawTagX = chipIsoX + 20;
                                            drawTagY = chipIsoY + 8;
                                            int subSeb = main.AppData.RESGAME_SEB_ESTHETICIAN_STAND;
                                            int subSebFrame = 0;
                                            if (visitor != null) {
                                                if (visitor.state_ == Human.STATE_VISIT &&
                                                        10 <= visitor.visitTime_ &&
                                                        visitor.visitTime_ < cm.useTime_ - 10) {
                                                    subSeb = main.AppData.RESGAME_SEB_ESTHETICIAN_RUN;
                                                    // With visitTime_ 25, interval 5 and 4 frames, (25 -
                                                    // 10) / 5 = 3, which gives frame 3.
                                                    subSebFrame = (visitor.visitTime_ - 10) / cm.animationInterval_ % apdat_.resGame_.seb[subSeb].GetMaxFrame();
                                                }
                                            }
                                            apdat_.InsertGameObject(4, iy * 100 + ix,
                                                chipDepth + Map.STEP_Y + 2,
                                                subSeb, subSebFrame, drawTagX, drawTagY, isNightToDraw);
                                        }
                                        if (cm.id_ == main.AppData.CHIP_KITCHEN) {
                                            // Same scheme as the treatment room, but the running
                                            // window starts at visitTime_ 5 and the frame count
                                            // starts from 5.
                                            Human visitor = apdat_.GetQueueHuman(ix, iy, Human.TYPE_CUSTOMER, 0);
                                            int drawTagX = chipIsoX + 24;
                                            int drawTagY = chipIsoY + 10;
                                            int subSeb = main.AppData.RESGAME_SEB_CHEF_STAND;
                                            int subSebFrame = 0;
                                            if (visitor != null) {
                                                if (visitor.state_ == Human.STATE_VISIT &&
                                                        5 <= visitor.visitTime_ &&
                                                        visitor.visitTime_ < cm.useTime_ - 10) {
                                                    subSeb = main.AppData.RESGAME_SEB_CHEF_RUN;
                                                    subSebFrame = (visitor.visitTime_ - 5) / cm.animationInterval_ % apdat_.resGame_.seb[subSeb].GetMaxFrame();
                                                }
                                            }
                                            apdat_.InsertGameObject(4, iy * 100 + ix,
                                                chipDepth + Map.STEP_Y + 2,
                                                subSeb, subSebFrame, drawTagX, drawTagY, isNightToDraw);
                                        }
                                        if (cm.id_ == main.AppData.CHIP_SHOP_REGI) {
                                            int drawTagX = chipIsoX + 39;
                                            int drawTagY = chipIsoY + 8;
                                            int subSeb = main.AppData.RESGAME_SEB_CLERK_STAND;
                                            int subSebFrame = 0;
                                            Human visitor = apdat_.GetQueueHuman(ix, iy, Human.TYPE_CUSTOMER, 0);
                                            if (visitor != null) {
                                                // The clerk runs only while the queued customer is
                                                // shopping at visitTime_ 2 with frame_ at least 5.
                                                // The clerk's frame trails the customer's by 5, so
                                                // the two animations stay in step.
                                                if (visitor.state_ == Human.STATE_SHOP &&
                                                        visitor.visitTime_ == 2 &&
                                                        visitor.frame_ >= 5) {
                                                    subSeb = main.AppData.RESGAME_SEB_CLERK_RUN;
                                                    subSebFrame = visitor.frame_ - 5;
                                                }
                                            }
                                            apdat_.InsertGameObject(4, iy * 100 + ix,
                                                chipDepth + Map.STEP_Y + 8,
                                                subSeb, subSebFrame, drawTagX, drawTagY, isNightToDraw);
                                        }
                                        if (cm.id_ == main.AppData.CHIP_BAR) {
                                            int drawTagX = chipIsoX + 34 + 7;
                                            int drawTagY = chipIsoY + 17 - 4;
                                            int subSeb = main.AppData.RESGAME_SEB_BAR_CHAIR;
                                            int subSebFrame = 0;

                                            drawTagX = chipIsoX + 24 + 6;
                                            drawTagY = chipIsoY + 12 - 3;
                                            drawTagX = chipIsoX + 16 + 6;
                                            drawTagY = chipIsoY + 8 - 3;

                                            // The bartender sprite is always queued, at the last
                                            // position set above. Its frame stays 0 unless the
                                            // first queued customer is visiting.
                                            Human keep = apdat_.GetQueueHuman(ix, iy, Human.TYPE_CUSTOMER, 0);
                                            if (keep != null) {
                                                if (keep.state_ == Human.STATE_VISIT) {
                                                    subSebFrame = 0;
                                                    // t counts from visitTime_ 5. Frames alternate 1 and
                                                    // 2 in two-count steps, with the last step lasting
                                                    // three counts. Frame 3 covers t 17 to 23. From t 24
                                                    // on, and before t 0, the frame stays 0.
                                                    int t = keep.visitTime_ - 5;
                                                    if (0 <= t) {
                                                        if (t < 2){ // 5-7
                                                            subSebFrame = 1;
                                                        }
                                                        else if (t < 4) { // 7-9
                                                            subSebFrame = 2;
                                                        }
                                                        else if (t < 6) { // 9-11
                                                            subSebFrame = 1;
                                                        }
                                                        else if (t < 8) { // 11-13
                                                            subSebFrame = 2;
                                                        }
                                                        else if (t < 10) { // 13-15
                                                            subSebFrame = 1;
                                                        }
                                                        else if (t < 12) { // 15-17
                                                            subSebFrame = 2;
                                                        }
                                                        else if (t < 14) { // 17-19
                                                            subSebFrame = 1;
                                                        }
                                                        else if (t < 17) { // 19-22
                                                            subSebFrame = 2;
                                                        }
                                                        else if (t < 24) { // 22-29
                                                            subSebFrame = 3;
                                                        }
                                                    }
                                                    // The glass is drawn from visitTime_ 22 on. The four
                                                    // windows change its frame and shift it by one
                                                    // pixel: frame 1 at (+7,-2), frame 1 at (+8,-3),
                                                    // frame 0 at (+8,-3), then frame 0 at (+7,-2) from
                                                    // 60 onward.
                                                    if (22 <= keep.visitTime_ && keep.visitTime_ < 45) {
                                                        apdat_.InsertGameObject(4, iy * 100 + ix,
                                                        chipDepth + Map.STEP_Y + 6,
                                                        main.AppData.RESGAME_SEB_GRASS, 1, drawTagX + 7, drawTagY - 2, isNightToDraw);
                                                    }
                                                    if (45 <= keep.visitTime_ && keep.visitTime_ < 55) {
                                                        apdat_.InsertGameObject(4, iy * 100 + ix,
                                                        chipDepth + Map.STEP_Y + 6,
                                                        main.AppData.RESGAME_SEB_GRASS, 1, drawTagX + 8, drawTagY - 3, isNightToDraw);
                                                    }
                                                    if (55 <= keep.visitTime_ && keep.visitTime_ < 60) {
                                                        apdat_.InsertGameObject(4, iy * 100 + ix,
                                                        chipDepth + Map.STEP_Y + 6,
                                                        main.AppData.RESGAME_SEB_GRASS, 0, drawTagX + 8, drawTagY - 3, isNightToDraw);
                                                    }
                                                    if (60 <= keep.visitTime_) {
                                                        apdat_.InsertGameObject(4, iy * 100 + ix,
                                                        chipDepth + Map.STEP_Y + 6,
                                                        main.AppData.RESGAME_SEB_GRASS, 0, drawTagX + 7, drawTagY - 2, isNightToDraw);
                                                    }
                                                }
                                            }
                                            subSeb = main.AppData.RESGAME_SEB_BARTEN;
                                            apdat_.InsertGameObject(4, iy * 100 + ix,
                                                chipDepth + Map.STEP_Y + 2,
                                                subSeb, subSebFrame, drawTagX, drawTagY, isNightToDraw);
                                        }
                                        if (cm.id_ == main.AppData.CHIP_FORTUNE) {
                                            int drawTagX = chipIsoX + 40;
                                            int drawTagY = chipIsoY + 15;
                                            int subSeb = main.AppData.RESGAME_SEB_FORTUNE_CHAIR;
                                            int subSebFrame = 0;

                                            drawTagX = chipIsoX + 22;
                                            drawTagY = chipIsoY + 6;
                                            Human keep = apdat_.GetQueueHuman(ix, iy, Human.TYPE_CUSTOMER, 0);
                                            if (keep != null) {
                                                if (keep.state_ == Human.STATE_VISIT) {
                                                    int t = keep.visitTime_ - 5;
                                                    if (5 <= keep.visitTime_ && keep.visitTime_ < cm.useTime_ - 60) {
                                                        // The fortune teller's frame flips every 4 counts,
                                                        // between visitTime_ 5 and useTime_ - 60. For
                                                        // example, visitTime_ 9 gives t 4 and frame 1, and
                                                        // visitTime_ 13 gives t 8 and frame 0.
                                                        subSebFrame = t / 4 % 2;
                                                    }
                                                }
                                            }
                                            subSeb = main.AppData.RESGAME_SEB_FORTUNE_TELLER;
                                            apdat_.InsertGameObject(4, iy * 100 + ix,
                                                chipDepth + Map.STEP_Y + 2,
                                                subSeb, subSebFrame, drawTagX, drawTagY, isNightToDraw);
                                        }

                                        if (cm.id_ == main.AppData.CHIP_PINGPONG_R) {
                                            int drawTagX = chipIsoX + 12 + 4;
                                            int drawTagY = chipIsoY + 6 - 2;
                                            int subSeb = main.AppData.RESGAME_SEB_PINGPONG_TABLE;

                                            // The ball is drawn only while the first queued
                                            // customer is in STATE_PINGPONG and at least 5 counts
                                            // in. The base point moves 4 left and 13 up before the
                                            // rally offset is added.
                                            Human ping = apdat_.GetQueueHuman(ix, iy, Human.TYPE_CUSTOMER, 0);

                                            if (ping != null) {
                                                if (ping.state_ == Human.STATE_PINGPONG) {
                                                    int t = ping.visitTime_ - 5;
                                                    if (0 <= t) {
                                                        drawTagX -= 4; drawTagY -= 13;
                                                        int maxT = 12;
                                                        // Adding maxT keeps the modulo operand non-negative,
                                                        // because t - 6 is at least -6. At t 0 the phase pt
                                                        // is 6, so the rally starts at the far end.
                                                        int pt = (t - 6 + maxT) % maxT;

                                                        // For phases 0 to 6, the ball is eased from offset
                                                        // (-16,-8) to (14,7). For phases 7 to 11, it is
                                                        // eased back using phase - 6, from 1 to 5. Phase 12
                                                        // wraps to 0 and the ball arrives back at the start.
                                                        if (pt <= 6) {
                                                            drawTagX += Graph.Easing(-16, 14, 6, pt, 50);
                                                            drawTagY += Graph.Easing(-8, 7, 6, pt, 50);
                                                        }
                                                        else {
                                                            drawTagX += Graph.Easing(14, -16, 6, pt - 6, 50);
                                                            drawTagY += Graph.Easing(7, -8, 6, pt - 6, 50);
                                                        }
                                                        int u = 0;
                                                        pt = (t - 6 + maxT) % maxT;
                                                        int[] joumon = new int[]{3, 4, 3, 2, 0, 3,
                                                                  3, 4, 3, 2, 0,2};
                                                        // The table gives one lift value per phase, and all
                                                        // 12 phases are covered. Frame 0 of the ball sprite
                                                        // is drawn raised by that lift, at a higher depth.
                                                        // Frame 1 is drawn unraised, at the normal prop
                                                        // depth.
                                                        u = joumon[pt];
                                                        apdat_.InsertGameObject(4, iy * 100 + ix,
                                                            chipDepth + Map.STEP_Y + 20,
                                                            main.AppData.RESGAME_SEB_BALL, 0, drawTagX, drawTagY
                                                                    - u, isNightToDraw);
                                                        apdat_.InsertGameObject(4, iy * 100 + ix,
                                                            chipDepth + Map.STEP_Y + 2,
                                                            main.AppData.RESGAME_SEB_BALL, 1, drawTagX, drawTagY, isNightToDraw);
                                                    }
                                                }
                                            }
                                        }

                                    }
                                }
                            }
                        }
                    }
                }

                errLine_ = 12;
                // Building balloons are handled only outside scene mode. Buildings with neither a
                // timed balloon (drawFukidashiNo_) nor a standing balloon (fukidashiNo_) are
                // skipped.
                if (isPlaying) {
                    // 吹き出し
                    for (int i = 0; i < apdat_.map_.buildings_.Size(); i++) {
                        Building building = (Building)apdat_.map_.buildings_.ElementAt(i);
                        MapChip mapchip = apdat_.map_.mapchips_[building.yi_][building.xi_];

                        if (building.drawFukidashiNo_ == -1 && building.fukidashiNo_ == -1) {
                            continue;
                        }

                        int ix = mapchip.xi_;
                        int iy = mapchip.yi_;
                        int drawiX = mapchip.drawX_ + drawMapStructX;
                        int drawiY = mapchip.drawY_ + drawMapStructY;
                        ChipModel bCm = building.GetModel();
                        // The balloon sits FUKIDASHI_HEIGHT plus the building height above the
                        // anchor. Models flagged FLAG_LOWEST use a fixed lift of 15 instead.
                        int heightFukidashi = 0 - Building.FUKIDASHI_HEIGHT - building.GetHeight();
                        if (bCm.Check(ChipModel.FLAG_LOWEST)) {
                            heightFukidashi = -15;
                        }
                        int sizeWidth = bCm.sizeWidth_;
                        int sizeHeight = bCm.sizeHeight_;
                        // A multi-cell structure takes its footprint from the structure_ grid, not
                        // from the model's size fields.
                        if ((bCm.structure_.Length * bCm.structure_[0].Length) > 1) {
                            sizeWidth = bCm.structure_[0].Length;
                            sizeHeight = bCm.structure_.Length;
                        }
                        // The balloon is moved from the anchor to the middle of the footprint.
                        // Multiplication comes before the halving. A footprint 3 wide and 1 high
                        // moves it one STEP_X left and one STEP_Y up.
                        drawiX =
                                drawiX - (sizeWidth - 1) * Map.STEP_X / 2 + (sizeHeight - 1) * Map.STEP_X / 2;
                        drawiY =
                                drawiY - (sizeWidth - 1) * Map.STEP_Y / 2 - (sizeHeight - 1) * Map.STEP_Y / 2;

                        // A timed balloon wins over a standing one. Its timer advances once per
                        // rendered frame, even when it is off screen, and it clears itself at
                        // drawFukidashiTimeMax_. Its depth is the map-space Y plus 60.
                        if (building.drawFukidashiNo_ != -1) {
                            int[] rect = apdat_.GetBRectSeb(apdat_.resGame_.seb[main.AppData.RESGAME_SEB_FUKIDASHI], drawiX + Map.STEP_X, drawiY + Map.SIZE_H + heightFukidashi, building.drawFukidashiNo_);
                            if (BririlinMath.CheckHitRect(VIEW_X, VIEW_Y, VIEW_W, VIEW_H, rect[0], rect[1], rect[2], rect[3])) {
                                apdat_.InsertGameObject(0, building.drawFukidashiTime_,
                                        drawiY - drawMapStructY + 60,
                                        main.AppData.RESGAME_SEB_FUKIDASHI, building.drawFukidashiNo_, drawiX + Map.STEP_X,
                                        drawiY + Map.SIZE_H + heightFukidashi);
                            }
                            building.drawFukidashiTime_++;
                            if (building.drawFukidashiTime_ >= building.drawFukidashiTimeMax_) {
                                building.drawFukidashiNo_ = -1;
                            }
                        } else if (state_ == STATE_MAIN) {
                            // A standing balloon shows only in STATE_MAIN, and its timer is not
                            // advanced here. The timer value is used as the queue id.
                            if (building.fukidashiNo_ != -1) {
                                int[] rect = apdat_.GetBRectSeb(apdat_.resGame_.seb[main.AppData.RESGAME_SEB_FUKIDASHI], drawiX + Map.STEP_X, drawiY + Map.SIZE_H + heightFukidashi, building.fukidashiNo_);
                                if (BririlinMath.CheckHitRect(VIEW_X, VIEW_Y, VIEW_W, VIEW_H, rect[0], rect[1], rect[2], rect[3])) {
                                    apdat_.InsertGameObject(0, building.fukidashiTime_,
                                            drawiY - drawMapStructY + 60,
                                            main.AppData.RESGAME_SEB_FUKIDASHI, building.fukidashiNo_, drawiX + Map.STEP_X,
                                            drawiY + Map.SIZE_H + heightFukidashi);
                                }
                            }
                        }
                    }
                }

                /**
                 * キャラクター
                 *
                 */
                errLine_ = 13;

                for (int i = 0; i < apdat_.humans_.Size(); i++) {
                    Human h = (Human)apdat_.humans_.ElementAt(i);

                    // Only humans that passed the box test in the first loop get any further work
                    // this frame.
                    if (!h.draw_) {
                        continue;
                    }

                    int drawIsoX = h.GetDrawX();
                    int drawIsoY = h.GetDrawY();
                    res = h.GetResource();
                    int[] rect = h.GetBoundingRect();
                    if (BririlinMath.CheckHitRect(VIEW_X, VIEW_Y, VIEW_W, VIEW_H, rect[0], rect[1], rect[2], rect[3])
                            && h.Visible()) {
                        // Paint entries are queued as prepared by UpdatePaintInfo. An id of -1 is
                        // permanently replaced with the human's list index, so the entry keeps
                        // that id in later frames.
                        for (int j = 0; j < h.paintNum_; j++) {
                            int[] rdp = h.paintInfo_[j];

                            if (rdp[main.AppData.GOBJP_ID] == -1) {
                                rdp[main.AppData.GOBJP_ID] = i;
                            }

                            // A human is drawn in night mode only while sleeping at night. Every
                            // other human ignores the night state.
                            bool isNightToDraw = h.state_ == Human.STATE_SLEEP && apdat_.CheckNightTime();
                            apdat_.InsertGameObject(rdp[main.AppData.GOBJP_TYPE],
                                    rdp[main.AppData.GOBJP_ID],
                                    rdp[main.AppData.GOBJP_DEPTH],
                                    rdp[main.AppData.GOBJP_SEB], rdp[main.AppData.GOBJP_FRAME], rdp[main.AppData.GOBJP_X],
                                    rdp[main.AppData.GOBJP_Y], isNightToDraw);
                        }

                        // The fire sprite goes one depth unit behind the human's first paint
                        // entry, at that entry's position. It animates from the form's frame_
                        // counter.
                        if (BitUtil.Check(h.flag_, Human.FLAG_FIRE)) {
                            apdat_.InsertGameObject(4, 0,
                                    h.paintInfo_[0][main.AppData.GOBJP_DEPTH] - 1,
                                    main.AppData.RESGAME_SEB_FIRE,
                                    frame_ % apdat_.resGame_.seb[main.AppData.RESGAME_SEB_FIRE].GetMaxFrame(),
                                    h.paintInfo_[0][main.AppData.GOBJP_X], h.paintInfo_[0][main.AppData.GOBJP_Y], false);
                        }

                        // The lodging effect is queued as type 9. lodgingDaysMax_ and
                        // lodgingEffectFrame_ are passed in the sprite and frame slots, and the
                        // effect is placed near the head at one depth unit in front of the first
                        // paint entry.
                        if (h.lodgingEffectFrame_ > 0) {
                            apdat_.InsertGameObject(9, i,
                                 h.paintInfo_[0][main.AppData.GOBJP_DEPTH] + 1, h.lodgingDaysMax_, h.lodgingEffectFrame_, h.headCenterX_ + drawMapStructX - 5, h.headTopY_ + drawMapStructY - 10);
                        }

                    }

                    // f is the head top in screen space, 7 pixels higher. The status bar and its
                    // bounds check both use it. This code runs whenever draw_ is set, even if the
                    // sprite bounds check above failed.
                    int f = h.headTopY_
                            + (VIEW_Y - camY_) - 2 - 5;

                    // bar
                    if (h.lodgingDaysMax_ > 0) {
                        // The satisfaction bar shows for lodging guests who are gaining
                        // satisfaction or have focus, except characters flagged FLAG_KFAMILY. Its
                        // bounds are widened by 10 pixels on each side before the view test.
                        if (h.addSatisfactionFrame_ > 0 || focus_ == h) {
                            if (!h.GetCharacter().Check(data.Character.FLAG_KFAMILY)) {
                                rect = apdat_.GetBRectSeb(apdat_.resCom_.seb[main.AppData.RESCOM_SEB_BAR_BG], drawIsoX + drawMapStructX,
                                    f - 1, 4);
                                if (BririlinMath.CheckHitRect(VIEW_X, VIEW_Y, VIEW_W, VIEW_H, rect[0] - 10, rect[1], rect[2] + 20, rect[3])) {
                                    apdat_.InsertGameObject(6, i,
                                    drawIsoY + 60 + 1, 0, 0, drawIsoX + drawMapStructX, f);
                                }
                            }
                        }
                    }

                    // fukidashi
                    if (h.fukidashiNo_ != -1) {
                        // A human's balloon moves 6 pixels higher whenever the bar condition
                        // holds, so the two don't overlap. That condition does not check
                        // FLAG_KFAMILY.
                        if (state_ == STATE_MAIN) {
                            if (isPlaying) {
                                int drawAtaX = h.headCenterX_ + drawMapStructX;
                                int drawAtaY = h.headTopY_ + drawMapStructY - Human.FUKIDASHI_HEIGHT;
                                if (h.lodgingDaysMax_ > 0) {
                                    // bar
                                    if (h.addSatisfactionFrame_ > 0 || focus_ == h) {
                                        drawAtaY -= 6;
                                    }
                                }
                                rect = apdat_.GetBRectSeb(apdat_.resGame_.seb[main.AppData.RESGAME_SEB_FUKIDASHI], drawAtaX, drawAtaY, h.fukidashiNo_);
                                if (BririlinMath.CheckHitRect(VIEW_X, VIEW_Y, VIEW_W, VIEW_H, rect[0], rect[1], rect[2], rect[3])) {
                                    apdat_.InsertGameObject(0, h.fukidashiTime_,
                                        drawIsoY + 60,
                                        main.AppData.RESGAME_SEB_FUKIDASHI, h.fukidashiNo_, drawAtaX, drawAtaY);
                                }
                            }
                        }
                    }
                }
                errLine_ = 14;

                errLine_ = 15;
                // drawOnMouse starts as "the cursor is on a lot chip". Edit states force it on
                // even outside the lot. Main and catch states then drop it for models without
                // FLAG_SELECT, and lot purchase always drops it.
                bool drawOnMouse = !(onMouse == null);
                if (state_ == STATE_BUILD || state_ == STATE_BUILD_ROAD ||
                         state_ == STATE_DESTRUCT || state_ == STATE_GUIDE_ROOM) {
                    drawOnMouse = true;
                }
                // Sellect cell.
                if (drawOnMouse) {
                    if (state_ == STATE_MAIN || state_ == STATE_CATCH) {
                        if (onMouseModel != null && !BitUtil.Check(onMouseModel.flag_, ChipModel.FLAG_SELECT)) {
                            drawOnMouse = false;
                        }
                    } else if (state_ == STATE_BUILD || state_ == STATE_BUILD_ROAD) {
                        // Both counters step once per rendered frame and wrap at 20.
                        // constructBlinkWait_ below 10 shows the preview model, and 10 or more
                        // shows the select marker. buildTouchFrame_ drives the blink overlay's
                        // phase.
                        constructBlinkWait_ = (constructBlinkWait_ + 1) % 20;
                        buildTouchFrame_ = (buildTouchFrame_ + 1) % 20;
                    } else if (state_ == STATE_DESTRUCT) {
                        buildTouchFrame_ = (buildTouchFrame_ + 1) % 20;
                    } else if (state_ == STATE_PURCHASE_LOT) {
                        drawOnMouse = false;
                    }
                }
                errLine_ = 16;

                // The placement hint follows the saved setting. It is always on while placing a
                // gate.
                bool drawBuildHint = apdat_.save_.ints[main.AppData.SAVEI_BUILD_HINT] == 1;
                if (state_ == STATE_BUILD && apdat_.chipModels_[buildNo_].type_ == ChipModel.TYPE_GATE) {
                    drawBuildHint = true;
                }
                if (drawBuildHint) {
                    // Hints show while building, and in road or destruct mode until a start cell
                    // has been picked.
                    if (state_ == STATE_BUILD || (state_ == STATE_BUILD_ROAD &&
                            buildRoadStartX_ == -1) || (state_ == STATE_DESTRUCT &&
                            buildRoadStartX_ == -1)) {
                        // The whole map is walked, not just the visible range, and each candidate
                        // is checked against the view. Screen positions are built step by step: a
                        // row starts at (-y·STEP_X, y·STEP_Y), and each column adds (STEP_X,
                        // STEP_Y).
                        for (int y = 0; y < mapchips.Length; y++) {
                            int drawIsoX = 0 - y * Map.STEP_X;
                            int drawIsoY = 0 + y * Map.STEP_Y;
                            for (int x = 0; x < mapchips[y].Length; x++) {
                                if (buildPermissions_[y][x]) {
                                    int[] rect = apdat_.GetBRectSeb(apdat_.resGame_.seb[main.AppData.RESGAME_SEB_BUILD_ENABLE],
                                        drawIsoX + drawMapStructX,
                                        drawIsoY + drawMapStructY, 0);
                                    if (BririlinMath.CheckHitRect(VIEW_X, VIEW_Y, VIEW_W, VIEW_H, rect[0], rect[1], rect[2], rect[3])) {
                                        MapChip mapchip = apdat_.map_.mapchips_[y][x];
                                        apdat_.InsertGameObject(4, y * 100 + x,
                                            drawIsoY + Map.STEP_Y,
                                            main.AppData.RESGAME_SEB_BUILD_ENABLE, 0,
                                            drawIsoX + drawMapStructX, drawIsoY + drawMapStructY - mapchip.GetHeight());
                                    }
                                }
                                drawIsoX += Map.STEP_X;
                                drawIsoY += Map.STEP_Y;
                            }
                        }
                    }
                }
                // gardening
                if (state_ == STATE_BUILD && apdat_.chipModels_[buildNo_].Check(ChipModel.FLAG_GARDEN)
                        && onMouse != null) {
                    int margin = 2;
                    int[] rect = Building.GetAroundRect(apdat_.chipModels_[buildNo_],
                            onMouse.xi_, onMouse.yi_, margin);
                    // Only a ring two cells thick around the rectangle is drawn. With margin 2,
                    // rows 0, 1, h-2 and h-1 are drawn fully, and the other rows only in columns
                    // 0, 1, w-2 and w-1.
                    for (int j = 0; j < rect[3]; j++) {
                        for (int i = 0; i < rect[2]; i++) {
                            if (margin/2 < j && j < rect[3] - margin
                                    && margin/2 < i && i < rect[2] - margin) {
                                continue;
                            }
                            // The rectangle is centred on the cursor's anchor chip, using integer
                            // halves of its width and height.
                            int ix = onMouse.xi_ + i - rect[2] / 2;
                            int iy = onMouse.yi_ + j - rect[3] / 2;

                            // lotBottom_ and lotRight_ are exclusive bounds. Ring cells outside
                            // the lot are skipped before mapchips_ is indexed.
                            if (iy < apdat_.map_.lotTop_ || apdat_.map_.lotBottom_ - 1 < iy ||
                                ix < apdat_.map_.lotLeft_ || apdat_.map_.lotRight_ - 1 < ix) {
                                continue;
                            }

                            MapChip around = apdat_.map_.mapchips_[iy][ix];

                            // The mood power for the ring position is used as the frame of the
                            // range sprite, so each strength gets its own frame.
                            int power = Building.GetMoodEffectPower(i,
                                j, rect[2], rect[3]);

                            apdat_.InsertGameObject(4, around.yi_ * 100 + around.xi_, around.drawY_ + Map.STEP_Y + 1, 
                                    main.AppData.RESGAME_SEB_RANGE, power, around.drawX_ + drawMapStructX, around.drawY_ + drawMapStructY - around.GetHeight());
                        }
                    }
                }
                errLine_ = 17;
                errLine_ = 18;

                // destruct
                if (drawOnMouse) {
                    // The select or destruct marker shows during edit states, or while playing
                    // when cursorHideWait_ is still positive. In build mode it shows only in the
                    // second half of the 20-frame blink.
                    if ((cursorHideWait_ > 0 && isPlaying) ||
                            (state_ == STATE_DESTRUCT || state_ == STATE_BUILD ||
                             state_ == STATE_BUILD_ROAD || state_ == STATE_GUIDE_ROOM)) {
                        if (onMouse != null) {
                            if (state_ != STATE_BUILD || constructBlinkWait_ >= 10) {
                                int subSeb = main.AppData.RESGAME_SEB_SELECT;
                                if (state_ == STATE_DESTRUCT) {
                                    subSeb = main.AppData.RESGAME_SEB_DESTRUCT;
                                }
                                // The marker is drawn at the raw cursor cell. Its depth comes from
                                // the anchor chip in onMouse, so on a building it sorts with the
                                // building.
                                MapChip mainMapChip = apdat_.map_.mapchips_[cursor[1]][cursor[0]];
                                apdat_.InsertGameObject(4, mainMapChip.yi_ * 100 + mainMapChip.xi_,
                                        onMouse.drawY_ + Map.STEP_Y + 1,
                                        subSeb, 0, mainMapChip.drawX_
                                                + drawMapStructX,
                                        mainMapChip.drawY_ - mainMapChip.GetHeight()
                                                + drawMapStructY);
                                if (state_ == STATE_GUIDE_ROOM) {
                                    // Notice.
                                    apdat_.InsertGameObject(5, mainMapChip.yi_ * 100 + mainMapChip.xi_,
                                        onMouse.drawY_ + Map.STEP_Y + 2,
                                        main.AppData.RESCOM_SEB_RESERVE, 0,
                                        mainMapChip.drawX_ + drawMapStructX + Map.STEP_X,
                                        mainMapChip.drawY_ - mainMapChip.GetHeight()
                                                + drawMapStructY + Map.STEP_Y - 10);
                                }
                            }
                        }
                    }
                }
                errLine_ = 19;
                // This pass draws every object type except those in mask 577. The remaining types
                // are drawn last so they appear over the blink overlay and the build preview.
                apdat_.DrawZSortObjects(g, false, BitUtil.Off(main.AppData.GOBJTYPEBITS_ALL, 577));
                errLine_ = 20;
                // The pulsing overlay runs while building, while laying road, and during a
                // destruct drag that has a start cell.
                if (state_ == STATE_BUILD || state_ == STATE_BUILD_ROAD || (state_ == STATE_DESTRUCT && buildRoadStartX_ != -1)) {
                    // The phase runs 14 steps ahead of buildTouchFrame_. For example,
                    // buildTouchFrame_ 6 gives blinkDF 0, so scale 1.1 and alpha starting from
                    // 128. At blinkDF 19 the scale is 1.48.
                    int blinkDF = (buildTouchFrame_ + 14) % 20;
                    int subSeb = main.AppData.RESGAME_SEB_SELECT;
                    int subSebFrame = 0;
                    if (state_ == STATE_DESTRUCT) {
                        subSeb = main.AppData.RESGAME_SEB_DESTRUCT;
                        subSebFrame = 1;
                        // If the destruct sprite has only one frame, frame 1 falls back to its
                        // last frame.
                        if (subSebFrame >= apdat_.resGame_.seb[subSeb].GetMaxFrame()) {
                            subSebFrame = apdat_.resGame_.seb[subSeb].GetMaxFrame() - 1;
                        }
                    }
                    int[] blinkSp = apdat_.resGame_.seb[subSeb].GetSprite(subSebFrame, 0);
                    float blinkScaling = 1.1f + blinkDF * 0.02f;
                    int blinkAlpha = Graph.Easing(128, 0, 20, blinkDF, 0);
                    int blinkDrawWidth = (int) (blinkSp[4] * blinkScaling);
                    int blinkDrawHeight = (int) (blinkSp[5] * blinkScaling);
                    g.SetRenderMode(RENDERMODES.ADD_ALPHA, blinkAlpha);
                    MapChip drawFocus = apdat_.map_.mapchips_[cursor[1]][cursor[0]];
                    // Road and drag-destruct modes pulse the last cell of the road list, not the
                    // cursor cell. The scaled sprite stays centred, because the size difference is
                    // split in half on each side.
                    if (state_ == STATE_BUILD_ROAD || (state_ == STATE_DESTRUCT && buildRoadStartX_ != -1)) {
                        drawFocus = GetBuildRoadLast();
                    }
                    apdat_.DrawSebScale(g, drawFocus.drawX_ + drawMapStructX +
                            (blinkSp[4] - blinkDrawWidth) / 2,
                            drawFocus.drawY_ + drawMapStructY -
                            drawFocus.GetHeight()
                            + (blinkSp[5] - blinkDrawHeight) / 2,
                            apdat_.resGame_.seb[subSeb], subSebFrame, blinkDrawWidth,
                            blinkDrawHeight);
                    g.SetRenderMode();
                }

                // In the first half of the blink, the model being placed is drawn at the cursor
                // cell, raised by that cell's height. The marker from above shows in the second
                // half.
                if (drawOnMouse && state_ == STATE_BUILD && constructBlinkWait_ < 10) {
                    int ix = cursor[0];
                    int iy = cursor[1];
                    ChipModel cm = apdat_.chipModels_[buildNo_];
                    int xOffset = apdat_.GetIsometricX(ix, iy);
                    int yOffset = apdat_.GetIsometricY(ix, iy);
                    int xDraw = xOffset + drawMapStructX;
                    int yDraw = yOffset + drawMapStructY;
                    apdat_.DrawChipModel(g, cm, xDraw, yDraw - apdat_.map_.mapchips_[iy][ix].GetHeight(), false);
                }

                errLine_ = 21;
                // High quality adds an additive pass for mask 770 and then sets the render mode
                // back to normal. The numbers in the mode calls are passed through unchanged.
                if (isQualityHigh) {
                    g.SetRenderMode(RENDERMODES.ADD_ALPHA, 96, 159);
                    apdat_.DrawZSortObjects(g, true, 770);
                    g.SetRenderMode(RENDERMODES.NORMAL, 255, 0);
                }

                errLine_ = 22;
                // Mask 577 is drawn last among the queued objects.
                apdat_.DrawZSortObjects(g, false, 577); // object

                errLine_ = 23;
                if (state_ == STATE_BUILD) {
                    int ixx = cursor[0] * Map.STEP_X - cursor[1] * Map.STEP_X;
                    int iyy = cursor[1] * Map.STEP_Y + cursor[0] * Map.STEP_Y;
                    int drawTagX = ixx + drawMapStructX;
                    int drawTagY = iyy + drawMapStructY;
                    ChipModel needModel = apdat_.chipModels_[buildNo_];
                    // For a model flagged FLAG_UNIQUE, the count held in haveChipModels_ is drawn
                    // beside the cursor cell. The position uses the same isometric formula as the
                    // hint grid.
                    int haveNum = apdat_.haveChipModels_[needModel.id_];
                    if (needModel.Check(ChipModel.FLAG_UNIQUE)) {
                        apdat_.DrawNumImage(g, main.AppData.RESCOM_SEB_NUM20, ":", 
                                haveNum, string.Empty
                                ,
                                drawTagX + Map.SIZE_W + 11, drawTagY - 14, 2, 4);
                    }
                }

                errLine_ = 24;
                if (drawOnMouse && cursorHideWait_ > 0 && focus_ == null && isPlaying) {
                    int ix = cursor[0];
                    int iy = cursor[1];
                    if (apdat_.map_.CheckLot(ix, iy)) {
                        MapChip around = apdat_.map_.mapchips_[iy][ix];
                        ChipModel chipModel = around.GetModel();
                        onMouseModel = chipModel;

                        int drawIsoX = onMouse.drawX_ + drawMapStructX;
                        int drawIsoY = onMouse.drawY_ + drawMapStructY;
                        int chipFrame = 0;
                        seb = null;
                        res = null;

                        if (onMouse.IsConstructing()) {
                            onMouseModel = apdat_.chipModels_[main.AppData.CHIP_KOUZI];
                            res = apdat_.resChip_;
                            seb = apdat_.resChip_.seb[onMouseModel.seb_];
                            chipFrame = onMouse.GetBuildFrame();
                        } else {
                            if (onMouseModel != null) {
                                res = GetChipResource(onMouseModel);
                                seb = GetChipSeb(onMouseModel);
                                chipFrame = onMouse.GetFrame();
                            }
                        }
                    }
                }


                errLine_ = 25;

                errLine_ = 26;
                // The smoke list is walked backwards, so RemoveElementAt does not skip the next
                // entry. Each entry holds map x, y and frame. A negative frame is not drawn but
                // still counts up, so it starts late. Once the frame reaches the sprite's frame
                // count, the entry is removed.
                for (int i = apdat_.destructSmokes_.Size() - 1; i >= 0; i--) {
                    int[] givenInfo = (int[]) apdat_.destructSmokes_.ElementAt(i);
                    if (givenInfo[2] >= 0) {
                        int[] rect = apdat_.GetBRectSeb(apdat_.resGame_.seb[main.AppData.RESGAME_SEB_DESTRUCT_RUN], givenInfo[0] + drawMapStructX, givenInfo[1] + drawMapStructY, givenInfo[2]);
                        if (BririlinMath.CheckHitRect(VIEW_X, VIEW_Y, VIEW_W, VIEW_H, rect[0], rect[1], rect[2], rect[3])) {
                            apdat_.resGame_.seb[main.AppData.RESGAME_SEB_DESTRUCT_RUN].DrawFrame(g, givenInfo[0] + drawMapStructX, givenInfo[1] + drawMapStructY, apdat_.resGame_.img, givenInfo[2], -1);
                        }
                    }
                    givenInfo[2]++;
                    if (givenInfo[2] >= apdat_.resGame_.seb[main.AppData.RESGAME_SEB_DESTRUCT_RUN].GetMaxFrame()) {
                        apdat_.destructSmokes_.RemoveElementAt(i);
                    }
                }
                errLine_ = 27;
                errLine_ = 28;
                errLine_ = 29;

                // Road and drag-destruct cells use frame 4 of the range sprite, drawn straight
                // onto Graphics after all sorted objects. Each list entry holds column then row.
                if (state_ == STATE_BUILD_ROAD || (state_ == STATE_DESTRUCT && buildRoadStartX_ != -1)) {
                    Vector vro = GetBuildRoadList();
                    for (int i = 0; i < vro.Size(); i++) {
                        int[] givenInfo = (int[]) vro.ElementAt(i);
                        MapChip mapChip = apdat_.map_.mapchips_[givenInfo[1]][givenInfo[0]];
                        int drawIsoX = mapChip.drawX_ + drawMapStructX;
                        int drawIsoY = mapChip.drawY_ - mapChip.GetHeight() + drawMapStructY;

                        int[] rect = apdat_.GetBRectSeb(apdat_.resGame_.seb[main.AppData.RESGAME_SEB_RANGE], drawIsoX, drawIsoY, 4);
                        if (BririlinMath.CheckHitRect(VIEW_X, VIEW_Y, VIEW_W, VIEW_H, rect[0], rect[1], rect[2], rect[3])) {
                            apdat_.resGame_.seb[main.AppData.RESGAME_SEB_RANGE].DrawFrame(g, drawIsoX, drawIsoY, apdat_.resGame_.img, 4, -1);
                        }
                    }
                }

                errLine_ = 30;
                // Effects get the negated map offset, so the offset's sign is flipped for that
                // call.
                if (isPlaying) {
                    apdat_.DrawEffect(g, -drawMapStructX, - drawMapStructY);
                }

                errLine_ = 31;
                // The finger is drawn 32 pixels above the focused human's raised position. It
                // shows only on the top form, while playing, and while the camera is not tracking.
                if (apdat_.IsTopForm(this) && !trackingFocus_ && isPlaying) {
                    if (focus_ != null) {
                        apdat_.resCom_.DrawSeb(g, (int) focus_.x_ + drawMapStructX, (int) (focus_.y_ - 32f - focus_.h_ + drawMapStructY), main.AppData.RESCOM_SEB_FINGER_D);
                    }
                }

                if (apdat_.IsTopForm(this) && cursorHideWait_ > 0 && !trackingFocus_ && isPlaying) {
                    int ix = cursor[0];
                    int iy = cursor[1];
                    int size = main.AppData.CURSOR_NORMAL;

                    bool forbidden = false;
                    // In edit states, the cursor is forbidden outside the lot or on cells without
                    // build permission. Because of the isOutLot check first, buildPermissions_ is
                    // read only inside the lot.
                    if ((state_ == STATE_BUILD || state_ == STATE_DESTRUCT ||
                            state_ == STATE_BUILD_ROAD || state_ == STATE_DESTRUCT)) {
                        if (isOutLot || !buildPermissions_[iy][ix]) {
                            forbidden = true;
                        }
                    }
                    // In guide mode, the cursor is allowed only on a finished guest room. It is
                    // forbidden if the room's first guest or its reserved customer already carries
                    // an invite.
                    if (state_ == STATE_GUIDE_ROOM) {
                        if (!apdat_.map_.CheckLot(ix, iy)) {
                            forbidden = true;
                        }
                        else {
                            MapChip mapChip = apdat_.map_.mapchips_[iy][ix];
                            ChipModel model = mapChip.GetModel();
                            Building building = mapChip.GetBuilding();
                            if (model.type_ != ChipModel.TYPE_GUEST_ROOM || mapChip.IsConstructing()) {
                                forbidden = true;
                            }
                            else if (building.humans_.Size() > 0 &&
                                        ((Human)building.humans_.FirstElement()).inviteInvest_ != -1) {
                                forbidden = true;
                            } else if (building.reserveCustomer_ != null &&
                                    building.reserveCustomer_.inviteInvest_ != -1) {
                                forbidden = true;
                            }
                        }
                    }
                    // A pending build effect clears the forbidden cursor while building.
                    if (state_ == STATE_BUILD && buildEffectWait_ > 0) {
                        forbidden = false;
                    }
                    if (forbidden) {
                        size = main.AppData.CURSOR_NO;
                    }
                    // The cursor is drawn at the position stored in save data, which is in map
                    // space, so it scrolls with the map.
                    apdat_.resCom_.DrawSeb(g,
                            apdat_.save_.ints[main.AppData.SAVEI_CURSOR_X] + drawMapStructX,
                            apdat_.save_.ints[main.AppData.SAVEI_CURSOR_Y] + drawMapStructY,
                            main.AppData.RESCOM_SEB_CURSOR, size);
                }
                errLine_ = 32;
            }
            finally {
                // The view size from before the full-area drawing is put back even if drawing
                // throws.
                VIEW_W = buf_view_w;
                VIEW_H = buf_view_h;
            }

            return true;
        }
	}
}
