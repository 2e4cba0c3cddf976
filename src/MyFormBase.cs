/*
 * Shared base for the game's forms: Init caches the application, game data, canvas, form manager,
 * view and pad, so a derived form must call it before using those fields, and Update and Draw
 * count calls for animation. Helpers turn numbers into text with thousands separators, currency
 * units and translation, and push or pop dialog subforms, keeping the last choice in result_.
 * Touch events arrive as a packed type whose high 16 bits pick a case in GetTouchValue or
 * SetTouchValue, which read or write option values in the save data and grant rewards. DrawWindow
 * draws a framed window with optional page arrows and returns its inner coordinates.
 */
namespace form {
using System;

using java.lang;
using java.util;

using bririlin.unity.form;
using bririlin.unity.io;
using bririlin.unity.surface;
using bririlin.unity.ui;
using bririlin.unity.util;

using game;
using main;
using surface;

public partial class MyFormBase : FormBase
{

    // ---- field ---

    /**
     * application
     */
    internal IApplication app_;


    /**
     * ゲームデータ
     */
    internal AppData apdat_;


    /**
     * canvas
     */
    internal Canvas canvas_;


    /**
     * フォームマネージャ
     */
    internal FormManager formMan_;

    /// <summary>
    /// Taken from SurfaceManager in Init; DrawWindow reads the game height from view_, and both
    /// Init and Finish detach touch effects from it.
    /// </summary>
    internal surface.GameView view_;
    internal surface.GamePad pad_;

    /// <summary>
    /// Call counters advanced by Update and Draw; DrawWindow uses draw_ to bob the arrows when no
    /// bar spacing is given.
    /// </summary>
    internal int update_;
    internal int draw_;

    /// <summary>
    /// Set by the Push overloads that take command text; result_ starts at -1 in Init and is set by
    /// Pop(int).
    /// </summary>
    internal SubForm dialog_;
    internal int result_;

    /**
     * カーソルアニメ
     */
    internal int arwFrame_;


    internal MyFormBase(int id) : base(id)
    {
    }


    // ---- method ---
    internal const int TITLE_HEIGHT = 16;

    /// <summary>
    /// Bits for the flag argument of DrawWindow; a pageMax above 1 sets both arrow bits whatever
    /// the caller passed.
    /// </summary>
    internal const int WNDFLAG_LEFT_ARW =  0x1;
    internal const int WNDFLAG_RIGHT_ARW = 0x2;
    internal const int WNDFLAG_BOX =       0x4;

    /// <summary>
    /// Indexes into the array DrawWindow returns: the outer values describe the window body below
    /// the title bar, the BOX values the area inset by the side, top and bottom spacing, and
    /// WNDRET_BOX_END is the array length.
    /// </summary>
    internal const int WNDRET_TOP =           0;
    internal const int WNDRET_RIGHT =         1;
    internal const int WNDRET_BOTTOM =        2;
    internal const int WNDRET_LEFT =          3;
    internal const int WNDRET_WIDTH =         4;
    internal const int WNDRET_HEIGHT =        5;
    internal const int WNDRET_BOX_TOP =       6;
    internal const int WNDRET_BOX_RIGHT =     7;
    internal const int WNDRET_BOX_BOTTOM =    8;
    internal const int WNDRET_BOX_LEFT =      9;
    internal const int WNDRET_BOX_WIDTH =    10;
    internal const int WNDRET_BOX_HEIGHT =   11;
    internal const int WNDRET_BOX_END =      12;
	
	/// <summary>
	/// Parallel tables indexed by the same reward index 0 to 5: money, multiplied by 100 when paid;
	/// two item ids per row, where a second id not above zero means no second item; and how many of
	/// each item to add.
	/// </summary>
	private int[] effortMoneyReward = {4000,2000,2500,3000,2500,2500};
	private int[,] effortRewardItem = new int[,]{{16,15},{18,-1},{24,-1},{16,15},{22,-1},{17,-1}};
	private int[] effortRewardNum = {1,3,2,1,2,2};
	/// <summary>
	/// Chip model ids granted by GetEffortBuildReward, one per reward index; there are six entries,
	/// so the index taken from the touch value must be 0 to 5.
	/// </summary>
	public static int[] effortBuild = {AppData.CHIP_TUBO_ROOM,AppData.CHIP_RIBEN_ROOM,AppData.CHIP_HUIHU_ROOM, AppData.CHIP_DASHI_ROOM, AppData.CHIP_GULUN_ROOM, AppData.CHIP_TIANZHU_ROOM};

