/*
 * Shows a high-score screen with two pages, best clear points and best money, switched by the left
 * and right keys or arrows and closed by the back soft label. Init picks a random eligible
 * customer character and loads the event images. Draw centers a 240 by 240 area and draws the
 * window, the score and the holder's name, plus the character with a speech bubble once a name
 * differs from the default. Every touch value read returns 0, touch writes go to MyFormBase, and
 * Finish releases the loaded images.
 */
namespace form {
using System;

using java.lang;
using java.util;

using bririlin.unity.io;
using bririlin.unity.ui;

using data;
using game;
using main;

public class RankForm : MyFormBase
{
    private const int STATE_TOP = 0;
    private const int RESEVENT_SEB_BG = 0;
    private const int RESEVENT_SEB_CHARA = 1;
    private const int RESEVENT_SEB_BOX = 1;
    private const int RESEVENT_SEB_MINIHAPPY = 2;

    private int frame_;
    private int frame2_;
    private int page_;
    private int chara_;

    private int state_;

    private ResourceManager resEvent_;

    public RankForm()
        : base(AppData.FORMID_RANK)
    {
    }


    /// <summary>
    /// One row per state, holding the left and right soft label ids; row 0 is STATE_TOP.
    /// </summary>
    private static readonly int[][] softLabels_ = new int[][] {
                                        // STATE_TOP
                                        new int[] {
                                            AppData.SOFT_NONE,
                                            AppData.SOFT_MODORU
                                        },
                                    };

    public override string ToString()
    {
        return "RankForm:" + state_;
    }

    public override bool Init()
    {
        base.Init();

        Vector choice = new Vector();
        // Keeps only characters whose unlock entry is above zero and that are customers but not
        // special; chara_ stays -1 when none qualify.
        for (int i = 0; i < apdat_.sysSave_.bins[AppData.SYSSAVEB_CHARAS].Length; i++)
        {
            if (apdat_.sysSave_.bins[AppData.SYSSAVEB_CHARAS][i] <= 0) continue;

            if (apdat_.characters_[i].Check(Character.FLAG_CUSTOMER))
            {
                if (apdat_.characters_[i].Check(Character.FLAG_SPECIAL)) {
                    continue;
                }
            }
            else {
                continue;
            }

            choice.AddElement(new JInteger(i));
        }
        chara_ = -1;
        if (choice.Size() > 0)
        {
            int ri = AppData.Random(choice.Size());
            chara_ = ((JInteger)choice.ElementAt(ri)).IntValue();
        }

        // Loaded here and disposed in Finish.
        resEvent_ = new ResourceManager("img2.inf", "seb2.inf", null, null, null, null, null);
        resEvent_.Load(RecordStore.ReadRecord(AppData.RS_RESOURCE, AppData.RSRES_EVENT), 3);

        ChangeState(STATE_TOP);

        return true;
    }

    public override bool Update() {
        base.Update();

        frame_ = (frame_+1) % System.Int32.MaxValue;


        switch (state_) {
        case STATE_TOP:

            if (canvas_.CheckKeyRepeat(Canvas.LEFT)) {
                // Adding 2 before the modulo keeps the page in 0 to 1 when stepping left from 0.
                page_ = (page_ - 1 + 2) % 2;
            } else if (canvas_.CheckKeyRepeat(Canvas.RIGHT)) {
                page_ = (page_ + 1) % 2;
            }
            else if (apdat_.IsPushSoftLabel(AppData.SOFT_MODORU)) {
                // The back label pops this form and returns the manager's result.
                return formMan_.Pop();
            }
            break;
        }

        return true;
    }

    public override void Draw(Graphics g) {
        base.Draw(g);

        /*
         * 解像度調整
         */
        int originX = 0;
        // Centers a 240 by 240 layout in the game view, 13 pixels lower; the finally block
        // restores the origin even if drawing throws.
        int originY = 13;
        originX += (view_.GetGameWidth() - 240) / 2;
        originY += (view_.GetGameHeight() - 240) / 2;

        // 解像度で描画領域が変わる際にここを利用する
        g.SetOrigin(originX, originY);
        try
        {
            _draw(g);
        }
        finally
        {
            g.SetOrigin(0, 0);
        }
    }

