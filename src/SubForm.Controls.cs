/*
 * Runs the pop-up menus, lists and build-category tabs of a sub form. Menu entries are appended as
 * {id, state} pairs. FrameMenu advances an opening animation counter each frame and reads keys,
 * while DrawMenu draws every entry scaled by that same counter and registers one touch area per
 * row. The fields select_, scrollValue_ and buildCategory_ are shared by the key handling, the
 * scroll helpers and the touch value accessors. The accessors read and write these fields by
 * touch-type group, so a tap and a key press move the same cursor. Event images and jingles are
 * loaded on demand, one event at a time.
 */
using bririlin.unity.io;
using bririlin.unity.surface;
using bririlin.unity.ui;
using bririlin.unity.form;
using bririlin.unity.util;
using java.lang;

using data;
using main;
using surface;

namespace form
{
    public partial class SubForm : MyFormBase
    {
        /// <summary>
        /// Moves the cursor with wrap-around on a repeated up or down key, then keeps the scroll
        /// window on it. An empty list returns at once, which also avoids a modulo by zero.
        /// </summary>
        private void ScrollControl(int num, int showMax)
        {
            if (num <= 0)
            {
                return;
            }
            if (canvas_.CheckKeyRepeat(Canvas.MASK_UP))
            {
                // Adding num before the modulo keeps the result non-negative, because C# % keeps
                // the sign of the dividend. With select_ 0 and num 5 this gives (0 - 1 + 5) % 5 =
                // 4.
                select_ = (select_ - 1 + num) % num;
            }
            else if (canvas_.CheckKeyRepeat(Canvas.MASK_DOWN))
            {
                select_ = (select_ + 1) % num;
            }
            ScrollUpdate(num, showMax);
        }

        public void ScrollUpdate(int num, int showMax)
        {
            ScrollUpdate(num, showMax, select_);
        }

        /// <summary>
        /// Shifts scrollValue_ so that value lies inside the showMax rows starting at scrollValue_.
        /// It then pulls the window back if it runs past the end of the list. Example with num 10,
        /// showMax 4, scrollValue_ 0 and value 6: 6 &gt;= 0 + 4, so scrollValue_ becomes 6 - 3 = 3
        /// and rows 3 to 6 are shown.
        /// </summary>
        public void ScrollUpdate(int num, int showMax, int value)
        {
            if (num <= 0)
            {
                return;
            }
            // The cursor is below the window, so the window is aligned to make it the last visible
            // row.
            if (value >= scrollValue_ + showMax)
            {
                scrollValue_ = value - (showMax - 1);
            }
            // The cursor is above the window, so it becomes the first visible row.
            if (value < scrollValue_)
            {
                scrollValue_ = value;
            }
            // Trims a window that extends past the list. With num 5, showMax 4 and scrollValue_ 3,
            // the loop decrements to 1, where 5 < 5 fails. Stopping at 0 keeps lists shorter than
            // showMax at the top.
            while (scrollValue_ > 0 && num < scrollValue_ + showMax)
            {
                scrollValue_--;
            }
        }