    // 初期化 -/
    public override bool Init() {
        // データ取得
        app_ = IApplication.GetCurrentApp();
        apdat_ = AppData.GetInstance();
        canvas_ = Canvas.GetInstance();
        formMan_ = FormManager.GetInstance();
        
        // サーフェス
        view_ = surface.SurfaceManager.view_;
        pad_ = surface.SurfaceManager.gpad_;

        // その他
        result_ = -1;

        canvas_.DecideKeyState();

        TouchEffectManager.GetInstance().RemoveSurface(view_);
	    return true;
    }


    // アップデート -/
	public override bool Update() {
        // Modulo Int32.MaxValue wraps the counter to 0 after MaxValue - 1, so it never overflows
        // into negative values.
        update_ = (update_+1) % System.Int32.MaxValue;
        return true;
	}


    // 描画 -/
	public override void Draw(Graphics g) {
        // Same wrap-around as update_; draw_ drives the arrow bobbing in DrawWindow when
        // barArwSpace is -1.
        draw_ = (draw_+1) % System.Int32.MaxValue;
	}

    // 再開 -/
    public override bool Resume() {
	    return true;
    }
    

    // 終了 -/
    public override bool Finish() {
        TouchEffectManager.GetInstance().RemoveSurface(view_);
        return true;
    }
        
    /// <summary>
    /// Converts the absolute value to text and, when cs is true, walks the digits from the right,
    /// putting a comma before every third one; the minus sign is added last so no comma can follow
    /// it. Example: -1234567 becomes "1234567", then "1,234,567", then "-1,234,567".
    /// </summary>
    public static string Unit(long value, bool cs)
    {
        bool minus = value < 0;
        string result = JString.ValueOf(JMath.Abs(value));
        if (cs) {
            // カンマ区切りに
            string tmp = result;
            result = string.Empty;
            int index = 0;
            for (int i = StringEx.Length(tmp) - 1; i >= 0; i--)
            {
                // index counts the digits already placed, so a comma goes in before the 4th, 7th
                // and later digits counted from the right.
                if (index > 0 && (index % 3) == 0) result = "," + result;
                result = StringEx.CharAt(tmp, i) + result;
                index++;
            }
        }
        if (minus) result = "-" + result;

        return result;
    }


    internal static string Comma(long value)
    {
        return Unit(value, true);
    }

    /// <summary>
    /// The Format overloads turn the number into text first and leave width and padding to
    /// StringUtil.FormatString.
    /// </summary>
    internal string Format(string str, int len)
    {
        return StringUtil.FormatString(str, len);
    }
    internal string Format(string str, int len, char padding)
    {
        return StringUtil.FormatString(str, len, padding);
    }
    internal string Format(int v, int len)
    {
        return StringUtil.FormatString(JString.ValueOf(v), len);
    }
    internal string Format(int v, int len, char padding)
    {
        return StringUtil.FormatString(JString.ValueOf(v), len, padding);
    }
    internal string Format(long v, int len)
    {
        return StringUtil.FormatString(JString.ValueOf(v), len);
    }
    internal string Format(long v, int len, char padding)
    {
        return StringUtil.FormatString(JString.ValueOf(v), len, padding);
    }
    
    /** 文字列を置き換える */
    public static string Replace(string text, string arg)
    {
        return StringUtil.Replace(text, arg);
    }

    /** 文字列を置き換える */
    public string Replace(string text, string oldStr, string newStr)
    {
        return StringUtil.Replace(text, oldStr, newStr);
    }

    /// <summary>
    /// True only while this form is on top of the form stack and the application has focus.
    /// </summary>
    internal bool Active()
    {
        return this == FormManager.GetInstance().GetTopForm() && app_.Focus();
    }

    // ---- menu ---

    internal bool Push(string text)
    {
        // Unlike the overloads below, this one leaves dialog_ unchanged.
        return Push(SubForm.MakeDialog(text));
    }
    internal bool Push(string text, string cmds)
    {
        dialog_ = SubForm.MakeDialog(text, cmds);
        return Push(dialog_);
    }
    internal bool Push(string text, string cmds, int defaultSelect)
    {
        dialog_ = SubForm.MakeDialog(text, cmds, defaultSelect);
        return Push(dialog_);
    }
    /// <summary>
    /// The result is stored before popping, so it is already in result_ when the form is removed.
    /// </summary>
    internal bool Pop(int result)
    {
        result_ = result;
        return Pop();
    }

    // ---- util ---

    internal bool Check(int flag, int bit)
    {
        return (flag & bit) != 0;
    }

    internal static bool Jp() { return Language.Japanese(); }
    internal static bool En() { return Language.English(); }



    // -------------------------------
    // FormBase
    // -------------------------------

