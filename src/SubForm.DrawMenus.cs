/*
 * Draws the SubForm types that have their own layout here (dialog and save notice, talk, the
 * menus, event cards, config, manual, news, clear-point tally and the build catalogue) and passes
 * every other type to _draw2. Most branches call DrawWindow, which returns an int array of box
 * edges indexed by the WNDRET_ constants, and then place their content relative to that box. Each
 * branch registers its touch regions with GameView.AddTouch while drawing, so the regions always
 * match what is on screen. Some branches advance counters during drawing (frame_, eventAnim_,
 * workerFrame_), so the draw rate sets the pace of those animations. The lists and texts read here
 * are built elsewhere, partly in Init.
 */
using bririlin.unity.ui;
using bririlin.unity.surface;
using bririlin.unity.util;
using game;
using main;
using surface;

namespace form
{
    public partial class SubForm : MyFormBase
    {
        //=======================================================================
        // ・描画（_draw2 以降に描画分岐を持たない種類）
        //=======================================================================
        private void _draw(Graphics g)
        {
            // 最初の Update までは描かない（一覧などは Update で作られる）
            if (untilActiveHide_)
            {
                return;
            }
            // True when this form is frontmost. It hides the pointer finger on back forms and
            // stops event cards from drawing at all when covered.
            bool top = apdat_.IsTopForm(this);

            // These three types share one fixed-width text box with an optional row of buttons.
            if (type_ == TYPE_DIALOG || type_ == TYPE_NO_MYMENU || type_ == TYPE_SAVE)
            {
                // セーブ中はボタンを出さない
                bool buttons = type_ != TYPE_SAVE || saveState_ == 2;
                // The text is measured before the window is drawn so the window can fit it. With
                // buttons the window is textH + 64 high with a 32 px bottom margin, and without
                // them textH + 40 with 8 px. For example, textH 30 gives 94 with buttons.
                TextLayout lay = new TextLayout(false, false);
                lay.SetSize(172, 0);
                lay.SetLineSpace(4);
                lay.SetText(text_);
                int textH = lay.GetHeight();
                // Only the save notice gets a title; the other types pass an empty title.
                int[] r = DrawWindow(g, 200, textH + (buttons ? 64 : 40), type_ == TYPE_SAVE ? MENU_STR[MENU_SAVE] : string.Empty, 8, 8, buttons ? 32 : 8, WNDFLAG_BOX);
                TextLayout.Draw(g, text_, r[WNDRET_BOX_LEFT] + 6, r[WNDRET_BOX_TOP] + 4, r[WNDRET_BOX_WIDTH] - 12, textH, Graphics.GetColorOfRGB(30, 30, 30), 4, Graphics.HCENTER);
                if (buttons)
                {
                    int y = GetBoxFooterY(r[WNDRET_BOX_BOTTOM]) + 2;
                    int n = selectButtons_.Length;
                    for (int i = 0; i < n; i++)
                    {
                        // The buttons are centred in n equal slots across the box, with slot i
                        // centred at width*(2i+1)/(2n). For example, n = 2 and width 184 give
                        // offsets 46 and 138.
                        int x = r[WNDRET_BOX_LEFT] + r[WNDRET_BOX_WIDTH] * (2 * i + 1) / (2 * n);
                        g.SetColor(Graphics.GetColorOfRGB(0, 0, 0));
                        int[] cell = DrawCommand(g, selectButtons_[i], x, y, Graphics.HCENTER, true, 4, i == select_);
                        // The touch rectangle is the cell DrawCommand returns, and the tag
                        // TOUCH_COMMAND | i lets a tap be mapped back to the button index.
                        GameView.AddTouch(g, TOUCH_OK, cell[0], cell[1], cell[2], cell[3], TOUCH_COMMAND | i);
                    }
                }
            }
            else if (type_ == TYPE_TALK)
            {
                // The window title is the name of the character at humanCharaIndex_.
                data.Character c = apdat_.characters_[humanCharaIndex_];
                int[] r = DrawWindow(g, 232, 104, c.name_, 8, 8, 8, WNDFLAG_BOX);
                int faceX = r[WNDRET_BOX_LEFT] + 19;
                // Characters with talk_ >= 0 have their own talking face sprite; the others fall
                // back to their standing body sprite. The face frame loopCounter_ / 4 % 2 switches
                // between 0 and 1 every four loops and stays at 0 once the text has finished.
                if (c.talk_ >= 0)
                {
                    // 文字を出している間は口を動かす
                    apdat_.DrawResident(g, faceX, r[WNDRET_BOX_BOTTOM] - 2, AppData.RESRESIDENT_SEB_TALK, textLay_.IsEnd() ? 0 : loopCounter_ / 4 % 2, c.talk_);
                }
                else
                {
                    apdat_.DrawHuman(g, faceX, r[WNDRET_BOX_BOTTOM] - 8, AppData.RESBODY_STAND_D, 0, Human.TYPE_CUSTOMER, c);
                }
                // The text block is 172 px wide and ends 4 px inside the box's right edge.
                textLay_.Draw(g, r[WNDRET_BOX_RIGHT] - 4 - 172, r[WNDRET_BOX_TOP] + 6);
                // The push marker appears only after textLay_ has shown all of its text.
                if (textLay_.IsEnd())
                {
                    apdat_.resCom_.seb[AppData.RESCOM_SEB_PUSH].Draw(g, r[WNDRET_BOX_RIGHT] - 5, r[WNDRET_BOTTOM] - 5, apdat_.resCom_.img);
                }
                GameView.AddTouch(TOUCH_OK);
            }
            else if (type_ == TYPE_MAIN_MENU)
            {
                // Each menu family passes its own variant number to DrawMenu: 0 for the main menu,
                // 1 for the info, system and save menus, and 2 for the sort menu.
                DrawMenu(g, 0);
            }
            else if (type_ == TYPE_INFO_MENU || type_ == TYPE_SYSTEM_MENU || type_ == TYPE_SAVE_MENU)
            {
                DrawMenu(g, 1);
            }
            else if (type_ == TYPE_SORT_MENU)
            {
                DrawMenu(g, 2);
            }
            else if (type_ == TYPE_EVENT)
            {
                // A covered event card returns here, before frame_ or eventAnim_ are advanced, so
                // its animation pauses while another form is on top.
                if (!top)
                {
                    return;
                }
                // 種類: 0 幸運, 1 不幸, 2 客変動, 3 報告書, 4 報告書結果, 5 表彰
                string[] titles = { "幸運", "不幸", "客変動", "報告書", "報告書結果", "表彰" };
                // The event id indexes both resEvents_ and the six-entry titles array, so it must
                // lie in 0..5.
                int eventId = eventIds_[page_];
                ResourceManager res = resEvents_[eventId];
                apdat_.DrawWindow(g, 200, 170, 0, titles[eventId]);
                apdat_.DrawBox(g, 26, 54, 212, 199);
                int y = 56;
                // The background frame is drawn first; the character or replacement sprite is
                // drawn over it at the same spot.
                res.seb[RESHAPPY_SEB_BG].DrawFrame(g, 29, y + 2, res.img);
                int seb = RESHAPPY_SEB_CHARA;
                // Special and report-result events replace the character sprite with another one,
                // and the special event also draws a box behind it.
                if (eventId == EVENT_SPECIAL)
                {
                    res.DrawSeb(g, 120, y + 42, RESSPECIAL_SEB_BOX);
                    seb = RESSPECIAL_SEB_MINIHAPPY;
                }
                else if (eventId == EVENT_REPORT_RESULT)
                {
                    seb = RESRESULT_SEB_TV;
                }
                // The frame advances once per draw and wraps at the sprite's frame count. For
                // example, with 4 frames it runs 0, 1, 2, 3, 0.
                res.seb[seb].DrawFrame(g, 29, y + 2, res.img, eventAnim_[0]);
                eventAnim_[0] = (eventAnim_[0] + 1) % res.seb[seb].GetMaxFrame();

                // 本文は上から流れて出る
                frame_++;
                // The clip grows 3 px per frame up to 49 px, so the text is uncovered from the top
                // down. At frame 16 the clip is 48; at frame 17 it is 51, clamped to 49, which is
                // the same frame at which the push marker and touch appear.
                g.SetClip(28, y + 90, 182, AppData.ClampMax(frame_ * 3, 49));
                TextLayout.Draw(g, eventTexts_[page_], 28, y + 90, 182, 44, Graphics.GetColorOfRGB(37, 35, 54), 4, 34);
                g.ClearClip();
                if (frame_ >= 17)
                {
                    apdat_.resCom_.seb[AppData.RESCOM_SEB_PUSH].Draw(g, 203, y + 145, apdat_.resCom_.img);
                    GameView.AddTouch(TOUCH_OK);
                }
            }
            else if (type_ == TYPE_CONFIG)
            {
                int[] r = DrawWindow(g, AppData.WINDOW1_WIDTH, AppData.WINDOW1_HEIGHT, MENU_STR[MENU_CONFIG], 8, 8, 21, WNDFLAG_BOX);
                int x = r[WNDRET_BOX_LEFT] + 10;
                // The value column starts 84 px right of the labels and runs to 10 px inside the
                // box's right edge.
                int vx = x + 84;
                int vw = r[WNDRET_BOX_RIGHT] - 10 - vx;
                int y = r[WNDRET_BOX_TOP] + 8;
                // The currency option is usable only when the language code is ja-JP or en-US.
                bool currency = Language.GetLanguageCode() == "ja-JP" || Language.GetLanguageCode() == "en-US";
                for (int i = 0; i < CONFIG_NAMES.Length; i++, y += 24)
                {
                    // Update と同じく、表示上の値に直す
                    int val = GetTouchValue(CONFIG_VALUES[i], 0);
                    // Reversed options store the opposite of a two-state value, so 0 and 1 are
                    // swapped for display.
                    if (CONFIG_VALUE_REVERSE[i])
                    {
                        val = (val + 1) % 2;
                    }
                    if (i == CONFIG_ORIENTATION)
                    {
                        // Orientation is stored as -1 or as an actual orientation value; -1 shows
                        // as choice 0 and anything else as choice 1.
                        val = (val == -1) ? 0 : 1;
                    }
                    // The speed option stays greyed out until the SYSSAVEI_OPEN_HIGHSPEED system
                    // flag is nonzero.
                    bool enable = (i != CONFIG_CURRENCY || currency) &&
                        !(i == CONFIG_SPEED && apdat_.sysSave_.ints[AppData.SYSSAVEI_OPEN_HIGHSPEED] == 0);
                    int color = enable ? Graphics.GetColorOfRGB(30, 30, 30) : Graphics.GetColorOfRGB(128, 128, 128);
                    if (select_ == i)
                    {
                        g.SetColor(Graphics.GetColorOfRGB(200, 200, 255));
                        // The highlight bar covers only the label column, 4 px short of the value
                        // column.
                        g.FillRect(x - 1, y - 1, vx - x - 4, 14);
                        if (top)
                        {
                            apdat_.resCom_.seb[AppData.RESCOM_SEB_FINGER_R].Draw(g, x - 10, y + 6, apdat_.resCom_.img, -1);
                        }
                    }
                    g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
                    g.DrawString(LT(CONFIG_NAMES[i]), x, y);
                    // BGM and SE show a meter plus a number; the other options show the name of
                    // the current value.
                    if (i == CONFIG_BGM || i == CONFIG_SE)
                    {
                        DrawMeter(g, vx, y + 2, val * 8, 40);
                        DrawInputValue(g, vx + vw, y, val, false, select_ == i, color, 1);
                    }
                    else
                    {
                        g.SetColor(color);
                        g.DrawString(LT(CONFIG_VALUE_NAMES[i][val]), vx + vw / 2, y, Graphics.HCENTER);
                    }
                    // The label touch is still registered for a disabled speed option, but not for
                    // currency in other languages.
                    if (i != CONFIG_CURRENCY || currency)
                    {
                        GameView.AddTouch(g, TOUCH_LSOFT, x - 1, y - 1, vx - x - 4, 14, TOUCH_COMMAND | i);
                    }
                    // Disabled options get no value touches, so their value cannot be changed by
                    // tapping.
                    if (!enable)
                    {
                        continue;
                    }
                    // 値の左半分で一つ前、右半分で一つ後の値にする
                    for (int d = -1; d <= 1; d += 2)
                    {
                        // The neighbouring value wraps around. Adding CONFIG_VALUE_MAX first keeps
                        // the operand non-negative, because C# % keeps the sign. For example, with
                        // max 3, val 0 and d = -1 give 2, and val 2 and d = +1 give 0.
                        int v = (val + d + CONFIG_VALUE_MAX[i]) % CONFIG_VALUE_MAX[i];
                        // The neighbour is turned back into stored form with the same mappings
                        // used for display. For orientation, 0 becomes -1 and 1 becomes the app's
                        // current orientation.
                        if (CONFIG_VALUE_REVERSE[i])
                        {
                            v = (v + 1) % 2;
                        }
                        if (i == CONFIG_ORIENTATION)
                        {
                            v = (v == 0) ? -1 : app_.GetOrientation();
                        }
                        // (d + 1) / 2 is 0 for the left half and 1 for the right half, so the two
                        // touches split the value column at vw / 2. Each touch carries the
                        // option's value code and the target value v.
                        GameView.AddTouch(g, TOUCH_OK, vx + (d + 1) / 2 * (vw / 2), y - 1, vw / 2, 14, Tv(CONFIG_VALUES[i], v));
                    }
                }
            }
            else if (type_ == TYPE_MANUAL)
            {
                int[] r = DrawWindow(g, AppData.WINDOW1_WIDTH, AppData.WINDOW1_HEIGHT, MENU_STR[MENU_TUTORIAL], 8, 8, 21, WNDFLAG_BOX, page_, apdat_.manualTexts_.Length);
                // The text is centred on x = 120 using the same widths Init gives the manual
                // layout: 146 for Japanese and 186 otherwise.
                textLay_.Draw(g, 120 - (Jp() ? 146 : 186) / 2, r[WNDRET_BOX_TOP] + 8);
            }
            else if (type_ == TYPE_NEWS)
            {
                int lines = NEWS_LINES;
                // Thai gets one extra line per news page.
                if (Language.GetLanguageCode() == "th")
                {
                    lines = NEWS_LINES + 1;
                }
                // One page is line step × lines high, and the window is that height plus 52.
                int pageH = textLay_.GetLineStep() * lines;
                int[] r = DrawWindow(g, 180, pageH + 52, "ゆけむり通信", 8, 8, 21, WNDFLAG_BOX, page_, pagesNum_);
                int x = 120 - 146 / 2;
                int y = r[WNDRET_BOX_TOP] + 4;
                // 今のページの行だけを見せる
                g.SetClip(x, y, 146, pageH);
                // The whole text is shifted up by page_ × pageH and clipped to one page, so only
                // the current page's lines show. For example, page 2 with pageH 120 draws at y -
                // 240.
                textLay_.Draw(g, x, y - page_ * pageH);
                g.ClearClip();
                apdat_.resCom_.seb[AppData.RESCOM_SEB_PUSH].Draw(g, r[WNDRET_BOX_RIGHT] - 5, r[WNDRET_BOTTOM] - 5, apdat_.resCom_.img);
                GameView.AddTouch(TOUCH_OK);
            }
            else if (type_ == TYPE_WAIT)
            {
            }
            else if (type_ == TYPE_CLEARPOINT)
            {
                int[] r = DrawWindow(g, AppData.WINDOW1_WIDTH, AppData.WINDOW1_HEIGHT, "ｸﾘｱﾎﾟｲﾝﾄ " + (page_ + 1) + "/" + POINT_PAGE.Length, 8, 8, 21, WNDFLAG_BOX);
                int x = r[WNDRET_BOX_LEFT] + 10;
                int right = r[WNDRET_BOX_RIGHT] - 10;
                int y = r[WNDRET_BOX_TOP] + 7;
                // POINT_PAGE holds the end index of each page. Later pages start where the
                // previous page ended and first show that page's last row, edItems_[first - 1], in
                // red as the carried subtotal.
                int first = 0;
                if (page_ > 0)
                {
                    // 前のページの小計を持ち越す
                    first = POINT_PAGE[page_ - 1];
                    g.SetColor(Graphics.GetColorOfRGB(200, 60, 60));
                    g.DrawString(edItems_[first - 1], right, y, Graphics.RIGHT);
                    y += 16;
                }
                // 数え終わった行と、数えている行 (select_)
                for (int i = first; i < POINT_PAGE[page_] && i <= select_; i++)
                {
                    // Subtotal rows get an extra 6 px gap and insert edEffectPoints_ into their
                    // label template.
                    if (i == POINT_TOTAL1 || i == POINT_TOTAL2)
                    {
                        y += 6;
                        g.SetColor(Graphics.GetColorOfRGB(200, 60, 60));
                        g.DrawString(StringUtil.Replace(LT(POINT_STR[i]), "<0>", Comma(edEffectPoints_[i])), right, y, Graphics.RIGHT);
                    }
                    else
                    {
                        g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
                        g.DrawString(edItems_[i], x, y);
                        // For items that span several lines, y moves to the item's last line so
                        // the points are printed beside it.
                        y += (POINT_LINES[i] - 1) * 16;
                        g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
                        g.DrawString(Comma(edEffectPoints_[i]) + "P", right, y, Graphics.RIGHT);
                    }
                    y += 16;
                }
                // The push marker appears once select_ has passed the end of this page.
                if (select_ >= POINT_PAGE[page_])
                {
                    apdat_.resCom_.seb[AppData.RESCOM_SEB_PUSH].Draw(g, r[WNDRET_BOX_RIGHT] - 5, r[WNDRET_BOTTOM] - 5, apdat_.resCom_.img);
                }
                GameView.AddTouch(TOUCH_OK);
            }
            else if (type_ == TYPE_BUILD)
            {
                const int scrollNum = 3;
                // 開く演出 (Update はこれが終わってからキーを受け付ける)
                if (frame_ < scrollNum)
                {
                    frame_++;
                    // (n + 1) / 2 rounds up to whole rows of two. For example, 5 items give 3 rows
                    // and a maximum scroll of 2. The value is recomputed on each of the three
                    // opening frames.
                    scrollMaximum_ = (buildList_[buildCategory_].Length + 1) / 2 - 1;
                }
                // The extra 16 px of top margin leaves room for the tab row.
                int[] r = DrawWindow(g, AppData.WINDOW1_WIDTH, AppData.WINDOW1_HEIGHT, MENU_STR[MENU_BUILD], 8, 8 + 16, 21, WNDFLAG_BOX);
                int boxW = r[WNDRET_BOX_WIDTH] - 1;
                DrawScroll(g, r, scrollMaximum_ + 1, scrollNum, 0, -1);

                // タブと左右の矢印
                string[] tabs = { "環境", "工房", "観光" };
                int tabY = GetBoxHeaderY(r[WNDRET_BOX_TOP]);
                for (int c = 0; c < BCATEGORY_END; c++)
                {
                    // The tabs are centred at x = 60, 120 and 180 for c = 0, 1 and 2.
                    int tx = 120 + (c - 1) * 60;
                    if (c == buildCategory_)
                    {
                        g.SetColor(Graphics.GetColorOfRGB(200, 200, 255));
                        g.FillRect(tx - 28, tabY - 1, 56, 15);
                        g.SetColor(Graphics.GetColorOfRGB(2, 10, 28));
                    }
                    else
                    {
                        g.SetColor(Graphics.GetColorOfRGB(104, 120, 131));
                    }
                    g.DrawString(tabs[c], tx, tabY, Graphics.HCENTER);
                    GameView.AddTouch(g, TOUCH_BUILDTAB, tx - 28, tabY - 1, 56, 15, TouchComponent.TYPE_BUILDTAB | c);
                }
                // loopCounter_ % 20 / 5 runs 0 to 3, so the left arrow moves left and the right
                // arrow moves right in a loop. The arrows map to the left and right keys.
                GameView.AddTouch(g, TOUCH_SCRCROSS, r[WNDRET_LEFT] + 4 - loopCounter_ % 20 / 5, tabY - 1, apdat_.resCom_.seb[AppData.RESCOM_SEB_BARW], 3, GameView.KEYID_LEFT);
                GameView.AddTouch(g, TOUCH_SCRCROSS, r[WNDRET_RIGHT] - 20 + loopCounter_ % 20 / 5, tabY - 1, apdat_.resCom_.seb[AppData.RESCOM_SEB_BARW], 1, GameView.KEYID_RIGHT);

                // 2列の升目 (scrollValue_ 行目から scrollNum 行)
                int[][] list = buildList_[buildCategory_];
                int cellW = boxW / 2;
                int cellH = (r[WNDRET_BOX_HEIGHT] - 1) / scrollNum;
                // The demolition worker animation advances once per draw and wraps at that
                // sprite's frame count.
                workerFrame_ = (workerFrame_ + 1) % apdat_.resGame_.seb[AppData.RESGAME_SEB_DESTRUCT].GetMaxFrame();
                for (int row = 0; row < scrollNum; row++)
                for (int col = 0; col < 2; col++)
                {
                    // There are two cells per row. For example, scrollValue_ 1, row 0 and col 1
                    // give index 3.
                    int index = (scrollValue_ + row) * 2 + col;
                    int cx = r[WNDRET_BOX_LEFT] + col * cellW;
                    int cy = r[WNDRET_BOX_TOP] + row * cellH;
                    if (index == select_)
                    {
                        g.SetColor(Graphics.GetColorOfRGB(200, 200, 255));
                        g.FillRect(cx + 1, cy + 1, cellW - 2, cellH - 2);
                    }
                    // The touch is registered before the bounds check, so empty cells past the end
                    // of the list can still be tapped.
                    GameView.AddTouch(g, TOUCH_LSOFT, cx, cy, cellW, cellH, TOUCH_COMMAND | index);
                    if (index >= list.Length)
                    {
                        continue;
                    }
                    int[] item = list[index];
                    // An entry {-1} is the demolition cell. Any other entry is {owned count, model
                    // index}, and the owned count is shown as the remaining number for unique
                    // models.
                    if (item[0] == -1)
                    {
                        // 撤去
                        apdat_.resGame_.DrawSeb(g, cx + 24, cy + cellH - 8, AppData.RESGAME_SEB_DESTRUCT, workerFrame_);
                        g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
                        g.DrawString("撤去", cx + 48, cy + 4);
                    }
                    else
                    {
                        data.ChipModel model = apdat_.chipModels_[item[1]];
                        // The model picture is clipped to the 46 px at the left of the cell.
                        g.SetClip(cx + 1, cy + 1, 46, cellH - 2);
                        apdat_.DrawChipModel(g, model, cx + 24 - Map.STEP_X, cy + cellH - 4 - Map.SIZE_H, false);
                        g.ClearClip();
                        if (model.new_)
                        {
                            apdat_.resCom_.DrawSeb(g, cx + 2, cy + 2, AppData.RESCOM_SEB_NEW);
                        }
                        g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
                        g.DrawString(LF("10,,+1"), model.name_, cx + 48, cy + 4);
                        // The price turns red when it is more than the current money.
                        g.SetColor(model.price_ > apdat_.save_.lngs[AppData.SAVEL_MONEY] ? Graphics.GetColorOfRGB(200, 0, 0) : Graphics.GetColorOfRGB(60, 100, 200));
                        g.DrawString(LF("10,,+1"), YEN("円", model.price_), cx + cellW - 4, cy + 18, Graphics.RIGHT);
                        if (model.Check(data.ChipModel.FLAG_UNIQUE))
                        {
                            g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
                            g.DrawString(LF("10,,+1"), LT("残り<0>", item[0]), cx + cellW - 4, cy + 31, Graphics.RIGHT);
                        }
                    }
                    if (index == select_ && top)
                    {
                        apdat_.resCom_.seb[AppData.RESCOM_SEB_FINGER_R].Draw(g, cx + 2, cy + cellH / 2, apdat_.resCom_.img, -1);
                    }
                }
                g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
                g.DrawString("資金", r[WNDRET_BOX_LEFT] + 10, GetBoxFooterY(r[WNDRET_BOX_BOTTOM]));
                g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
                g.DrawString(YEN("円", apdat_.save_.lngs[AppData.SAVEL_MONEY]), r[WNDRET_BOX_RIGHT] - 10, GetBoxFooterY(r[WNDRET_BOX_BOTTOM]), Graphics.RIGHT);
            }
            else
            {
                _draw2(g);
            }
        }
    }
}
