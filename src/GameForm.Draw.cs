/*
 * Runs the game screen's per-frame cursor and camera movement and its drawing. MoveCursor turns
 * arrow keys, touches held near the edges of the view, or leftover touch-camera speed into a move
 * of either the cursor, which is stored in the save ints, or the camera. Draw refreshes the
 * VIEW_W/VIEW_H fields that MoveCursor also reads, clamps the scale, and then calls _draw. _draw
 * registers touch regions, draws the top bar through UpdateOffscreenTopBar, copies the offscreen
 * game image, and adds the drag overlays, the bottom bar for the current state, popups and debug
 * numbers. It advances errLine_ as it goes so that Draw's catch can log how far it got.
 */
using java.lang;
using bririlin.common.cfg;
using bririlin.unity.graph;
using bririlin.unity.m3d4.util3d;
using bririlin.unity.surface;
using bririlin.unity.ui;
using bririlin.unity.util;
using main;

namespace form
{

  /// <summary>
  /// 通常ゲーム画面です。
  /// 都市を、街を眺めるだけのゲームです。
  /// </summary>
  public partial class GameForm : MyFormBase
  {

    #region  


    /// <summary>
    /// ゲーム内でカーソル位置変更の処理のため定義。
    /// キー入力があれば、カーソルを操作します。
    /// </summary>
    public bool MoveCursor()
    {
      // Passes true so the key state is read; MoveCursor(false) ignores the keys and reacts only
      // to touch edge scrolling and inertia.
      return MoveCursor(true);
    }