    /**
     * タッチ値の取得
     */
    public override int GetTouchValue(int type, int index) {
        // Only the high 16 bits select the case, because the low 16 bits carry a value packed by
        // Tv; each case constant must therefore have its low 16 bits clear to match. Type 0x10000
        // always reads as 0.
        switch (type &= unchecked((int)0xffff0000)) {
        case 0x10000:
            return 0;

        /*
         * game options
         */

        // display quality
        case FormConfig.TYPE_OPTIONS_QUALITY:
            return apdat_.save_.ints[AppData.SAVEI_QUALITY];


        // game speed
        case FormConfig.TYPE_OPTIONS_GAME_SPEED:
            return apdat_.save_.ints[AppData.SAVEI_GAME_SPEED];

        // BGM
        case FormConfig.TYPE_OPTIONS_BGM:
            return apdat_.sysSave_.ints[AppData.SYSSAVEI_BGM_LEVEL];

        // SE
        case FormConfig.TYPE_OPTIONS_SE:
            return apdat_.sysSave_.ints[AppData.SYSSAVEI_SE_LEVEL];

        // 通貨
        case FormConfig.TYPE_OPTIONS_CURRENCY:
             
            return apdat_.sysSave_.ints[AppData.SYSSAVEI_CURRENCY];

        // 屏幕的向き
        case FormConfig.TYPE_OPTIONS_ORIENTATION_LOCK:
                return apdat_.sysSave_.ints[AppData.SYSSAVEI_SCREEN_ORIENTATION];
        default:
            // Unknown types throw only when Config.PRINT is set; otherwise they fall through and
            // read as 0.
            if (bririlin.common.cfg.Config.PRINT)
            {
                throw new System.ArgumentException("getTouchValue() : not found value type (" + type + ")");
            }

            break;
        }
        return 0;
    }