    private void _draw(Graphics g)
    {
        Font font = g.GetFont(null);

        long value = apdat_.GetNetHighScore();
        long value2 = apdat_.GetHighScore();

        // 年間収支
        if (page_ == 1) {
            // Page 1 switches both scores to the money records.
            value = apdat_.GetMoneyNetHighScore();
            value2 = apdat_.GetMoneyHighScore();

        }
        switch (state_) {
        case STATE_TOP:
            int y;

            apdat_.DrawWindow(g, 200, 170, 0, "ハイスコア " + (page_+1) + "/" + 2);
            // The arrows bob one pixel every 5 frames over a 20-frame cycle, like those in
            // DrawWindow.
            surface.GameView.AddTouch(g, 1, 44 - frame_ % 20 / 5, 42, apdat_.resCom_.seb[AppData.RESCOM_SEB_BARW], 3, surface.GameView.KEYID_LEFT);
            surface.GameView.AddTouch(g, 1, 193 + frame_ % 20 / 5, 42, apdat_.resCom_.seb[AppData.RESCOM_SEB_BARW], 1, surface.GameView.KEYID_RIGHT);

            string str = "最高クリアポイント";
            if (page_ == 1) {
                str = AppData.ENDING_YEAR + "年までの最高資金";
            }
            y = -9;
            
            g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
            g.DrawString(str, 120 - (font.StringWidthF(str) / 2), 68 + y);

            y = 76;
            resEvent_.DrawSeb(g, 29, y+2, RESEVENT_SEB_BG);
            resEvent_.DrawSeb(g, 29, y+2, RESEVENT_SEB_MINIHAPPY, frame2_);
            // Advances the animation frame and wraps it at the sprite's frame count.
            frame2_ = (frame2_ + 1) % resEvent_.seb[RESEVENT_SEB_MINIHAPPY].GetMaxFrame();
           
            string name = apdat_.sysSave_.strs[AppData.SYSSAVES_HIGHSCORE_NAME + page_];
            // The character and speech bubble appear only when a character was picked and the
            // stored name differs from its default.
            if (chara_ != -1 && !name.Equals(AppData.defSysSaveS_[AppData.SYSSAVES_HIGHSCORE_NAME + page_])) {
                int frameSize = apdat_.resBody_.seb[AppData.RESBODY_WALK_D].GetMaxFrame();
                if (chara_ == 53) {
                    y = 74;
                }
                apdat_.DrawHuman(g, 120, y + 81, AppData.RESBODY_WALK_D, frame_ % frameSize, Human.TYPE_CUSTOMER, apdat_.characters_[chara_]);                
                // 吹き出し
                apdat_.DrawFukidashi(g, 120, y + 81 - 30, AppData.FUKIDASHI_MANZOKU5, frame_, 0);
            }
            y = 72;
            g.SetColor(Graphics.GetColorOfRGB(0, 0, 60));
            g.DrawString(name, 120 - (font.StringWidthF(name) / 2), 94 + y);

            y = 68;


            g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
            g.DrawString("ﾊｲｽｺｱ", 58, 118 + y);

            string vstr = string.Empty;

            // Page 0 shows points through UNI, page 1 money through YEN, both from the stored high
            // score.
            if (page_ == 0) {
                vstr = UNI("P", value2);
            } else if (page_ == 1) {
                vstr = YEN(value2);
            }

            
            g.SetColor(Graphics.GetColorOfRGB(200, 100, 60));
            g.DrawString(vstr, 186 - font.StringWidthF(vstr), 118 + y);

            break;

        default:
            break;
        }
    }

    public override bool Resume() {
        base.Resume();
        return true;
    }

    public override bool Finish() {
        base.Finish();

        // Disposes the images loaded in Init and clears the reference, so a second Finish skips
        // the dispose.
        if (resEvent_ != null) {
            resEvent_.Dispose();
        }
        resEvent_ = null;

        return true;
    }

    private void ChangeState(int state) {
        state_ = state;
        SetSoftLabel();
    }

    private void SetSoftLabel() {
        
        // Reads the labels for the current state; a null row leaves the labels unchanged.
        int[] labels = softLabels_[state_];

        if (labels == null) {
            return;
        }

        int l = labels[0];
        int r = labels[1];

        SetSoftLabel(AppData.softLabels_[l], AppData.softLabels_[r], null, null);
    }

    public override int GetTouchValue(int type, int index) {
        // Returns 0 for every type instead of the base option values.
        return 0;
    }

    public override void SetTouchValue(int type, int value) {
        // Writes go through the base switch, so its option and dialog cases still apply.
        base.SetTouchValue(type, value);
    }
    
    public override int GetHashCode() {
        return base.GetHashCode();
    }
}
}