    /// <summary>
    /// ゲーム内でカーソル位置変更の処理のため定義。
    /// </summary>
    public bool MoveCursor(bool key)
    {

      int changeX = 0; //座標の移動値
      int changeY = 0; //座標の移動値

      // Speed tiers come from cursorPressCnt_, which is incremented after this choice and reset to
      // 0 on any frame without movement. Counts 0 to 3 step 3 px on one axis, 4 to 20 step 6, and
      // above that 12. Diagonals use touchSpeed instead (4, 8 or 10).
      int spead;
      int touchSpeed;
      if (cursorPressCnt_ <= 3)
      {
        spead = 3;
        touchSpeed = 4;
      }
      else if (cursorPressCnt_ <= 20)
      {
        spead = 6;
        touchSpeed = 8;
      }
      else
      {
        spead = 12;
        touchSpeed = 10;
      }

      // When key is false all four flags stay false, which lets the touch branch below run.
      bool bKKeyL = key && canvas_.CheckKeyState(MyForm.KEY_LEFT);
      bool bKKeyD = key && canvas_.CheckKeyState(MyForm.KEY_DOWN);
      bool bKKeyU = key && canvas_.CheckKeyState(MyForm.KEY_UP);
      bool bKKeyR = key && canvas_.CheckKeyState(MyForm.KEY_RIGHT);

      bool bTouchDrag = false;
      if (!bKKeyL && !bKKeyD && !bKKeyU && !bKKeyR)
      {

        if (state_ == STATE_BUILD || state_ == STATE_BUILD_ROAD || state_ == STATE_DESTRUCT || state_ == STATE_GUIDE_ROOM)
        {
          // Edge scrolling needs touch 17 held, isBuildTrack_ off and touchBuildDrag_ on. A touch
          // within 24 px of an edge becomes that direction, and a corner such as top-right sets
          // two directions. h leaves out the 22 px bottom bar that build states draw.
          if (view_.CheckFirstTouch(17) && !isBuildTrack_ && touchBuildDrag_)
          {
            int x = view_.lastTouchX;
            int y = view_.lastTouchY;
            int w = VIEW_W;
            int h = VIEW_H - 22;
            if (y < VIEW_Y + 24)
            {
              bKKeyU = true;
            }
            if (x > VIEW_X + w - 24)
            {
              bKKeyR = true;
            }
            if (y > VIEW_Y + h - 24)
            {
              bKKeyD = true;
            }
            if (x < VIEW_X + 24)
            {
              bKKeyL = true;
            }
            // Records that the direction came from touch, which selects the direct clamping path
            // further down instead of SetCursor.
            bTouchDrag = bKKeyU || bKKeyR || bKKeyD || bKKeyL;
          }
        }
      }

      //マウスカーソルの移動値

      // あわせて移動。
      if (bKKeyR && bKKeyU)
      {
        // Diagonals move x by the full touchSpeed and y by half of it, even for keys. For example,
        // a count of 10 gives touchSpeed 8, so right+up becomes (8, -4).
        changeX = (touchSpeed / 1);
        changeY = -(touchSpeed / 2);
      }
      else if (bKKeyR && bKKeyD)
      {
        changeX = (touchSpeed / 1);
        changeY = (touchSpeed / 2);
      }
      else if (bKKeyL && bKKeyU)
      {
        changeX = -(touchSpeed / 1);
        changeY = -(touchSpeed / 2);
      }
      else if (bKKeyL && bKKeyD)
      {
        changeX = -(touchSpeed / 1);
        changeY = (touchSpeed / 2);
      }
      // 単体移動。
      else if (bKKeyU)
      {
        // Single directions are checked in the order up, down, right, left, so up and down held
        // together with no side key moves up.
        changeY = -spead;
      }
      else if (bKKeyD)
      {
        changeY = spead;
      }
      else if (bKKeyR)
      {
        changeX = spead;
      }
      else if (bKKeyL)
      {
        changeX = -spead;
      }

      // どのキーも押されていない場合
      int changeXbefore = apdat_.save_.ints[AppData.SAVEI_CURSOR_X];
      int changeYbefore = apdat_.save_.ints[AppData.SAVEI_CURSOR_Y];
      if (changeX == 0 && changeY == 0)
      {
        cursorPressCnt_ = 0;

        // Inertia runs only while the X or Z component of touchCameraSpeed_ is non-zero. This
        // branch returns true early and skips the hide-wait update at the end.
        if (touchCameraSpeed_.GetX() != 0 || touchCameraSpeed_.GetZ() != 0)
        {
          // カメラ移動の慣性に突入させない後方。
          if (touchCameraDelay_ <= 0)
          {
            // Each frame the current speed is added to the fractional accumulator before the speed
            // is divided by 1.75, and components below 0.5 snap to 0 so the motion ends. For
            // example, X = 7 becomes 4, 2.29, 1.31, 0.75 and then 0.43, which snaps to 0; about
            // 15.3 px are added in total.
            float cameraSpeedDev = 1.75f;
            touchCameraDecimal_.Add(touchCameraSpeed_);
            touchCameraSpeed_.Set(
                touchCameraSpeed_.GetX() / cameraSpeedDev,
                touchCameraSpeed_.GetY() / cameraSpeedDev,
                touchCameraSpeed_.GetZ() / cameraSpeedDev
                );
            if (JMath.Abs(touchCameraSpeed_.GetX()) < 0.5f)
            {
              touchCameraSpeed_.SetX(0);
            }
            if (JMath.Abs(touchCameraSpeed_.GetZ()) < 0.5f)
            {
              touchCameraSpeed_.SetZ(0);
            }
            // Only the whole part is applied and then removed from the accumulator, so the
            // fraction carries over to later frames. The cast truncates toward zero, so -2.7 moves
            // -2 and keeps -0.7. The Z component drives screen Y.
            changeX = (int)touchCameraDecimal_.GetX();
            changeY = (int)touchCameraDecimal_.GetZ();
            touchCameraDecimal_.Add(-changeX, 0, -changeY);


            // Build-type states move the cursor; every other state pans the camera.
            if (state_ == STATE_BUILD || state_ == STATE_BUILD_ROAD || state_ == STATE_DESTRUCT || state_ == STATE_GUIDE_ROOM)
            {
              SetCursor(apdat_.save_.ints[AppData.SAVEI_CURSOR_X] + changeX,
                  apdat_.save_.ints[AppData.SAVEI_CURSOR_Y] + changeY);

            }
            else
            {
              SetCameraPosition(camX_ + changeX, camY_ + changeY);
            }
          }
          else
          {
            // 3frame ぶんカメラ移動の慣性に突入させないでいる。
            touchCameraDelay_--;
          }

          // Once both components are zero, cursorHideWait_ is reset to CURSOR_HIDE_WAIT; while
          // movement continues in the listed states it is held at 0.
          if (touchCameraSpeed_.GetX() == 0 && touchCameraSpeed_.GetZ() == 0)
          {
            cursorHideWait_ = CURSOR_HIDE_WAIT;
          }
          else if (state_ == STATE_MAIN || state_ == STATE_CATCH || state_ == STATE_GUIDE_ROOM || state_ == STATE_PURCHASE_LOT)
          {
            cursorHideWait_ = 0;
          }
          return true;
        }
      }
      else
      {
        cursorPressCnt_++;
        if (bTouchDrag)
        {
          // Touch edge scrolling writes the cursor and the camera directly. The cursor is kept in
          // the map view from viewX_/viewY_ up to right-6/bottom-6, and the camera up to the right
          // or bottom edge minus the game size, so the visible area stays on the map.
          game.Map map = apdat_.map_;
          int right = map.viewX_ + map.viewW_;
          int bottom = map.viewY_ + map.viewH_;
          apdat_.save_.ints[AppData.SAVEI_CURSOR_X]
              = AppData.Clamp(apdat_.save_.ints[AppData.SAVEI_CURSOR_X] + changeX, map.viewX_, right - 6);
          apdat_.save_.ints[AppData.SAVEI_CURSOR_Y]
              = AppData.Clamp(apdat_.save_.ints[AppData.SAVEI_CURSOR_Y] + changeY, map.viewY_, bottom - 6);
          camX_ = AppData.Clamp(camX_ + changeX, map.viewX_, right - GetGameWidth());
          camY_ = AppData.ClampMin(camY_ + changeY, map.viewY_);
          camY_ = AppData.ClampMax(camY_, bottom - GetGameHeight());
        }
        else
        {

          // The first key move after touchCursorRevision_ is set re-centres the cursor on the
          // camera. For example, a camera at (100, 50) with a 480x320 game area gives (340, 210),
          // and the step is then applied from there.
          if (touchCursorRevision_)
          {
            apdat_.save_.ints[AppData.SAVEI_CURSOR_X] = camX_ + GetGameWidth() / 2;
            apdat_.save_.ints[AppData.SAVEI_CURSOR_Y] = camY_ + GetGameHeight() / 2;
            touchCursorRevision_ = false;
          }
          SetCursor(apdat_.save_.ints[AppData.SAVEI_CURSOR_X] + changeX,
              apdat_.save_.ints[AppData.SAVEI_CURSOR_Y] + changeY);
        }
        // Any direct move cancels the remaining touch inertia.
        touchCameraSpeed_.Set(0, 0, 0);
      }

      // Only the stored coordinates are compared, so a requested move that leaves them unchanged
      // returns false.
      bool bRet = (changeXbefore != apdat_.save_.ints[AppData.SAVEI_CURSOR_X]
          || !(changeYbefore == apdat_.save_.ints[AppData.SAVEI_CURSOR_Y]));

      if (bRet)
      {
        cursorHideWait_ = CURSOR_HIDE_WAIT;
      }
      else
      {
        // Frames without a change count cursorHideWait_ down, and it never goes below 0.
        cursorHideWait_ = AppData.ClampMin(cursorHideWait_ - 1, 0);
      }

      return bRet;
    }