    /**
     * タッチ値の設定
     */
    public override void SetTouchValue(int type, int value) {
        SoundPlayer soundPlayer = SoundPlayer.GetInstance();

        
        
        // Masks type the same way as GetTouchValue; the value arrives as a separate argument.
        switch (type &= unchecked((int)0xffff0000)) {
        case 0x10000:
            
            // value is a bit position: value 2 clicks the key with mask 4.
            canvas_.KeyClick(1 << value);

            break;

        /*
         * game options
         */

        // display quality
        case FormConfig.TYPE_OPTIONS_QUALITY:
            apdat_.save_.ints[AppData.SAVEI_QUALITY] = value;
            // Linear filtering is on only for quality 1; the game form's offscreen buffer is
            // rebuilt and every form is redrawn so the change shows at once.
            canvas_.SetLinearFilterEnable(value == 1);
            apdat_.frmGame_.ResetOffscreen();
            formMan_.DrawAllForms();
            break;

        // game speed
        case FormConfig.TYPE_OPTIONS_GAME_SPEED:
            apdat_.save_.ints[AppData.SAVEI_GAME_SPEED] = value;
            break;

        // BGM
        case FormConfig.TYPE_OPTIONS_BGM:
            // Skips the update when the level is unchanged. Volume is the level times 51 on
            // channel 0, so level 5 gives 255, and level 0 mutes the channel.
            if (apdat_.sysSave_.ints[AppData.SYSSAVEI_BGM_LEVEL] == value) break;
            apdat_.sysSave_.ints[AppData.SYSSAVEI_BGM_LEVEL] = value;
            soundPlayer.SetVolume(0, apdat_.sysSave_.ints[AppData.SYSSAVEI_BGM_LEVEL] * 51);
            soundPlayer.SetMute(0, apdat_.sysSave_.ints[AppData.SYSSAVEI_BGM_LEVEL] == 0);
            soundPlayer.ReflectVolumeAndMute();
            break;

            // SE
        case FormConfig.TYPE_OPTIONS_SE:
            // Works like BGM but on channel 1, then plays a sample sound so the new level is
            // heard; nothing plays when the level did not change.
            if (apdat_.sysSave_.ints[AppData.SYSSAVEI_SE_LEVEL] == value) break;
            apdat_.sysSave_.ints[AppData.SYSSAVEI_SE_LEVEL] = value;
            soundPlayer.SetVolume(1, apdat_.sysSave_.ints[AppData.SYSSAVEI_SE_LEVEL] * 51);
            soundPlayer.SetMute(1, apdat_.sysSave_.ints[AppData.SYSSAVEI_SE_LEVEL] == 0);
            soundPlayer.ReflectVolumeAndMute();
            soundPlayer.Play(apdat_.resSound_.sound[AppData.RESSOUND_SND_NYUUKIN]);
            break;

        // 通貨
        case FormConfig.TYPE_OPTIONS_CURRENCY:
            // YEN treats currency 1 as dollars. The game form's year, month, hour, money and
            // season fields are set to -1 before every form is redrawn.
            apdat_.sysSave_.ints[AppData.SYSSAVEI_CURRENCY] = value;
            apdat_.frmGame_.offYear_ = -1;
            apdat_.frmGame_.offMonth_ = -1;
            apdat_.frmGame_.offHour_ = -1;
            apdat_.frmGame_.offMoney_ = -1;
            apdat_.frmGame_.offSeason_ = -1;
            formMan_.DrawAllForms();
            break;

        // 屏幕的向き
        case FormConfig.TYPE_OPTIONS_ORIENTATION_LOCK:
            apdat_.sysSave_.ints[AppData.SYSSAVEI_SCREEN_ORIENTATION] = value;
            // -1 lets the screen rotate freely; any other value locks the orientation the app has
            // right now, not one chosen by value.
            if (value == -1)
            {// 縦横を切り替える
                app_.SetOrientation(-1);
            }
            else
            {// 縦横はロックする
                app_.SetOrientation(app_.GetOrientation());
            }
            formMan_.DrawAllForms();
            // 画面回転を起こした際にタッチ領域を再計算させる
            if (canvas_.GetSurfaceManager() != null)
            {
                // Recomputes the touch areas after a possible rotation; skipped when no surface
                // manager is attached.
                canvas_.GetSurfaceManager().CheckScreenRotation(true);
            }
            break;
            //看广告
            case FormConfig.TYPE_VIDEO_END_GOT:
                // Closes the video form, then stores the current time as a string under
                // Video_StartTime in Unity PlayerPrefs.
                Pop();
                Debug.LogWarning("点击了观看的视频按钮================");
                TalkingDataGA.ShowRewardVideo (string.Empty);
                UnityEngine.PlayerPrefs.SetString ("Video_StartTime", DateTime.Now.ToString ());
                break;
                //广告页面
            case Form30006.TYPE_LOOK:
                Push(new SubForm(SubForm.TYPE_VIDEO)); 
            break;
                //end跳转
            case FormConfig.TYPE_VIDEO_END_TOTALK:
                Debug.LogWarning("点击了跳转按钮==================");
                TalkingDataGA.JumpToWeb();
            break;
			case FormConfig.TYPE_VIDEO_END_TORETURN://不继续看返回到主界面
                Pop();
            break;
			case FormConfig.TYPE_EFFORT_GET://成就界面领取
				// value is the reward index 0 to 5.
				ClickEffortReward(value);
				break;
			case FormConfig.TYPE_EFFORT_END_BACK:
                Pop();
				break;
			case FormConfig.TYPE_HELP_BUTTON://帮助按钮
				Push(new SubForm(SubForm.TYPE_SHUOMING));
				break;
			case Form60011.TYPE_BACK:
				Pop();
				break;
            }
        
    }

    /// <summary>
    /// Order matters: the reward dialog is popped first, so the TYPE_EFFORT_END dialog pushed by
    /// GetEffortBuildReward takes its place. The game is saved only after the slot has been set to
    /// 2 and the chip model has been unlocked.
    /// </summary>
    private void ClickEffortReward(int value){
		Pop();
		apdat_.save_.ints[AppData.SAVEI_EFFORT_TUBO+value]=2;
		GetEffortBuildReward(value);
		apdat_.SaveGame();
    }
	