        /// <summary>
        /// Draws nothing itself. It only registers a drag area 3 pixels wide just right of the
        /// window box, as tall as the box minus 2 plus expand. The option carries num, showMax and
        /// selectValueType, and the value 0x40000 falls in the group that the touch accessors map
        /// to scrollValue_.
        /// </summary>
        private void DrawScroll(Graphics g, int[] wnd, int num, int showMax, int expand, int selectValueType)
        {
            int scrollWidth = 3;
            GameView.AddTouch(g, TOUCH_SCRDRAG, wnd[WNDRET_BOX_RIGHT] + 2, wnd[WNDRET_BOX_TOP] + 1, scrollWidth, wnd[WNDRET_BOX_BOTTOM] - wnd[WNDRET_BOX_TOP] - 2 + expand, 0x40000, TouchOption.Create(new int[] { num, showMax, selectValueType }));
        }
        /// <summary>
        /// Appends {menuId, state} by copying menus_ into an array one longer, creating an empty
        /// array first when menus_ is null. The call order sets the row order and the row index
        /// that select_ and the row touch values refer to. A state of 0 makes DrawMenu use the grey
        /// text color.
        /// </summary>
        private void AddMenu(int menuId, int state)
        {
            if (menus_ == null)
            {
                menus_ = new int[][] { };
            }
            int[][] tMenus = new int[menus_.Length + 1][];
            if (menus_.Length > 0)
            {
                JSystem.Arraycopy(menus_, 0, tMenus, 0, menus_.Length);
            }
            tMenus[tMenus.Length - 1] = new int[] { menuId, state };
            menus_ = tMenus;
        }
        /// <summary>
        /// Draws all entries at the graphics origin, 25 pixels per row plus 3. type picks the width
        /// from widthAry and the sprite pair, so only 0, 1 and 2 are valid. Size and sprite scale
        /// are multiplied by frame_/3, which makes the box grow over the first three frames of
        /// FrameMenu. Example: 4 entries give a height of 103, and if origin Y + 103 passes the
        /// game height by 10, dy becomes -10.
        /// </summary>
        private void DrawMenu(Graphics g, int type)
        {
            int fMax = 3;
            int menuHeight = 25;
            int height = menuHeight * menus_.Length + 3;
            int[] widthAry = new int[] { 82, 75, 42 };
            int width = widthAry[type];
            int dx = 0;
            int dy = 0;
            // dx and dy only ever become negative or stay 0, shifting the box back inside the
            // right and bottom edges.
            if (g.GetOriginX() + width > view_.GetGameWidth())
            {
                dx = view_.GetGameWidth() - width - g.GetOriginX();
            }
            if (g.GetOriginY() + height > view_.GetGameHeight())
            {
                dy = view_.GetGameHeight() - height - g.GetOriginY();
            }
            g.SetColor(Graphics.GetColorOfRGB(51, 25, 18));
            // Outer border, an inner rectangle one pixel smaller, then a top line, each scaled by
            // frame_/3. They reach full size once frame_ is 3.
            g.DrawRect(dx, dy, width * frame_ / fMax, height * frame_ / fMax);
            g.SetColor(Graphics.GetColorOfRGB(108, 57, 46));
            g.DrawRect(dx, dy, (width - 1) * frame_ / fMax, (height - 1) * frame_ / fMax);
            g.SetColor(Graphics.GetColorOfRGB(90, 43, 32));
            g.DrawRect(dx, dy, (width - 1) * frame_ / fMax, 0);
            for (int i = 0; i < menus_.Length; i++)
            {
                int[] menu = menus_[i];
                int texId = AppData.RESCOM_SEB_MENU;
                // Each type owns two sequences: the even one for a normal row, the next odd one
                // for the selected row.
                int seq = type * 2;
                if (i == select_)
                {
                    seq++;
                }
                // The scale is in thousandths: frame_ 1 gives 333 and frame_ 3 gives 1000.
                int s = 1000 * frame_ / fMax;
                apdat_.DrawSeb(g, dx + 1, dy + 1 + menuHeight * i, (apdat_.resCom_.seb[texId]), (apdat_.resCom_.img), seq, s, s);
                int x1 = dx + 10;
                if (type == 0)
                {
                    x1 += 10;
                }
                int y1 = dy + 5 + menuHeight * i;
                int x2 = 0;
                int y2 = y1 + 3;
                // Main menu rows get an icon to the left of the text. The text starts at x2, past
                // the middle of the box, and is drawn with anchor 2.
                if (type_ == TYPE_MAIN_MENU)
                {
                    //アイコン描画
                    int iconId = 0;
                    // An id that matches none of the checks keeps iconId 0.
                    int id = menu[0];
                    if (id == MENU_BUILD)
                    {
                        iconId = AppData.ICON_BUILD;
                    }
                    if (id == MENU_CUSTOMER)
                    {
                        iconId = AppData.ICON_CUSTOMER;
                    }
                    if (id == MENU_PURCHASE)
                    {
                        iconId = AppData.ICON_PURCHASE;
                    }
                    if (id == MENU_INVEST)
                    {
                        iconId = AppData.ICON_INVEST;
                    }
                    if (id == MENU_INFO)
                    {
                        iconId = AppData.ICON_INFO;
                    }
                    if (id == MENU_SYSTEM)
                    {
                        iconId = AppData.ICON_SYSTEM;
                    }
                    apdat_.DrawSebScale(g, x1 - 16, y1 - (i == select_ ? 1 : 0), (apdat_.resCom_.seb[AppData.RESCOM_SEB_ICON]), iconId, 19, 19);
                    // The effort entry has no icon case above. Instead it draws a 16x16 region of
                    // image 108, scaled to 19x19, at the icon position.
                    if (id == MENU_EFFORT)
                    {
                        g.DrawScaledImage(apdat_.resCom_.img[108], x1 - 16, y1 - (i == select_ ? 1 : 0), 19.0f, 19.0f, 0, 0, 16, 16);
                    }
                    x2 = dx + width / 2 + 9;
                    // The value 0x20000 | i falls in the soft-key group, so a tap on row i reaches
                    // select_ through SetTouchValue.
                    GameView.AddTouch(g, TOUCH_SCRSOFT, dx, dy + menuHeight * i, width, menuHeight, TOUCH_COMMAND | i);
                }
                else
                {
                    x2 = x1;
                    if (type_ == TYPE_SAVE_MENU)
                    {
                        x2 = x1 - 4;
                    }
                    else if (type_ == TYPE_SORT_MENU)
                    {
                        x2 = x1 - 6;
                    }
                    // Other menu types register the row under TOUCH_LSOFT with the same soft-key
                    // value, so tapping a row also sets select_.
                    GameView.AddTouch(g, TOUCH_LSOFT, dx, dy + menuHeight * i, width, menuHeight, TOUCH_COMMAND | i);
                }
                // The selected row's text is raised by one pixel, matching the icon offset above.
                if (i == select_)
                {
                    y2--;
                }
                if (menu[1] == MENUSTATE_DISABLE)
                {
                    g.SetColor(Graphics.GetColorOfRGB(104, 120, 131));
                }
                else
                {
                    g.SetColor(Graphics.GetColorOfRGB(2, 10, 28));
                }

                if (type_ == TYPE_MAIN_MENU)
                {
                    g.DrawString(MENU_STR[menu[0]], x2, y2, 2);

                }
                else
                {
                    g.DrawString(MENU_STR[menu[0]], x2, y2);
                }
                //NEW
                int mId = menu[0];
                bool flag = false;
                if (mId == MENU_BUILD)
                {
                    for (int i2 = 0, imax = apdat_.chipModels_.Length; i2 < imax && !flag; i2++)
                    {
                        if (apdat_.chipModels_[i2] != null)
                        {
                            // flag is assigned rather than OR-ed, but the loop ends as soon as it
                            // is true, so a later false never clears it.
                            flag = apdat_.chipModels_[i2].new_;
                        }
                    }
                }
                if (mId == MENU_CUSTOMER)
                {
                    for (int i2 = 0, imax = apdat_.characters_.Length; i2 < imax && !flag; i2++)
                    {
                        if (apdat_.characters_[i2] != null && apdat_.characters_[i2].CheckNormalCustomer())
                        {
                            flag = apdat_.characters_[i2].new_;
                        }
                    }
                }
                if (mId == MENU_PURCHASE)
                {
                    for (int i2 = 0, imax = apdat_.itemData_.Length; i2 < imax && !flag; i2++)
                    {
                        if (apdat_.itemData_[i2] != null)
                        {
                            flag = apdat_.itemData_[i2].new_ && apdat_.itemData_[i2].saleNum_ > 0;
                        }
                    }
                }
                if (mId == MENU_INVEST)
                {
                    for (int i2 = 0, imax = apdat_.investData_.Length; i2 < imax && !flag; i2++)
                    {
                        if (apdat_.investData_[i2] != null)
                        {
                            flag = apdat_.investData_[i2].new_;
                        }
                    }
                }
                if (mId == MENU_EFFORT)
                {
                    for (int i2 = 0, imax = GameForm.effortSave.Length; i2 < imax && !flag; i2++)
                    {
                        if (GameForm.effortSave[i2] == 1)
                        {
                            flag = true;
                        }
                    }
                }
                if (mId == MENU_INFO || mId == MENU_DICTIONARY)
                {
                    for (int i2 = 0, imax = apdat_.combinationData_.Length; i2 < imax && !flag; i2++)
                    {
                        if (apdat_.combinationData_[i2] != null)
                        {
                            flag = apdat_.combinationData_[i2].new_;
                        }
                    }
                }
                if (mId == MENU_INFO || mId == MENU_GUIDEBOOK)
                {
                    // Guidebook items count only once the guidebook flag bit is set in the saved
                    // flags.
                    if (BitUtil.Check(apdat_.save_.ints[AppData.SAVEI_FLAG], AppData.FLAG_GUIDEBOOK))
                    {
                        for (int i2 = 0, imax = apdat_.guideBookData_.Length; i2 < imax && !flag; i2++)
                        {
                            if (apdat_.guideBookData_[i2] != null)
                            {
                                flag = apdat_.guideBookData_[i2].new_;
                            }
                        }
                    }
                }
                if (flag)
                {
                    apdat_.resCom_.DrawSeb(g, x1 - 18, y1 - 1, AppData.RESCOM_SEB_NEW);
                }
                // The pointer is drawn only on the selected row and only while this form is on
                // top. It goes right of the box when the box starts left of x 120, and left of it
                // otherwise.
                if (i == select_ && apdat_.IsTopForm(this))
                {
                    int dFx = 0;
                    if (type == 2)
                    {
                        dFx = 3;
                    }
                    if (dx < 120)
                    {
                        apdat_.resCom_.seb[AppData.RESCOM_SEB_FINGER_L].Draw(g, dx + 1 + width + 1 + dFx, dy + 5 + menuHeight * i + 8, apdat_.resCom_.img, -1);
                    }
                    else
                    {
                        apdat_.resCom_.seb[AppData.RESCOM_SEB_FINGER_R].Draw(g, dx - 2, dy + 5 + menuHeight * i + 8, apdat_.resCom_.img, -1);
                    }
                }
            }
        }
        /// <summary>
        /// Same as FrameMenu(-1), so backing out leaves result_ at -1.
        /// </summary>
        private int[] FrameMenu()
        {
            return FrameMenu(-1);
        }
        /// <summary>
        /// Runs one frame of a menu and needs menus_ to be non-empty for the modulo steps. It
        /// returns the chosen entry on enter, or on key 3 for the main, system and info menus. On
        /// back, or cancel for those three types, it stores backResult in result_ and pops this
        /// form. In every other case it returns null.
        /// </summary>
        private int[] FrameMenu(int backResult)
        {
            int frameMax = 3;
            // frame_ counts up to 3 and then holds, driving the growing animation in DrawMenu.
            frame_++;
            if (frame_ > frameMax)
            {
                frame_ = frameMax;
            }
            formMan_.DrawAllForms();
            if (canvas_.CheckKeyRepeat(Canvas.MASK_UP))
            {
                select_ = (select_ + menus_.Length - 1) % menus_.Length;
            }
            if (canvas_.CheckKeyRepeat(Canvas.MASK_DOWN))
            {
                select_ = (select_ + 1) % menus_.Length;
            }
            if (canvas_.CheckKeyPulse(Canvas.MASK_ENTER) || (type_ == TYPE_MAIN_MENU || type_ == TYPE_SYSTEM_MENU || type_ == TYPE_INFO_MENU) && canvas_.CheckKeyPulse(Canvas.MASK_KEY3))
            {
                // Jumping straight to the full frame and redrawing shows the menu complete on the
                // frame it closes, even if it was picked mid-animation.
                frame_ = frameMax;
                formMan_.DrawAllForms();
                // Returns the stored {menuId, state} array itself, so the caller can check the
                // state of the chosen entry.
                return menus_[select_];
            }
            if (apdat_.IsPushSoftLabel(AppData.SOFT_MODORU) || (type_ == TYPE_MAIN_MENU || type_ == TYPE_SYSTEM_MENU || type_ == TYPE_INFO_MENU) && canvas_.CheckKeyPulse(Canvas.MASK_CANCEL))
            {
                result_ = backResult;
                Pop();
            }
            else if (apdat_.IsPushSoftLabel(AppData.SOFT_SITE))
            {
                // The site soft label opens the browser and leaves the menu open.
                Canvas.OpenBrowser(GameDefines.URL_SITE);
            }
            return null;
        }

