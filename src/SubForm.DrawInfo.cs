/*
 * Draws the body of a sub-window whose content depends on type_, as one long chain of type checks;
 * any type not handled here goes on to _draw3. The announcement types animate a picture and reveal
 * a message over successive frames, and they advance the counters frame_ and frame2_ while
 * drawing. The list and info types lay out rows inside the box rectangle returned by DrawWindow.
 * They read scrollValue_, select_, page_, list1_ and ary1_, which other code sets beforehand, and
 * they register touch regions through GameView.AddTouch. Some branches also write state: they bump
 * list2_ entries for items flagged new, and one branch leaves the method early.
 */
using System;
using bririlin.unity.ui;
using bririlin.unity.surface;
using bririlin.unity.util;
using data;
using game;
using main;
using surface;
using java.util;
using java.lang;

namespace form
{
    public partial class SubForm : MyFormBase
    {

        /// <summary>
        /// Renders one frame of the sub-form. It is called every frame, so the animation counters
        /// advance once per call. Each type_ branch computes its own layout from the rectangle that
        /// DrawWindow returns, or from fixed coordinates for the announcement popups, and falls
        /// back to _draw3 when no branch matches.
        /// </summary>
        private void _draw2(Graphics g)
        {
            // The three announcement popups share one layout: a window with a framed picture at
            // the top, a type-specific illustration, and a message that slides into view.
            if (type_ == TYPE_NEW_BUILD || type_ == TYPE_NEW_CUSTOMER || type_ == TYPE_NEW_EFFICACY)
            {
                // The popup draws nothing while another form is on top. Because of this, frame_
                // and frame2_ stop advancing while it is covered, and the reveal animation picks
                // up where it left off.
                if (!apdat_.IsTopForm(this))
                {
                    return;
                }

                // The title stays empty unless one of the three announcement types matches. The
                // enclosing condition guarantees that one of them does.
                String title = string.Empty;
                if (type_ == TYPE_NEW_BUILD)
                {
                    title = "新しい施設";
                }
                if (type_ == TYPE_NEW_CUSTOMER)
                {
                    title = "新しい客層";
                }
                if (type_ == TYPE_NEW_EFFICACY)
                {
                    title = "新しい効能";
                }

                // Draws the fixed-size popup window, then the inner box that holds the picture and
                // the text.
                apdat_.DrawWindow(g, 200, 170, 0, title);
                apdat_.DrawBox(g, 26, 54, 212, 199);

                // eventIds_ is indexed by page_, so page_ selects which event resource supplies
                // the background and the frame animations.
                int eventId = eventIds_[page_];
                int y = 56;
                // The background frame is drawn first, so that everything after it lands on top.
                resEvents_[eventId].seb[RESHAPPY_SEB_BG].DrawFrame(g, 29, y + 2, resEvents_[eventId].img);
                if (type_ == TYPE_NEW_BUILD || type_ == TYPE_NEW_EFFICACY)
                {
                    // frame2_ selects the animation frame, and it is advanced after drawing so the
                    // next call shows the next one.
                    resEvents_[eventId].seb[RESSPECIAL_SEB_MINIHAPPY].DrawFrame(g, 29, y + 2, resEvents_[eventId].img, frame2_);
                    // The modulo wraps frame2_ back to 0 at the resource's frame count. For
                    // example, with 6 frames the sequence runs 0,1,2,3,4,5,0.
                    frame2_ = (frame2_ + 1) % resEvents_[eventId].seb[RESSPECIAL_SEB_MINIHAPPY].GetMaxFrame();
                }
                else if (type_ == TYPE_NEW_CUSTOMER)
                {
                    // The character alternates poses on a 32-tick cycle. For loopCounter_ % 32
                    // from 0 to 15 it stands, and from 16 to 31 it bows.
                    int resBody = AppData.RESBODY_BOW_R;
                    if (loopCounter_ % 32 < 16)
                    {
                        resBody = AppData.RESBODY_STAND_R;
                    }
                    // The animation frame comes from loopCounter_ taken modulo the frame count of
                    // the chosen pose, so switching poses never asks for a frame that does not
                    // exist.
                    apdat_.DrawHuman(g, 100, y + 81, resBody, loopCounter_ % apdat_.resBody_.seb[resBody].GetMaxFrame(), Human.TYPE_CUSTOMER, apdat_.characters_[AppData.CHARA_WAITRESS]);
                }

                // frame_ drives the message reveal. It is never reset in this method, so the code
                // that opens the popup has to clear it.
                frame_++;
                // The reveal grows 3 pixels per frame and is capped at 49. For example, frame_ 10
                // gives 30 and frame_ 17 gives 51, which is capped to 49. The cap therefore holds
                // from the seventeenth frame on.
                int yOffset = frame_ * 3;
                if (yOffset >= 49)
                {
                    yOffset = 49;
                }

                if (type_ == TYPE_NEW_BUILD)
                {
                    // Chip models whose seb_ is 100 or more come from the seasonal chip resource,
                    // and all others come from the normal one.
                    ResourceManager resChip = apdat_.resChip_;
                    if (chipModel_.seb_ >= 100)
                    {
                        resChip = apdat_.resChipSeason_;
                    }

                    // Draws the box sprite that frames the new building at the centre point (120,
                    // y+42).
                    resEvents_[eventId].DrawSeb(g, 120, y + 42, RESSPECIAL_SEB_BOX);

                    // The clip rectangle is 72×64 and centred on that same point (120±36,
                    // y+42±32), so the building preview cannot spill outside the box.
                    g.SetClip(84, y + 42 - 32, 72, 64);
                    // ClampMin keeps the animation frame at 0 or above when the model's frame_ is
                    // negative.
                    apdat_.DrawChipModel(g, chipModel_, 120 - Map.STEP_X, y + 70 - Map.SIZE_H, false, AppData.ClampMin(chipModel_.frame_, 0));
                    g.ClearClip();
                }
                else if (type_ == TYPE_NEW_CUSTOMER)
                {
                    // arg1_ picks between two new-customer animations. When it is 1, the new
                    // characters walk to the right under a speech balloon; otherwise they face
                    // down.
                    if (arg1_ == 1)
                    {
                        // Each new customer is placed 20 pixels to the right of the previous one,
                        // starting at x=140. Three customers therefore land at 140, 160 and 180.
                        for (int i = 0; i < list1_.Length; i++)
                        {
                            // The pose here is walk-right, but the frame count is taken from the
                            // walk-down sequence. The two are assumed to have the same number of
                            // frames.
                            apdat_.DrawHuman(g, 140 + i * 20, y + 81, AppData.RESBODY_WALK_R, loopCounter_ % apdat_.resBody_.seb[AppData.RESBODY_WALK_D].GetMaxFrame(), Human.TYPE_CUSTOMER, apdat_.characters_[list1_[i]]);
                        }
                        apdat_.DrawFukidashi(g, 140, y + 81 - 30, AppData.FUKIDASHI_MATA_KOYOU, loopCounter_, 0);
                    }
                    else
                    {
                        for (int i = 0; i < list1_.Length; i++)
                        {
                            apdat_.DrawHuman(g, 140 + i * 20, y + 81, AppData.RESBODY_WALK_D, loopCounter_ % apdat_.resBody_.seb[AppData.RESBODY_WALK_D].GetMaxFrame(), Human.TYPE_CUSTOMER, apdat_.characters_[list1_[i]]);
                        }
                    }
                }
                else if (type_ == TYPE_NEW_EFFICACY)
                {
                    // The efficacy popup reuses the box-and-clip layout of the building popup, but
                    // shows a fixed bathtub chip with a bathing character.
                    resEvents_[eventId].DrawSeb(g, 120, y + 42, RESSPECIAL_SEB_BOX);

                    g.SetClip(84, y + 42 - 32, 72, 64);
                    apdat_.DrawChipModel(g, apdat_.chipModels_[AppData.CHIP_BATHTUB], 120 - Map.STEP_X, y + 70 - Map.SIZE_H, false, 0);
                    int resBody = AppData.RESBODY_BATH;
                    // The test runs on (loopCounter_+1) % 24. Values 15 through 22 (8 of every 24
                    // ticks) use RESBODY_BATH, and all other values use RESBODY_BATH_D. For
                    // example, loopCounter_ 14 gives 15 and selects RESBODY_BATH, while
                    // loopCounter_ 22 gives 23 and selects RESBODY_BATH_D.
                    if (((loopCounter_ + 1) % 24) < 15 || 23 <= ((loopCounter_ + 1) % 24))
                    {
                        resBody = AppData.RESBODY_BATH_D;
                    }
                    // The character is raised by STEP_Y+6 so it sits inside the tub, and it is
                    // drawn with the nude flag.
                    apdat_.DrawHuman(g, 120, y + 70 - Map.STEP_Y - 6, resBody, 0, Human.TYPE_CUSTOMER, apdat_.characters_[AppData.CHARA_WAITRESS], AppData.HUMANFLAG_NUDE);
                    // The clip was set before the bathtub, so both the tub and the character are
                    // cut to the box.
                    g.ClearClip();
                }

                // The message area is clipped to a height of yOffset, which makes the text appear
                // to unroll downward as frame_ rises.
                g.SetClip(28, y + 90, 182, yOffset);
                string text = null;
                if (type_ == TYPE_NEW_BUILD)
                {
                    // Unique chip models get the message without the leading prefix. The model's
                    // name is passed as argument <0> of the markup string.
                    text = (chipModel_.Check(ChipModel.FLAG_UNIQUE) ? string.Empty : LT("新たに")) + LT("<co=3c64c8><0></co>が<br>建築出来るようになりました!!", chipModel_.name_);
                }
                if (type_ == TYPE_NEW_CUSTOMER)
                {
                    // A single new customer is announced by name, and several are announced by
                    // count. With three ids in list1_, for example, <0> becomes 3.
                    if (list1_.Length == 1)
                    {
                        text = LT("新たに<co=3c64c8><0></co>さんが<br>客層に追加されました!!", apdat_.characters_[list1_[0]].name_);
                    }
                    else
                    {
                        text = LT("新たに<0>人のお客様が<br>客層に追加されました!!", list1_.Length);
                    }
                }
                if (type_ == TYPE_NEW_EFFICACY)
                {
                    text = LT("温泉に新しい効能<br><co=3c64c8><0></co>が<br>見つかりました!!", efficacy_.name_);
                }
                // The text is laid out in a 182×44 area at the same origin as the clip, so text
                // below yOffset stays hidden until the reveal reaches it.
                TextLayout.Draw(g, text, 28, y + 90, 182, 44, Graphics.GetColorOfRGB(37, 35, 54), 4, 34);
                g.ClearClip();

                // Once frame_ reaches 17, which is the same frame the reveal reaches its 49-pixel
                // cap, the push prompt appears and a touch region is registered so the popup can
                // be dismissed.
                if (frame_ >= 17)
                {
                    apdat_.resCom_.seb[AppData.RESCOM_SEB_PUSH].Draw(g, 203, y + 145, apdat_.resCom_.img);
                    GameView.AddTouch(2);
                }
            }

            else if (type_ == TYPE_HOTEL_INFO)
            {
                // The hotel-info window always shows left and right arrows for paging. Its title
                // carries the page as a 1-based number over HOTELINFOPAGE_END.
                int wndFlags = WNDFLAG_BOX | WNDFLAG_LEFT_ARW | WNDFLAG_RIGHT_ARW;
                // DrawWindow returns the inner box rectangle. The WNDRET_* indexes read its left,
                // top, right and bottom edges, and every row below is positioned relative to them.
                int[] ret = DrawWindow(g, AppData.WINDOW4_WIDTH, AppData.WINDOW4_HEIGHT, "旅館情報 " + (page_ + 1) + "/" + HOTELINFOPAGE_END, 8, 24, 21, 80, wndFlags);
                int boxx = ret[WNDRET_BOX_LEFT] + 10;
                int boxy = GetBoxHeaderY(ret[WNDRET_BOX_TOP]);

                if (page_ == HOTELINFOPAGE_MAIN)
                {
                    g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
                    // The hotel name from the save strings is centred horizontally on x=120 in the
                    // header row.
                    g.DrawString(apdat_.save_.strs[AppData.SAVES_NAME], 120, boxy, Graphics.TOP | Graphics.HCENTER);

                    // After the header, the rows restart at a fixed offset below the top of the
                    // box.
                    boxy = ret[WNDRET_BOX_TOP] + 7 + 6;

                    g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
                    g.DrawString("獲得トロフィー", boxx, boxy);
                    // The 50-pixel gap leaves room for the trophy row, which is drawn at the
                    // lowered boxy.
                    boxy += 50;
                    {
                        int startx = boxx + 6;
                        // Trophies are laid out 24 pixels apart, one slot per guide-book entry,
                        // whether or not they have been earned.
                        for (int i = 0; i < apdat_.guideBookData_.Length; i++)
                        {
                            int x = startx + i * 24;
                            if (apdat_.guideBookData_[i].acquiredTrophy_)
                            {
                                apdat_.DrawTrophy(g, apdat_.guideBookData_[i], x, boxy, loopCounter_);
                            }
                            else
                            {
                                // Unacquired trophies are drawn in a different render mode, and
                                // the mode is restored right after so later drawing is unaffected.
                                g.SetRenderMode(0, 0, 0);
                                // The height of frame 0, sprite[5], is used as a cut. Frame 2 is
                                // then drawn with its top shifted down by that height and its
                                // height reduced by it, so only the part of frame 2 below that
                                // height appears.
                                int[] sprite = apdat_.resCom_.seb[AppData.RESCOM_SEB_TROPHY].GetSprite(apdat_.guideBookData_[i].trophyIcon_, 0);
                                int cutHeight = sprite[5];
                                sprite = apdat_.resCom_.seb[AppData.RESCOM_SEB_TROPHY].GetSprite(apdat_.guideBookData_[i].trophyIcon_, 2);
                                g.DrawImage(apdat_.resCom_.img[sprite[1]], x + sprite[6], boxy + sprite[7] + cutHeight, sprite[2], sprite[3] + cutHeight, sprite[4], sprite[5] - cutHeight);
                                g.SetRenderMode(0, 255, 0);
                            }
                        }
                    }

                    boxy += 6;

                    int settingsX = 150;
                    int boxx2 = 90;
                    int selWidth = 122;
                    // In non-Japanese layouts the value column moves 5 pixels right, and the
                    // selection bar starts 10 pixels later and is 10 pixels narrower.
                    if (!Jp())
                    {
                        settingsX += 5;
                        boxx2 += 10;
                        selWidth -= 10;
                    }

                    g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
                    g.DrawString("最高景色 ", boxx, boxy);

                    // The selected row gets a pink highlight behind its text. The touch region is
                    // registered whether or not the row is selected.
                    if (select_ == 0)
                    {
                        g.SetColor(Graphics.GetColorOfRGB(255, 157, 187));
                        g.FillRect(boxx2, boxy - 1, selWidth, 14);
                    }
                    // The command code is TOUCH_COMMAND ORed with the row index, here 0. The next
                    // two rows use 1 and 2, which lets the touch handler map a tap to a row.
                    GameView.AddTouch(g, TOUCH_VISTA_VALUE, boxx2, boxy - 1, selWidth, 14, TOUCH_COMMAND);


                    // The best view is the highest mood_ among buildings that have both
                    // FLAG_BUILD_ENABLE and FLAG_VISIT. Buildings missing either flag are skipped.
                    int mood = 0;
                    for (int i = 0; i < apdat_.map_.buildings_.Size(); i++)
                    {
                        Building building = (Building)apdat_.map_.buildings_.ElementAt(i);
                        if (!building.Check(ChipModel.FLAG_BUILD_ENABLE))
                        {
                            continue;
                        }
                        if (!building.Check(ChipModel.FLAG_VISIT))
                        {
                            continue;
                        }
                        if (mood < building.mood_)
                        {
                            mood = building.mood_;
                        }
                    }
                    // A result of 0 means no qualifying building had a positive mood, and "--" is
                    // shown in place of a number.
                    if (mood == 0)
                    {
                        g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
                        g.DrawString("--", settingsX, boxy, Graphics.TOP | Graphics.HCENTER);
                    }
                    else
                    {
                        apdat_.DrawNumImage(g, AppData.RESCOM_SEB_NUM21, JString.ValueOf(mood), settingsX, boxy, 0, Graphics.TOP | Graphics.HCENTER);
                    }

                    if (select_ == 0)
                    {
                        // The finger cursor at x=220 marks the selected row. It is drawn after the
                        // value so that it sits on top.
                        apdat_.resCom_.seb[AppData.RESCOM_SEB_FINGER_L].Draw(g, 220, boxy + 6, apdat_.resCom_.img);
                    }
                    boxy += 16;

                    // The guest count includes only Human objects of TYPE_CUSTOMER whose home_ is
                    // set. Customers without a home_ are not counted.
                    int humanNum = 0;
                    for (int i = 0; i < apdat_.humans_.Size(); i++)
                    {
                        Human human = (Human)apdat_.humans_.ElementAt(i);
                        if (human.type_ != Human.TYPE_CUSTOMER)
                        {
                            continue;
                        }
                        if (human.home_ == null)
                        {
                            continue;
                        }
                        humanNum++;
                    }
                    g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
                    g.DrawString("宿泊客", boxx, boxy);
                    if (select_ == 1)
                    {
                        g.SetColor(Graphics.GetColorOfRGB(255, 157, 187));
                        g.FillRect(boxx2, boxy - 1, selWidth, 14);
                    }
                    GameView.AddTouch(g, TOUCH_VISTA_VALUE, boxx2, boxy - 1, selWidth, 14, TOUCH_COMMAND | 1);
                    g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
                    g.DrawString(LT("", humanNum), settingsX, boxy, Graphics.TOP | Graphics.HCENTER);
                    if (select_ == 1)
                    {
                        apdat_.resCom_.seb[AppData.RESCOM_SEB_FINGER_L].Draw(g, 220, boxy + 6, apdat_.resCom_.img);
                    }
                    boxy += 16;

                    g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
                    g.DrawString("維持費", boxx, boxy);
                    if (select_ == 2)
                    {
                        g.SetColor(Graphics.GetColorOfRGB(255, 157, 187));
                        g.FillRect(boxx2, boxy - 1, selWidth, 14);
                    }
                    GameView.AddTouch(g, TOUCH_VISTA_VALUE, boxx2, boxy - 1, selWidth, 14, TOUCH_COMMAND | 2);
                    g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
                    // The upkeep total is passed through YEN and then LT, which place it into the
                    // per-month label.
                    g.DrawString(LT("<0>/月", YEN("円", apdat_.GetTotalUpkeep())), settingsX, boxy, Graphics.TOP | Graphics.HCENTER);
                    if (select_ == 2)
                    {
                        apdat_.resCom_.seb[AppData.RESCOM_SEB_FINGER_L].Draw(g, 220, boxy + 6, apdat_.resCom_.img);
                    }
                    boxy += 16;

                    boxy += 4;

                    g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
                    g.DrawString("来客", boxx, boxy);
                    g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
                    // The cumulative lodging-customer total from the save data is right-aligned to
                    // x=115, which keeps it clear of the label that starts at x=125.
                    g.DrawString(LT("<0>人", apdat_.save_.ints[AppData.SAVEI_TOTAL_LODGING_CUSTOMERS]), 115, boxy, Graphics.TOP | Graphics.RIGHT);

                    g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
                    g.DrawString("適用相性", 125, boxy);

                    // The score adds map_.combinations_[i] for each combinationData_ entry whose
                    // state is STATE_FINDED. The two arrays are read with the same index, so they
                    // must line up one to one.
                    int combinationPoint = 0;
                    for (int i = 0; i < apdat_.combinationData_.Length; i++)
                    {
                        CombinationData data = apdat_.combinationData_[i];
                        if (data.state_ == CombinationData.STATE_FINDED)
                        {
                            combinationPoint += apdat_.map_.combinations_[i];
                        }
                    }
                    g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
                    g.DrawString(LT("", combinationPoint), ret[WNDRET_BOX_RIGHT] - 10, boxy, Graphics.TOP | Graphics.RIGHT);

                    // The footer text explains the current selection. Each of the three selections
                    // 0 to 2 has its own line, and any other value leaves it empty.
                    boxy = GetBoxFooterY(ret[WNDRET_BOX_BOTTOM]);
                    g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
                    string description = string.Empty;
                    if (select_ == 0)
                    {
                        description = "旅館内の施設で最も良い景色です";
                    }
                    if (select_ == 1)
                    {
                        description = "現在宿泊している人数です";
                    }
                    if (select_ == 2)
                    {
                        description = "毎月引かれる維持費の合計です";
                    }
                    g.DrawString(description, 120, boxy, Graphics.TOP | Graphics.HCENTER);
                }
                else if (page_ == HOTELINFOPAGE_REPORT)
                {
                    // The report header starts 10 pixels further left than the other pages, and
                    // boxx is restored after DrawScroll.
                    boxx -= 10;

                    // select_ chooses between the yearly view (0) and the monthly view (1) here,
                    // so it must be 0 or 1 on this page.
                    String[] items = { "年間収支", "月間収支" };
                    g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
                    g.DrawString(items[select_], boxx + 10, boxy);

                    g.DrawString("収入", boxx + 88, boxy);
                    g.DrawString("支出", boxx + 166, boxy);

                    // The report has 2 entries shown one at a time. The scroll control lets
                    // select_ toggle between the two views.
                    DrawScroll(g, ret, 2, 1, 0, TOUCH_COMMAND);

                    boxx = ret[WNDRET_BOX_LEFT] + 10;
                    boxy = ret[WNDRET_BOX_TOP];

                    long totalIn = 0;
                    long totalOut = 0;
                    // The record set is indexed by (select_+1)%2. Selection 0 reads
                    // recordReports_[1] and selection 1 reads recordReports_[0].
                    long[][] record = apdat_.recordReports_[(select_ + 1) % 2];
                    // The loop runs one row past REPORT_ETC. Rows 0 through REPORT_ETC are report
                    // categories, and the extra final row shows the totals collected from them.
                    for (int i = 0; i <= AppData.REPORT_ETC + 1; i++)
                    {
                        int y = boxy + 9 + i * 16;

                        String item = string.Empty;
                        long money = 0, money2 = 0;
                        // The totals row is reached only after every category row has added to
                        // totalIn and totalOut, so the loop order matters.
                        if (i == AppData.REPORT_ETC + 1)
                        {
                            item = "合計";
                            money = totalIn;
                            money2 = totalOut;
                        }
                        else
                        {
                            item = AppData.REPORTTEXT[i];
                            money = record[AppData.REPORTTYPE_IN][i];
                            money2 = record[AppData.REPORTTYPE_OUT][i];

                            // Both amounts are summed for every category, even when a category's
                            // flags hide one of its columns. The totals therefore include hidden
                            // values.
                            totalIn += money;
                            totalOut += money2;
                        }

                        int marginX = 0;
                        if (!Jp())
                        {
                            marginX = 20;
                        }
                        g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
                        g.DrawString(LF("10,,+1"), item, boxx + 36 + marginX, y, Graphics.TOP | Graphics.RIGHT);

                        // The income column is slot 0 of 2 evenly divided areas between the label
                        // and the right edge. area[1] is taken as its right edge, and the amount
                        // is right-aligned to it.
                        int[] area = apdat_.GetEvenlyDivisionArea(boxx + 36 + 5 + marginX, ret[WNDRET_BOX_RIGHT] - 10, 5, 0, 2);
                        // REPORTFLAGS decides per row whether an income value exists. When it does
                        // not, the cell stays blank.
                        if (BitUtil.Check(AppData.REPORTFLAGS[i], AppData.REPORTFLAG_IN))
                        {
                            g.SetColor(Graphics.GetColorOfRGB(30, 30, 230));
                            g.DrawString(LF("10,,+1"), YEN("\\", money), area[1], y, Graphics.TOP | Graphics.RIGHT);
                        }

                        // The expense column is slot 1 of 2 areas, computed from a slightly
                        // different left edge than the income column.
                        area = apdat_.GetEvenlyDivisionArea(boxx + 43, ret[WNDRET_BOX_RIGHT] - 10, 5, 1, 2);
                        if (BitUtil.Check(AppData.REPORTFLAGS[i], AppData.REPORTFLAG_OUT))
                        {
                            g.SetColor(Graphics.GetColorOfRGB(230, 30, 30));
                            g.DrawString(LF("10,,+1"), YEN("\\", money2), area[1], y, Graphics.TOP | Graphics.RIGHT);
                        }

                        g.SetColor(Graphics.GetColorOfRGB(240, 240, 255));
                        // A light separator is drawn under every row, including the totals row.
                        g.DrawLine(boxx + 24, y + 12, ret[WNDRET_BOX_RIGHT] - 6, y + 12);
                    }

                    boxy = GetBoxFooterY(ret[WNDRET_BOX_BOTTOM]);
                    g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
                    g.DrawString("来客", boxx + 100, boxy);
                    g.DrawString("人", ret[WNDRET_BOX_RIGHT] - 10, boxy, Graphics.TOP | Graphics.RIGHT);
                    g.SetColor(Graphics.GetColorOfRGB(30, 30, 230));
                    // The footer shows the customer count stored in the income half of the
                    // selected record at index REPORT_CUSTOMER.
                    g.DrawString(JString.ValueOf(record[AppData.REPORTTYPE_IN][AppData.REPORT_CUSTOMER]), ret[WNDRET_BOX_RIGHT] - 10 - 14, boxy, Graphics.TOP | Graphics.RIGHT);
                }
                else if (page_ == HOTELINFOPAGE_LOG)
                {
                    g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
                    g.DrawString("宿泊記録", boxx, boxy);
                    g.DrawString("使用金額", ret[WNDRET_BOX_RIGHT] - 10, boxy, Graphics.TOP | Graphics.RIGHT);

                    // There is one more row than log entries, because row 0 is always a header for
                    // the current month.
                    int num2 = apdat_.lodgingLog_.Size() + 1;
                    DrawScroll(g, ret, num2, SHOW_LOG_H, 0, -1);

                    boxy = ret[WNDRET_BOX_TOP] + 7 + 4;

                    g.SetColor(Graphics.GetColorOfRGB(206, 187, 153));
                    g.DrawLine(boxx + 30 + 3, ret[WNDRET_BOX_TOP] + 2, boxx + 30 + 3, ret[WNDRET_BOX_BOTTOM] - 3);

                    // Only SHOW_LOG_H rows are drawn. Row r shows the virtual index
                    // scrollValue_+r, and log entry index-1 belongs to it.
                    for (int r = 0; r < SHOW_LOG_H; r++)
                    {
                        int index = scrollValue_ + r;
                        int[] log = null;
                        // The bounds check leaves log null for index 0 and for indexes past the
                        // end of the log. Rows past the end are skipped, and index 0 goes on to
                        // the header branch.
                        if (0 <= index - 1 && index - 1 < apdat_.lodgingLog_.Size())
                        {
                            log = (int[])apdat_.lodgingLog_.ElementAt(index - 1);
                        }
                        if (index != 0 && log == null)
                        {
                            continue;
                        }

                        // Index 0 and month-type entries draw a blue band with the month number.
                        // Index 0 takes the current month from the save data, and month entries
                        // take it from LOG_ARG.
                        if (index == 0 || log[AppData.LOG_TYPE] == AppData.LOGTYPE_MONTH)
                        {
                            g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
                            g.FillRect(boxx - 1, boxy - 1, ret[WNDRET_BOX_RIGHT] - 10 - boxx + 2, 14);
                            int month = apdat_.save_.ints[AppData.SAVEI_MONTH];
                            if (index != 0)
                            {
                                month = log[AppData.LOG_ARG];
                            }
                            g.SetColor(Graphics.GetColorOfRGB(255, 255, 255));
                            // Months are stored 0-based and displayed 1-based, so a stored 0 is
                            // shown as 1.
                            g.DrawString(LT("<0>月", month + 1), boxx + 6, boxy);
                        }
                        else
                        {
                            int charaType = log[AppData.LOG_CHARA];
                            // LOG_TIME holds minutes. For example, 605 splits into hour 10 and
                            // minute 5.
                            int hour = log[AppData.LOG_TIME] / 60;
                            int minute = log[AppData.LOG_TIME] % 60;
                            if (log[AppData.LOG_TYPE] == AppData.LOGTYPE_CHECKIN)
                            {
                                g.SetColor(Graphics.GetColorOfRGB(255, 220, 128));
                                g.FillRect(boxx, boxy - 1, 30, 14);
                            }
                            if (log[AppData.LOG_TYPE] == AppData.LOGTYPE_CHECKOUT)
                            {
                                g.SetColor(Graphics.GetColorOfRGB(128, 160, 255));
                                g.FillRect(boxx, boxy - 1, 30, 14);
                            }
                            g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
                            // The minute is left-padded to two digits with '0', so 605 minutes is
                            // shown as "10:05".
                            g.DrawString(hour + ":" + StringUtil.FormatString(JString.ValueOf(minute), 2, '0'), boxx + 30, boxy, Graphics.TOP | Graphics.RIGHT);
                            apdat_.DrawHuman(g, boxx + 40 + 6, boxy + 12, AppData.RESBODY_BUSTUP, 0, Human.TYPE_CUSTOMER, apdat_.characters_[charaType]);
                            g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
                            g.DrawString(LF("10,,+1"), apdat_.characters_[charaType].name_, boxx + 40 + 20, boxy);
                            // The right-hand column depends on the entry type: a fixed check-in
                            // label, the amount spent for check-outs, and the consecutive-night
                            // number for continued stays.
                            if (log[AppData.LOG_TYPE] == AppData.LOGTYPE_CHECKIN)
                            {
                                g.DrawString(LF("10,,+1"), "ﾁｪｯｸｲﾝ", ret[WNDRET_BOX_RIGHT] - 10, boxy, Graphics.TOP | Graphics.RIGHT);
                            }
                            if (log[AppData.LOG_TYPE] == AppData.LOGTYPE_CHECKOUT)
                            {
                                g.DrawString(LF("10,,+1"), YEN("円", log[AppData.LOG_ARG]), ret[WNDRET_BOX_RIGHT] - 10, boxy, Graphics.TOP | Graphics.RIGHT);
                            }
                            if (log[AppData.LOG_TYPE] == AppData.LOGTYPE_CONTINUE)
                            {
                                g.DrawString(LF("10,,+1"), LT("連泊 <0>日目", log[AppData.LOG_ARG]), ret[WNDRET_BOX_RIGHT] - 10, boxy, Graphics.TOP | Graphics.RIGHT);
                            }
                        }
                        // Log rows are spaced 18 pixels apart, which leaves room for the bust-up
                        // portrait.
                        boxy += 18;
                    }

                    boxy = GetBoxFooterY(ret[WNDRET_BOX_BOTTOM]);
                    g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
                    g.DrawString(LT("宿泊記録を最大 <0>件表示します", AppData.LOGMAX), 120, boxy, Graphics.TOP | Graphics.HCENTER);
                }
            }
            else if (type_ == TYPE_CUSTOMER_LIST)
            {
                // The customer-list window draws its box with DrawBox itself and sets no arrow
                // flags.
                int wndFlags = 0;
                int[] ret = DrawWindow(g, AppData.WINDOW10_WIDTH, AppData.WINDOW10_HEIGHT, "ﾀｰｹﾞｯﾄ客層", 8, 24, 21, 80, wndFlags);
                apdat_.DrawBox(g, ret[WNDRET_BOX_LEFT], ret[WNDRET_BOX_TOP], ret[WNDRET_BOX_RIGHT], ret[WNDRET_BOX_BOTTOM]);
                int boxx = ret[WNDRET_BOX_LEFT] + 10;
                int boxy = GetBoxHeaderY(ret[WNDRET_BOX_TOP]);

                // The editor character's bust-up is drawn in the header next to the instruction
                // text.
                apdat_.DrawResident(g, boxx + 6, boxy + 12, AppData.RESRESIDENT_SEB_BUSTUP, 0, apdat_.characters_[AppData.CHARA_EDITOR].talk_);

                g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
                g.DrawString("宣伝を行う客層を変更出来ます", boxx + 20, boxy, Graphics.TOP | Graphics.LEFT);

                // The row base starts 10 pixels above the inner top, and later positions are
                // offsets from it. The vertical divider is drawn 25 pixels in from boxx.
                boxy = ret[WNDRET_BOX_TOP] + 7 - 10;
                g.SetColor(Graphics.GetColorOfRGB(206, 187, 153));
                g.DrawLine(boxx + 25, ret[WNDRET_BOX_TOP] + 2, boxx + 25, ret[WNDRET_BOX_BOTTOM] - 3);

                g.SetColor(Graphics.GetColorOfRGB(0, 0, 255));
                apdat_.resCom_.DrawSeb(g, boxx + 5 - 3, boxy + 11, AppData.RESCOM_SEB_ESTIMATION_STAR, 0);
                apdat_.resCom_.DrawSeb(g, boxx + 5 - 10, boxy + 75, AppData.RESCOM_SEB_POPULARITY, 0);

                Character chara = null;
                // Each customerSlot_ entry is a character id, or -1 for an empty slot. Empty slots
                // still get their gauge, number box and touch region, but no figure or values.
                for (int i = 0; i < apdat_.customerSlot_.Length; i++)
                {
                    int charaId = apdat_.customerSlot_[i];
                    chara = null;
                    if (charaId != -1)
                    {
                        chara = apdat_.characters_[charaId];
                    }

                    // The area right of the divider is split into as many equal columns as there
                    // are slots, and each slot is centred in its own column.
                    int[] area = apdat_.GetEvenlyDivisionArea(boxx + 25 + 5, ret[WNDRET_BOX_RIGHT] - 5, 2, i, apdat_.customerSlot_.Length);
                    int px = area[0] + (area[1] - area[0]) / 2;
                    int py = boxy + 80 - 19;

                    int visX = px;
                    int visY = py;
                    int visW = 46;
                    int frame = 0;

                    // Only the selected slot animates and gets a blue backdrop. The other slots
                    // show frame 0.
                    if (select_ == i)
                    {
                        frame = loopCounter_ % apdat_.resBody_.seb[AppData.RESBODY_WALK_D].GetMaxFrame();
                        g.SetColor(Graphics.GetColorOfRGB(128, 200, 255));
                        g.FillRect(visX - visW / 2, visY - 32, visW, 40);
                    }
                    // The touch region is 20 pixels wider and much taller than the visible slot,
                    // so a tap anywhere in the column selects it.
                    GameView.AddTouch(g, TOUCH_VISTA_VALUE, (visX - visW / 2) - 10, visY - 32 - 60, visW + 20, 160, TOUCH_COMMAND | i);

                    if (chara != null)
                    {
                        apdat_.DrawHuman(g, visX, visY + 2, AppData.RESBODY_WALK_D, frame, Human.TYPE_CUSTOMER, chara);
                    }

                    int resY = visY - 48;
                    // The gauge background is stretched to visW, and its end cap is drawn
                    // separately at the right edge.
                    apdat_.DrawSeb(g, visX - visW / 2, resY, apdat_.resCom_.seb[AppData.RESCOM_SEB_ESTIMATION_BAR_BG], apdat_.resCom_.img, 0, 1000, 1000, visW);
                    apdat_.resCom_.DrawSeb(g, visX + visW / 2, resY, AppData.RESCOM_SEB_ESTIMATION_BAR_BG, 1);
                    if (chara != null)
                    {
                        // The fill is estimation scaled to visW-6 pixels over
                        // GetEstimationMax()-1, then clamped. For example, estimation 5 with a
                        // maximum of 11 gives 5*40/10 = 20 pixels.
                        int length = AppData.ClampMax((chara.estimation_ * (visW - 6)) / (chara.GetEstimationMax() - 1), (visW - 6));
                        // A zero-length fill is skipped, so an empty gauge shows only its
                        // background.
                        if (length > 0)
                        {
                            apdat_.DrawSeb(g, visX - visW / 2 + 3, resY + 3, apdat_.resCom_.seb[AppData.RESCOM_SEB_ESTIMATION_BAR], apdat_.resCom_.img, 0, 1000, 1000, length);
                        }
                    }

                    visY += 5;
                    // A rounded white box with a border is drawn to hold the popularity number. It
                    // appears for empty slots as well.
                    apdat_.DrawFillArcRect(g, visX - visW / 2 - 1, visY + 10 - 1, visW + 2, 13, 1, 255, 255, 255, 77, 62, 56);
                    if (chara != null)
                    {
                        apdat_.DrawNumImage(g, AppData.RESCOM_SEB_NUM10, JString.ValueOf(chara.popularity_), visX, visY + 10 + 1, 0, Graphics.TOP | Graphics.HCENTER);
                    }
                    if (select_ == i)
                    {
                        apdat_.resCom_.DrawSeb(g, px - 28, py - 26, AppData.RESCOM_SEB_FINGER_R);
                    }
                }

                boxy = GetBoxFooterY(ret[WNDRET_BOX_BOTTOM]);
                // The footer reads the slot at select_. select_ must therefore be a valid slot
                // index, and -1 shows the unset label.
                int charaIndex = apdat_.customerSlot_[select_];
                if (charaIndex != -1)
                {
                    chara = apdat_.characters_[charaIndex];
                }
                else
                {
                    chara = null;
                }
                g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
                if (chara != null)
                {
                    g.DrawString(chara.name_, boxx, boxy);
                }
                else
                {
                    g.DrawString("未設定", boxx, boxy);
                }
                g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
                g.DrawString("所持金", 146, boxy, Graphics.TOP | Graphics.RIGHT);
                g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
                // Money is shown only when the slot holds a character. Otherwise an empty string
                // keeps the layout unchanged.
                g.DrawString((chara != null) ? YEN("円", chara.money_) : string.Empty, ret[WNDRET_BOX_RIGHT] - 10, boxy, Graphics.TOP | Graphics.RIGHT);
            }
            else if (type_ == TYPE_CUSTOMER)
            {
                int wndFlags = WNDFLAG_BOX;
                // Paging arrows appear only when a live Human is attached. Without one, only page
                // 0 can be shown.
                if (human_ != null)
                {
                    wndFlags |= WNDFLAG_LEFT_ARW | WNDFLAG_RIGHT_ARW;
                }
                int[] ret = DrawWindow(g, AppData.WINDOW11_WIDTH, AppData.WINDOW11_HEIGHT, "宿泊客の情報 " + (page_ + 1) + "/2", 8, 24, 21, 80, wndFlags);
                apdat_.DrawBox(g, ret[WNDRET_BOX_LEFT], ret[WNDRET_BOX_TOP], ret[WNDRET_BOX_RIGHT], ret[WNDRET_BOX_BOTTOM]);
                // chara_ supplies the static profile, and human_ supplies live values such as
                // money and lodging days. The page-0 code checks human_ for null before each use.
                Character chara = chara_;
                int boxx = ret[WNDRET_BOX_LEFT] + 10;
                int boxy = GetBoxHeaderY(ret[WNDRET_BOX_TOP]);

                if (page_ == 0)
                {
                    g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
                    g.DrawString(chara.name_, 100, boxy, Graphics.TOP | Graphics.HCENTER);
                    String lodgingInfo = string.Empty;
                    // The stay label is chosen from lodgingDaysMax_. A value of 0 counts as a day
                    // visit only with FLAG_ENTRANCE set, 1 is a single stay, and 2 or more show
                    // the consecutive-night count. For example, 3 is shown with <0> = 3.
                    if (human_ != null && human_.lodgingDaysMax_ == 0 && BitUtil.Check(human_.flag_, Human.FLAG_ENTRANCE))
                    {
                        lodgingInfo = "日帰り";
                    }
                    if (human_ != null && human_.lodgingDaysMax_ == 1)
                    {
                        lodgingInfo = "宿泊";
                    }
                    if (human_ != null && human_.lodgingDaysMax_ >= 2)
                    {
                        lodgingInfo = LT("連泊 <0>日目", human_.lodgingDaysMax_);
                    }
                    g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
                    g.DrawString(lodgingInfo, ret[WNDRET_BOX_RIGHT] - 10, boxy, Graphics.TOP | Graphics.RIGHT);

                    boxy = ret[WNDRET_BOX_TOP] + 7 + 8;

                    // The walking figure is centred between boxx and x=95, to the left of the info
                    // column that starts at x=100.
                    int px = boxx + (95 - boxx) / 2;
                    apdat_.DrawHuman(g, px, boxy + 48 + 12, AppData.RESBODY_WALK_D, loopCounter_ % apdat_.resBody_.seb[AppData.RESBODY_WALK_D].GetMaxFrame(), Human.TYPE_CUSTOMER, chara);

                    g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
                    g.DrawString(LF("10,,+1"), "客層", 100, boxy);
                    g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
                    // The customer-zone label comes from customerZone_, indexed by the character's
                    // zone id.
                    g.DrawString(LF("10,,+1"), apdat_.customerZone_[chara.customerZone_].age_, ret[WNDRET_BOX_RIGHT] - 10, boxy, Graphics.TOP | Graphics.RIGHT);
                    boxy += 16;

                    g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
                    g.DrawString(LF("10,,+1"), "宿泊 ", 100, boxy);
                    g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
                    g.DrawString(LF("10,,+1"), LT("<0>回", chara.lodgingCount_), ret[WNDRET_BOX_RIGHT] - 10, boxy, Graphics.TOP | Graphics.RIGHT);
                    boxy += 16;

                    g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
                    g.DrawString(LF("10,,+1"), "所持金", 100, boxy);
                    g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
                    g.DrawString(LF("10,,+1"), (human_ != null) ? YEN("円", human_.money_) : string.Empty, ret[WNDRET_BOX_RIGHT] - 10, boxy, Graphics.TOP | Graphics.RIGHT);
                    boxy += 16;

                    g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
                    g.DrawString(LF("10,,+1"), "人気", 100, boxy);

                    // boxy advances before the popularity value is drawn, so the value's y is
                    // pulled back by 16, plus 2, to sit on the popularity row.
                    boxy += 16;
                    g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
                    g.DrawString(LF("10,,+1"), AppData.CommaSeparate(chara.popularity_), ret[WNDRET_BOX_RIGHT] - 10, boxy - 2 - 16, Graphics.TOP | Graphics.RIGHT);

                    g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
                    g.DrawString(LF("10,,+1"), "満足ｹﾞｰｼﾞ", 100, boxy);

                    g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
                    g.DrawString(LF("10,,+1"), chara.estimation_ + "/" + chara.GetEstimationMax(), ret[WNDRET_BOX_RIGHT] - 10, boxy - 2, Graphics.TOP | Graphics.RIGHT);

                    boxy += 20;

                    // The large gauge is anchored to the bottom of the box, not to the running row
                    // position.
                    boxy = ret[WNDRET_BOX_BOTTOM] - 38;
                    px = boxx + 36 + 5;

                    boxy += 10;
                    apdat_.resCom_.DrawSeb(g, ret[WNDRET_BOX_LEFT] + 10, boxy, AppData.RESCOM_SEB_ESTIMATION_STAR);
                    int x = ret[WNDRET_BOX_LEFT] + 10 + 15;
                    int y = boxy + 2;
                    // The gauge background spans 168 pixels, and the fill can span at most 162,
                    // which leaves a 3-pixel margin on each side.
                    apdat_.DrawSeb(g, x - 1, y, apdat_.resCom_.seb[AppData.RESCOM_SEB_ESTIMATION_BAR_BG], apdat_.resCom_.img, 0, 1000, 1000, 168);
                    apdat_.resCom_.DrawSeb(g, x + 168 - 1, y, AppData.RESCOM_SEB_ESTIMATION_BAR_BG, 1);

                    // The fill uses the same formula as the slot gauges, scaled to 162. For
                    // example, estimation 10 with a maximum of 11 gives 10*162/10 = 162, which is
                    // a full bar.
                    int len = AppData.ClampMax((chara.estimation_ * 162) / (chara.GetEstimationMax() - 1), 162);
                    if (len > 0)
                    {
                        apdat_.DrawSeb(g, x + 3 - 1, y + 3, apdat_.resCom_.seb[AppData.RESCOM_SEB_ESTIMATION_BAR], apdat_.resCom_.img, 0, 1000, 1000, len);
                    }

                    boxy = GetBoxFooterY(ret[WNDRET_BOX_BOTTOM]);
                    g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
                    g.DrawString("宿泊客の情報です", 120, boxy, Graphics.TOP | Graphics.HCENTER);
                }
                else if (page_ == 1)
                {
                    // Page 1 reads human_.actionRecord_ directly. This page is reached only
                    // through the arrows, which appear only when human_ is set.
                    Vector v = human_.actionRecord_;
                    // The list has one extra row, and that last row holds the totals.
                    int num = v.Size() + 1;

                    g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
                    g.DrawString("施設", boxx, boxy);
                    g.DrawString("料金", ret[WNDRET_BOX_RIGHT] - 10, boxy, Graphics.TOP | Graphics.RIGHT);
                    g.DrawString("満足", ret[WNDRET_BOX_RIGHT] - 80, boxy, Graphics.TOP | Graphics.RIGHT);
                    DrawScroll(g, ret, num, SHOW_ACTREC_H, 0, -1);

                    boxy = ret[WNDRET_BOX_TOP] + 7;
                    // Rows are drawn from scrollValue_ for at most SHOW_ACTREC_H lines, and the
                    // loop stops at the end of the list.
                    for (int i = scrollValue_; i < scrollValue_ + SHOW_ACTREC_H; i++)
                    {
                        if (i >= num)
                        {
                            break;
                        }
                        // The row whose index equals the record count is the totals row. It draws
                        // a separator and adds up every record, not only the visible ones.
                        if (i == v.Size())
                        {
                            g.SetColor(Graphics.GetColorOfRGB(206, 187, 153));
                            g.DrawLine(ret[WNDRET_BOX_LEFT] + 2, boxy, ret[WNDRET_BOX_RIGHT] - 3, boxy);

                            boxy += 4;

                            g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
                            g.DrawString("合計", boxx, boxy);

                            int totalMoney = 0;
                            int totalSati = 0;
                            for (int j = 0; j < v.Size(); j++)
                            {
                                // Each action record is an object array. Its ACTREC_INTARY slot
                                // holds an int array, and its ACTREC_NAME slot holds the facility
                                // name.
                                object[] arg = (object[])v.ElementAt(j);
                                int[] intAry = (int[])arg[Human.ACTREC_INTARY];
                                // A value of -1 marks a missing money or satisfaction entry. These
                                // are left out of the totals and shown as blank cells.
                                if (intAry[Human.ACTRECINT_MONEY] != -1)
                                {
                                    totalMoney += intAry[Human.ACTRECINT_MONEY];
                                }
                                if (intAry[Human.ACTRECINT_SATISFACTION] != -1)
                                {
                                    totalSati += intAry[Human.ACTRECINT_SATISFACTION];
                                }
                            }
                            g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
                            g.DrawString(YEN("円", totalMoney), ret[WNDRET_BOX_RIGHT] - 10, boxy, Graphics.TOP | Graphics.RIGHT);
                            g.DrawString(LT("", totalSati), ret[WNDRET_BOX_RIGHT] - 80, boxy, Graphics.TOP | Graphics.RIGHT);
                        }
                        else
                        {
                            object[] arg = (object[])v.ElementAt(i);
                            int[] intAry = (int[])arg[Human.ACTREC_INTARY];

                            g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
                            g.DrawString((String)arg[Human.ACTREC_NAME], boxx, boxy);

                            g.DrawString(intAry[Human.ACTRECINT_MONEY] == -1 ? string.Empty : YEN("円", intAry[Human.ACTRECINT_MONEY]), ret[WNDRET_BOX_RIGHT] - 10, boxy, Graphics.TOP | Graphics.RIGHT);
                            g.DrawString(intAry[Human.ACTRECINT_SATISFACTION] == -1 ? string.Empty : LT("<0>P", intAry[Human.ACTRECINT_SATISFACTION]), ret[WNDRET_BOX_RIGHT] - 80, boxy, Graphics.TOP | Graphics.RIGHT);
                        }
                        boxy += 16;
                    }
                    boxy = GetBoxFooterY(ret[WNDRET_BOX_BOTTOM]);
                    g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
                    g.DrawString("利用した施設の履歴です", 120, boxy, Graphics.TOP | Graphics.HCENTER);
                }
            }
            else if (type_ == TYPE_CUSTOMER_TARGET)
            {
                int wndFlags = WNDFLAG_BOX | WNDFLAG_LEFT_ARW | WNDFLAG_RIGHT_ARW;
                // The target-customer window has two pages over the same rows. Page 0 shows names
                // and money, and page 1 shows difficulty stars.
                int[] ret = DrawWindow(g, AppData.WINDOW21_WIDTH, AppData.WINDOW21_HEIGHT, "ターゲット客層の変更 " + (page_ + 1) + "/" + 2, 8, 24, 21, 80, wndFlags);
                apdat_.DrawBox(g, ret[WNDRET_BOX_LEFT], ret[WNDRET_BOX_TOP], ret[WNDRET_BOX_RIGHT], ret[WNDRET_BOX_BOTTOM]);
                int boxx = ret[WNDRET_BOX_LEFT] + 10;
                int boxy = GetBoxHeaderY(ret[WNDRET_BOX_TOP]);

                if (page_ == 0)
                {
                    g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
                    g.DrawString("合計", boxx, boxy);

                    g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
                    // The count is list1_.Length-1 because one entry in list1_ is -1, which stands
                    // for the clear-setting row rather than a customer.
                    g.DrawString(LT("<0>種類", list1_.Length - 1), boxx + 65, boxy, Graphics.TOP | Graphics.RIGHT);

                    g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
                    g.DrawString("所持金", ret[WNDRET_BOX_RIGHT] - 10, boxy, Graphics.TOP | Graphics.RIGHT);
                }
                else
                {
                    // The star icon before the page-1 header moves right by a fixed amount for
                    // some language codes, so that it lines up with the translated header text.
                    int addX = 0;
                    if (Language.GetLanguageCode() == "zh-CN" || Language.GetLanguageCode() == "zh")
                    {
                        addX = 20;
                    }
                    else if (Language.GetLanguageCode() == "en-US")
                    {
                        addX = 37;
                    }
                    else if (Language.GetLanguageCode() == "th")
                    {
                        addX = 45;
                    }
                    apdat_.resCom_.DrawSeb(g, 54 + addX, boxy - 1, AppData.RESCOM_SEB_STAR, 1);
                    g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
                    g.DrawString("が多いほど満足し難い", 130, boxy, Graphics.TOP | Graphics.HCENTER);
                }

                DrawScroll(g, ret, list1_.Length, SHOW_CUSTOMER_TARGET_H, 0, TOUCH_COMMAND);

                boxy = ret[WNDRET_BOX_TOP] + 7 + 3;
                // Each visible row shows entry scrollValue_+i. Rows past the end of the list are
                // skipped with continue, so the remaining iterations do nothing.
                for (int i = 0; i < SHOW_CUSTOMER_TARGET_H; i++)
                {
                    int num = scrollValue_ + i;
                    if (num >= list1_.Length)
                    {
                        continue;
                    }

                    Character chara = null;
                    if (list1_[num] != -1)
                    {
                        chara = apdat_.characters_[list1_[num]];
                    }

                    // A row counts as set when its id appears in customerSlot_. SearchInteger
                    // returns -1 when the id is not found.
                    bool setting = AppData.SearchInteger(apdat_.customerSlot_, list1_[num]) != -1;

                    // The green set highlight is drawn first, so the blue selection highlight
                    // painted after it covers it on the selected row.
                    if (setting)
                    {
                        g.SetColor(Graphics.GetColorOfRGB(200, 255, 200));
                        g.FillRect(boxx - 1, boxy - 1, ret[WNDRET_BOX_RIGHT] - 10 - boxx + 1, 19);
                    }

                    if (select_ == num)
                    {
                        g.SetColor(Graphics.GetColorOfRGB(200, 200, 255));
                        g.FillRect(boxx - 1, boxy - 1, ret[WNDRET_BOX_RIGHT] - 10 - boxx + 1, 19);
                    }
                    // The touch code is TOUCH_COMMAND ORed with the list index, and the cancel
                    // flag is attached as a touch option.
                    GameView.AddTouch(g, TOUCH_CUSTOMER_TARGET_VALUE, boxx - 1, boxy - 1, ret[WNDRET_BOX_RIGHT] - 10 - boxx + 1, 19, TOUCH_COMMAND | num, TouchOption.Create(AppData.TOUCH_FLAG_CANCEL));

                    // A -1 entry has no character and is drawn as the centred clear-setting label.
                    if (chara == null)
                    {
                        g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
                        g.DrawString("[  設定を解除する  ]", boxx + (ret[WNDRET_BOX_RIGHT] - 10 - boxx) / 2, boxy + 2, Graphics.TOP | Graphics.HCENTER);
                    }
                    else
                    {
                        apdat_.DrawHuman(g, boxx + 8, boxy + 12 + 5, AppData.RESBODY_BUSTUP, 0, Human.TYPE_CUSTOMER, chara);
                        if (chara.new_)
                        {
                            apdat_.resCom_.DrawSeb(g, boxx - 4, boxy, AppData.RESCOM_SEB_NEW);
                        }

                        if (page_ == 0)
                        {
                            g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
                            g.DrawString(chara.name_, boxx + 30, boxy);
                            g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
                            g.DrawString(YEN("円", chara.money_), ret[WNDRET_BOX_RIGHT] - 10, boxy, Graphics.TOP | Graphics.RIGHT);
                        }
                        else
                        {
                            // claimLevel_ is mapped to difficulty tiers: ≤0 is 1, ≤2 is 2, ≤5 is
                            // 3, ≤8 is 4, ≤10 is 5 and ≤20 is 6. For example, claimLevel_ 4 gives
                            // tier 3.
                            int claLevel = 0;
                            if (chara.claimLevel_ <= 0)
                            {
                                claLevel = 1;
                            }
                            else if (chara.claimLevel_ <= 2)
                            {
                                claLevel = 2;
                            }
                            else if (chara.claimLevel_ <= 5)
                            {
                                claLevel = 3;
                            }
                            else if (chara.claimLevel_ <= 8)
                            {
                                claLevel = 4;
                            }
                            else if (chara.claimLevel_ <= 10)
                            {
                                claLevel = 5;
                            }
                            else if (chara.claimLevel_ <= 20)
                            {
                                claLevel = 6;
                            }

                            // Five stars are drawn, with the first claLevel filled. Tier 3 fills
                            // three, and tier 6 also fills all five.
                            for (int j = 0; j < 5; j++)
                            {
                                apdat_.resCom_.DrawSeb(g, boxx + 30 + j * 14, boxy - 1, AppData.RESCOM_SEB_STAR, (j < claLevel ? 1 : 0));
                            }

                            String[] claName = { "非常に簡単", "簡単", "やや難しい", "難しい", "非常に難しい", "至難の業" };

                            g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
                            // The tier name is read at claLevel-1, so tier 3 reads claName[2].
                            g.DrawString(claName[claLevel - 1], boxx + 30 + 56 + 13 + 6, boxy);
                        }
                    }

                    if (select_ == num)
                    {
                        apdat_.resCom_.seb[AppData.RESCOM_SEB_FINGER_R].Draw(g, boxx - 10, boxy + 9, apdat_.resCom_.img);
                    }
                    // The estimation gauge is drawn 13 pixels below the row's top, under the name
                    // line.
                    boxy += 13;

                    int length = 3;
                    if (chara != null)
                    {
                        g.SetColor(Graphics.GetColorOfRGB(128, 128, 128));
                        // The gauge has three layers: a grey 3-pixel frame, a 1-pixel light inner
                        // track two pixels shorter, and an orange fill scaled like the other
                        // gauges and clamped to the track length.
                        g.FillRect(boxx + 30, boxy, ret[WNDRET_BOX_RIGHT] - 10 - (boxx + 30), length);
                        int length2 = ret[WNDRET_BOX_RIGHT] - 10 - (boxx + 30) - 2;
                        g.SetColor(Graphics.GetColorOfRGB(188, 210, 249));
                        g.FillRect(boxx + 30 + 1, boxy + 1, length2, length - 2);
                        int length3 = AppData.ClampMax((chara.estimation_ * length2) / (chara.GetEstimationMax() - 1), length2);
                        g.SetColor(Graphics.GetColorOfRGB(255, 135, 0));
                        g.FillRect(boxx + 30 + 1, boxy + 1, length3, length - 2);
                    }
                    // Each row takes 13 + 6 + 3 = 22 pixels in total.
                    boxy += 6 + length;

                    // list2_ counts, per row index, how many frames a new character has been
                    // visible. The count is kept outside this method.
                    if (chara != null && chara.new_)
                    {
                        list2_[num]++;
                    }
                }

                boxy = GetBoxFooterY(ret[WNDRET_BOX_BOTTOM]);
                Character chara2 = null;
                // The footer reads list1_[select_], so select_ must index list1_. The -1 entry
                // leaves chara2 null and blanks the footer values.
                if (list1_[select_] != -1)
                {
                    chara2 = apdat_.characters_[list1_[select_]];
                }
                if (page_ == 0)
                {
                    g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
                    if (chara2 != null)
                    {
                        // A visitorEventType_ of -1 means the character has no visitor event, so
                        // no event text is drawn.
                        if (chara2.visitorEventType_ != -1)
                        {
                            g.DrawString(Character.VISITOREVENTSTR[chara2.visitorEventType_], boxx + (135 - boxx) / 2, boxy, Graphics.TOP | Graphics.HCENTER);
                        }
                    }
                }
                else
                {
                    int estWidth = 46;
                    apdat_.resCom_.DrawSeb(g, boxx - 10, boxy - 1, AppData.RESCOM_SEB_POPULARITY, 0);
                    int estX = boxx + 20;
                    apdat_.DrawFillArcRect(g, estX, boxy - 1, estWidth + 2, 13, 1, 255, 255, 255, 77, 62, 56);
                    if (chara2 != null)
                    {
                        apdat_.DrawNumImage(g, AppData.RESCOM_SEB_NUM10, JString.ValueOf(chara2.popularity_), estX + estWidth / 2, boxy + 1, 0, Graphics.TOP | Graphics.HCENTER);
                    }
                }
                g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
                g.DrawString("宿泊 ", 145, boxy);
                g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
                g.DrawString((chara2 != null) ? LT("<0> 回", chara2.lodgingCount_) : string.Empty, ret[WNDRET_BOX_RIGHT] - 5, boxy, Graphics.TOP | Graphics.RIGHT);
            }
            else if (type_ == TYPE_PURCHASE)
            {
                int wndFlags = WNDFLAG_BOX;
                int[] ret = DrawWindow(g, AppData.WINDOW17_WIDTH, AppData.WINDOW17_HEIGHT, "アイテムの購入", 8, 24, 21, 80, wndFlags);
                int boxx = ret[WNDRET_BOX_LEFT] + 10;
                int boxy = GetBoxHeaderY(ret[WNDRET_BOX_TOP]);

                // ary1_ holds item ids boxed as JInteger. The scroll range is its size, and
                // SHOW_TRADE_H rows are visible.
                DrawScroll(g, ret, ary1_.Size(), SHOW_TRADE_H, 0, TOUCH_COMMAND);
                g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
                g.DrawString("価格", ret[WNDRET_BOX_RIGHT] - 10, boxy, Graphics.TOP | Graphics.RIGHT);
                g.DrawString("在庫", ret[WNDRET_BOX_RIGHT] - 80 + 9, boxy, Graphics.TOP | Graphics.RIGHT);

                g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
                g.DrawString("合計", boxx, boxy);
                g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
                g.DrawString(LT("<0>種類", ary1_.Size()), boxx + 65, boxy, Graphics.TOP | Graphics.RIGHT);

                boxy = ret[WNDRET_BOX_TOP] + 7;
                for (int i = scrollValue_; i < scrollValue_ + SHOW_TRADE_H; i++)
                {
                    if (i >= ary1_.Size())
                    {
                        break;
                    }
                    // Each visible row unboxes the id and looks up its ItemData.
                    int itemId = ((JInteger)ary1_.ElementAt(i)).IntValue();
                    ItemData item = apdat_.itemData_[itemId];

                    if (select_ == i)
                    {
                        g.SetColor(Graphics.GetColorOfRGB(200, 200, 255));
                        g.FillRect(boxx - 1, boxy - 1, ret[WNDRET_BOX_RIGHT] - 10 - boxx + 2, 14);
                    }
                    GameView.AddTouch(g, TOUCH_CUSTOMER_TARGET_VALUE, boxx - 1, boxy - 1, ret[WNDRET_BOX_RIGHT] - 10 - boxx + 2, 14, TOUCH_COMMAND | i, TouchOption.Create(AppData.TOUCH_FLAG_CANCEL));

                    g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
                    g.DrawString(LF("10,,+1"), item.name_, boxx + 20, boxy);
                    int cost = item.GetPurchaseCost();
                    g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));

                    // The price turns red when the saved money is below the purchase cost. The
                    // comparison is between the saved money value and the int cost.
                    if (apdat_.save_.lngs[AppData.SAVEL_MONEY] < cost)
                    {
                        g.SetColor(Graphics.GetColorOfRGB(200, 0, 0));
                    }
                    g.DrawString(LF("10,,+1"), YEN("円", cost), ret[WNDRET_BOX_RIGHT] - 10, boxy, Graphics.TOP | Graphics.RIGHT);

                    apdat_.DrawIcon(g, boxx, boxy - 3, item.icon_);

                    if (item.new_)
                    {
                        apdat_.resCom_.DrawSeb(g, boxx - 6, boxy - 2, AppData.RESCOM_SEB_NEW);
                    }
                    // saleNum_ is -1 when no stock number applies. Unique items never show a stock
                    // number.
                    if (item.saleNum_ != -1)
                    {
                        if (!item.Check(ItemData.FLAG_UNIQUE))
                        {
                            apdat_.DrawNumImage(g, AppData.RESCOM_SEB_NUM11, JString.ValueOf(item.saleNum_), ret[WNDRET_BOX_RIGHT] - 80, boxy + 2, 0, Graphics.TOP | Graphics.RIGHT);
                        }
                    }
                    if (select_ == i)
                    {
                        apdat_.resCom_.seb[AppData.RESCOM_SEB_FINGER_R].Draw(g, boxx - 10, boxy + 6, apdat_.resCom_.img);
                    }
                    boxy += 16;

                    // list2_ is indexed by item id here, not by row, and counts frames that the
                    // item was shown as new.
                    if (item.new_)
                    {
                        list2_[item.id_]++;
                    }
                }