	/// <summary>
	/// Draws num in 0 to 99 and picks a bucket: 50 for money (itemID -1), 10 for the next item, 6
	/// each for the next three, 4 each for the next five and 1 each for the last two, 100 in all.
	/// AppData.rewardNum records the bucket, 0 to 11, before GetReward runs. Example: num 63 falls
	/// in 60 to 65, so rewardNum becomes 2 and item 21 is granted.
	/// </summary>
	public void RandomReward(){
        System.Random ran=new System.Random();
        int num=ran.Next(0, 100);
        if(num>=0&&num<50){
			Debug.LogWarning("随机到200金钱====");
			AppData.rewardNum=0;
            GetReward (-1);
        }else if(num>=50 && num<60){
			Debug.LogWarning("随机到山泉水====");
			AppData.rewardNum=1;
            GetReward (18);
        }else if(num>=60 && num<66){
			Debug.LogWarning("随机到灵芝==="); 
			AppData.rewardNum=2;
            GetReward (21);
        }else if(num>=66 && num<72){
			Debug.LogWarning("随机到秋葵===="); 
			AppData.rewardNum=3;
            GetReward (17);
        }else if(num>=72 && num<78){
			Debug.LogWarning("随机到海产品====");
			AppData.rewardNum=4;
            GetReward (22);
        }else if(num>=78 && num<82){
			Debug.LogWarning("随机到牛奶====");
			AppData.rewardNum=5;
            GetReward (24);
        }else if(num>=82 && num<86){
			Debug.LogWarning("随机到蜂蜜====");
			AppData.rewardNum=6;
            GetReward (19);
        }else if(num>=86 && num<90){
			Debug.LogWarning("随机到蘑菇====");
			AppData.rewardNum=7;
            GetReward(20);
        }else if(num>=90 && num<94){
			Debug.LogWarning("随机到水墨画====");
			AppData.rewardNum=8;
            GetReward(23);
        }else if(num>=94 && num<98){
			Debug.LogWarning("随机到瓷器===="); 
			AppData.rewardNum=9;
            GetReward(25);
        }else if(num>=98 && num<99){
			Debug.LogWarning("随机到陶器====");
			AppData.rewardNum=10;
            GetReward(15);
        }else if(num>=99 && num<100){
			Debug.LogWarning("随机到屏风===="); 
			AppData.rewardNum=11;
            GetReward(16);
        }
    }
	
	/*
	 itemID<0表示钱
	 */
	public void GetReward(int itemID){
		// A negative id pays 20000 money. An item whose category is not ID_ITEM adds nothing, yet
		// the video-end dialog is pushed in every case.
		if (itemID< 0) {
			apdat_.AddMoney (20000);
		} else {
			data.ItemData item = apdat_.itemData_[itemID];
			if (item.category_ == data.CategoryData.ID_ITEM) {
				apdat_.stock_ [item.id_]++;
            }
		}

		Push (new SubForm (SubForm.TYPE_VIDEO_END));
    }
	/// <summary>
	/// Pays effortMoneyReward times 100 (index 0: 4000 becomes 400000), then adds effortRewardNum
	/// copies of each item in the row. Example: index 1 adds three of item 18 and skips the -1 in
	/// the second column.
	/// </summary>
	private void GetEffortReward(int itemID){
		AppData.effortRewardStringNum = itemID;
		apdat_.AddMoney (effortMoneyReward [itemID]*100);
		data.ItemData item1 = apdat_.itemData_[effortRewardItem [itemID,0]];
		if (item1.category_ == data.CategoryData.ID_ITEM) {
			for(int i=0;i<effortRewardNum[itemID];i++){
				apdat_.stock_ [item1.id_]++;
			}
		}
		// Only ids above zero count as a second item, so both -1 and 0 mean none.
		if (effortRewardItem [itemID,1] > 0) {
			data.ItemData item2 = apdat_.itemData_[effortRewardItem [itemID,1]];
			if (item2.category_ == data.CategoryData.ID_ITEM) {
				for(int i=0;i<effortRewardNum[itemID];i++){
					apdat_.stock_ [item2.id_]++;
				}
			}
		}
		Push (new SubForm (SubForm.TYPE_EFFORT_END));
	}
	/// <summary>
	/// Marks the chip model for this index as found and owned, then shows the end dialog; buildID
	/// indexes effortBuild, so it must be 0 to 5.
	/// </summary>
	private void GetEffortBuildReward(int buildID){
		AppData.effortRewardBuildStringNum = buildID;
		data.ChipModel chipModel = apdat_ .chipModels_[effortBuild[buildID]];
		chipModel.ChangeState (data.ChipModel.STATE_FINDED);
		apdat_.haveChipModels_ [chipModel.id_] = 1;
		Push (new SubForm (SubForm.TYPE_EFFORT_END));
	}

    /// <summary>
    /// By default every touch event is accepted; derived forms override this.
    /// </summary>
    public virtual bool OnTouchEvent(TouchEvent e) {
        return true;
    }


    // ---- to surface ---

    public int Tv(int type, int value) {
        // Packs a 16-bit value under the type's high bits; the cast to short and the mask keep
        // only the low 16 bits, so -1 becomes 0xffff. Example: type 0x20000 with value 3 gives
        // 0x20003. GetTouchValue and SetTouchValue mask the value off again.
        return type | (((short)value) & 0xffff);
    }

    internal int[] DrawWindow(Graphics g,
                              int width, int height,
                              string title,
                              int sideSpace, int topSpace, int bottomSpace,
                              int flag)
    {
        // Defaults: a barArwSpace of -1 places the arrows by window width, and a pageMax of -1
        // adds no page counter.
        return DrawWindow(g, width, height, title, sideSpace, topSpace, bottomSpace, -1, flag, 0, -1);
    }