        /// <summary>
        /// Loads resources for eventIds_[index] only when they are not already loaded. Loading
        /// first disposes every other event's resources, so at most one event is held at a time. A
        /// fresh load restarts frame_ and eventAnim_ and picks the jingle. An event that is already
        /// loaded resets nothing.
        /// </summary>
        private void SetEvent(int index)
        {
            int eventId = eventIds_[index];
            if (resEvents_[eventId] == null)
            {
                for (int i = 0, max = resEvents_.Length; i < max; i++)
                {
                    if (resEvents_[i] != null)
                    {
                        resEvents_[i].Dispose();
                    }
                    resEvents_[i] = null;
                }
                // File names come from the event id: event 2 uses "img2.inf" and "seb2.inf".
                resEvents_[eventId] = new ResourceManager("img" + eventId + ".inf", "seb" + eventId + ".inf", null, null, null, null, null);
                resEvents_[eventId].Load(RecordStore.ReadRecord(AppData.RS_RESOURCE, AppData.RES_EVENT), 3);
                frame_ = 0;
                if (eventAnim_ != null)
                {
                    for (int i = 0, max = eventAnim_.Length; i < max; i++)
                    {
                        eventAnim_[i] = 0;
                    }
                }
                // Happy and special events share the happy jingle. Any other event id leaves
                // jingle_ as it was.
                if (eventId == EVENT_HAPPY)
                {
                    jingle_ = AppData.RESSOUND_SND_HAPPY;
                }
                if (eventId == EVENT_UNHAPPY)
                {
                    jingle_ = AppData.RESSOUND_SND_SAD;
                }
                if (eventId == EVENT_SPECIAL)
                {
                    jingle_ = AppData.RESSOUND_SND_HAPPY;
                }
            }
        }
        /// <summary>
        /// Draws value with anchor 4 at right, in a field 6 pixels per digit plus 2: fig 3 gives w
        /// 20. An inactive field shows only the number, and an active one outside input mode gets a
        /// highlight box. In input mode only the digit cell at inputFig_ is highlighted, with 0 as
        /// the rightmost cell: inputFig_ 1 puts the cell at right - 13.
        /// </summary>
        public void DrawInputValue(Graphics g, int right, int top, int value, bool inputMode, bool active, int color, int fig)
        {
            g.SetColor(Graphics.GetColorOfRGB(200, 200, 255));
            int w = 6 * fig + 2;
            if (active)
            {
                if (!inputMode)
                {
                    g.FillRect(right - w - 1, top - 1, w + 2, 14);
                }
                else
                {
                    g.SetColor(Graphics.GetColorOfRGB(255, 157, 187));
                    g.FillRect(right - 6 - inputFig_ * 6 - 1, top, 6, 12);
                    if (apdat_.IsTopForm(this))
                    {
                        // Arrow frames 0 to 3 are placed left of the field, right of it, above the
                        // current digit and below it. They are drawn only while this form is on
                        // top.
                        apdat_.resCom_.seb[AppData.RESCOM_SEB_MINI_ARW].DrawFrame(g, right - (w + 10) + 5, top + 4 - 1, apdat_.resCom_.img, 0, -1);
                        apdat_.resCom_.seb[AppData.RESCOM_SEB_MINI_ARW].DrawFrame(g, right + 1, top + 4 - 1, apdat_.resCom_.img, 1, -1);
                        apdat_.resCom_.seb[AppData.RESCOM_SEB_MINI_ARW].DrawFrame(g, right - 7 - inputFig_ * 6, top - 4 - 1, apdat_.resCom_.img, 2, -1);
                        apdat_.resCom_.seb[AppData.RESCOM_SEB_MINI_ARW].DrawFrame(g, right - 7 - inputFig_ * 6, top + 12 + 3 - 1, apdat_.resCom_.img, 3, -1);
                    }
                }
            }
            g.SetColor(color);
            g.DrawString(JString.ValueOf(value), right, top, 4);
        }
        /// <summary>
        /// True for the five menu types. Three of them also accept key 3 and cancel in FrameMenu.
        /// </summary>
        public bool IsMenu()
        {
            return type_ == TYPE_MAIN_MENU || type_ == TYPE_SYSTEM_MENU || type_ == TYPE_SAVE_MENU || type_ == TYPE_INFO_MENU || type_ == TYPE_SORT_MENU;
        }
        /// <summary>
        /// The shorter overloads fill in anchor 0 and margin 1. All of them pass this form and
        /// loopCounter_ on to apdat_.DrawCommand.
        /// </summary>
        public int[] DrawCommand(Graphics g, string str, int x, int y, bool active, bool cursor)
        {
            return DrawCommand(g, str, x, y, 0, active, 1, cursor);
        }
        public int[] DrawCommand(Graphics g, string str, int x, int y, int anchor, bool active, bool cursor)
        {
            return DrawCommand(g, str, x, y, anchor, active, 1, cursor);
        }
        public int[] DrawCommand(Graphics g, string str, int x, int y, int anchor, bool active, int margin, bool cursor)
        {
            return apdat_.DrawCommand(g, str, x, y, anchor, active, margin, cursor, this, loopCounter_);
        }
        #region DrawMeter
        private void DrawMeter(Graphics g, int x, int y, int value, int max)
        {
            DrawMeter(g, x, y, value, max, 40, false);
        }
        private void DrawMeter(Graphics g, int x, int y, int value, int max, int scaleNum)
        {
            DrawMeter(g, x, y, value, max, scaleNum, false);
        }
        /// <summary>
        /// Draws scaleNum one-pixel columns 2 pixels apart, each worth max/scaleNum, filled up to 4
        /// pixels high. max must be at least scaleNum, or meterMax becomes 0. Example with max 400,
        /// scaleNum 40 and value 25: meterMax is 10, so the columns get heights 4, 4 and 2, then
        /// nothing once v goes negative. rev fills from the right end instead.
        /// </summary>
        private void DrawMeter(Graphics g, int x, int y, int value, int max, int scaleNum, bool rev)
        {
            value = AppData.Clamp(value, 0, max);
            // Every use below adds the 28 and 2 back, so the frame starts at the given x and y.
            x -= 28;
            y -= 2;
            g.SetColor(Graphics.GetColorOfRGB(0, 0, 0));
            g.FillRect(x + 28, y + 2, scaleNum * 2 + 3, 8);
            g.SetColor(Graphics.GetColorOfRGB(64, 64, 64));
            g.FillRect(x + 29, y + 3, scaleNum * 2 + 1, 6);
            int meterMax = max / scaleNum;
            int v = value;
            int x2 = x + 30;
            if (rev)
            {
                x2 += (scaleNum - 1) * 2;
            }
            for (int i = 0; i < scaleNum; i++)
            {
                int meterHeight = 4;
                g.SetColor(Graphics.GetColorOfRGB(32, 32, 32));
                g.FillRect(x2, y + 4, 1, meterHeight);
                int h = AppData.ClampMax(v * meterHeight / meterMax, meterHeight);
                if (h > 0)
                {
                    g.SetColor(Graphics.GetColorOfRGB(64, 255, 128));
                    g.FillRect(x2, y + 4 + meterHeight - h, 1, h);
                }
                v -= meterMax;
                if (rev)
                {
                    x2 -= 2;
                }
                else
                {
                    x2 += 2;
                }
            }
        }
        #endregion
        #region GetTouchValue
        /// <summary>
        /// Masks off the low 16 bits so that a touch value like 0x20000 | row matches its group
        /// whatever the row. Group 0x50000 exposes buildCategory_ for the build tabs, and unknown
        /// groups go to the base class.
        /// </summary>
        public override int GetTouchValue(int type, int index)
        {
            type &= unchecked((int)0xFFFF0000);
            switch (type)
            {
                case TOUCH_COMMAND:    //ソフトキー
                    return select_;
                case 0x40000:    //スクロール
                    return scrollValue_;
                case TouchComponent.TYPE_BUILDTAB:
                    return buildCategory_;
                default:
                    return base.GetTouchValue(type, index);
            }
        }
        #endregion
        #region SetTouchValue
        /// <summary>
        /// Mirror of GetTouchValue. The touch system writes the touched row into select_ or the
        /// dragged position into scrollValue_.
        /// </summary>
        public override void SetTouchValue(int type, int value)
        {
            type &= unchecked((int)0xFFFF0000);
            switch (type)
            {
                case TOUCH_COMMAND:    //ソフトキー
                    select_ = value;
                    break;
                case 0x40000:    //スクロール
                    scrollValue_ = value;
                    break;
                case TouchComponent.TYPE_BUILDTAB:
                    buildCategory_ = value;
                    break;
                default:
                    base.SetTouchValue(type, value);
                    break;
            }
        }
        #endregion
        #region OnTouchEvent
        /// <summary>
        /// In build mode this turns a tab tap or an arrow release into a category step. It returns
        /// false for touches handled here and true for all others.
        /// </summary>
        public override bool OnTouchEvent(TouchEvent e)
        {
            TouchComponent c = e.component;
            if (c.id == TOUCH_LINK_BTN && e.type == TouchEvent.PUSH_RELEASED)
            {
                if (GetNotes() != null)
                {
                    view_.notesEffect_ = JSystem.CurrentTimeMillis();
                    canvas_.KeyDown(Canvas.MASK_NOTES, true);
                }
            }
            if (type_ == TYPE_BUILD)
            {
                bool check = true;
                int value = 0;
                switch (c.id)
                {
                    case TOUCH_BUILDTAB:
                        // A tab's value holds TYPE_BUILDTAB in the high bits and its category in
                        // the low 16. The step is the distance from the current category: tab 3
                        // while on 1 gives +2. Only event types 1 and 2 change the category, but
                        // any event on a tab counts as handled.
                        if ((c.value & unchecked((int)0xFFFF0000)) == TouchComponent.TYPE_BUILDTAB)
                        {
                            if (e.type == 1 || e.type == 2)
                            {
                                value = (c.value & 0x0000FFFF) - buildCategory_;
                            }
                            check = false;
                        }
                        break;
                    case MyFormBase.TOUCH_SCRCROSS:
                        if (e.type == TouchEvent.PUSH_RELEASED)
                        {
                            // An arrow release starts a button effect that slides in the arrow's
                            // direction, and steps one category that way.
                            TouchEffect t = view_.AddEffect(TouchEffect.ID_BUTTON, c.paintX, c.paintY, (c.value == GameView.KEYID_LEFT ? GameView.TEX_LEFT_ARW_L : GameView.TEX_RIGHT_ARW_L), c);
                            if (c.value == GameView.KEYID_LEFT)
                            {
                                t.vx_ = -10f;
                                value = -1;
                            }
                            else
                            {
                                t.vx_ = 10f;
                                value = 1;
                            }
                            check = false;
                        }
                        break;
                }
                if (value != 0)
                {
                    int oldIndex = buildCategory_;
                    // Adding BCATEGORY_END before the modulo wraps a step of -1 from category 0
                    // around to the last category.
                    buildCategory_ = (buildCategory_ + value + BCATEGORY_END) % BCATEGORY_END;
                    // Entries sit two per row, so 5 entries give (5 + 1) / 2 - 1 = 2 as the
                    // largest scroll position.
                    scrollMaximum_ = (buildList_[buildCategory_].Length + 1) / 2 - 1;
                    scrollValue_ = 0;
                    select_ = 0;
                    if (oldIndex != buildCategory_)
                    {
                        // The left soft label becomes the detail label when the new category's
                        // first entry exists and its chip model has FLAG_SELECT. Otherwise it
                        // falls back to the configured default. Labels change only when the
                        // category actually changed.
                        if (select_ < buildList_[buildCategory_].Length && buildList_[buildCategory_][select_][0] != -1 && apdat_.chipModels_[buildList_[buildCategory_][select_][1]].Check(data.ChipModel.FLAG_SELECT))
                        {
                            SetSoftLabel(AppData.softLabels_[AppData.SOFT_SYOUSAI], AppData.softLabels_[configData_[type_][1]], null, null);
                        }
                        else
                        {
                            SetSoftLabel(AppData.softLabels_[configData_[type_][0]], AppData.softLabels_[configData_[type_][1]], null, null);
                        }
                    }
                    // Highlights the newly selected tab, provided it was registered in the current
                    // frame.
                    TouchComponent tab = view_.GetComponent(TOUCH_BUILDTAB, TouchComponent.TYPE_BUILDTAB | buildCategory_);
                    if (tab != null)
                    {
                        view_.AddEffect(TouchEffect.ID_BUILDTAB, tab.paintX, tab.paintY, -1, tab);
                    }
                }

                return check;
            }

            return true;
        }
        #endregion