                // With no items, an out-of-stock message is drawn at the row position reached
                // after the loop, which is the first row.
                if (ary1_.Size() == 0)
                {
                    g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
                    g.DrawString("在庫切れです", 120, boxy, Graphics.TOP | Graphics.HCENTER);
                }

                // The detail area sits 37 pixels above the bottom of the box and is topped by a
                // divider line.
                boxy = ret[WNDRET_BOX_BOTTOM] - 21 - 16;
                g.SetColor(Graphics.GetColorOfRGB(206, 187, 153));
                g.DrawLine(ret[WNDRET_BOX_LEFT] + 2, boxy, ret[WNDRET_BOX_RIGHT] - 3, boxy);

                boxy += 4;

                ItemData item2 = null;
                // select_ is checked against the list size, so an empty list or an out-of-range
                // selection leaves the detail area blank.
                if (select_ < ary1_.Size())
                {
                    item2 = apdat_.itemData_[((JInteger)ary1_.ElementAt(select_)).IntValue()];
                }

                if (item2 != null)
                {
                    if (item2.category_ == CategoryData.ID_ITEM)
                    {
                        TextLayout.Draw(LF("10,,+1"), g, item2.explain_, ret[WNDRET_BOX_LEFT] + 10, boxy, ret[WNDRET_BOX_RIGHT] - ret[WNDRET_BOX_LEFT] - 20, 32, Graphics.GetColorOfRGB(30, 30, 30), 4, 0);
                    }
                    else
                    {
                        TextLayout.Draw(LF("10,,+1"), g, item2.explain_, ret[WNDRET_BOX_LEFT] + 10, boxy, ret[WNDRET_BOX_RIGHT] - ret[WNDRET_BOX_LEFT] - 20, 32, Graphics.GetColorOfRGB(30, 30, 30), 4, 0);
                    }

                    // Owned counts are shown only for non-unique items. Build-category items read
                    // the owned chip-model count, using the id found at purchaseScript_[0][1],
                    // while other items read stock_.
                    if (!item2.Check(ItemData.FLAG_UNIQUE))
                    {
                        g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
                        g.DrawString(LF("-1,+10"), "所有数", 130, boxy + 16);
                        int stock = apdat_.stock_[item2.id_];
                        if (item2.category_ == CategoryData.ID_BUILD)
                        {
                            stock = apdat_.haveChipModels_[item2.purchaseScript_[0][1]];
                        }
                        g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
                        g.DrawString(LT("", stock), ret[WNDRET_BOX_RIGHT] - 10, boxy + 16, Graphics.TOP | Graphics.RIGHT);
                    }
                }

