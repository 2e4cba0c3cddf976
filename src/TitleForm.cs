/*
 * Runs the title screen, with a main menu state and a save-slot state that share the selection
 * fields selMenu_, selectSave_ and selectSaveType_. Init loads the title resources, applies the
 * saved sound levels, rebuilds the character table and lines up a random row of customer figures.
 * Each _update eases the title animation and reads keys, soft labels and pending dialog results
 * for the current state. Draw renders that state and registers touch regions whose values come
 * back through GetTouchValue and SetTouchValue. Choosing a slot ends in ContinueGame or NewGame,
 * and each of them can replace this form with a new GameForm.
 */
namespace form
{
	using System;
	using java.lang;
	using java.util;
	using bririlin.unity.ui;
	using bririlin.unity.surface;
	using bririlin.unity.form;
	using bririlin.unity.graph;
	using bririlin.unity.io;
	using bririlin.unity.util;
	using bririlin.common.cfg;
    using dalviren;

    public class TitleForm : MyFormBase
    {
        public TitleForm() : base(main.AppData.FORMID_TITLE)
        {
        }
        /// <summary>
        /// Indexes into resTitle_'s image and sprite-bank arrays, so their order must match the
        /// resource record that Init loads.
        /// </summary>
        private static int RESTITLE_SEB_BG = 0;
        private static int RESTITLE_SEB_TITLE = 1;
        private static int RESTITLE_SEB_FRAME = 2;
        private static int RESTITLE_SEB_NOREN = 3;
        private static int RESTITLE_SEB_CURSOR = 4;
        private static int RESTITLE_SEB_KIRAN = 5;
        private static int RESTITLE_SEB_CMBANNER = 6;
        private static int RESTITLE_SEB_TITLEBG = 7;
        private static int RESTITLE_SEB_HOUSE = 8;
        /// <summary>
        /// The state values double as row indexes into softLabels_, so they must stay 0 and 1.
        /// </summary>
        private static int STATE_MENU = 0;
        private static int STATE_SAVESLOT = 1;
        private ResourceManager resTitle_;
        private int state_;
        /// <summary>
        /// Menu captions drawn top to bottom. The second caption depends on the trial flag. Draw
        /// shows and registers one row per entry, while key wrapping in _update uses MENU_END
        /// instead.
        /// </summary>
        private string[] title = new string[] { "\u30b9\u30bf\u30fc\u30c8", bririlin.common.cfg.Config.TRIAL_VERSION ? "\u6b63\u5f0f\u7248\u3078" : "\u30cf\u30a4\u30b9\u30b3\u30a2" };
        private int selMenu_;
        private int titleY_;
        private int titleFrame_;
        private int sunY_;
        private bool playLoopBgm_;
        /// <summary>
        /// 0 selects the auto-save row of the current slot and 1 selects the manual-save row. It
        /// picks between the AUTO1 and SAVE1 base indexes of the system save.
        /// </summary>
        private int selectSaveType_;
        /// <summary>
        /// Slot index, 0 or 1, added to each per-slot base index in sysSave_.
        /// </summary>
        private int selectSave_;
        private int currentSave_;
        private int norenType_;
        public string newGameName_;
        public int newGameFrame1_;
        public int newGameFrame2_;
        private string ver_;
        internal int count_;
        internal int frame_;
        /// <summary>
        /// Soft-label pairs indexed by state. The menu state shows two labels; the save-slot state
        /// shows none on one side and the back label on the other.
        /// </summary>
        private static int[][] softLabels_ = new int[][]
            {
                new int[] { main.AppData.SOFT_SITE, main.AppData.SOFT_SYURYOU },
                new int[] { main.AppData.SOFT_NONE, main.AppData.SOFT_MODORU }
            };
        private static int MENU_START = 0;
        private static int MENU_RANKING = 1;
        private static int MENU_END = 2;
        /// <summary>
        /// Each entry is int[5]: character id, x, y, balloon type (-1 for none) and a balloon timer
        /// that Draw advances.
        /// </summary>
        public Vector humans_ = new Vector();
        public override string ToString()
        {
            return "TitleForm:" + state_;
        }
        public override bool Init()
        {
            base.Init();
            canvas_.SetBackground(Graphics.GetColorOfRGB(255, 255, 255));
            // The loaded images and sprite banks are read through the RESTITLE_SEB_* indexes;
            // Finish disposes them.
            resTitle_ = new ResourceManager(null, null, null, null, null, null, null);
            resTitle_.Load(RecordStore.ReadRecord(main.AppData.RS_RESOURCE, main.AppData.RSRES_TITLE), 3);
            newGameName_ = LT("\u307b\u3063\u3053\u308a\u65c5\u9928") + "\b";
            // Setting the state here also sets the soft labels before the first update runs.
            ChangeState(STATE_MENU);
            // The title starts above the screen and the sun starts low; _update eases them toward
            // 75 and 33.
            titleY_ = -120;
            sunY_ = 220;
            selMenu_ = MENU_START;
            // The selection starts at the slot recorded as current.
            selectSave_ = apdat_.sysSave_.ints[main.AppData.SYSSAVEI_CURRENT_SAVE];
            currentSave_ = apdat_.sysSave_.ints[main.AppData.SYSSAVEI_CURRENT_SAVE];
            // The cursor starts on the manual-save row; _update also forces it there whenever the
            // auto row is empty.
            selectSaveType_ = 1;
            bririlin.unity.ui.SoundPlayer si = bririlin.unity.ui.SoundPlayer.GetInstance();
            // Channel 0 takes the music level and channel 1 the effects level, each scaled by 51
            // (a level of 3 gives 153). A level of 0 also mutes the channel.
            si.SetVolume(0, apdat_.sysSave_.ints[main.AppData.SYSSAVEI_BGM_LEVEL] * 51);
            si.SetMute(0, apdat_.sysSave_.ints[main.AppData.SYSSAVEI_BGM_LEVEL] == 0);
            si.SetVolume(1, apdat_.sysSave_.ints[main.AppData.SYSSAVEI_SE_LEVEL] * 51);
            si.SetMute(1, apdat_.sysSave_.ints[main.AppData.SYSSAVEI_SE_LEVEL] == 0);
            apdat_.PlayBgm(main.AppData.RESSOUND_SND_TITLE);
            titleFrame_ = 0;
            // The character table is rebuilt from its source data and then passed through
            // AdjustDataList. NewGame repeats the same steps before it starts a save.
            apdat_.characters_ = new data.Character[apdat_.characterSource_.Length];
            for (int i = 0; i < apdat_.characterSource_.Length; i++)
            {
                apdat_.characters_[i] = new data.Character(i, apdat_.characterSource_[i]);
            }
            apdat_.characters_ = (data.Character[])apdat_.AdjustDataList(apdat_.characters_, main.AppData.DATA_CHARA);
            // Compared with each character's gender_, so the crowd contains only one gender.
            norenType_ = main.AppData.Random(2);
            Vector v = new Vector();
            // Candidates must have a positive entry in the system save's character bin, carry the
            // customer flag, lack the special flag and match norenType_.
            for (int i = 0; i < apdat_.sysSave_.bins[main.AppData.SYSSAVEB_CHARAS].Length; i++)
            {
                if (apdat_.sysSave_.bins[main.AppData.SYSSAVEB_CHARAS][i] <= 0)
                {
                    continue;
                }
                if (apdat_.characters_[i].Check(data.Character.FLAG_CUSTOMER) && !apdat_.characters_[i].Check(data.Character.FLAG_SPECIAL))
                {
                    if (apdat_.characters_[i].gender_ == norenType_)
                    {
                        v.AddElement(new java.lang.JInteger(i));
                    }
                }
            }
            humans_ = new Vector();
            int x = 55 + main.AppData.Random(5);
            // Figures are placed left to right. x starts at 55 plus a small random offset and then
            // grows by 10 plus a random amount, until x reaches 150 or the candidates run out.
            // Each pick is removed from v, so no character appears twice.
            while (x < 150 && v.Size() > 0)
            {
                int idx_ = main.AppData.Random(v.Size());
                int charaId = ((java.lang.JInteger)v.ElementAt(idx_)).IntValue();
                int y = 225 + main.AppData.Random(6);
                humans_.AddElement(new int[] { charaId, x, y, -1, 0 });
                v.RemoveElementAt(idx_);
                x = x + 10 + main.AppData.Random(20);
            }
            // Bubble sort by y, ascending, so lower figures are drawn later and overlap the ones
            // above them. For example, ys of 228 then 225 are swapped into 225, 228.
            for (int i = 0; i < humans_.Size() - 1; i++)
            {
                for (int j = humans_.Size() - 1; j > i; j--)
                {
                    int[] d1 = (int[])humans_.ElementAt(j - 1);
                    int[] d2 = (int[])humans_.ElementAt(j);
                    if (d1[2] > d2[2])
                    {
                        humans_.SetElementAt(d1, j);
                        humans_.SetElementAt(d2, j -1);
                    }
                }
            }
            IApplication app = IApplication.GetCurrentApp();
            // Linear filtering stays on unless both the width and the height exceed 480.
            canvas_.SetLinearFilterEnable(app.GetWidth() <= 480 || !(app.GetHeight() > 480));
            if (Config.TRIAL_VERSION && GameDefines.ADMOB_ENABLE)
            {
                // In trial builds with ads, the stored orientation is moved one quarter step when
                // the app is wider than it is tall, wrapping modulo 4, so 3 becomes 0.
                int i = app_.GetOrientation();
                if (app_.GetWidth() > app_.GetHeight())
                {
                    i = (i + 1) % 4;
                }
                apdat_.sysSave_.ints[main.AppData.SYSSAVEI_SCREEN_ORIENTATION] = i;
            }
            return true;
        }
        public override bool Update()
        {
            return _update();
        }
        public bool _update()
        {
            base.Update();
            // The clamp keeps the frame counter from overflowing during a long idle.
            titleFrame_ = main.AppData.ClampMax(titleFrame_ + 1, int.MaxValue - 1);
            frame_ = (frame_ + 1) % int.MaxValue;
            // Each frame moves the value a fifth of the way to 75. From -120 it goes to -81, then
            // -50, and so on. Integer division stops it once it is within 4 of the target.
            if (titleY_ < 75)
            {
                titleY_ += (75 - titleY_) / 5;
            }
            // The sun waits 22 frames and then closes a third of the gap each frame, from 220 to
            // 158 and onward, until the gap falls below 3.
            if (titleFrame_ > 22 && sunY_ > 33)
            {
                sunY_ += (33 - sunY_) / 3;
            }
            if (state_ == STATE_MENU)
            {
                apdat_.resCom_.seb[main.AppData.RESCOM_SEB_FINGER_L].Frame();
                if (canvas_.CheckKeyRepeat(MyForm.KEY_UP))
                {
                    // Adding MENU_END before the modulo keeps the result non-negative, so pressing
                    // up on row 0 wraps to row 1.
                    selMenu_ = (selMenu_ - 1 + MENU_END) % MENU_END;
                }
                if (canvas_.CheckKeyRepeat(MyForm.KEY_DOWN))
                {
                    selMenu_ = (selMenu_ + 1 + MENU_END) % MENU_END;
                }
                // dialog_ is checked on the update after it closes. value1_ tags which dialog it
                // was (0 for quit), and result_ 0 is the first button. Any other outcome just
                // drops the dialog.
                if (dialog_ != null)
                {
                    if (dialog_.value1_ == 0 && dialog_.result_ == 0)
                    {
                        dialog_ = null;
                        // Confirming the quit dialog closes every form.
                        return formMan_.RemoveAllForms();
                    }
                    else if (dialog_.value1_ == 1 && dialog_.result_ == 0)
                    {
                        dialog_ = null;
                        Canvas.OpenBrowser(GameDefines.URL_SITE);
                    }
                    dialog_ = null;
                }
                if (apdat_.IsPushSoftLabel(main.AppData.SOFT_SYURYOU))
                {
                    // When the SDK quit call is required, it replaces the confirmation dialog
                    // entirely.
                    if (GameDefines.B_NeedCallSDKQuit)
                    {
                        TalkingDataGA.DoSDKCallQuit();
                        return true;
                    }
                    // The two button captions are separated by a tab. value1_ = 0 lets the check
                    // above recognise the answer as a quit confirmation.
                    dialog_ = SubForm.MakeDialog("\u30b2\u30fc\u30e0\u3092\u7d42\u4e86\u3057\u307e\u3059", "\u306f\u3044\tいいえ");
                    dialog_.value1_ = 0;
                    return formMan_.Push(dialog_);
                }
                else if (apdat_.IsPushSoftLabel(main.AppData.SOFT_SITE))
                {
                    Canvas.OpenBrowser(GameDefines.URL_SITE);
                    return true;
                }
                if (canvas_.CheckKeyPulse(main.AppData.PAD_SELECT))
                {
                    if (selMenu_ == MENU_START)
                    {
                        ChangeState(STATE_SAVESLOT);
                    }
                    else if (selMenu_ == MENU_RANKING)
                    {
                        if (Config.TRIAL_VERSION)
                        {
                            // The trial build opens a store page for an id formed by dropping the
                            // last character of this app's package name.
                            string pkg1 = IApplication.GetCurrentApp().GetPackageName();
                            pkg1 = StringEx.SubstringJ(pkg1, 0, StringEx.Length(pkg1) - 1);
                            Canvas.OpenBrowser("market://details?id=" + pkg1);
                        }
                        else
                        {
                            return Push(new RankForm());
                        }
                    }
                }
            }
            else if (state_ == STATE_SAVESLOT)
            {
                apdat_.resCom_.seb[main.AppData.RESCOM_SEB_FINGER_L].Frame();
                // Two slots; left and right wrap between them the same way the menu rows do.
                int num_ = 2;
                if (canvas_.CheckKeyRepeat(MyForm.KEY_LEFT))
                {
                    selectSave_ = (selectSave_ - 1 + num_) % num_;
                }
                if (canvas_.CheckKeyRepeat(MyForm.KEY_RIGHT))
                {
                    selectSave_ = (selectSave_ + 1 + num_) % num_;
                }
                if (canvas_.CheckKeyRepeat(MyForm.KEY_UP))
                {
                    selectSaveType_ = (selectSaveType_ - 1 + 2) % 2;
                }
                if (canvas_.CheckKeyRepeat(MyForm.KEY_DOWN))
                {
                    selectSaveType_ = (selectSaveType_ + 1 + 2) % 2;
                }
                // The auto row cannot stay selected when its date is -1 (empty), so up or down on
                // an empty auto row lands back on the manual row.
                if (selectSaveType_ == 0 && apdat_.sysSave_.ints[main.AppData.SYSSAVEI_AUTO1_DATE + selectSave_] == -1)
                {
                    selectSaveType_ = 1;
                }
                // Results from the save-menu SubForm: 0 continues, 1 starts a new game, 2 deletes
                // the selected row. The method returns false after handling any result.
                if (dialog_ != null)
                {
                    if (dialog_.result_ == 0)
                    {
                        ContinueGame();
                    }
                    else if (dialog_.result_ == 1)
                    {
                        NewGame();
                    }
                    else if (dialog_.result_ == 2)
                    {
                        // Index example: the manual row of slot 1 clears SYSSAVEI_SAVE1_DATE + 1.
                        // The system save is written first and then the row's record is emptied.
                        // Failures are ignored, and the date stays -1 in memory.
                        apdat_.sysSave_.ints[(selectSaveType_ == 0 ? main.AppData.SYSSAVEI_AUTO1_DATE : main.AppData.SYSSAVEI_SAVE1_DATE) + selectSave_] = -1;
                        try
                        {
                            apdat_.SaveSystem();
                            RecordStore.WriteRecord(main.AppData.RS_SYSTEM, (selectSaveType_ == 0 ? main.AppData.RSSYS_AUTO1 : main.AppData.RSSYS_SAVE1) + selectSave_, new byte[0]);
                        }
                        catch (System.Exception)
                        {
                        }
                    }
                    dialog_ = null;
                    return false;
                }
                if (canvas_.CheckKeyPulse(main.AppData.PAD_SELECT))
                {
                    // An occupied auto row loads at once; an occupied manual row opens the save
                    // menu. An empty row can only be the manual one, because of the check above,
                    // and it starts a new game.
                    if (apdat_.sysSave_.ints[(selectSaveType_ == 0 ? main.AppData.SYSSAVEI_AUTO1_DATE : main.AppData.SYSSAVEI_SAVE1_DATE) + selectSave_] != -1)
                    {
                        if (selectSaveType_ == 0)
                        {
                            ContinueGame();
                            return true;
                        }
                        else
                        {
                            // The y position grows by 47 per row, the same row spacing Draw uses.
                            dialog_ = new SubForm(SubForm.TYPE_SAVE_MENU, 136, 105 + selectSaveType_ * 47);
                            dialog_.value1_ = selectSave_;
                            return Push(dialog_);
                        }
                    }
                    else
                    {
                        NewGame();
                        return false;
                    }
                }
                else if (apdat_.IsPushSoftLabel(main.AppData.SOFT_MODORU))
                {
                    ChangeState(STATE_MENU);
                }
            }
            return true;
        }
        /// <summary>
        /// Rechecks that the row holds data, clears the soft labels, loads the slot (the flag is
        /// true for the auto row) and swaps in a new GameForm. On failure it clears apdat_.save_,
        /// logs only when PRINT is set, and the title screen stays.
        /// </summary>
        private void ContinueGame()
        {
            if (apdat_.sysSave_.ints[(selectSaveType_ == 0 ? main.AppData.SYSSAVEI_AUTO1_DATE : main.AppData.SYSSAVEI_SAVE1_DATE) + selectSave_] != -1)
            {
                try
                {
                    canvas_.SetSoftLabel(string.Empty, string.Empty, null, null);
                    canvas_.UpdateSoftLabel();
                    apdat_.LoadGame(selectSave_, selectSaveType_ == 0);
                    apdat_.frmGame_ = new GameForm();
                    formMan_.ChangeCurrentForm(apdat_.frmGame_, false);
                }
                catch (System.Exception obj)
                {
                    apdat_.save_ = null;
                    if (Config.PRINT)
                    {
                        Log.Info(obj);
                    }
                }
            }
        }
        /// <summary>
        /// The name panel reports back through the delegate, so this returns at once and the game
        /// starts later. A null name means the panel was cancelled, and nothing changes.
        /// </summary>
        private void NewGame()
        {
            var namePanel = new dalviren.panel.MainPanel("旅館の名前", newGameName_);
            namePanel.Show(canvas_, delegate (string name)
            {
                if (name == null)
                {
                    return;
                }
                try
                {
                    newGameName_ = name;
                    apdat_.characters_ = new data.Character[apdat_.characterSource_.Length];
                    for (int i = 0; i < apdat_.characterSource_.Length; i++)
                    {
                        apdat_.characters_[i] = new data.Character(i, apdat_.characterSource_[i]);
                    }
                    apdat_.characters_ = (data.Character[])apdat_.AdjustDataList(apdat_.characters_, main.AppData.DATA_CHARA);
                    // When apdat_.NewGame refuses the name, a message form is pushed and the title
                    // stays, so the player can enter another name.
                    if (apdat_.NewGame(selectSave_, newGameName_))
                    {
                        apdat_.frmGame_ = new GameForm();
                        formMan_.ChangeCurrentForm(apdat_.frmGame_, false);
                    }
                    else
                    {
                        Push("不可使用禁用词，请重试");
                    }
                }
                catch (System.Exception obj)
                {
                    apdat_.save_ = null;
                    if (Config.PRINT)
                    {
                        Log.Info(obj);
                    }
                    apdat_.save_ = null;
                }
            });
        }
        /// <summary>
        /// Clears the whole view to black and shifts the origin so the 240-wide layout is centred.
        /// A 320-wide view gets an origin x of 40.
        /// </summary>
        public void SmartBeginPaint(Graphics g)
        {
            g.SetColor(0, 0, 0);
            g.FillRect(0, 0, view_.GetGameWidth(), view_.GetGameHeight());
            g.SetOrigin((view_.GetGameWidth() - 240) / 2, 0);
        }
        public override void Draw(Graphics g)
        {
            base.Draw(g);
            SmartBeginPaint(g);
            apdat_.resCom_.seb[main.AppData.RESCOM_SEB_FINGER_R].Frame();
            int addy = 0;
            if (view_.GetGameHeight() > 240)
            {
                addy = -main.AppData.Clamp(310 - view_.GetGameHeight(), 0, 40);
            }
            // The background stretches to the view. The house is drawn at height minus its
            // 306-pixel height, so its bottom edge meets the bottom of the screen.
            g.DrawImage(resTitle_.img[RESTITLE_SEB_BG], 0, 0, 0, 0, view_.GetGameWidth(), view_.GetGameHeight());
            g.DrawImage(resTitle_.img[RESTITLE_SEB_HOUSE], 0, view_.GetGameHeight() - 306, 0, 0, 240, 306);
            foreach (int[] obj in resTitle_.seb[RESTITLE_SEB_NOREN].GetSprites(0))
            {
                if (obj[1] == -1)
                {
                    continue;
                }
            }
            // Entries with a balloon draw it and count d[4] up once per draw. The balloon is
            // cleared when d[4] passes 40, after 41 draws from a timer of 0.
            for (int i = 0; i < humans_.Size(); i++)
            {
                int[] d = (int[])humans_.ElementAt(i);
                if (d[3] != -1)
                {
                    apdat_.DrawFukidashi(g, d[1], d[2], d[3], d[4], 0);
                    d[4]++;
                    if (d[4] > 40)
                    {
                        d[3] = -1;
                    }
                }
            }
            g.DrawImage(resTitle_.img[RESTITLE_SEB_TITLEBG], 130, view_.GetGameHeight() - 120, 0, 0, 100, 120);
            // The title's height comes from titleFrame_ through Graph.Easing.
            int titleY = Graph.Easing(-135, 10, 50, titleFrame_, 80);
            // For languages other than Japanese, English-prefixed codes or codes starting with
            // "*", the title image is drawn at 90% scale under a pushed matrix. The pop restores
            // the transform. Otherwise the sprite-bank title is centred at x 120.
            if (!Jp() && Language.GetLanguageCode() != null && !Language.GetLanguageCode().StartsWith("en") && !Language.GetLanguageCode().StartsWith("*"))
            {
                g.PushMatrix(Matrix.ScaleTemporary(0.9f, 0.9f, 0, 0));
                g.DrawScaledImage(resTitle_.img[RESTITLE_SEB_TITLE], 0, titleY - 10,
                        240, 158,
                        0, 0, 240, 158);
                g.PopMatrix();
            }
            else
            {
                resTitle_.DrawSeb(g, 120, titleY + 50, RESTITLE_SEB_TITLE);
            }
            if (state_ == STATE_MENU)
            {
                if (state_ == STATE_MENU)
                {
                    int menux = 150;
                    int menuadd = 22;
                    for (int i = 0; i < title.Length; i++)
                    {
                        g.SetColor(Graphics.GetColorOfRGB(51, 35, 18));
                        g.DrawString(title[i], menux + 30, view_.GetGameHeight() - 90 + menuadd * i + 4, 2);
                        if (state_ == STATE_MENU && i == selMenu_)
                        {
                            // titleFrame_ / 3 % 2 alternates between 0 and 1, so both cursor
                            // sprites bob by 2 pixels every three frames. On a 320-high view, row
                            // 1's text sits at y 256.
                            resTitle_.DrawSeb(g, 145, view_.GetGameHeight() - 90 + menuadd * i + 5 + 9 - (titleFrame_ / 3 % 2) * 2, RESTITLE_SEB_CURSOR);
                            resTitle_.DrawSeb(g, 216, view_.GetGameHeight() - 90 + menuadd * i + 5 + 9 - (titleFrame_ / 3 % 2) * 2, RESTITLE_SEB_CURSOR);
                        }
                        // The hit box is 100 wide around the text (x 130 to 230) and one row tall.
                        // The row index sits in the low bits of the type and the menu tag in the
                        // high bits; GetTouchValue masks the row index away.
                        surface.GameView.AddTouch(g, 0, menux + 30 - 50, view_.GetGameHeight() - 90 + menuadd * i, 100, menuadd, 196608 | i);
                    }
                }
                if (Config.DEBUG && Config.SHOW_DEBUG && !Config.PTW && !formMan_.IsPause())
                {
                    if (ver_ == null)
                    {
                        // Built once and cached. An APPLI_VERSION of 105 gives "ver [1.05]",
                        // because the minor part is zero-padded to two digits.
                        ver_ = "ver [" + (main.AppData.APPLI_VERSION / 100) + "." + StringUtil.FormatString(JString.ValueOf(main.AppData.APPLI_VERSION % 100), 2, '0') + "]";
                    }
                    g.SetColor(Graphics.GetColorOfRGB(255, 0, 0));
                    g.DrawString(ver_, 2, 2);
                    g.DrawString("DEBUG MODE", view_.GetGameWidth() - 2, 2, 4);
                }
            }
            else if (state_ == STATE_SAVESLOT)
            {
                // The window also stays visible while the save menu SubForm is on top, so the slot
                // stays on screen behind it.
                if (apdat_.IsTopForm(this) || (formMan_.GetTopForm().GetId() == main.AppData.FORMID_SUB && ((SubForm)formMan_.GetTopForm()).IsMenu()))
                {
                    int top = 50;
                    apdat_.DrawWindow(g, 198, 146, top, "\u30bb\u30fc\u30d6\u30b9\u30ed\u30c3\u30c8 " + (selectSave_ + 1) + "/2");
                    if (Active())
                    {
                        // The arrows are only drawn while the form is active. They shift 0 to 3
                        // pixels over a 20-frame cycle, from frame_ % 20 / 5.
                        surface.GameView.AddTouch(g, 1, 34 - (frame_ % 20) / 5, 54 + top, apdat_.resCom_.seb[main.AppData.RESCOM_SEB_BARW], 3, surface.GameView.KEYID_LEFT);
                        surface.GameView.AddTouch(g, 1, 203 + (frame_ % 20) / 5, 54 + top, apdat_.resCom_.seb[main.AppData.RESCOM_SEB_BARW], 1, surface.GameView.KEYID_RIGHT);
                    }
                    int memy = top + 74 + 6;
                    g.SetColor(60, 100, 200);
                    apdat_.DrawHuman(g, 48, memy + 14, main.AppData.RESBODY_WALK_R, 0, game.Human.TYPE_CUSTOMER, apdat_.characters_[main.AppData.CHARA_WAITRESS]);
                    apdat_.DrawResident(g, 192, memy + 14, main.AppData.RESRESIDENT_SEB_TALK, 0, apdat_.characters_[main.AppData.CHARA_MINAKO].talk_);
                    int x = 29;
                    int width = 181;
                    int height = 41;
                    memy += 4;
                    // Row 0 is the auto save and row 1 the manual save, 47 pixels apart. A date of
                    // -1 marks an empty row.
                    for (int i = 0; i < 2; i++)
                    {
                        apdat_.DrawBox(g, x, memy, x + width, memy + height);
                        int date = apdat_.sysSave_.ints[(i == 0 ? main.AppData.SYSSAVEI_AUTO1_DATE : main.AppData.SYSSAVEI_SAVE1_DATE) + selectSave_];
                        // An empty auto row is covered with a black overlay and registers no touch
                        // region, so it cannot be tapped.
                        if (date == -1 && i == 0)
                        {
                            apdat_.resCom_.DrawSeb(g, x + 10, memy + 15, main.AppData.RESCOM_SEB_SAVELOAD, 1);
                            g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
                            g.DrawString("\u4e2d\u65ad\u30c7\u30fc\u30bf\u306a\u3057", x + 7 + width / 2, memy + 15, 2);
                            g.SetRenderMode(1, 128);
                            g.SetColor(0, 0, 0);
                            g.FillRect(x, memy, width, height);
                            g.SetRenderMode();
                            if (selectSaveType_ == i && apdat_.IsTopForm(this))
                            {
                                apdat_.resCom_.seb[main.AppData.RESCOM_SEB_FINGER_L].Draw(g, x + 7 + width - 40, memy + 21, apdat_.resCom_.img, -1);
                            }
                        }
                        else if (date == -1 && i == 1)
                        {
                            if (selectSaveType_ == i)
                            {
                                g.SetColor(Graphics.GetColorOfRGB(200, 200, 255));
                                g.FillRect(x + 7 + width / 2 - 36 - 5, memy + 15 - 1, 82, 14);
                            }
                            // The touch region spans the full 240 width and the row height plus 5
                            // pixels on each side. TOUCH_COMMAND | i lets a tap set
                            // selectSaveType_ to this row.
                            surface.GameView.AddTouch(g, 3, 0, memy - 5, 240, height + 10, TOUCH_COMMAND | i);
                            apdat_.resCom_.DrawSeb(g, x + 10, memy + 15, main.AppData.RESCOM_SEB_SAVELOAD, 0);
                            g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
                            g.DrawString("\u7a7a\u304d\u30b9\u30ed\u30c3\u30c8", x + 7 + width / 2, memy + 15, 2);
                            if (selectSaveType_ == i && apdat_.IsTopForm(this))
                            {
                                apdat_.resCom_.seb[main.AppData.RESCOM_SEB_FINGER_L].Draw(g, x + 7 + width - 40, memy + 21, apdat_.resCom_.img, -1);
                            }
                        }
                        else
                        {
                            if (selectSaveType_ == i)
                            {
                                g.SetColor(Graphics.GetColorOfRGB(200, 200, 255));
                                g.FillRect(x + 7 + 90 - 42 - 5, memy + 7 - 1, 94, 14);
                            }
                            surface.GameView.AddTouch(g, 3, 0, memy - 5, 240, height + 10, TOUCH_COMMAND | i);
                            apdat_.resCom_.DrawSeb(g, x + 10, memy + 6, main.AppData.RESCOM_SEB_SAVELOAD, i == 0 ? 1 : 0);
                            g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
                            g.DrawString(apdat_.sysSave_.strs[(i == 0 ? main.AppData.SYSSAVES_AUTO1_NAME : main.AppData.SYSSAVES_SAVE1_NAME) + selectSave_], x + 7 + 90, memy + 7, 2);
                            // The date packs year * 10000 + month * 100 + week. For example, 10203
                            // gives year 1, month 2 and week 3, shown one-based as 2, 3 and 4.
                            int year = date / 10000;
                            int month = date % 10000 / 100;
                            int week = date % 100;
                            g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
                            g.DrawString(LF("10,,+2"), LT("<0>\u5e74<1>\u6708<2>\u9031", StringUtil.FormatString(JString.ValueOf(year + 1), 2, ' ') + "\t" + StringUtil.FormatString(JString.ValueOf(month + 1), 2, ' ', false) + "\t" + JString.ValueOf(week + 1)), x + 7 + 70 - 72, memy + 24);
                            // Money is stored as a string in the system save and parsed to a long
                            // before formatting.
                            g.DrawString(YEN("\u5186", JLong.ParseLong(apdat_.sysSave_.strs[(i == 0 ? main.AppData.SYSSAVES_AUTO1_MONEY : main.AppData.SYSSAVES_SAVE1_MONEY) + selectSave_])), x + 172, memy + 24, 4);
                            if (selectSaveType_ == i && apdat_.IsTopForm(this))
                            {
                                apdat_.resCom_.seb[main.AppData.RESCOM_SEB_FINGER_L].Draw(g, x + 7 + 145, memy + 12, apdat_.resCom_.img, -1);
                            }
                        }
                        memy += 47;
                    }
                    memy -= 2;
                    g.SetColor(Graphics.GetColorOfRGB(125, 158, 116));
                    g.DrawString("データを選択してください", 120, memy, 2);
                }
            }
            if(bririlin.common.cfg.Config.TRIAL_VERSION)
            {
                g.SetColor(Graphics.GetColorOfRGB(255,255,255));
                g.DrawStringBold("Lite版",235,5,Graphics.GetColorOfRGB(0, 0, 0), 4);
            }

            if (!GameDefines.NoLanguageFrom)
            {
                // The language button returns to the boot form through frmBoot_.
                system.form.LanguageForm.DrawButton(g, delegate() {
                    formMan_.ChangeCurrentForm(apdat_.frmBoot_, false);
                }, 20);
            }
        }
        public override bool Resume()
        {
            base.Resume();
            return true;
        }
        public override bool Finish()
        {
            base.Finish();
            // The null check and the reset to null make a second Finish call harmless.
            if (resTitle_ != null)
            {
                resTitle_.Dispose();
            }
            resTitle_ = null;
            return true;
        }
        /// <summary>
        /// Sets the soft labels from the row for the new state before storing the state. Any state
        /// value must therefore be a valid softLabels_ index.
        /// </summary>
        private void ChangeState(int state)
        {
            int[] idxs = softLabels_[state];
            if (idxs != null)
            {
                SetSoftLabel(main.AppData.softLabels_[idxs[0]], main.AppData.softLabels_[idxs[1]], null, null);
            }
            state_ = state;
        }
        public override int GetTouchValue(int type, int index)
        {
            // Keeps only the high 16 bits, so the row index that Draw put in the low bits does not
            // affect the match. Menu rows return selMenu_ and save rows return selectSaveType_.
            type = (int)((long)type & 0xffff0000);
            switch (type)
            {
                case 196608:
                    return selMenu_;
                case TOUCH_COMMAND:
                    return selectSaveType_;
            }
            return base.GetTouchValue(type, index);
        }
        public override void SetTouchValue(int type, int value)
        {
            // Same masking as GetTouchValue. A tap on a menu or save row stores the touched value
            // as the selection; other types go to the base form.
            type = (int)((long)type & 0xffff0000);
            switch (type)
            {
                case 196608:
                    selMenu_ = value;
                    break;
                case TOUCH_COMMAND:
                    selectSaveType_ = value;
                    break;
                default:
                    base.SetTouchValue(type, value);
                    break;
            }
        }
        /// <summary>
        /// Passes every touch to LanguageForm's handler and returns its result; the base form's
        /// handler is not called here.
        /// </summary>
        public override bool OnTouchEvent(TouchEvent e)
        {
            if (!form.system.form.LanguageForm.OnTouchEvent(e))
            {
                return false;
            }
            return true;
        }
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