        /// <summary>
        /// Links the child menu to this form and to the row it opened from. UpdateMenuLayout uses
        /// both to size and place the child.
        /// </summary>
        public SubForm MakeSubMenu(int type, int x, int y, int menuIndex)
        {
            return new SubForm(type, x, y) { submenuParent_ = this, submenuIndex_ = menuIndex };
        }

        /// <summary>
        /// Uses the large row height when the menu fits within the game height and the medium one
        /// otherwise. A child menu measures its parent's extent instead of its own, and is then
        /// placed level with its parent row: row index times row height minus 1 below the parent's
        /// top.
        /// </summary>
        public void UpdateMenuLayout()
        {
            int displayHeight = view_.GetGameHeight();
            if (pad_.GetMode() == GamePad.MODE_OVERLAP)
            {
                // In overlap mode the pad's 44-unit height is converted from pad scale to view
                // scale. A 10-pixel margin is added, plus 0.01 before the truncation to int.
                displayHeight -= (int)(((44f * pad_.GetScaleRatio()) / view_.GetScaleRatio()) + 10f + 0.01f);
            }
            int useHeight = y_ + menus_.Length * MENUHEIGHT_L;
            if (submenuParent_ != null)
            {
                useHeight = submenuParent_.y_ + submenuParent_.menus_.Length * (MENUHEIGHT_L - 1);
            }
            if (displayHeight < useHeight)
            {
                menuHeight_ = MENUHEIGHT_M;
            }
            else
            {
                menuHeight_ = MENUHEIGHT_L;
            }
            if (submenuParent_ != null)
            {
                y_ = submenuParent_.y_ + submenuIndex_ * (menuHeight_ - 1);
            }
        }

        public object[] GetNotes()
        {
            object[] notes = null;
            if (Jp())
            {
                return notes;
            }
            return notes;
        }
        /// <summary>
        /// Builds a notes form whose textAry_ holds the caption first and the text second.
        /// </summary>
        public static SubForm MakeNotes(string caption, string text)
        {
            return new SubForm(TYPE_NOTES) { textAry_ = new string[] { caption, text } };
        }
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