                boxx = ret[WNDRET_BOX_LEFT] + 5;
                boxy = GetBoxFooterY(ret[WNDRET_BOX_BOTTOM]);
                g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
                g.DrawString("決定キーで購入します", 120, boxy, Graphics.TOP | Graphics.HCENTER);
            }
            else if (type_ == TYPE_VIDEO)
            {
                // The video-reward window lists the reward odds as fixed text, then shows either a
                // watch button or a countdown.
                int wndFlags = WNDFLAG_BOX;
                int[] ret = DrawWindow(g, AppData.WINDOW18_WIDTH, AppData.WINDOW18_HEIGHT, "看视频拿奖励", 8, 24, 21, 80, wndFlags);
                int boxy = GetBoxHeaderY(ret[WNDRET_BOX_TOP]);
                g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
                g.DrawString("观看视频广告随机获得奖励物品", 120, boxy, Graphics.TOP | Graphics.HCENTER);
                boxy = ret[WNDRET_BOX_TOP] + 7 + 2;

                g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
                g.DrawString("奖励物品种类及概率公示：", 120, boxy, Graphics.TOP | Graphics.HCENTER);
                g.DrawString("200金钱：50%， 山泉水：10%", 120, boxy+15, Graphics.TOP | Graphics.HCENTER);
                g.DrawString("灵芝，秋葵，海产品：6%", 120, boxy + 30, Graphics.TOP | Graphics.HCENTER);
                g.DrawString("牛奶，蜂蜜，蘑菇：4%", 120, boxy + 45, Graphics.TOP | Graphics.HCENTER);
                g.DrawString("瓷器，水墨画：4%", 120, boxy + 60, Graphics.TOP | Graphics.HCENTER);
                g.DrawString("陶器，屏风：1%", 120, boxy + 75, Graphics.TOP | Graphics.HCENTER);

                // spanTime starts as a zero duration and is replaced by the time since the saved
                // start time, when one exists in PlayerPrefs.
                TimeSpan spanTime;
                spanTime = new TimeSpan();
                int waitSeconds = 0;
                int nextPlayTime = (spanTime.Seconds + (spanTime.Minutes * 60));
                if (UnityEngine.PlayerPrefs.HasKey("Video_StartTime"))
                {
                    // The stored value is parsed with Convert.ToDateTime, so it must be a
                    // date-time string in a format the current culture accepts.
                    DateTime lastPlayTime = Convert.ToDateTime(UnityEngine.PlayerPrefs.GetString("Video_StartTime"));
                    spanTime = DateTime.Now.Subtract(lastPlayTime);
                }

                // The watch button appears when no start time is saved, or when the elapsed
                // seconds plus minutes times 60 reach waitSeconds. The hours and days of the span
                // are not part of this sum.
                if (!UnityEngine.PlayerPrefs.HasKey("Video_StartTime") || spanTime.Seconds + (spanTime.Minutes * 60) >= waitSeconds)
                {
                    g.SetColor(Graphics.GetColorOfRGB(0, 0, 0));
                    int[] cell = DrawCommand(g, "观看视频", 120, boxy + 120, Graphics.HCENTER, true, 1, true);
                    // The watch button's touch carries FormConfig.TYPE_VIDEO_END_GOT as its
                    // command.
                    GameView.AddTouch(g, TOUCH_VIDEO_END_VALUE, cell[0], cell[1], cell[2], cell[3], FormConfig.TYPE_VIDEO_END_GOT);
                }
                else
                {
                    g.SetColor(Graphics.GetColorOfRGB(178, 34, 34));
                    // Otherwise the remaining seconds, waitSeconds minus the elapsed seconds, are
                    // shown in red.
                    g.DrawString("还剩"+ (waitSeconds - (spanTime.Seconds + (spanTime.Minutes * 60))).ToString() + "秒可再次观看", 120, boxy + 95, Graphics.TOP | Graphics.HCENTER);
                }
            }
            else if (type_ == TYPE_VIDEO_END)
            {
                int wndFlags = WNDFLAG_BOX;
                int[] ret = DrawWindow(g, AppData.WINDOW18_WIDTH, AppData.WINDOW18_HEIGHT, "视频奖励", 8, 24, 21, 80, wndFlags);
                int boxy = GetBoxHeaderY(ret[WNDRET_BOX_TOP]);
                g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
                g.DrawString("恭喜获得激励视频奖励", 120, boxy, Graphics.TOP | Graphics.HCENTER);
                boxy = ret[WNDRET_BOX_TOP] + 7 + 2;

                g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
                g.DrawString("恭喜获得了奖励：", 120, boxy, Graphics.TOP | Graphics.HCENTER);
                // The reward text is selected by AppData.rewardNum, which is set elsewhere before
                // this form is shown.
                g.DrawString(AppData.rewardStr[AppData.rewardNum], 120, boxy+30, Graphics.TOP | Graphics.HCENTER);

                ItemData item = apdat_.itemData_[18];
                // The icon comes from the fixed item entry 18, whatever reward was given.
                apdat_.resCom_.DrawSeb(g, 112, boxy + 65, AppData.RESCOM_SEB_ICON, item.icon_);

                g.SetColor(Graphics.GetColorOfRGB(0, 0, 0));
                int[] cell2 = DrawCommand(g, "好的", 120, boxy + 120, Graphics.HCENTER, true, 1, true);
                GameView.AddTouch(g, TOUCH_VIDEO_END_VALUE, cell2[0], cell2[1], cell2[2], cell2[3], FormConfig.TYPE_VIDEO_END_TORETURN);
            }
            else if (type_ == TYPE_EFFORT)
            {
                int wndFlags = WNDFLAG_BOX;
                // The achievement map stacks images. First the base image, then one overlay for
                // every effortSave entry above 1, each stretched over the box below the header.
                int[] ret = DrawWindow(g, AppData.WINDOW18_WIDTH, AppData.WINDOW18_HEIGHT, LT("八方来客图"), 8, 24, 21, 80, wndFlags);

                g.DrawScaledImage(apdat_.resCom_.img[107], ret[WNDRET_BOX_RIGHT] - 54, ret[WNDRET_BOX_TOP] - 65, 63, 22, 0, 0, 63, 22);
                // A help button in the top-right corner registers FormConfig.TYPE_HELP_BUTTON.
                GameView.AddTouch(g, TOUCH_VIDEO_END_VALUE, ret[WNDRET_BOX_RIGHT] - 54, ret[WNDRET_BOX_TOP] - 65, 63, 22, FormConfig.TYPE_HELP_BUTTON);

                int boxy = GetBoxHeaderY(ret[WNDRET_BOX_TOP]);
                boxy = ret[WNDRET_BOX_TOP] + 7 + 2;

                g.DrawScaledImage(apdat_.resCom_.img[100], ret[WNDRET_BOX_LEFT], GetBoxHeaderY(ret[WNDRET_BOX_TOP]), ret[WNDRET_BOX_RIGHT] - ret[WNDRET_BOX_LEFT], ret[WNDRET_BOX_BOTTOM] - GetBoxHeaderY(ret[WNDRET_BOX_TOP]), 0, 0, 450, 265);
                for (int i = 0; i < GameForm.effortSave.Length; i++)
                {
                    if (GameForm.effortSave[i] > 1)
                    {
                        g.DrawScaledImage(apdat_.resCom_.img[GameForm.effortImageNum[i]], ret[WNDRET_BOX_LEFT], GetBoxHeaderY(ret[WNDRET_BOX_TOP]), ret[WNDRET_BOX_RIGHT] - ret[WNDRET_BOX_LEFT], ret[WNDRET_BOX_BOTTOM] - GetBoxHeaderY(ret[WNDRET_BOX_TOP]), 0, 0, 450, 265);
                    }
                }

                // The first effortSave entry equal to 1 gets a claim button, and the method
                // returns at once. Before that, each entry not equal to 1 draws the progress text
                // again at the same spot.
                for (int i = 0; i < GameForm.effortSave.Length; i++)
                {
                    if (GameForm.effortSave[i] == 1)
                    {
                        g.SetColor(Graphics.GetColorOfRGB(0, 0, 0));
                        int[] cell = DrawCommand(g, "领取“" + GameForm.effortName[i] + "”解锁奖励", 120, boxy + 120, Graphics.HCENTER, true, 1, true);
                        // The claim command is FormConfig.TYPE_EFFORT_GET ORed with the entry
                        // index, which tells the handler which reward to grant.
                        GameView.AddTouch(g, TOUCH_VIDEO_END_VALUE, cell[0], cell[1], cell[2], cell[3], FormConfig.TYPE_EFFORT_GET | i);
                        return;
                    }
                    else
                    {
                        g.SetColor(Graphics.GetColorOfRGB(0, 0, 0));
                        g.DrawString("解锁进度:" + apdat_.save_.ints[AppData.SAVEI_EFFORT_EFFORTNUM].ToString() + "/" + 6, 120, boxy + 120, Graphics.HCENTER);
                    }
                }
            }
            else if (type_ == TYPE_EFFORT_END)
            {
                int wndFlags = WNDFLAG_BOX;
                int[] ret = DrawWindow(g, AppData.WINDOW18_WIDTH, AppData.WINDOW18_HEIGHT, "成就奖励", 8, 24, 21, 80, wndFlags);
                int boxy = GetBoxHeaderY(ret[WNDRET_BOX_TOP]);
                g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
                g.DrawString("恭喜获得成就奖励", 120, boxy, Graphics.TOP | Graphics.HCENTER);
                boxy = ret[WNDRET_BOX_TOP] + 7 + 2;

                g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
                g.DrawString("恭喜获得了奖励：", 120, boxy, Graphics.TOP | Graphics.HCENTER);
                // The reward label and the chip shown below it are both selected by
                // effortRewardBuildStringNum.
                g.DrawString(AppData.effortRewardBuildString[AppData.effortRewardBuildStringNum], 120, boxy + 20, Graphics.TOP | Graphics.HCENTER);

                // The chip model index is CHIP_TUBO_ROOM plus the reward number, so the reward
                // chips must be stored in consecutive order starting from that id.
                ChipModel chip = apdat_.chipModels_[AppData.CHIP_TUBO_ROOM + AppData.effortRewardBuildStringNum];
                apdat_.resChip_.DrawSeb(g, 90, boxy + 70, chip.seb_);

                g.SetColor(Graphics.GetColorOfRGB(0, 0, 0));
                int[] cell2 = DrawCommand(g, "好的", 120, boxy + 120, Graphics.HCENTER, true, 1, true);
                GameView.AddTouch(g, TOUCH_VIDEO_END_VALUE, cell2[0], cell2[1], cell2[2], cell2[3], FormConfig.TYPE_EFFORT_END_BACK);
            }
            else if (type_ == TYPE_SHUOMING)
            {
                // The help page lists six groups, each with its unlock state from isUnlock for its
                // own save index, and ends with a button that returns through Form60011.TYPE_BACK.
                int wndFlags = WNDFLAG_BOX;
                int[] ret = DrawWindow(g, AppData.WINDOW18_WIDTH, AppData.WINDOW18_HEIGHT, "说明", 8, 24, 21, 80, wndFlags);
                int boxy = GetBoxHeaderY(ret[WNDRET_BOX_TOP]);
                g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
                g.DrawString("成就解锁", 120, boxy, Graphics.TOP | Graphics.HCENTER);
                boxy = ret[WNDRET_BOX_TOP] + 7 + 2;

                g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
                g.DrawText(LF("8,,+1"), "玩家将以下群体的知名度提高到<co=000080>一定程度</co>时，将会点", ret[WNDRET_BOX_LEFT] + 10, boxy-5, 210, Graphics.LEFT);
                g.DrawText(LF("8,,+1"), "亮对应地图，并获得<co=000080>建筑奖励</co>哦~", ret[WNDRET_BOX_LEFT] + 10, boxy+7, 210, Graphics.LEFT);
                g.DrawString(LF("8,,+1"), "吐蕃（" + isUnlock(AppData.SAVEI_EFFORT_TUBO) + "）：吐蕃商人，吐蕃妇人", ret[WNDRET_BOX_LEFT] + 10, boxy+35, Graphics.LEFT);
                g.DrawString(LF("8,,+1"), "日本（" + isUnlock(AppData.SAVEI_EFFORT_RIBEN) + "）：遣唐使，留学僧", ret[WNDRET_BOX_LEFT] + 10, boxy+45, Graphics.LEFT);
                g.DrawString(LF("8,,+1"), "回鹘（" + isUnlock(AppData.SAVEI_EFFORT_HUIHU) + "）：游牧民，回鹘商人", ret[WNDRET_BOX_LEFT] + 10, boxy+55, Graphics.LEFT);
                g.DrawString(LF("8,,+1"), "大食（" + isUnlock(AppData.SAVEI_EFFORT_DASHI) + "）：大食商人，胡姬", ret[WNDRET_BOX_LEFT] + 10, boxy+65, Graphics.LEFT);
                g.DrawString(LF("8,,+1"), "骨伦国（" + isUnlock(AppData.SAVEI_EFFORT_GULUN) + "）：昆仑奴，南洋海盗", ret[WNDRET_BOX_LEFT] + 10, boxy+75, Graphics.LEFT);
                g.DrawString(LF("8,,+1"), "天竺（" + isUnlock(AppData.SAVEI_EFFORT_TIANZHU) + "）：天竺商人，天竺少女", ret[WNDRET_BOX_LEFT] + 10, boxy+85, Graphics.LEFT);

                g.SetColor(Graphics.GetColorOfRGB(0, 0, 0));
                int[] cell2 = DrawCommand(g, "明白了", 120, boxy + 120, Graphics.HCENTER, true, 1, true);
                GameView.AddTouch(g, TOUCH_VIDEO_END_VALUE, cell2[0], cell2[1], cell2[2], cell2[3], Form60011.TYPE_BACK);
            }
            else if (type_ == TYPE_INVEST_LIST)
            {
                int wndFlags = WNDFLAG_BOX;
                int[] ret = DrawWindow(g, AppData.WINDOW18_WIDTH, AppData.WINDOW18_HEIGHT, "投資計画の一覧", 8, 24, 21, 80, wndFlags);
                int boxx = ret[WNDRET_BOX_LEFT] + 10;
                int boxy = GetBoxHeaderY(ret[WNDRET_BOX_TOP]);

                // The invest list scrolls over list1_, which holds investData_ ids.
                DrawScroll(g, ret, list1_.Length, SHOW_INVEST_H, 0, TOUCH_COMMAND);

                g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
                g.DrawString("どの投資を実施しますか", 120, boxy, Graphics.TOP | Graphics.HCENTER);
                boxy = ret[WNDRET_BOX_TOP] + 7 + 2;

                // An empty list draws a no-investments message in place of rows.
                if (list1_.Length == 0)
                {
                    g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
                    g.DrawString("実行出来る投資がありません", 120, boxy, Graphics.TOP | Graphics.HCENTER);
                }

                for (int i = scrollValue_; i < scrollValue_ + SHOW_INVEST_H; i++)
                {
                    if (i >= list1_.Length)
                    {
                        break;
                    }
                    int investId = list1_[i];
                    InvestData invest = apdat_.investData_[investId];

                    if (select_ == i)
                    {
                        g.SetColor(Graphics.GetColorOfRGB(200, 200, 255));
                        g.FillRect(boxx - 1, boxy - 1, ret[WNDRET_BOX_RIGHT] - 10 - boxx + 1, 14);
                    }
                    GameView.AddTouch(g, TOUCH_CUSTOMER_TARGET_VALUE, boxx - 1, boxy - 1, ret[WNDRET_BOX_RIGHT] - 10 - boxx + 1, 14, TOUCH_COMMAND | i, TouchOption.Create(AppData.TOUCH_FLAG_CANCEL));

                    apdat_.DrawIcon(g, boxx, boxy - 3, invest.icon_);
                    if (invest.new_)
                    {
                        apdat_.resCom_.DrawSeb(g, boxx - 6, boxy - 2, AppData.RESCOM_SEB_NEW);
                    }
                    g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
                    g.DrawString(LF("10,,+1"), invest.name_, boxx + 20, boxy);
                    // Investments in development show their progress. For example, developTime_ 30
                    // of 120 gives 30*100/120 = 25%.
                    if (invest.state_ == InvestData.STATE_DEVELOP)
                    {
                        g.DrawString(LF("10,,+1"), ((invest.developTime_ * 100) / invest.developTimeMax_) + "%", ret[WNDRET_BOX_RIGHT] - 10, boxy, Graphics.TOP | Graphics.RIGHT);
                        // barx is the bar width from the name's left edge to the right margin. The
                        // green fill is scaled over barx-2 by the same development ratio.
                        int barx = ret[WNDRET_BOX_RIGHT] - 10 - (boxx + 20);
                        g.SetColor(Graphics.GetColorOfRGB(0, 0, 0));
                        g.FillRect(boxx + 20, boxy + 13, barx, 3);
                        g.SetColor(Graphics.GetColorOfRGB(16, 48, 16));
                        g.FillRect(boxx + 20 + 1, boxy + 13 + 1, barx - 2, 1);
                        int length4 = (invest.developTime_ * (barx - 2)) / invest.developTimeMax_;
                        if (length4 > 0)
                        {
                            g.SetColor(Graphics.GetColorOfRGB(100, 255, 100));
                            g.FillRect(boxx + 20 + 1, boxy + 13 + 1, length4, 1);
                        }
                    }
                    else if (invest.state_ == InvestData.STATE_FINDED)
                    {
                        // Investments not yet started show their cost, blue when affordable and
                        // red when the saved money is below it.
                        if (apdat_.save_.lngs[AppData.SAVEL_MONEY] >= invest.cost_)
                        {
                            g.SetColor(Graphics.GetColorOfRGB(0, 0, 200));
                        }
                        else
                        {
                            g.SetColor(Graphics.GetColorOfRGB(200, 0, 0));
                        }
                        g.DrawString(LF("10,,+1"), YEN("円", invest.cost_), ret[WNDRET_BOX_RIGHT] - 10, boxy, Graphics.TOP | Graphics.RIGHT);
                    }
                    else if (invest.state_ == InvestData.STATE_COMPLETE)
                    {
                        g.SetColor(Graphics.GetColorOfRGB(128, 128, 128));
                        g.DrawString(LF("10,,+1"), "完了", ret[WNDRET_BOX_RIGHT] - 10, boxy, Graphics.TOP | Graphics.RIGHT);
                    }
                    else if (invest.state_ == InvestData.STATE_EXECUTE)
                    {
                        g.DrawString(LF("10,,+1"), "実行中", ret[WNDRET_BOX_RIGHT] - 10, boxy, Graphics.TOP | Graphics.RIGHT);
                    }
                    if (select_ == i)
                    {
                        apdat_.resCom_.seb[AppData.RESCOM_SEB_FINGER_R].Draw(g, boxx - 10, boxy + 1, apdat_.resCom_.img);
                    }
                    boxy += 18;

                    // list2_ is indexed by the investment id and counts frames in which a new
                    // investment was shown.
                    if (invest.new_)
                    {
                        list2_[invest.id_]++;
                    }
                }

                boxx = ret[WNDRET_BOX_LEFT] + 5;
                boxy = GetBoxFooterY(ret[WNDRET_BOX_BOTTOM]);

                // The footer reads list1_[select_] only when the list is non-empty, so select_
                // must be a valid index whenever there are entries.
                if (list1_.Length > 0)
                {
                    InvestData invest2 = apdat_.investData_[list1_[select_]];
                    if (invest2.state_ == InvestData.STATE_COMPLETE)
                    {
                        g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
                        g.DrawString("その投資計画は完了しました", 120, boxy, Graphics.TOP | Graphics.HCENTER);
                    }
                    else
                    {
                        // The completion count runs from index 1, so investData_[0] is never
                        // counted.
                        int completeCount = 0;
                        for (int i = 1; i < apdat_.investData_.Length; i++)
                        {
                            if (apdat_.investData_[i].state_ == InvestData.STATE_COMPLETE)
                            {
                                completeCount++;
                            }
                        }
                        g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
                        g.DrawString2(LT("", completeCount), ret[WNDRET_BOX_RIGHT], boxy, Graphics.TOP | Graphics.RIGHT);
                    }
                }
            }
            else
            {
                // Every type_ not handled above is drawn by _draw3.
                _draw3(g);
            }
        }
    }
}