    internal int[] DrawWindow(Graphics g,
                              int width, int height,
                              string title,
                              int sideSpace, int topSpace, int bottomSpace,
                              int flag,
                              int page, int pageMax)
    {
        return DrawWindow(g, width, height, title, sideSpace, topSpace, bottomSpace, -1, flag, page, pageMax);
    }

    internal int[] DrawWindow(Graphics g,
                              int width, int height,
                              string title,
                              int sideSpace, int topSpace, int bottomSpace,
                              int barArwSpace, 
                              int flag)
    {
        return DrawWindow(g, width, height, title, sideSpace, topSpace, bottomSpace, barArwSpace, flag, 0, -1);
    }

    /// <summary>
    /// One array reused by every DrawWindow call on this form; the next call overwrites it, so
    /// callers must copy any values they need to keep across calls.
    /// </summary>
    private int[] drawWindow_tmp;

    internal int[] DrawWindow(Graphics g,
                              int width, int height,
                              string title,
                              int sideSpace, int topSpace, int bottomSpace,
                              int barArwSpace, 
                              int flag,
                              int page, int pageMax)
    {
        if (drawWindow_tmp == null)
        {
            drawWindow_tmp = new int[WNDRET_BOX_END];
        }

        /*
         * タイトル
         */
        if (pageMax >= 1)
        {
            // page is zero-based: page 0 with pageMax 3 appends " 1/3". Outside Japanese the
            // arrows move 10 pixels further apart, which also turns a default of -1 into 9 and
            // skips the width-based placement below.
            title += " " + (page + 1) + "/" + pageMax;
            if (!Jp()) barArwSpace += 10;
        }


        /*
         * カーソル
         */
        if (pageMax > 1)
        {
            // With more than one page, both arrows are shown whatever flag holds.
            flag |= WNDFLAG_LEFT_ARW | WNDFLAG_RIGHT_ARW;
        }


        /*
         * ウィンドウ
         */
        int adjust;
        adjust = 0;
        // If the window bottom (origin, height, title bar and 6 pixels) would pass the game
        // height, adjust becomes the negative overshoot and everything shifts up. Example: originY
        // 13 and height 220 give 255; with a game height of 240, adjust is -15.
        int bottom = g.GetOriginY() + height + TITLE_HEIGHT + 6;
        if (bottom > view_.GetGameHeight())
        {
            adjust = view_.GetGameHeight() - bottom;
        }
        apdat_.DrawWindow(g,
                          width, height,
                          adjust,
                          title);

        /*
         * カーソル
         */

        if (apdat_.IsTopForm(this)) {

            // Arrows and their touch areas are added only while this form is on top, and arwFrame_
            // advances only then.
            arwFrame_ = (arwFrame_ + 1) % System.Int32.MaxValue;

            // frame % 20 / 5 steps through 0 to 3, moving each arrow one pixel outward every 5
            // frames in a 20-frame cycle; barArwSpace is the half-gap around x 120.
            int leftArw = 120 - barArwSpace - 6 - (arwFrame_) % 20 / 5;
            int rightArw = 120 + barArwSpace + 3 + (arwFrame_) % 20 / 5;

            // With -1, the arrows sit 15 pixels inside each edge of the window and bob by draw_
            // instead of arwFrame_.
            if (barArwSpace == -1) {
                leftArw = 120 - width / 2 + 15 - (draw_) % 20 / 5;
                rightArw = 120 + width / 2 - 15 + (draw_) % 20 / 5 - 5;
            }

            if (BitUtil.Check(flag, WNDFLAG_LEFT_ARW)) {
                // 左カーソル
                GameView.AddTouch(g,
                                  1, leftArw, 7 + (240 - height) / 2 + adjust,
                                  apdat_.resCom_.seb[AppData.RESCOM_SEB_BARW],
                                  3,
                                  GameView.KEYID_LEFT);
            }


            if (BitUtil.Check(flag, WNDFLAG_RIGHT_ARW)) {
                // 右カーソル
                GameView.AddTouch(g,
                                  1, rightArw, 7 + (240 - height) / 2 + adjust,
                                  apdat_.resCom_.seb[AppData.RESCOM_SEB_BARW],
                                  1,
                                  GameView.KEYID_RIGHT);
            }
        }

        // Coordinates assume a 240-wide area centered on 120, and widths and heights count both
        // ends. Example: width 200, height 160 and adjust 0 give top 56, left 20, right 220,
        // bottom 200, width 201 and height 145. A sideSpace of 8 with top and bottom spacing of 4
        // gives a box from 28,60 to 212,196.
        drawWindow_tmp[WNDRET_TOP] = 120 - height / 2 + TITLE_HEIGHT + adjust;
        drawWindow_tmp[WNDRET_LEFT]  = 120 - width / 2;
        drawWindow_tmp[WNDRET_RIGHT]  = drawWindow_tmp[WNDRET_LEFT] + width;
        drawWindow_tmp[WNDRET_BOTTOM] = drawWindow_tmp[WNDRET_TOP] + height - TITLE_HEIGHT;
        drawWindow_tmp[WNDRET_WIDTH]  = drawWindow_tmp[WNDRET_RIGHT] - drawWindow_tmp[WNDRET_LEFT] + 1;
        drawWindow_tmp[WNDRET_HEIGHT] = drawWindow_tmp[WNDRET_BOTTOM] - drawWindow_tmp[WNDRET_TOP] + 1;
        drawWindow_tmp[WNDRET_BOX_LEFT]   = drawWindow_tmp[WNDRET_LEFT] + sideSpace;
        drawWindow_tmp[WNDRET_BOX_RIGHT]  = drawWindow_tmp[WNDRET_RIGHT] - sideSpace;
        drawWindow_tmp[WNDRET_BOX_TOP]    = drawWindow_tmp[WNDRET_TOP] + topSpace;
        drawWindow_tmp[WNDRET_BOX_BOTTOM] = drawWindow_tmp[WNDRET_BOTTOM] - bottomSpace;
        drawWindow_tmp[WNDRET_BOX_WIDTH]  = drawWindow_tmp[WNDRET_BOX_RIGHT] - drawWindow_tmp[WNDRET_BOX_LEFT] + 1;
        drawWindow_tmp[WNDRET_BOX_HEIGHT] = drawWindow_tmp[WNDRET_BOX_BOTTOM] - drawWindow_tmp[WNDRET_BOX_TOP] + 1;

        /*
         * 四角
         */
        if (BitUtil.Check(flag, WNDFLAG_BOX)) {
            // The box is drawn only with WNDFLAG_BOX, but its coordinates are returned either way.
            apdat_.DrawBox(g,
                           drawWindow_tmp[WNDRET_BOX_LEFT], drawWindow_tmp[WNDRET_BOX_TOP], drawWindow_tmp[WNDRET_BOX_RIGHT], drawWindow_tmp[WNDRET_BOX_BOTTOM]);
        }

        return drawWindow_tmp;
    }