    /// <summary>
    /// オフスクリーンを使って上段バーを描画します。
    /// </summary>
    public void UpdateOffscreenTopBar(Graphics g)
    {
      // The hour is the time divided by 3600, and the same time value chooses AM or PM at 12 *
      // 3600.
      int time = apdat_.GetTime();
      int hour = time / 3600;
      int[] ints = apdat_.save_.ints;
      long[] lngs = apdat_.save_.lngs;
      // Index 4 is used at night and the month's season otherwise; the season icon below applies
      // the same rule.
      int season = apdat_.CheckNightTime()
          ? 4 : apdat_.GetSeason(ints[AppData.SAVEI_MONTH]);

      Font font = g.GetFont(null);

      // The bar has piece 0 at x=0, pieces 1 and 2 at the two ends of the long bar that starts at
      // x=24, and frame 3 repeated over the barW-4 pixels between them.
      apdat_.resCom_.DrawSeb(g, 0, 0, AppData.RESCOM_SEB_WBAR, 0);
      // 横長バー。
      {
        int barL = 24;
        int barW = view_.GetGameWidth() - barL;
        apdat_.resCom_.DrawSeb(g, barL, 0, AppData.RESCOM_SEB_WBAR, 1);
        apdat_.resCom_.DrawSeb(g, barL + barW - 2, 0, AppData.RESCOM_SEB_WBAR, 2);
        apdat_.DrawSebRepeat(g, barL + 2, 0, apdat_.resCom_.seb[AppData.RESCOM_SEB_WBAR], 3, barW - 4);
      }

      // カレンダー
      int xx = 0;
      // For the non-Japanese layout, xx moves the month and time 10 px right once the shown year
      // (stored + 1) reaches three digits. For example, a stored 99 shows 100 and causes the
      // shift.
      if (!Language.IsJapaneseStyleCalendar() && 100 <= ints[AppData.SAVEI_YEAR] + 1)
      {
        xx = 10;
      }
      // 年
      if (Language.IsJapaneseStyleCalendar())
      {
        apdat_.resCom_.seb[AppData.RESCOM_SEB_CALENDER].DrawFrame(g, 28 + 21, 7, apdat_.resCom_.img, 0);
        // Year and month are stored zero-based and drawn plus one.
        apdat_.DrawNumImage(g, (AppData.RESCOM_SEB_NUM9), JString.ValueOf(ints[AppData.SAVEI_YEAR] + 1), 28 + 18, 7, 0, 4);
      }
      else
      {
        apdat_.resCom_.seb[AppData.RESCOM_SEB_CALENDER].DrawFrame(g, 28, 7, apdat_.resCom_.img, 0);
        apdat_.DrawNumImage(g, (AppData.RESCOM_SEB_NUM9), JString.ValueOf(ints[AppData.SAVEI_YEAR] + 1), xx + 28 + 32, 7, 0, 4);
      }
      // offYear_, offMonth_, offHour_, offSeason_ and offMoney_ record the values this call drew.
      offYear_ = ints[AppData.SAVEI_YEAR];

      // 月
      // レイアウト：月曜なら78 - 現在何曜かの座標
      if (Language.IsJapaneseStyleCalendar())
      {
        apdat_.resCom_.seb[AppData.RESCOM_SEB_CALENDER].DrawFrame(g, 35 + 48, 7, apdat_.resCom_.img, 1);
        apdat_.DrawNumImage(g, (AppData.RESCOM_SEB_NUM9), JString.ValueOf(ints[AppData.SAVEI_MONTH] + 1), 35 + 45, 7, 0, 4);
      }
      else
      {
        apdat_.resCom_.seb[AppData.RESCOM_SEB_CALENDER].DrawFrame(g, xx + 66, 7, apdat_.resCom_.img, 1);
        apdat_.DrawNumImage(g, (AppData.RESCOM_SEB_NUM9), JString.ValueOf(ints[AppData.SAVEI_MONTH] + 1), xx + 98, 7, 0, 4);
      }
      offMonth_ = ints[AppData.SAVEI_MONTH];

      // 時間
      // レイアウト：AMが午前。PMが午後。12が正午。

      int ampmType = 0; // 昼押したら0, 夜なら1。
      if (time >= 12 * 3600)
      {
        ampmType = 1;
      }
      apdat_.resCom_.seb[AppData.RESCOM_SEB_AMPM].DrawFrame(g, xx + 100, 3, apdat_.resCom_.img, ampmType);
      int num = 0;
      // Hour 12 shows 12 and other hours show hour % 12, so 0 shows 0 and 13 shows 1.
      if (hour == 12)
      {
        num = 12;
      }
      else
      {
        num = hour % 12; // AMPM判断で時間が1表示される場合があるため修正 [2017/02/10]
      }
      // The hour digits are followed by "00" at xx+119 and frame 10 of the same image set at
      // xx+115.
      apdat_.DrawNumImage(g, AppData.RESCOM_SEB_NUM10, JString.ValueOf(num), xx + 115, 12, 0, 4);
      apdat_.DrawNumImage(g, AppData.RESCOM_SEB_NUM10, "00", xx + 119, 12);
      apdat_.resCom_.seb[AppData.RESCOM_SEB_NUM10].DrawFrame(g, xx + 115, 12, apdat_.resCom_.img, 10);
      offHour_ = hour;

      // 季節
      if (seasonFrame_ == int.MaxValue)
      {
        int s = 0;
        if (apdat_.CheckNightTime())
        {
          s = 4;
        }
        else
        {
          s = apdat_.GetSeason(apdat_.save_.ints[AppData.SAVEI_MONTH]);
        }
        apdat_.resCom_.seb[AppData.RESCOM_SEB_SEASON].DrawFrame(g, 1, 0,
            apdat_.resCom_.img, s);
        offSeason_ = season;
      }
      else
      {
        // Night puts the night icon (4) first and the season second, and day does the reverse.
        // anim[0] is drawn 24 px above anim[1], so as y grows from 0 toward 24, anim[1] slides
        // down out of the box and anim[0] takes its place.
        bool night = apdat_.CheckNightTime();
        if (night)
        {
          anim[0] = 4;
          anim[1] = apdat_.GetSeason(apdat_.save_.ints[AppData.SAVEI_MONTH]);
        }
        else
        {
          anim[0] = apdat_.GetSeason(apdat_.save_.ints[AppData.SAVEI_MONTH]);
          anim[1] = 4;
        }
        // The clip keeps the sliding icons inside the 24x21 icon box and is cleared after the
        // slide is drawn.
        g.SetClip(1, 1, 24, 21);

        // スライド処理のためフレームを流す。
        seasonFrame_++;

        int y = Graph.Easing(0, 24, 15, seasonFrame_, 50);
        apdat_.resCom_.seb[AppData.RESCOM_SEB_SEASON].DrawFrame(g, 1, y - 24, apdat_.resCom_.img, anim[0]);
        apdat_.resCom_.seb[AppData.RESCOM_SEB_SEASON].DrawFrame(g, 1, y, apdat_.resCom_.img, anim[1]);
        // Once seasonFrame_ reaches 15, the slide ends by returning to int.MaxValue. While the
        // slide runs, offSeason_ is -1, which never matches a season index 0 to 4.
        if (seasonFrame_ >= 15)
        {
          seasonFrame_ = int.MaxValue;
        }

        g.ClearClip();
        offSeason_ = -1;
      }

      // お金
      if (apdat_.save_.lngs[AppData.SAVEL_MONEY] >= 0)
      {
        // Negative money is drawn in red.
        g.SetColor(Graphics.GetColorOfRGB(255, 255, 255));
      }
      else
      {
        g.SetColor(Graphics.GetColorOfRGB(255, 0, 0));
      }
      string txt = YEN("円", apdat_.save_.lngs[AppData.SAVEL_MONEY]);
      // The money text is right-aligned 8 px from the game width's edge by subtracting its
      // measured width.
      g.DrawString(txt, view_.GetGameWidth() - 8 - font.StringWidthF(txt), 6);
      offMoney_ = apdat_.save_.lngs[AppData.SAVEL_MONEY];
    }


    /// <see cref="jg.Form#draw(jg.Manager$Graphics)"/>
    public override void Draw(Graphics g)
    {
      // PR_Start。
      base.Draw(g);

      // ビュー情報を更新
      VIEW_W = view_.GetGameWidth() - VIEW_X;
      // These fields are refreshed every frame from the view, and MoveCursor's edge tests use
      // them.
      VIEW_H = view_.GetGameHeight() - VIEW_Y;

      // errFunc_ stays 2 if _draw throws and is set to -1 only after a normal finish.
      errFunc_ = 2;
      errLine_ = 0;

      // The scale is kept between GetScaleMin() and GetScaleMax() plus PINCH_SCALE_PADDING, and
      // SetScale is called only when the value actually changed.
      int scaleSafe = AppData.Clamp(scale_, GetScaleMin(), GetScaleMax() + PINCH_SCALE_PADDING);
      if (scaleSafe != scale_)
      {
        SetScale(scaleSafe);
      }

      try
      {

        _draw(g);
      }
      catch (System.Exception e)
      {
        // With Config.DEBUG on, the last errLine_ reached is logged before the exception is
        // rethrown.
        if (Config.DEBUG)
        {
          Log.Info("errLine=" + errLine_, null);
        }
        throw e;
      }
      errFunc_ = -1;
    }