    /// <summary>
    /// Header text sits one title-bar height, 16 pixels, above the box top.
    /// </summary>
    public static int GetBoxHeaderY(int boxTop)
    {
        return boxTop - TITLE_HEIGHT;
    }

    public static int GetBoxFooterY(int boxBottom)
    {
        return boxBottom + 4;
    }

    /** 言語変換 */
    public static string LT(string text)
    {
        // The arg overloads translate first, then substitute arg through StringUtil.Replace.
        return Language.TranslateText(text, true);
    }

    /** 言語変換 */
    public static string LT(string text, string arg)
    {
        return Replace(Language.TranslateText(text, true), arg);
    }

    /** 言語変換 */
    public static string LT(string text, long arg)
    {
        return Replace(Language.TranslateText(text, true), JString.ValueOf(arg));
    }

    /** TextFormatを作る */
    public TextFormat LF(string format)
    {
        return TextFormat.Create(format);
    }

    /// <summary>
    /// Finds a TextFormat under which text fits in width. Returns null in Japanese and keeps format
    /// if it already fits. Otherwise it steps the height down, starting from format's font value
    /// minus 1 or from the current font height.
    /// </summary>
    public TextFormat LF(string format, Graphics g, string text, int width)
    {
        if (Language.Japanese()) return null;

        Font font = g.GetFont(null);
        int hei = font.GetHeight();
        string prefix = string.Empty;

        if (format != null)
        {
            TextFormat tf = LF(format);
            if (font.StringWidth(tf, text) <= width)
            {
                return tf;
            }
            // The second comma-separated field of format is carried over as prefix; for "12,b,+0"
            // it is "b".
            if (tf.GetFont() != -1) hei = (tf.GetFont()) - 1;
            int pos = format.IndexOf(',');
            if (pos != -1)
            {
                pos++;
                int end = format.IndexOf(',', pos);
                if (end == -1) end = StringEx.Length(format);
                if (pos < end)
                {
                    prefix = StringEx.SubstringJ(format, pos, end);
                }

            }
        }
        TextFormat tf2 = null;
        // Each try builds "hei,prefix,+offset" with offset (13 - hei) / 2, so height 10 gives
        // "10,b,+1". If nothing fits, the height-2 format is returned; if the start height is 1 or
        // less, the loop never runs and null is returned.
        for (; hei > 1; hei--)
        {
            tf2 = LF(hei + "," + prefix + ",+" + ((12-hei+1)/2));
            if (font.StringWidth(tf2, text) <= width)
            {
                break;
            }
        }
        return tf2;
    }