    /// <see cref="jg.Form#draw(jg.Manager$Graphics)"/>
    public void _draw(Graphics g)
    {
      errLine_ = 1;

      errLine_ = 2;


      // Ｚ軸ソートオブジェクトクリア。
      apdat_.ClearZSortObjects();

      // isNotLot is true when the cursor cell is not a lot, and isBGFree is true when sceneMode_
      // is off; both are used further down.
      int[] cell = GetCurCellLocation();
      bool isNotLot = !apdat_.map_.CheckLot(cell[0], cell[1]);
      bool isBGFree = !sceneMode_;

      errLine_ = 3;

      // タッチイベント
      if (state_ == STATE_MAIN || state_ == STATE_BUILD
          || state_ == STATE_DESTRUCT || state_ == STATE_BUILD_ROAD
          || state_ == STATE_CATCH
          || state_ == STATE_PURCHASE_LOT
          || state_ == STATE_GUIDE_ROOM)
      {
        // While touch 17 is held, its region widens to a 2000x2000 area around the origin so the
        // drag keeps tracking outside the view. Otherwise only the view rectangle accepts it.
        if (view_.CheckFirstTouch(17))
        {
          surface.GameView.AddTouch(g, 17,
                  -1000, -1000, 2000, 2000, 0, TouchOption.Drag(1, 1).Flag(40));
        }
        else
        {
          surface.GameView.AddTouch(g, 17,
                  VIEW_X, VIEW_Y, VIEW_W, VIEW_H, 0, TouchOption.Drag(1, 1));
        }
        if (state_ == STATE_MAIN)
        {
          // In the main state, touch 4 covers the strip from y=-200 down to VIEW_Y+10 and reports
          // it as KEYID_SOFT2.
          surface.GameView.AddTouch(g, 4,
                  VIEW_X, -200, VIEW_W, 200 + VIEW_Y + 10,
                  surface.GameView.KEYID_SOFT2, TouchOption.Create(32));
        }
        errLine_ = 4;
        UpdateOffscreenTopBar(g);

        errLine_ = 5;
        // ゲーム画面領域全体。
        g.DrawScaledImage(offGameScreen_.Image,
            VIEW_X, VIEW_Y, VIEW_W, VIEW_H,
            VIEW_X, VIEW_Y, GetGameWidth(), GetGameHeight());
      }
      g.SetClip(VIEW_X, VIEW_Y, VIEW_W, VIEW_H);

      if (state_ == STATE_BUILD || state_ == STATE_BUILD_ROAD
          || state_ == STATE_DESTRUCT || state_ == STATE_GUIDE_ROOM)
      {
        // This uses the same condition as MoveCursor's edge scrolling, so the overlays appear
        // exactly while edge scrolling can trigger.
        if (view_.CheckFirstTouch(17) && !isBuildTrack_ && touchBuildDrag_)
        {
          // The arrows stay at full alpha for 20 frames of dragging and then fade from 255 toward
          // 0.
          touchBuildDragFrame_++;
          // ドラッグの矢印。
          int alpha = 255;
          if (touchBuildDragFrame_ > 20)
          {
            alpha = Graph.Easing(255, 0, 20, touchBuildDragFrame_ - 20, 0);
          }
          if (alpha > 0)
          {
            g.SetRenderMode(1, alpha);
            int[] pos = GetCurCellLocation();
            int[] iso = apdat_.GetIsometric(pos[0], pos[1]);
            // The cell's map position, plus the STEP offset and minus the camera, is scaled by
            // scale_/100. For example, an offset of 50 at scale 150 lands 75 px from the view's
            // edge.
            int drawX = VIEW_X + (iso[0] + game.Map.STEP_X - camX_) * scale_ / 100;
            int drawY = VIEW_Y + (iso[1] + game.Map.STEP_Y - camY_) * scale_ / 100;
            // Four arrow frames are placed diagonally around the cell at ±60 px horizontally and
            // ±30 px vertically.
            apdat_.resGame_.DrawSeb(g, drawX + 60, drawY - 30, AppData.RESGAME_SEB_TOUCH_ARROW, 0);
            apdat_.resGame_.DrawSeb(g, drawX + 60, drawY + 30, AppData.RESGAME_SEB_TOUCH_ARROW, 1);
            apdat_.resGame_.DrawSeb(g, drawX - 60, drawY + 30, AppData.RESGAME_SEB_TOUCH_ARROW, 2);
            apdat_.resGame_.DrawSeb(g, drawX - 60 - 2, drawY - 30 - 7, AppData.RESGAME_SEB_TOUCH_ARROW, 3);
            g.SetRenderMode();
          }

          // These bands use the same 24 px thresholds and h = VIEW_H - 22 as MoveCursor, so each
          // highlighted strip matches the direction it will scroll.
          int x = view_.lastTouchX;
          int y = view_.lastTouchY;
          int w = VIEW_W;
          int h = VIEW_H - 22;
          // スクロール領域を表す。
          if (y < VIEW_Y + 24)
          {
            // 上スクロール領域。
            apdat_.DrawSebScale(g, VIEW_X, VIEW_Y,
                apdat_.resGame_.seb[AppData.RESGAME_SEB_TOUCH_SCR_BAR], 0, w);
            apdat_.resGame_.DrawSeb(g, VIEW_X + w / 2, VIEW_Y,
                AppData.RESGAME_SEB_TOUCH_SCR_ARW, 0);
          }
          if (x > VIEW_X + w - 24)
          {
            // 右スクロール領域。
            apdat_.DrawSebScale(g, VIEW_X + w, VIEW_Y,
                apdat_.resGame_.seb[AppData.RESGAME_SEB_TOUCH_SCR_BAR], 1, -1, h);
            apdat_.resGame_.DrawSeb(g, VIEW_X + w, VIEW_Y + h / 2,
                AppData.RESGAME_SEB_TOUCH_SCR_ARW, 1);
          }
          if (y > VIEW_Y + h - 24)
          {
            // 下スクロール領域。
            apdat_.DrawSebScale(g, VIEW_X, VIEW_Y + h,
                apdat_.resGame_.seb[AppData.RESGAME_SEB_TOUCH_SCR_BAR], 2, w);
            apdat_.resGame_.DrawSeb(g, VIEW_X + w / 2, VIEW_Y + h,
                AppData.RESGAME_SEB_TOUCH_SCR_ARW, 2);
          }
          if (x < VIEW_X + 24)
          {
            // 左スクロール領域。
            apdat_.DrawSebScale(g, VIEW_X, VIEW_Y,
                apdat_.resGame_.seb[AppData.RESGAME_SEB_TOUCH_SCR_BAR], 3, -1, h);
            apdat_.resGame_.DrawSeb(g, VIEW_X, VIEW_Y + h / 2,
                AppData.RESGAME_SEB_TOUCH_SCR_ARW, 3);
          }
        }
      }
      g.ClearClip();


      errLine_ = 33;
      {
        // The bar width is at least 240 plus both side soft-key widths, and the menu fills the
        // space between them. For example, a width of 200 with side 20 gives actual_w 280, menu_x
        // 20 and menu_w 240.
        int actual_w = AppData.ClampMin(view_.GetGameWidth(),
            240 + view_.GetSideSoftWidth() * 2);
        int menu_x = view_.GetSideSoftWidth();
        int menu_w = actual_w - menu_x * 2;
        int left = menu_x;
        int right = actual_w - menu_x;
        // The bottom bar is drawn on the graphics returned by BeginTempRender and finished by
        // EndTempRender below.
        g = apdat_.BeginTempRender(g);

        if (apdat_.IsTopForm(this)
            && (state_ == STATE_MAIN || state_ == STATE_CATCH))
        {
        }
        else if (state_ == STATE_BUILD)
        {
          // 建物を建てる選択。
          data.ChipModel chipmodel = apdat_.chipModels_[buildNo_];
          string name = chipmodel.name_;
          int price = chipmodel.price_;

          // Bottom-Bar
          apdat_.DrawSebScale(g, left, VIEW_Y + VIEW_H - 22,
              apdat_.resCom_.seb[AppData.RESCOM_SEB_BTMBAR], 0, menu_w);

          // While buildEffectWait_ is positive, only the model name shows. A permitted lot shows
          // its address and price, and any other cell shows the cannot-build text.
          if (buildEffectWait_ > 0)
          {
            string lo = LT("", name);
            g.SetColor(Graphics.GetColorOfRGB(255, 255, 255));
            g.DrawString(lo, left + 8, VIEW_Y + VIEW_H - 17 + 1);
          }
          else if (!isNotLot && buildPermissions_[cell[1]][cell[0]])
          {
            //住所(ｘ座標, ｙ座標)		
            g.SetColor(Graphics.GetColorOfRGB(255, 255, 255));
            g.DrawString(LT("住所(<0>,<1>)", cell[0] + "\t" + cell[1]), left + 8, VIEW_Y + VIEW_H - 17 + 1);

            // 買値
            if (price != -1)
            {
              string textx = YEN("円", price);
              // A price above the current money is drawn red and otherwise cyan, and -1 hides it;
              // the destruct and road bars use the same colours.
              if (price > apdat_.save_.lngs[AppData.SAVEL_MONEY])
              {
                g.SetColor(Graphics.GetColorOfRGB(200, 0, 0));
              }
              else
              {
                g.SetColor(Graphics.GetColorOfRGB(0, 200, 200));
              }
              g.DrawString(textx, right - 8, VIEW_Y + VIEW_H - 17 + 1, Graphics.TOP | Graphics.RIGHT);
            }
          }
          else
          {
            // 建設不可。
            string lo = "そこには建てられません";
            g.SetColor(Graphics.GetColorOfRGB(255, 255, 255));
            g.DrawString(lo, left + 8, VIEW_Y + VIEW_H - 17 + 1);
          }
        }
        if (state_ == STATE_DESTRUCT)
        {
          // 建物を撤去する選択。
          int destructPrice = -1;

          // Bottom-Bar
          apdat_.DrawSebScale(g, left, VIEW_Y + VIEW_H - 22,
              apdat_.resCom_.seb[AppData.RESCOM_SEB_BTMBAR], 0, menu_w);
          // While buildRoadStartX_ is -1, the bar names the chip under the cursor. Otherwise it
          // asks for the end point and shows the road removal price.
          if (buildRoadStartX_ == -1)
          {
            // 道路を選んでいない。
            string name = null;
            game.MapChip chip = null;
            if (!isNotLot)
            {
              chip = apdat_.map_.mapchips_[cell[1]][cell[0]];
            }
            if (chip != null && chip.GetModel() != null
                && buildPermissions_[cell[1]][cell[0]])
            {
              data.ChipModel chipmodel = chip.GetModel();
              // A chip with a struct building uses that building's model for both the name and
              // removal_.
              if (chip.GetStructBuilding() != null)
              {
                chipmodel = chip.GetStructBuilding().GetModel(true);
              }
              name = chipmodel.name_;
              destructPrice = chipmodel.removal_;
            }

            // 施設って
            if (name != null)
            {
              g.SetColor(Graphics.GetColorOfRGB(255, 255, 255));
              g.DrawString(LT("", name), left + 8, VIEW_Y + VIEW_H - 17 + 1);
            }
          }
          else
          {
            // 道路を占めている。道路。
            g.SetColor(Graphics.GetColorOfRGB(255, 255, 255));
            g.DrawString("どこまで撤去しますか？", left + 8, VIEW_Y + VIEW_H - 17 + 1);
            destructPrice = GetDestructRoadPrice(destructRoadModel_);
          }

          // 価格
          if (destructPrice > 0)
          {
            string texty = YEN("円", destructPrice);
            if (destructPrice > apdat_.save_.lngs[AppData.SAVEL_MONEY])
            {
              g.SetColor(Graphics.GetColorOfRGB(200, 0, 0));
            }
            else
            {
              g.SetColor(Graphics.GetColorOfRGB(0, 200, 200));
            }
            g.DrawString(texty, right - 8, VIEW_Y + VIEW_H - 17 + 1, Graphics.TOP | Graphics.RIGHT);
          }
        }
        if (state_ == STATE_BUILD_ROAD)
        {
          // 道路を敷く選択。
          string name = apdat_.chipModels_[buildNo_].name_;
          // The road price is computed every frame but is shown only after a start point is set.
          int buildRoadPrice = GetBuildRoadPrice(buildNo_);

          // Bottom-Bar
          apdat_.DrawSebScale(g, left, VIEW_Y + VIEW_H - 22,
              apdat_.resCom_.seb[AppData.RESCOM_SEB_BTMBAR], 0, menu_w);
          if (buildRoadStartX_ == -1)
          {
            // 道路を選んでいない。
            g.SetColor(Graphics.GetColorOfRGB(255, 255, 255));
            g.DrawString(LT("", name), left + 8, VIEW_Y + VIEW_H - 17 + 1);
          }
          else
          {
            // 道路を占めている。道路。
            g.SetColor(Graphics.GetColorOfRGB(255, 255, 255));
            g.DrawString("どこまで敷きますか？", left + 8, VIEW_Y + VIEW_H - 17 + 1);
            if (buildRoadPrice != -1)
            {
              string text = YEN("円", buildRoadPrice);
              if (buildRoadPrice > apdat_.save_.lngs[AppData.SAVEL_MONEY])
              {
                g.SetColor(Graphics.GetColorOfRGB(200, 0, 0));
              }
              else
              {
                g.SetColor(Graphics.GetColorOfRGB(0, 200, 200));
              }
              g.DrawString(text, right - 8, VIEW_Y + VIEW_H - 17 + 1, Graphics.TOP | Graphics.RIGHT);
            }
          }
        }

        g = apdat_.EndTempRender(g, 30);
      }
      errLine_ = 34;

      // ポップアップメッセージ。
      errLine_ = 35;
      if (apdat_.IsTopForm(this)
          && isBGFree
          && Active())
      {
        // In build states the popup area ends 22 px higher so popups stay above the bottom bar.
        int bottom = VIEW_Y + VIEW_H;
        if (state_ == STATE_BUILD || state_ == STATE_BUILD_ROAD || state_ == STATE_DESTRUCT)
        {
          bottom -= 22;
        }
        g.SetClip(VIEW_X, VIEW_Y, VIEW_W, bottom - VIEW_Y);
        apdat_.DrawPopupMessage(g, bottom);
        apdat_.DrawPopupMessage(g, bottom, true);
        g.ClearClip();
      }

      // The FPS is drawn when Config.PTW is set, or when both SHOW_FPS and SHOW_DEBUG are, and
      // only while the form manager is not paused; free memory follows at y=39 under its own
      // flags.
      if (Config.PTW || (Config.SHOW_FPS && Config.SHOW_DEBUG))
      {
        if (!formMan_.IsPause())
        {
          g.SetColor(Graphics.GetColorOfRGB(255, 0, 0));
          apdat_.DrawNumImage(g, AppData.RESCOM_SEB_NUM4, formMan_.GetFps(), 5, 30);
        }
      }

      if (Config.SHOW_MEM && Config.SHOW_DEBUG)
      {
        if (!formMan_.IsPause())
        {
          g.SetColor(Graphics.GetColorOfRGB(255, 0, 0));
          apdat_.DrawNumImage(
              g, AppData.RESCOM_SEB_NUM4, JRuntime.GetRuntime().FreeMemory(), 5, 39);
        }
      }

      errLine_ = 36;
    }


    /// <see cref="jg.Form#resume()" />
    public override bool Resume()
    {
      base.Resume();

      return true;
    }

    /// <see cref="jg.Form#finish()" />
    public override bool Finish()
    {
      base.Finish();

      // offGameScreen_ is set to null after Dispose, so a second Finish skips disposing it.
      if (offGameScreen_ != null)
      {
        offGameScreen_.Dispose();
      }
      offGameScreen_ = null;


      app_.ResetOrientation();
      return true;
    }

    /// <summary>
    /// 画面状態を変更します。
    /// </summary>
    public void ChangeState(int state)
    {
      // Soft labels are updated first, then frame_, dialog_ and isBuildTrack_ are reset so the new
      // state starts fresh.
      SetStateSoftLabel(state);

      frame_ = 0;
      dialog_ = null;
      state_ = state;
      isBuildTrack_ = false;
    }

    /// <summary>
    /// ソフトキーラベルを変更します。
    /// </summary>
    public void SetStateSoftLabel(int state)
    {
      // softLabels_ is indexed by state, and a null entry leaves the current labels unchanged. The
      // two ints pick the left and right texts from AppData.softLabels_.
      int[] lbls = softLabels_[state];
      if (lbls != null)
      {
        int left = lbls[0];
        int right = lbls[1];
        SetSoftLabel(AppData.softLabels_[left], AppData.softLabels_[right]);
      }
    }


    #endregion
  }


}