    /**
     * 円を付けて文字列を返す
     * @param text 通貨単位
     * @param value 値
     * @return
     */
    public static string YEN(string text, long value)
    {
        return YEN(text, value, true);
    }

    /** 円を付けて文字列を返す */
    public static string YEN(long value, string text)
    {
        return YEN(text, value, true);
    }

    /** 円を付けて文字列を返す */
    public static string YEN(long value)
    {
        return YEN("円", value, true);
    }

    /** 円を付けて文字列を返す */
    public static string YEN(long value, bool comma)
    {
        return YEN("円", value, comma);
    }

    /** 円を付けて文字列を返す */
    public static string YEN(long value, string text, bool comma)
    {
        return YEN(text, value, comma);
    }

    /**
     * 円を付けて文字列を返す
     * @param text 通貨単位
     * @param value 値
     * @param comma カンマをつけるかどうか
     * @return
     */
    public static string YEN(string text, long value, bool comma)
    {
        // Currency setting 1 means dollars, which divide the yen amount by 100.
        bool dollar = AppData.GetInstance().sysSave_.ints[AppData.SYSSAVEI_CURRENCY] == 1;
        // Outside ja-JP and en-US, plain yen units are shown with a 文 suffix instead, divided by
        // 100 in dollar mode.
        if (Language.GetLanguageCode() != "ja-JP" &&
            Language.GetLanguageCode() != "en-US")
        {
            if (text.Equals("円") || text.Equals("\\"))
            {
                // 日・英語以外で円を表示する時は「文」で代用しておく
                if (dollar)
                {
                    return (comma ? Comma(value / 100) : (string.Empty + (value / 100))) + "文";
                }
                else
                {
                    return (comma ? Comma(value) : (string.Empty + value)) + "文";
                }
            }
        }
        // Values in 万 units become thousands: 123 shows as "$12.3k" in dollars and as "¥1,230k"
        // outside Japanese. Japanese yen falls through to the plain suffix at the end, giving
        // "123万円".
        if (text.Equals("万円") || text.Equals("万"))
        {
            if (dollar)
            {
                return "$" + (comma ? Comma(value / 10) : (string.Empty + (value / 10))) + "." + (value % 10) + "k";
            }
            else if (!Jp())
            {
                return "¥" + (comma ? Comma(value * 10) : (string.Empty + (value * 10))) + "k";
            }
        }
        else if (text.Equals("円"))
        {
            // Example 1234567: dollars give "$12,345", other non-Japanese settings give
            // "¥1,234,567", and Japanese falls through to "1,234,567円".
            if (dollar)
            {
                return "$" + (comma ? Comma(value / 100) : (string.Empty + (value / 100)));
            }
            else if (!Jp())
            {
                return "¥" + (comma ? Comma(value) : (string.Empty + value));
            }
        }
        else if (text.Equals("\\"))
        {
            if (dollar)
            {
                return "$" + (comma ? Comma(value / 100) : (string.Empty + (value / 100)));
            }
            else if (!Jp())
            {
                return "¥" + (comma ? Comma(value) : (string.Empty + value));
            }
            // Japanese yen with the backslash unit puts the sign in front instead of after the
            // number.
            return "\\" + (comma ? Comma(value) : (string.Empty + value));
        }

        // Any other unit is appended after the number, again divided by 100 in dollar mode.
        if (dollar)
        {
            return (comma ? Comma(value / 100) : (string.Empty + (value / 100))) + text;
        }
        else
        {
            return (comma ? Comma(value) : (string.Empty + value)) + text;
        }
    }

    /** 単位を付けて文字列を返す */
    public static string UNI(string text, long value)
    {
        return UNI(text, value, true);
    }

    /// <summary>
    /// In Japanese, text is appended. Otherwise, units containing 万 become the value times 10 with
    /// a k suffix, and any other unit is dropped, so UNI("P", 1500) gives "1,500".
    /// </summary>
    public static string UNI(string text, long value, bool comma)
    {
        if (Jp())
        {
            return JString.ValueOf("" + (comma ? Comma(value) : (string.Empty + value))) + text;
        }
        else
        {
            if (text.Contains("万"))
            {
                return (comma ? Comma(value * 10) : (string.Empty + (value * 10))) + "k";
            }
            return JString.ValueOf("" + (comma ? Comma(value) : (string.Empty + value)));
        }
    }
}
}
