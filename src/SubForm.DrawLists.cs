/*
 * Draws one frame of a SubForm window for a group of list and detail screens, choosing the layout
 * from type_ in a single if/else chain and passing any other type on to _draw4. Each branch opens
 * a window with DrawWindow and places everything relative to the box edges in the array it
 * returns. A branch then draws a header, a slice of rows starting at scrollValue_, and a footer
 * placed by GetBoxFooterY. Rows read list1_, list2_, ary1_ and ary2_ together with select_, page_
 * and scrollValue_, and most list rows register touch areas whose id carries the row index. Some
 * branches also change state while drawing: frame2_ is stepped, and list2_ counters are
 * incremented on every call that shows a page.
 */
using bririlin.unity;
using bririlin.unity.ui;
using bririlin.unity.surface;
using surface;
using game;
using data;
using main;
using java.lang;
using java.util;
namespace form
{
	public partial class SubForm : MyFormBase
	{
		/// <summary>
		/// Runs every branch in a single pass over the given Graphics and returns nothing. The
		/// TYPE_COME_INVITE_CUSTOMER and TYPE_PRIZE branches return before drawing anything when
		/// apdat_.IsTopForm(this) is false, so those windows disappear while another form is on
		/// top.
		/// </summary>
		private void _draw3(Graphics g)
		{
			if (type_ == TYPE_GUIDE_BOOK)
			{
				// The title template gets two values joined by a tab: the book name and the saved
				// month plus one, so a stored month of 0 is shown as 1.
				int[]	r = DrawWindow(g, AppData.WINDOW22_WIDTH, AppData.WINDOW22_HEIGHT, LT("<0>　<1>月号", guideBook_.name_ + "\t" + (apdat_.save_.ints[AppData.SAVEI_MONTH] + 1)), 8, 8, 21, 0, WNDFLAG_BOX);
				
				// The scroll bar is drawn only in prizeState_ 1 with no explanation showing. It is
				// sized for two entries shown one at a time, and the body below has two layouts,
				// chosen by whether select_ is 0.
				if (prizeState_ == 1 && guideBookExplain_ == false) {
					DrawScroll(g, r, 2, 1, 0, GameView.TOUCH_SCROLL);
				}
				// Content starts 10 px inside the left edge and 7 px below the top of the box. The
				// extra 18 added next puts the first line below that start.
				int	x = r[WNDRET_BOX_LEFT] + 10;
				int	y = r[WNDRET_BOX_TOP] + 7;
				y += 18;
				int x1 = 114;
				// When select_ is 0 the score summary is drawn; any other value draws the
				// top-voters layout in the else branch.
				if (select_ == 0) {
					g.SetColor(Graphics.GetColorOfRGB(255, 255, 255));
					g.DrawStringBold(apdat_.save_.strs[AppData.SAVES_NAME], 120, y - 5, Graphics.GetColorOfRGB(60, 200, 100), Graphics.ALIGN_CENTRAL);
					y += 4;
					apdat_.resCom_.DrawSeb(g, x + (x1 - 10 - x) / 2, y + 96, AppData.RESCOM_SEB_HOTEL, 0);
					// In prizeState_ 0 both figures show still frames 0 and 3. Once a result
					// exists, they animate only when points_ is above lastScore_; otherwise they
					// show the same still frames.
					if (prizeState_ == 0) {
						apdat_.resCom_.DrawSeb(g, x + 30, y + 94, AppData.RESCOM_SEB_CHARA, 0);
						apdat_.resCom_.DrawSeb(g, x + 48, y + 94, AppData.RESCOM_SEB_CHARA, 3);
					}
					else if (guideBook_.lastScore_ < guideBook_.points_) {
						// (frame_ / 2) % 2 switches the left figure between frames 1 and 2 every
						// two ticks. (frame_ / 14) % 2 switches the right figure between 4 and 5
						// every fourteen ticks. For example, frame_ 15 gives frames 2 and 5.
						apdat_.resCom_.DrawSeb(g, x + 30, y + 94, AppData.RESCOM_SEB_CHARA, 1 + ((frame_ / 2) % 2));
						apdat_.resCom_.DrawSeb(g, x + 48, y + 94, AppData.RESCOM_SEB_CHARA, 4 + ((frame_ / 14) % 2));
					}
					else {
						apdat_.resCom_.DrawSeb(g, x + 30, y + 94, AppData.RESCOM_SEB_CHARA, 0);
						apdat_.resCom_.DrawSeb(g, x + 48, y + 94, AppData.RESCOM_SEB_CHARA, 3);
					}
					y += 24;
					g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
					g.DrawString("総合順位", x1, y);
					if (prizeState_ == 1) {
						string	st = JString.ValueOf(guideBook_.ranking_);
						// The effect moves 5 px left for each digit after the first, so it follows
						// the width of the right-aligned number. A ranking of 12 has length 2,
						// which puts it at the box right minus 33.
						int	effectX = r[WNDRET_BOX_RIGHT] - 10 - 14 - 4 - (st.Length - 1) * 5;
						// frame_ * 2 plays the effect at double speed. ClampMax holds it on its
						// last frame (GetMaxFrame() - 1) instead of wrapping, so the effect plays
						// once and then stays still.
						apdat_.resCom_.DrawSeb(g, effectX, y + 4, AppData.RESCOM_SEB_BUILD_EFFECT, AppData.ClampMax(frame_ * 2, apdat_.resCom_.seb[AppData.RESCOM_SEB_BUILD_EFFECT].GetMaxFrame() - 1));
						// The rank digits appear only after the result (prizeState_ 1), but the
						// unit label after them is drawn in every state.
						apdat_.DrawNumImage(g, AppData.RESCOM_SEB_NUM9, st, r[WNDRET_BOX_RIGHT] - 10 - 14, y, 0, Graphics.ALIGN_RIGHT);
					}
					g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
					g.DrawString("位", r[WNDRET_BOX_RIGHT] - 10, y, Graphics.ALIGN_RIGHT);
					y += 16;
					g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
					g.DrawString("前回", x1 + 24, y);
					g.SetColor(Graphics.GetColorOfRGB(64, 64, 64));
					// A lastRanking_ of -1 means there is no previous rank, so a placeholder is
					// printed instead of a number.
					g.DrawString(guideBook_.lastRanking_ == -1 ? "--" : guideBook_.lastRanking_ + "〃", r[WNDRET_BOX_RIGHT] - 10, y, Graphics.ALIGN_RIGHT);
					y += 20;
					g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
					g.DrawString("獲得点数", x1, y);
					g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
					g.DrawString("点", r[WNDRET_BOX_RIGHT] - 10, y, Graphics.ALIGN_RIGHT);
					// value1_ goes through integer division by 100 before display, so 12345 shows
					// as 123. The digits sit 13 px left of the unit label, which is right-aligned
					// at the box edge.
					apdat_.DrawNumImage(g,AppData.RESCOM_SEB_NUM11, JString.ValueOf(value1_ / 100), r[WNDRET_BOX_RIGHT] - 10 - 13, y + 1, 0, Graphics.ALIGN_RIGHT);
					y += 16;
					g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
					g.DrawString("前回", x1 + 24, y);
					g.SetColor(Graphics.GetColorOfRGB(64, 64, 64));
					// A lastScore_ of -1 prints the same placeholder as the previous rank.
					g.DrawString(guideBook_.lastScore_ == -1 ? "--" : JString.ValueOf(guideBook_.lastScore_) + "〃", r[WNDRET_BOX_RIGHT] - 10, y, Graphics.ALIGN_RIGHT);
					y = GetBoxFooterY(r[WNDRET_BOX_BOTTOM]);
					// The OK command and its touch rectangle exist only in the same state that
					// shows the scroll bar. In other states no TOUCH_OK area is added here.
					if (prizeState_ == 1 && guideBookExplain_ == false) {
						g.SetColor(Graphics.GetColorOfRGB(0, 0, 0));
						int[] rr = DrawCommand(g, "了解", 120, y, Graphics.ALIGN_CENTRAL, true, 10, true);
						GameView.AddTouch(g, MyFormBase.TOUCH_OK, rr[0], rr[1], rr[2], rr[3]);
					}
				}
				else {
					// The voter layout restarts y near the top of the box and ignores the summary
					// offsets used above.
					y = r[WNDRET_BOX_TOP] + 7 + 4 + 4;
					// Lists at most three votes, or fewer when votes_ is shorter. Each element is
					// an object[] read with the GuideBookData VOTE_ indices.
					for (int i = 0; i < guideBook_.votes_.Size() && i < 3; i++) {
						object[]	vote = (object[])guideBook_.votes_.ElementAt(i);
						string	visit = (string)vote[GuideBookData.VOTE_VISIT];
						// The vote's int array gives the index into characters_ (VOTEINT_CHARA)
						// and the points shown on the second line (VOTEINT_POINT).
						int[]	intary = (int[])vote[GuideBookData.VOTE_INTARY];
						data.Character chara = apdat_.characters_[intary[GuideBookData.VOTEINT_CHARA]];
						g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
						g.DrawString(LT("<0>位", i + 1), x, y + 8 + 1);
						// The clip keeps the standing figure inside its 28 px band so it cannot
						// spill into the rows above and below. ClearClip must come before the text
						// that follows.
						g.SetClip(0, y, 240, 28);
						apdat_.DrawHuman(g, x + 37, y + 16 + 12, AppData.RESBODY_STAND_D, 0, Human.TYPE_CUSTOMER, chara);
						g.ClearClip();
						g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
						g.DrawString2(LF("10,,+1"), LT("", visit), x + 56, y);
						y += 16;
						g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
						g.DrawString2(LF("10,,+1"), LT("<co=3c64c8><0></co>が<co=3c64c8><1>P</co>投票", chara.name_ + "\t" + intary[GuideBookData.VOTEINT_POINT]), x + 56, y);
						// Each vote takes 44 px in all (16 between its two lines, plus 28), so
						// three votes cover 132 px.
						y += 28;
					}
					y = GetBoxFooterY(r[WNDRET_BOX_BOTTOM]);
					g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
					g.DrawString("高得点の投票者TOP3", 120, y, Graphics.ALIGN_CENTRAL);
				}
			}
			else if (type_ == TYPE_COME_INVITE_CUSTOMER) {
				// If another form is on top, nothing of this window is drawn this frame, and
				// frame2_ does not advance either.
				if (!apdat_.IsTopForm(this)) {
					return;
				}
				int flag = WNDFLAG_BOX;
				int[]	r = DrawWindow(g, AppData.WINDOW26_WIDTH, AppData.WINDOW26_HEIGHT, invest_.name_, 8, 8, 8, 80, flag);
				int	x = r[WNDRET_BOX_LEFT] + 10;
				int	y = r[WNDRET_BOX_TOP];
				y = r[WNDRET_BOX_TOP] + 79;
				// eventIds_[page_] chooses the event resource, so page_ must be a valid index into
				// eventIds_ and the chosen id must be valid in resEvents_.
				int eventId = eventIds_[page_];
				y = r[WNDRET_BOX_TOP] + 1;
				resEvents_[eventId].seb[RESHAPPY_SEB_BG].DrawFrame(g, 30, y + 2, resEvents_[eventId].img, frame2_, -1);
				// frame2_ moves forward after the background is drawn and wraps at the
				// background's frame count. The animation therefore advances once per call to this
				// method.
				frame2_ = (frame2_ + 1) % resEvents_[eventId].seb[RESHAPPY_SEB_BG].GetMaxFrame();
				y += 80;
				// The walking figure's frame is loopCounter_ modulo the frame count of the walk
				// motion, so the walk loops without going past its last frame.
				apdat_.DrawHuman(g, 140, y, AppData.RESBODY_WALK_D, loopCounter_ % apdat_.resBody_.seb[AppData.RESBODY_WALK_D].GetMaxFrame(), Human.TYPE_CUSTOMER, chara_);
				int motion = AppData.RESBODY_BOW_R;
				// The waitress changes pose every 16 ticks: loopCounter_ % 32 values 0–15 stand
				// and 16–31 bow. Her frame is taken modulo the frame count of whichever motion is
				// current.
				if ((loopCounter_ % 32) < 16) {
					motion = AppData.RESBODY_STAND_R;
				}
				apdat_.DrawHuman(g, 100, y, motion, loopCounter_ % apdat_.resBody_.seb[motion].GetMaxFrame(), Human.TYPE_CUSTOMER, apdat_.characters_[AppData.CHARA_WAITRESS]);
				apdat_.DrawFukidashi(g, 140, y - 30, AppData.FUKIDASHI_YOROSIKU, loopCounter_, 0);
				y = r[WNDRET_BOX_BOTTOM] - 34;
				g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
				g.DrawString(LT("<0>さんが", chara_.name_), 120, y, Graphics.ALIGN_CENTRAL);
				g.DrawString("やって来ました", 120, y + 16, Graphics.ALIGN_CENTRAL);
				apdat_.resCom_.seb[AppData.RESCOM_SEB_PUSH].Draw(g, r[WNDRET_BOX_RIGHT] - 5, r[WNDRET_BOX_BOTTOM] + 4, apdat_.resCom_.img, -1);
				// TOUCH_OK is added with no rectangle, unlike the command buttons in other
				// branches, which pass the bounds returned by DrawCommand.
				GameView.AddTouch(MyFormBase.TOUCH_OK);
			}
			else if (type_ == TYPE_USE_ITEM) {
				int flag = WNDFLAG_BOX;
				int[]	r = DrawWindow(g, AppData.WINDOW17_WIDTH, AppData.WINDOW17_HEIGHT, "アイテムの一覧", 8, 8 + 16, 21, 80, flag);
				int	x = r[WNDRET_BOX_LEFT] + 10;
				int	y = GetBoxHeaderY(r[WNDRET_BOX_TOP]);
				// The scroll bar covers every entry in list1_, with SHOW_ITEM_H rows visible at
				// once.
				DrawScroll(g, r, list1_.Length, SHOW_ITEM_H, 0, GameView.TOUCH_SCROLL);
				g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
				g.DrawString(chipModel_.name_, x, y);
				g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
				g.DrawString("所有", r[WNDRET_BOX_RIGHT] - 10, y, Graphics.ALIGN_RIGHT);
				y = r[WNDRET_BOX_TOP] + 7;
				// Rows start at scrollValue_ and stop at the end of list1_. For example, 5 items
				// with scrollValue_ 3 and SHOW_ITEM_H 4 draw rows 3 and 4 only.
				for (int j = scrollValue_; j < scrollValue_ + SHOW_ITEM_H; j++) {
					if (j >= list1_.Length) {
						break;
					}
					// list1_ holds indices into itemData_. Stock and usage counts are then looked
					// up by the item's own id_.
					int cm = list1_[j];
					data.ItemData	itemData = apdat_.itemData_[cm];
					if (select_ == j) {
						g.SetColor(Graphics.GetColorOfRGB(200, 200, 255));
						// The highlight's width reaches from just left of x to 10 px inside the
						// box's right edge. The touch area below uses exactly the same rectangle.
						g.FillRect(x - 1, y - 1, r[WNDRET_BOX_RIGHT] - 10 - x + 1, 14);
					}
					// The touch id ORs the row index j into GameView.TOUCH_SCROLL, so the row
					// travels with the touch.
					GameView.AddTouch(g, 11, x - 1, y - 1, r[WNDRET_BOX_RIGHT] - 10 - x + 1, 14, GameView.TOUCH_SCROLL | j, TouchOption.Create(16));
					g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
					// An item with stock of 0 or less is drawn grey. That colour stays in effect
					// for both the name and the count drawn after it.
					if (apdat_.stock_[itemData.id_] <= 0) {
						g.SetColor(Graphics.GetColorOfRGB(128, 128, 128));
					}
					g.DrawString(itemData.name_, x + 20, y);
					g.DrawString(LT("<0>個", apdat_.stock_[itemData.id_]), r[WNDRET_BOX_RIGHT] - 10, y, Graphics.ALIGN_RIGHT);
					apdat_.DrawIcon(g, x, y - 3, itemData.icon_);
					if (select_ == j) {
						apdat_.resCom_.seb[AppData.RESCOM_SEB_FINGER_R].Draw(g, x - 10, y + 6, apdat_.resCom_.img, -1);
					}
					y += 16;
				}
				// The separator sits 37 px above the box bottom. The selected item's explanation
				// fills the space between it and the footer.
				y = r[WNDRET_BOX_BOTTOM] - 21 - 16;
				g.SetColor(Graphics.GetColorOfRGB(206, 187, 153));
				g.DrawLine(r[WNDRET_BOX_LEFT] + 2, y, r[WNDRET_BOX_RIGHT] - 3, y, 1);
				y += 4;
				data.ItemData	itemData2 = null;
				// select_ is checked against list1_.Length before indexing. When the selection is
				// past the end, no explanation or usage count is drawn.
				if (select_ < list1_.Length) {
					itemData2 = apdat_.itemData_[list1_[select_]];
				}
				if (itemData2 != null) {
					TextLayout.Draw(LF("10,,+1"), g, itemData2.explain_, r[WNDRET_BOX_LEFT] + 10, y, r[WNDRET_BOX_RIGHT] - r[WNDRET_BOX_LEFT] - 20, 32, Graphics.GetColorOfRGB(30, 30, 30), 4, 0);
					g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
					g.DrawString("使用回数", r[WNDRET_BOX_RIGHT] - 10 - 42, y + 16, Graphics.ALIGN_RIGHT);
					g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
					// The usage count comes from chipModel_.itemUseNum_, indexed by the item's
					// id_, not by its position in the list.
					g.DrawString(LT("<0> 回", chipModel_.itemUseNum_[itemData2.id_]), r[WNDRET_BOX_RIGHT] - 10, y + 16, Graphics.ALIGN_RIGHT);
				}
				x = r[WNDRET_BOX_LEFT] + 5;
				y = GetBoxFooterY(r[WNDRET_BOX_BOTTOM]);
				g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
				g.DrawString("決定キーで使用します", 120, y, Graphics.ALIGN_CENTRAL);
			}
			else if (type_ == TYPE_INVEST_INFO) {
				int flag = WNDFLAG_BOX;
				// Page arrows are added only when list1_ has more than one plan. The title shows
				// page_ + 1 out of that count.
				if (list1_.Length > 1) {
					flag |= WNDFLAG_LEFT_ARW | WNDFLAG_RIGHT_ARW;
				}
				int[]	r = DrawWindow(g, AppData.WINDOW30_WIDTH, AppData.WINDOW30_HEIGHT, "投資計画書 " + (page_ + 1) + "/" + list1_.Length, 8, 8, 21, 80, flag);
				// list1_ maps each page to an index into investData_.
				data.InvestData investData = apdat_.investData_[list1_[page_]];
				int	x = r[WNDRET_BOX_LEFT] + 10;
				int	y = GetBoxHeaderY(r[WNDRET_BOX_TOP]);
				y = r[WNDRET_BOX_TOP] + 7 + 6;
				g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
				g.DrawString("『 " + investData.name_ + " 』", 120, y, Graphics.ALIGN_CENTRAL);
				// Every call that draws a plan marked new_ increments list2_ at the plan's id_,
				// not at page_. list2_ must therefore cover the largest id.
				if (investData.new_ == true) {
					apdat_.resCom_.DrawSeb(g, x - 5, y + 2 - 10, AppData.RESCOM_SEB_NEW);
					list2_[investData.id_]++;
				}
				y += 22;
				g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
				g.DrawString("概要", x, y);
				y += 16;
				TextLayout.Draw(g, investData.explain_, x, y, r[WNDRET_BOX_RIGHT] - 10 - x, 48, Graphics.GetColorOfRGB(30, 30, 30), 4, 0);
				g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
				g.DrawString(apdat_.characters_[investData.client_].name_, r[WNDRET_BOX_RIGHT] - 50, y + 48 + 2, Graphics.ALIGN_RIGHT);
				int	x3 = r[WNDRET_BOX_RIGHT] - 10 - 20;
				int	y3 = y + 48 + 12 + 2;
				// A talk_ of -1 means no resident bust-up is used, so a customer-style bust-up of
				// the client is drawn instead.
				if (apdat_.characters_[investData.client_].talk_ != -1) {
					apdat_.DrawResident(g, x3, y3, AppData.RESRESIDENT_SEB_BUSTUP, 0, apdat_.characters_[investData.client_].talk_);
				}
				else {
					apdat_.DrawHuman(g, x3, y3, AppData.RESBODY_BUSTUP, 0, Human.TYPE_CUSTOMER, apdat_.characters_[investData.client_]);
				}
				y = r[WNDRET_BOX_BOTTOM] - 32 - 4;
				if (investData.type_ == InvestData.TYPE_NORMAL) {
					g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
					g.DrawString("期間", x, y);
					string	str = string.Empty;
					// developTimeMax_ is divided by 86400 to get the value the code calls weeks.
					// It is then split into groups of four and a remainder. Six gives "1 and 2",
					// eight gives "2" alone, three gives "3" alone, and zero leaves str empty.
					int	weeks = investData.developTimeMax_ / 86400;
					if (weeks / 4 > 0 && weeks % 4 > 0) {
						str = LT("約 <0>カ月 と <1>週間", weeks / 4 + "\t" + (weeks % 4));
					}
					else if (weeks / 4 > 0 && weeks % 4 == 0) {
						str = LT("約 <0>カ月", weeks / 4);
					}
					else if (weeks / 4 == 0 && weeks % 4 > 0) {
						str = LT("約 <0>週間", weeks % 4);
					}
					g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
					g.DrawString(str, r[WNDRET_BOX_RIGHT] - 10, y, Graphics.ALIGN_RIGHT);
				}
				else if (investData.type_ == InvestData.TYPE_INVITE) {
					g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
					g.DrawString("到着予定", x, y);
					g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
					g.DrawString(LT("翌日 AM<0>時から", AppData.CHECK_IN_HOUR), r[WNDRET_BOX_RIGHT] - 10, y, Graphics.ALIGN_RIGHT);
				}
				y += 16;
				// A plan in STATE_DEVELOP or STATE_EXECUTE shows a status marker in place of the
				// cost line.
				if (investData.state_ == InvestData.STATE_DEVELOP || investData.state_ == InvestData.STATE_EXECUTE) {
					y++;
					apdat_.resCom_.DrawSeb(g, 120, y + 2, AppData.RESCOM_SEB_INVEST);
				}
				else {
					g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
					g.DrawString("費用", x, y);
					g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
					// The cost turns red when saved money (SAVEL_MONEY) is below cost_.
					if (apdat_.save_.lngs[AppData.SAVEL_MONEY] < investData.cost_) {
						g.SetColor(Graphics.GetColorOfRGB(200, 0, 0));
					}
					g.DrawString(YEN("円", investData.cost_), r[WNDRET_BOX_RIGHT] - 10, y, Graphics.ALIGN_RIGHT);
				}
				y = r[WNDRET_BOX_BOTTOM] - 21;
				x = r[WNDRET_BOX_LEFT] + 5;
				y = GetBoxFooterY(r[WNDRET_BOX_BOTTOM]);
				g.SetColor(Graphics.GetColorOfRGB(0, 0, 0));
				// The command is greyed under the affordability and state conditions. Its touch
				// rectangle is still added just below.
				if (apdat_.save_.lngs[AppData.SAVEL_MONEY] < investData.cost_ || investData.state_ == InvestData.STATE_DEVELOP || investData.state_ == InvestData.STATE_EXECUTE) {
					g.SetColor(Graphics.GetColorOfRGB(128, 128, 128));
				}
				int[] rr = DrawCommand(g, "投資をする", 120, y, Graphics.ALIGN_CENTRAL, true, 10, true);
				GameView.AddTouch(g, MyFormBase.TOUCH_OK, rr[0], rr[1], rr[2], rr[3]);
			}
			else if (type_ == TYPE_UPKEEP) {
				int flag = WNDFLAG_BOX;
				int[]	r = DrawWindow(g, AppData.WINDOW31_WIDTH, AppData.WINDOW31_HEIGHT, "維持費の詳細", 8, 8 + 16, 21, 80, flag);
				int	x = r[WNDRET_BOX_LEFT] + 10;
				int	y = GetBoxHeaderY(r[WNDRET_BOX_TOP]);
				// Passing -1 as the last argument of DrawScroll differs from the other lists,
				// which pass GameView.TOUCH_SCROLL. No row touch areas are added in this branch
				// either.
				DrawScroll(g, r, ary1_.Size(), SHOW_UPKEEP_H, 0, -1);
				g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
				g.DrawString("名前", r[WNDRET_BOX_LEFT] + 10, y);
				g.DrawString("建築", r[WNDRET_BOX_RIGHT] - 80, y, Graphics.ALIGN_RIGHT);
				g.DrawString("維持費", r[WNDRET_BOX_RIGHT] - 10, y, Graphics.ALIGN_RIGHT);
				y = r[WNDRET_BOX_TOP] + 7;
				// All SHOW_UPKEEP_H slots are visited, and slots past the end of ary1_ are skipped
				// with continue. Because those skipped slots come after every filled one, y
				// advances only for drawn rows.
				for (int i = 0; i < SHOW_UPKEEP_H; i++) {
					int j = scrollValue_ + i;
					if (j >= ary1_.Size()) {
						continue;
					}
					// Each ary1_ entry is an int[]: [0] indexes chipModels_ for the name, [1] is
					// printed as a plain number, and [2] is printed as a yen amount.
					int[] ints = (int[])ary1_.ElementAt(j);
					g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
					g.DrawString(LF("10,,+1"), apdat_.chipModels_[ints[0]].name_, x, y);
					g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
					g.DrawString(LF("10,,+1"), JString.ValueOf(ints[1]), r[WNDRET_BOX_RIGHT] - 86, y, Graphics.ALIGN_RIGHT);
					g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
					g.DrawString(LF("10,,+1"), YEN("円", ints[2]), r[WNDRET_BOX_RIGHT] - 10, y, Graphics.ALIGN_RIGHT);
					y += 16;
				}
				x = r[WNDRET_BOX_LEFT] + 5;
				y = GetBoxFooterY(r[WNDRET_BOX_BOTTOM]);
				g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
				g.DrawString("合計", r[WNDRET_BOX_LEFT] + 10, y);
				g.SetColor(Graphics.GetColorOfRGB(0, 0, 0));
				// value1_ and value2_ are printed as they are. This branch does not total the
				// rows, so they must already be set to match ary1_.
				g.DrawString(JString.ValueOf(value1_), r[WNDRET_BOX_RIGHT] - 86, y, Graphics.ALIGN_RIGHT);
				g.DrawString(YEN("円", value2_), r[WNDRET_BOX_RIGHT] - 10, y, Graphics.ALIGN_RIGHT);
			}
			else if (type_ == TYPE_GUIDEBOOK_LIST || type_ == TYPE_GUIDEBOOK_ENTRY) {
				int[]	r = null;
				int flag = WNDFLAG_BOX;
				if (list1_.Length > 1) {
					flag |= WNDFLAG_LEFT_ARW | WNDFLAG_RIGHT_ARW;
				}
				r = DrawWindow(g, AppData.WINDOW32_WIDTH, AppData.WINDOW32_HEIGHT, "ガイドブック " + (page_ + 1) + "/" + list1_.Length, 8, 8 + 16, 21, 80, flag);
				// list1_ maps the page to an index into guideBookData_. The title shows page_ + 1
				// out of list1_.Length.
				data.GuideBookData guideBook = apdat_.guideBookData_[list1_[page_]];
				int	x = r[WNDRET_BOX_LEFT] + 10;
				int	y = GetBoxHeaderY(r[WNDRET_BOX_TOP]);
				g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
				g.DrawString(guideBook.name_, 120, y, Graphics.ALIGN_CENTRAL);
				y = r[WNDRET_BOX_TOP] + 7+ 10;
				apdat_.resGuide_.DrawSeb(g, x + 5, y - 2, AppData.RESGUIDE_SEB_GUIDE, guideBook.icon_);
				if (guideBook.acquiredTrophy_) {
					// The trophy is drawn over the guide icon only when acquiredTrophy_ is set,
					// and it is animated by loopCounter_.
					apdat_.DrawTrophy(g, guideBook, x + 5 + 10, y - 2 + 46, loopCounter_);
				}
				if (guideBook.new_ == true) {
					apdat_.resCom_.DrawSeb(g, x + 5, y - 2, AppData.RESCOM_SEB_NEW);
				}
				g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
				g.DrawString("発行", 110, y);
				g.DrawString("掲載", 110, y + 17);
				g.DrawString("順位", 110, y + 34);
				g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
				// When Jp() is false, circulation_ is multiplied by ten before it is formatted
				// with the same template.
				if (Jp()) {
					g.DrawString(LT("<0>万部", guideBook.circulation_), r[WNDRET_BOX_RIGHT] - 15, y, Graphics.ALIGN_RIGHT);
				}
				else {
					g.DrawString(LT("<0>万部", guideBook.circulation_ * 10), r[WNDRET_BOX_RIGHT] - 15, y, Graphics.ALIGN_RIGHT);
				}
				g.DrawString(LT("<0>店舗", guideBook.hotels_), r[WNDRET_BOX_RIGHT] - 15, y + 17, Graphics.ALIGN_RIGHT);
				string	st = LT("<0> 位 ", guideBook.ranking_);
				// A ranking_ of -1 replaces the rank text with a fixed string and turns it grey.
				if (guideBook.ranking_ == -1) {
					st = "未掲載";
					g.SetColor(Graphics.GetColorOfRGB(128, 128, 128));
				}
				g.DrawString(st, r[WNDRET_BOX_RIGHT] - 15, y + 34, Graphics.ALIGN_RIGHT);
				y += 50;
				TextLayout.Draw(LF("10,,+1"), g, guideBook.explain_, r[WNDRET_BOX_LEFT] + 10, y, r[WNDRET_BOX_RIGHT] - 10 - (r[WNDRET_BOX_LEFT] + 10), 48, Graphics.GetColorOfRGB(30, 30, 30), 6, 0);
				y = GetBoxFooterY(r[WNDRET_BOX_BOTTOM]);
				// Only TYPE_GUIDEBOOK_ENTRY gets a command and TOUCH_OK area. The list type just
				// shows a status line when entry_ is set.
				if (type_ == TYPE_GUIDEBOOK_ENTRY) {
					g.SetColor(Graphics.GetColorOfRGB(0, 0, 0));
					int[] rr = DrawCommand(g, "エントリーする", 120, y, Graphics.ALIGN_CENTRAL, true, 10, true);
					GameView.AddTouch(g, MyFormBase.TOUCH_OK, rr[0], rr[1], rr[2], rr[3]);
				}
				else {
					g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
					if (guideBook.entry_) {
						g.DrawString("現在エントリー中です", 120, y, Graphics.ALIGN_CENTRAL);
					}
				}
				// Here list2_ is indexed by page_, not by the book's id, and it is incremented on
				// every call that shows that page.
				list2_[page_]++;
			}
			else if (type_ == TYPE_PRIZE) {
				if (!apdat_.IsTopForm(this)) {
					return;
				}
				apdat_.DrawWindow(g, 200, 170, 0, guideBook_.name_ + MyFormBase.LT("表彰式"));
				apdat_.DrawBox(g, 26, 54, 212, 199);
				int eventId = eventIds_[0];
				int	y = 58;
				// The background uses frame 1 only in PRIZESTATE_GET once prizeFrame_ has reached
				// 1; every other case uses frame 0.
				resEvents_[eventId].DrawSeb(g, 29, y, RESPRIZE_SEB_BG, prizeState_ == PRIZESTATE_GET && prizeFrame_ >= 1 ? 1 : 0);
				if (prizeState_ == PRIZESTATE_TROPHY) {
					// The trophy animation starts 20 ticks in. For example, prizeFrame_ 30 gives
					// mframe 10, so the hole shows its last frame (clamped to 3).
					int	mframe = AppData.ClampMin(prizeFrame_ - 20, 0);
					resEvents_[eventId].DrawSeb(g, 120, y + 59, RESPRIZE_SEB_HOLE, AppData.Clamp(mframe, 0, 3));
					// The clip ends at the plinth line y + 59, so anything drawn below it stays
					// hidden until it rises above that line.
					g.SetClip(0, 0, 240, y + 59);
					// The trophy and plinth start 60 px low and rise 1 px per tick once mframe
					// passes 3. At mframe 10 they are 53 px low, and at mframe 63 (prizeFrame_ 83)
					// they reach 0 and stay there.
					int	yy = AppData.ClampMin(60 - (mframe - 3) * 1, 0);
					resEvents_[eventId].DrawSeb(g, 120, y + 59 + yy, RESPRIZE_SEB_TROPHY_PLINTH, 0);
					apdat_.DrawTrophy(g, guideBook_, 120, y + 59 - 8 + yy, prizeFrame_);
					g.ClearClip();
				}
				else {
					resEvents_[eventId].DrawSeb(g, 120, y + 59, RESPRIZE_SEB_TROPHY_PLINTH, 0);
					apdat_.DrawTrophy(g, guideBook_, 120, y + 59 - 8, prizeFrame_);
				}
				int	frame4 = 0;
				// In PRIZESTATE_GET the two figures use frame 2 while prizeFrame_ % 20 is between
				// 1 and 8, which is 8 of every 20 ticks, and frame 1 otherwise. In other states
				// they use frame 0, the dark frame.
				if (prizeState_ == PRIZESTATE_GET) {
					frame4 = 1;
					if (1 <= prizeFrame_ % 20 && prizeFrame_ % 20 < 9) {
						frame4 = 2;
					}
				}
				resEvents_[eventId].DrawSeb(g, 38, y + 59, RESPRIZE_SEB_CHARA, PRIZECHARA_NAKAI_DARK + frame4);
				resEvents_[eventId].DrawSeb(g, 53, y + 59, RESPRIZE_SEB_CHARA, PRIZECHARA_NAKAI_DARK + frame4);
				frame4 = 0;
				if (prizeState_ == PRIZESTATE_GET) {
					// These two characters alternate between frames 1 and 2 every two ticks in
					// PRIZESTATE_GET.
					frame4 = 1 + ((prizeFrame_ / 2) % 2);
				}
				resEvents_[eventId].DrawSeb(g, 68, y + 59, RESPRIZE_SEB_CHARA, PRIZECHARA_MINAKO_DARK + frame4);
				resEvents_[eventId].DrawSeb(g, 163, y + 60, RESPRIZE_SEB_CHARA, PRIZECHARA_WRITER_DARK + frame4);
				frame4 = 0;
				if (prizeState_ == PRIZESTATE_GET) {
					// The desk character shows frame 2 while prizeFrame_ % 120 is 105–119, which
					// is 15 of every 120 ticks, and frame 1 the rest of the time.
					frame4 = 1 + (prizeFrame_ % 120 > 104 ? 1 : 0);
				}
				resEvents_[eventId].DrawSeb(g, 172, y + 61, RESPRIZE_SEB_CHARA, PRIZECHARA_DESK_DARK + frame4);
				// In PRIZESTATE_TROPHY the player stands beside one master pose. Otherwise the
				// player loops the jump animation beside the other pose.
				if (prizeState_ == PRIZESTATE_TROPHY) {
					resEvents_[eventId].DrawSeb(g, 97, y + 61, RESPRIZE_SEB_PLAYER_STAND, 0);
					resEvents_[eventId].DrawSeb(g, 142, y + 61, RESPRIZE_SEB_CHARA, PRIZECHARA_MASTER);
				}
				else {
					resEvents_[eventId].DrawSeb(g, 97, y + 61, RESPRIZE_SEB_PLAYER_JUMP, prizeFrame_ % resEvents_[eventId].seb[RESPRIZE_SEB_PLAYER_JUMP].GetMaxFrame());
					resEvents_[eventId].DrawSeb(g, 142, y + 61, RESPRIZE_SEB_CHARA, PRIZECHARA_MASTER_PAPER);
				}
				// Each ary2_ entry is an int[] of x, y offset and confetti frame. The whole set is
				// clipped to the 180 × 81 scene rectangle.
				if (ary2_ != null) {
					g.SetClip(29, y, 180, 81);
					for (int i = 0; i < ary2_.Size(); i++) {
						int[]	intary = (int[])ary2_.ElementAt(i);
						// Confetti is drawn only when x is strictly between 26 and 212 and the y
						// offset strictly between 3 and 84. Pieces outside that range are skipped
						// rather than partly drawn.
						if (26 < intary[0] && intary[0] < 212 && 3 < intary[1] && intary[1] < 84) {
							resEvents_[eventId].DrawSeb(g, intary[0], y + intary[1], RESPRIZE_SEB_CONFETTI, intary[2]);
						}
					}
					g.ClearClip();
				}
				// For the first three ticks of PRIZESTATE_GET, the scene is filled with a grey
				// that gets darker each tick, under render mode 1. Mode 0 is restored afterwards
				// so later drawing is not affected.
				if (prizeState_ == PRIZESTATE_GET && prizeFrame_ < 3) {
					g.SetRenderMode(1, 255, 255);
					if (prizeFrame_ == 0) {
						g.SetColor(Graphics.GetColorOfRGB(200, 200, 200));
					}
					if (prizeFrame_ == 1) {
						g.SetColor(Graphics.GetColorOfRGB(164, 164, 164));
					}
					if (prizeFrame_ == 2) {
						g.SetColor(Graphics.GetColorOfRGB(64, 64, 64));
					}
					g.FillRect(29, y, 180, 81);
					g.SetRenderMode(0, 255, 0);
				}
				// The message is revealed 3 px per tick through a growing clip, capped at 49. By
				// prizeFrame_ 17 the cap is reached, which is the same tick the push marker
				// appears in PRIZESTATE_GET.
				int	yy2 = prizeFrame_ * 3;
				if (yy2 >= 49) {
					yy2 = 49;
				}
				g.SetClip(28, y + 90, 182, yy2);
				// In this branch ary1_ holds one string per page_.
				TextLayout.Draw(g, (string)ary1_.ElementAt(page_), 28, y + 90, 182, 44, Graphics.GetColorOfRGB(37, 35, 54), 4, 34);
				g.ClearClip();
				if (prizeState_ == PRIZESTATE_TROPHY) {
					// In PRIZESTATE_TROPHY the push marker waits until tick 90, after the trophy
					// has finished rising at tick 83.
					if (prizeFrame_ >= 90) {
						apdat_.resCom_.seb[AppData.RESCOM_SEB_PUSH].Draw(g, 203, y + 145, apdat_.resCom_.img, -1);
					}
				}
				if (prizeState_ == PRIZESTATE_GET) {
					if (prizeFrame_ >= 17) {
						apdat_.resCom_.seb[AppData.RESCOM_SEB_PUSH].Draw(g, 203, y + 145, apdat_.resCom_.img, -1);
					}
				}
				GameView.AddTouch(MyFormBase.TOUCH_OK);
			}
			else if (type_ == TYPE_FACILITY_GROUP_LIST) {
				int flag = WNDFLAG_BOX;
				int[]	r = DrawWindow(g, AppData.WINDOW33_WIDTH, AppData.WINDOW33_HEIGHT, "施設の一覧", 8, 8 + 16, 21, 80, flag);
				int	x = r[WNDRET_BOX_LEFT] + 10;
				int	y = GetBoxHeaderY(r[WNDRET_BOX_TOP]);
				// list1_ holds chipModels_ indices, and an entry of -1 marks a row that stands for
				// all facilities.
				DrawScroll(g, r, list1_.Length, SHOW_FACILITY_H, 0, GameView.TOUCH_SCROLL);
				g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
				g.DrawString("名前", r[WNDRET_BOX_LEFT] + 10, y);
				g.DrawString("建築", r[WNDRET_BOX_RIGHT] - 90, y, Graphics.ALIGN_RIGHT);
				g.DrawString("先月利益", r[WNDRET_BOX_RIGHT] - 10, y, Graphics.ALIGN_RIGHT);
				y = r[WNDRET_BOX_TOP] + 7;
				for (int i = 0; i < SHOW_FACILITY_H; i++) {
					int j = scrollValue_ + i;
					if (j >= list1_.Length) {
						continue;
					}
					data.ChipModel	chipModel = null;
					// A -1 entry leaves chipModel null. That row is labelled with a fixed string
					// and drawn in the header colour.
					if (list1_[j] != -1) {
						chipModel = apdat_.chipModels_[list1_[j]];
					}
					if (select_ == j) {
						g.SetColor(Graphics.GetColorOfRGB(200, 200, 255));
						g.FillRect(x - 1, y - 1, r[WNDRET_BOX_RIGHT] - 10 - x + 1, 14);
					}
					GameView.AddTouch(g, 11, x - 1, y - 1, r[WNDRET_BOX_RIGHT] - 10 - x + 1, 14, GameView.TOUCH_SCROLL | j);
					string	st = "全て";
					if (chipModel != null) {
						st = chipModel.name_;
					}
					if (chipModel != null) {
						g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
					}
					else {
						g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
					}
					g.DrawString(LF("10,,+1"), st, x, y);
					int	num = 0;
					int	profit = 0;
					// The all-facilities row adds the placed count and last-month profit of every
					// listed id. It then adds both CHIP_BATH_*_H models on top.
					if (chipModel == null) {
						for (int k = 0; k < list1_.Length; k++) {
							int	id = list1_[k];
							if (id == -1) {
								continue;
							}
							num += apdat_.map_.modelTable_[id].Size();
							profit += apdat_.chipModels_[id].lastMonthProfit_;
						}
						num += apdat_.map_.modelTable_[AppData.CHIP_BATH_FEMALE_H].Size() + apdat_.map_.modelTable_[AppData.CHIP_BATH_MALE_H].Size();
						profit += apdat_.chipModels_[AppData.CHIP_BATH_FEMALE_H].lastMonthProfit_ + apdat_.chipModels_[AppData.CHIP_BATH_MALE_H].lastMonthProfit_;
					}
					else {
						num = apdat_.map_.modelTable_[chipModel.id_].Size();
						profit = chipModel.lastMonthProfit_;
						// A row for either bath model also includes its matching _H model. For
						// example, 3 male baths and 1 male _H placed show 4.
						if (chipModel.id_ == AppData.CHIP_BATH_MALE) {
							num += apdat_.map_.modelTable_[AppData.CHIP_BATH_MALE_H].Size();
							profit += apdat_.chipModels_[AppData.CHIP_BATH_MALE_H].lastMonthProfit_;
						}
						if (chipModel.id_ == AppData.CHIP_BATH_FEMALE) {
							num += apdat_.map_.modelTable_[AppData.CHIP_BATH_FEMALE_H].Size();
							profit += apdat_.chipModels_[AppData.CHIP_BATH_FEMALE_H].lastMonthProfit_;
						}
					}
					g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
					g.DrawString(LF("10,,+1"), LT("", num), r[WNDRET_BOX_RIGHT] - 90, y, Graphics.ALIGN_RIGHT);
					if (profit < 0) {
						g.SetColor(Graphics.GetColorOfRGB(200, 0, 0));
					}
					else {
						g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
					}
					g.DrawString(LF("10,,+1"), YEN("円", profit), r[WNDRET_BOX_RIGHT] - 10, y, Graphics.ALIGN_RIGHT);
					if (select_ == j) {
						apdat_.resCom_.seb[AppData.RESCOM_SEB_FINGER_R].Draw(g, x - 10, y + 6, apdat_.resCom_.img, -1);
					}
					y += 16;
				}
				y = GetBoxFooterY(r[WNDRET_BOX_BOTTOM]);
				g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
				g.DrawString("合計", x, y);
				int	total = 0;
				// The footer total skips any lastMonthProfit_ of -1, including for the _H models,
				// whereas the row sums above add every value.
				for (int i = 0; i < list1_.Length; i++) {
					if (list1_[i] == -1) {
						continue;
					}
					data.ChipModel	chipModel = apdat_.chipModels_[list1_[i]];
					if (chipModel.lastMonthProfit_ != -1) {
						total += chipModel.lastMonthProfit_;
					}
					if (chipModel.id_ == AppData.CHIP_BATH_MALE) {
						if (apdat_.chipModels_[AppData.CHIP_BATH_MALE_H].lastMonthProfit_ != -1) {
							total += apdat_.chipModels_[AppData.CHIP_BATH_MALE_H].lastMonthProfit_;
						}
					}
					if (chipModel.id_ == AppData.CHIP_BATH_FEMALE) {
						if (apdat_.chipModels_[AppData.CHIP_BATH_FEMALE_H].lastMonthProfit_ != -1) {
							total += apdat_.chipModels_[AppData.CHIP_BATH_FEMALE_H].lastMonthProfit_;
						}
					}
				}
				g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
				// The number of kinds is list1_.Length minus one, floored at zero. A list of 4
				// entries shows 3, and an empty list shows 0.
				g.DrawString(LT("<0>種類", AppData.ClampMin(list1_.Length - 1, 0)), x + 65, y, Graphics.ALIGN_RIGHT);
				if (total < 0) {
					g.SetColor(Graphics.GetColorOfRGB(200, 0, 0));
				}
				else {
					g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
				}
				g.DrawString(YEN("円", total), r[WNDRET_BOX_RIGHT] - 10, y, Graphics.ALIGN_RIGHT);
			}
			else if (type_ == TYPE_FACILITY_LIST) {
				string	text = string.Empty;
				if (chipModel_ != null) {
					text = chipModel_.name_;
				}
				else {
					text = LT("全ての施設");
				}
				// This window always shows both arrows and exactly two pages: page_ 0 for the
				// first set of columns and page_ 1 for usage and profit.
				int flag = WNDFLAG_BOX | WNDFLAG_LEFT_ARW | WNDFLAG_RIGHT_ARW;
				int[]	r = DrawWindow(g, AppData.WINDOW33_WIDTH, AppData.WINDOW33_HEIGHT, text + LT("一覧 ") + (page_ + 1) + "/" + 2, 8, 8 + 16, 21, 80, flag);
				int	x = r[WNDRET_BOX_LEFT] + 10;
				int	y = GetBoxHeaderY(r[WNDRET_BOX_TOP]);
				// In this branch ary1_ holds Building objects, so the scroll bar and rows follow
				// its size.
				DrawScroll(g, r, ary1_.Size(), SHOW_FACILITY_H, 0, GameView.TOUCH_SCROLL);
				g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
				if (page_ == 0) {
					g.DrawString("名前", r[WNDRET_BOX_LEFT] + 10, y);
					g.DrawString("人気", r[WNDRET_BOX_RIGHT] - 100 + 3, y, Graphics.ALIGN_RIGHT);
					g.DrawString("景色", r[WNDRET_BOX_RIGHT] - 65 + 2, y, Graphics.ALIGN_RIGHT);
					g.DrawString("料金", r[WNDRET_BOX_RIGHT] - 10, y, Graphics.ALIGN_RIGHT);
				}
				else {
					g.DrawString("名前", r[WNDRET_BOX_LEFT] + 10, y);
					g.DrawString("年間利用", r[WNDRET_BOX_RIGHT] - 90, y, Graphics.ALIGN_RIGHT);
					g.DrawString("先月利益", r[WNDRET_BOX_RIGHT] - 10, y, Graphics.ALIGN_RIGHT);
				}
				y = r[WNDRET_BOX_TOP] + 7;
				for (int i = 0; i < SHOW_FACILITY_H; i++) {
					int j = scrollValue_ + i;
					if (j >= ary1_.Size()) {
						continue;
					}
					Building building = (Building)ary1_.ElementAt(j);
					string	strname = building.name_;
					if (select_ == j) {
						g.SetColor(Graphics.GetColorOfRGB(200, 200, 255));
						g.FillRect(x - 1, y - 1, r[WNDRET_BOX_RIGHT] - 10 - x + 1, 14);
					}
					GameView.AddTouch(g, 11, x - 1, y - 1, r[WNDRET_BOX_RIGHT] - 10 - x + 1, 14, GameView.TOUCH_SCROLL | j);
					g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
					g.DrawString(LF("10,,+1"), strname, x, y);
					if (page_ == 0) {
						g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
						g.DrawString(LF("10,,+1"), JString.ValueOf(building.GetTotalSatisfaction()), r[WNDRET_BOX_RIGHT] - 100, y, Graphics.ALIGN_RIGHT);
						// A mood_ of 0 prints a placeholder. Any other value is drawn with the
						// number image.
						if (building.mood_ == 0) {
							g.DrawString(LF("10,,+1"), "--", r[WNDRET_BOX_RIGHT] - 65, y, Graphics.ALIGN_RIGHT);
						}
						else {
							apdat_.DrawNumImage(g, AppData.RESCOM_SEB_NUM21, JString.ValueOf(building.mood_), r[WNDRET_BOX_RIGHT] - 65, y, 0, Graphics.ALIGN_RIGHT);
						}
						g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
						g.DrawString(LF("10,,+1"), YEN("円", building.GetTotalEarnings()), r[WNDRET_BOX_RIGHT] - 10, y, Graphics.ALIGN_RIGHT);
					}
					else {
						g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
						g.DrawString(LF("10,,+1"), LT("<0>人", building.GetVisitorRecordNum()), r[WNDRET_BOX_RIGHT] - 90, y, Graphics.ALIGN_RIGHT);
						if (building.lastMonthProfit_ < 0) {
							g.SetColor(Graphics.GetColorOfRGB(200, 0, 0));
						}
						g.DrawString(LF("10,,+1"), YEN("円", building.lastMonthProfit_), r[WNDRET_BOX_RIGHT] - 10, y, Graphics.ALIGN_RIGHT);
					}
					// The pointer is drawn only while this form is on top, although the row
					// highlight is drawn either way.
					if (select_ == j && apdat_.IsTopForm(this)) {
						apdat_.resCom_.seb[AppData.RESCOM_SEB_FINGER_R].Draw(g, x - 10, y + 6, apdat_.resCom_.img, -1);
					}
					y += 16;
				}
				y = GetBoxFooterY(r[WNDRET_BOX_BOTTOM]);
				g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
				// With no chipModel_, the footer reads ary1_ at select_, so select_ must be a
				// valid index there. It shows that building's model name and its xi_/yi_ position.
				if (chipModel_ != null) {
					g.DrawString("決定キーでその施設へ移動します", 120, y, Graphics.ALIGN_CENTRAL);
				}
				else {
					Building	building = (Building)ary1_.ElementAt(select_);
					data.ChipModel	chipModel = building.GetModel(true);
					g.DrawString(chipModel.name_, x, y);
					g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
					g.DrawString(LT("住所(<0>,<1>)", building.xi_ + "\t" + building.yi_), r[WNDRET_BOX_RIGHT] - 10, y, Graphics.ALIGN_RIGHT);
				}
			}
			else if (type_ == TYPE_LODGING_GROUP_LIST) {
				int flag = WNDFLAG_BOX;
				int[]	r = DrawWindow(g, AppData.WINDOW34_WIDTH, AppData.WINDOW34_HEIGHT, "宿泊客の一覧", 8, 8 + 16, 21, 80, flag);
				int	x = r[WNDRET_BOX_LEFT] + 10;
				int	y = GetBoxHeaderY(r[WNDRET_BOX_TOP]);
				DrawScroll(g, r, list1_.Length, SHOW_LODGING_H, 0, GameView.TOUCH_SCROLL);
				g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
				g.DrawString("名前", r[WNDRET_BOX_LEFT] + 10 + 30, y);
				apdat_.resCom_.DrawSeb(g, r[WNDRET_BOX_RIGHT] - 50 - 24, y - 1, AppData.RESCOM_SEB_POPULARITY);
				g.DrawString("人数", r[WNDRET_BOX_RIGHT] - 10, y, Graphics.ALIGN_RIGHT);
				y = r[WNDRET_BOX_TOP] + 7;
				for (int i = 0; i < SHOW_LODGING_H; i++) {
					int j = scrollValue_ + i;
					if (j >= list1_.Length) {
						continue;
					}
					// list1_ holds indices into characters_. list2_ holds the count shown for each
					// row at the same position j.
					data.Character	chara = apdat_.characters_[list1_[j]];
					if (select_ == j) {
						g.SetColor(Graphics.GetColorOfRGB(200, 200, 255));
						g.FillRect(x - 1, y - 1, r[WNDRET_BOX_RIGHT] - 10 - x + 1, 14);
					}
					GameView.AddTouch(g, 11, x - 1, y - 1, r[WNDRET_BOX_RIGHT] - 10 - x + 1, 14, GameView.TOUCH_SCROLL | j);
					apdat_.DrawHuman(g, x + 8, y + 12, AppData.RESBODY_BUSTUP, 0, Human.TYPE_CUSTOMER, chara, 0);
					g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
					g.DrawString(chara.name_, x + 30, y);
					g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
					g.DrawString(LT("<0>人", list2_[j]), r[WNDRET_BOX_RIGHT] - 10, y, Graphics.ALIGN_RIGHT);
					apdat_.DrawNumImage(g, AppData.RESCOM_SEB_NUM10, JString.ValueOf(chara.popularity_), r[WNDRET_BOX_RIGHT] - 50, y, 0, Graphics.ALIGN_RIGHT);
					if (select_ == j) {
						apdat_.resCom_.seb[AppData.RESCOM_SEB_FINGER_R].Draw(g, x - 10, y + 6, apdat_.resCom_.img, -1);
					}
					y += 16;
				}
				y = GetBoxFooterY(r[WNDRET_BOX_BOTTOM]);
				g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
				g.DrawString("合計", x, y);
				int	total = 0;
				// The total adds list2_ for each position in list1_, so list2_ must be at least as
				// long as list1_.
				for (int i = 0; i < list1_.Length; i++) {
					total += list2_[i];
				}
				g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
				g.DrawString(LT("<0>種類", list1_.Length), x + 65, y, Graphics.ALIGN_RIGHT);
				g.DrawString(LT("", total), r[WNDRET_BOX_RIGHT] - 10, y, Graphics.ALIGN_RIGHT);
			}
			else if (type_ == TYPE_LODGING_LIST) {
				int flag = WNDFLAG_BOX;
				int[]	r = DrawWindow(g, AppData.WINDOW34_WIDTH, AppData.WINDOW34_HEIGHT, chara_.name_ + LT("一覧"), 8, 8 + 16, 21, 80, flag);
				int	x = r[WNDRET_BOX_LEFT] + 10;
				int	y = GetBoxHeaderY(r[WNDRET_BOX_TOP]);
				DrawScroll(g, r, list1_.Length, SHOW_LODGING_H, 0, GameView.TOUCH_SCROLL);
				g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
				g.DrawString("部屋", r[WNDRET_BOX_LEFT] + 10, y);
				g.DrawString("滞在", r[WNDRET_BOX_RIGHT] - 75, y, Graphics.ALIGN_RIGHT);
				g.DrawString("所持金", r[WNDRET_BOX_RIGHT] - 10, y, Graphics.ALIGN_RIGHT);
				y = r[WNDRET_BOX_TOP] + 7;
				for (int i = 0; i < SHOW_LODGING_H; i++) {
					int j = scrollValue_ + i;
					if (j >= list1_.Length) {
						continue;
					}
					// list1_ holds indices into apdat_.humans_.
					Human	human = (Human)apdat_.humans_.ElementAt(list1_[j]);
					if (select_ == j) {
						g.SetColor(Graphics.GetColorOfRGB(200, 200, 255));
						g.FillRect(x - 1, y - 1, r[WNDRET_BOX_RIGHT] - 10 - x + 1, 14);
					}
					GameView.AddTouch(g, 11, x - 1, y - 1, r[WNDRET_BOX_RIGHT] - 10 - x + 1, 14, GameView.TOUCH_SCROLL | j);
					g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
					// When home_ is null the name column is left blank, and the rest of the row is
					// still drawn.
					if (human.home_ != null) {
						g.DrawString(human.home_.name_, x, y);
					}
					g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
					g.DrawString(LT("<0>日目", human.lodgingDaysMax_), r[WNDRET_BOX_RIGHT] - 75, y, Graphics.ALIGN_RIGHT);
					g.DrawString(YEN("円", human.money_), r[WNDRET_BOX_RIGHT] - 10, y, Graphics.ALIGN_RIGHT);
					if (select_ == j) {
						apdat_.resCom_.seb[AppData.RESCOM_SEB_FINGER_R].Draw(g, x - 10, y + 6, apdat_.resCom_.img, -1);
					}
					y += 16;
				}
				y = GetBoxFooterY(r[WNDRET_BOX_BOTTOM]);
				g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
				g.DrawString("決定キーでその人を追跡します", 120, y, Graphics.ALIGN_CENTRAL);
			}
			else if (type_ == TYPE_MOOD_TOP10) {
				int flag = WNDFLAG_BOX;
				int[]	r = DrawWindow(g, AppData.WINDOW35_WIDTH, AppData.WINDOW35_HEIGHT, "景色ﾗﾝｷﾝｸﾞ", 8, 8 + 16, 21, 80, flag);
				int	x = r[WNDRET_BOX_LEFT] + 10;
				int	y = GetBoxHeaderY(r[WNDRET_BOX_TOP]);
				DrawScroll(g, r, list1_.Length, SHOW_MOOD10_H, 0, GameView.TOUCH_SCROLL);
				g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
				g.DrawString("施設の景色TOP10", 120, y, Graphics.ALIGN_CENTRAL);
				y = r[WNDRET_BOX_TOP] + 7;
				for (int i = 0; i < SHOW_MOOD10_H; i++) {
					int j = scrollValue_ + i;
					if (j >= list1_.Length) {
						continue;
					}
					// list1_ holds indices into map_.buildings_. The rank printed is j + 1, based
					// on the position in the whole list, so ranks stay correct while scrolling.
					Building	building = (Building)apdat_.map_.buildings_.ElementAt(list1_[j]);
					string	strname = building.name_;
					// When isNameChange_ is false, the model name is put in front of the building
					// name, separated by a space.
					if (building.isNameChange_ == false) {
						strname = building.GetModel(true).name_ + " " + strname;
					}
					if (select_ == j) {
						g.SetColor(Graphics.GetColorOfRGB(200, 200, 255));
						g.FillRect(x - 1, y - 1, r[WNDRET_BOX_RIGHT] - 10 - x + 1, 14);
					}
					GameView.AddTouch(g, 11, x - 1, y - 1, r[WNDRET_BOX_RIGHT] - 10 - x + 1, 14, GameView.TOUCH_SCROLL | j);
					g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
					g.DrawString(LT("<0>位", j + 1), x, y);
					g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
					g.DrawString(strname, x + 24, y);
					if (building.mood_ == 0) {
						g.DrawString("--", r[WNDRET_BOX_RIGHT] - 10, y, Graphics.ALIGN_RIGHT);
					}
					else {
						apdat_.DrawNumImage(g, AppData.RESCOM_SEB_NUM21, JString.ValueOf(building.mood_), r[WNDRET_BOX_RIGHT] - 10, y, 0, Graphics.ALIGN_RIGHT);
					}
					if (select_ == j) {
						apdat_.resCom_.seb[AppData.RESCOM_SEB_FINGER_R].Draw(g, x - 10, y + 6, apdat_.resCom_.img, -1);
					}
					y += 16;
				}
				y = GetBoxFooterY(r[WNDRET_BOX_BOTTOM]);
				g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
				g.DrawString("決定キーでその施設へ移動します", 120, y, Graphics.ALIGN_CENTRAL);
			}
			else if (type_ == TYPE_DICTIONARY) {
				int flag = WNDFLAG_BOX;
				if (list1_.Length > 1) {
					flag |= WNDFLAG_LEFT_ARW | WNDFLAG_RIGHT_ARW;
				}
				int[]	r = DrawWindow(g, AppData.WINDOW36_WIDTH, AppData.WINDOW36_HEIGHT, LT("相性辞典 ") + " " + (page_ + 1) + "/" + list1_.Length, 8, 8 + 16, 21, 80, flag);
				int	x = r[WNDRET_BOX_LEFT] + 10;
				int	y = GetBoxHeaderY(r[WNDRET_BOX_TOP]);
				data.CombinationData	combination = apdat_.combinationData_[list1_[page_]];
				string	str = combination.GetFacilityName();
				// The heading joins the facility name with every model in aroundFacility_, each
				// added through the same joining template.
				for (int k = 0; k < combination.aroundFacility_.Length; k++) {
					str = str + LT(" と ") + apdat_.chipModels_[combination.aroundFacility_[k]].name_;
				}
				g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
				g.DrawString(str, 120, y, Graphics.ALIGN_CENTRAL);
				if (combination.new_ == true) {
					apdat_.resCom_.DrawSeb(g, r[WNDRET_BOX_LEFT] + 10, r[WNDRET_BOX_TOP] + 5, AppData.RESCOM_SEB_NEW);
				}
				y = r[WNDRET_BOX_TOP] + 7;
				// There is one slot for the main facility and one for each facility in
				// aroundFacility_. GetEvenlyDivisionArea gives each slot's left and right edges.
				int	num = 1 + combination.aroundFacility_.Length;
				for (int facilityIndex = 0; facilityIndex < num; facilityIndex++) {
					int[]	intary = apdat_.GetEvenlyDivisionArea(r[WNDRET_BOX_LEFT] + 10, r[WNDRET_BOX_RIGHT] - 10, 10, facilityIndex, num);
					int	id = -1;
					// Slot 0 takes its id from facilities_[value1_]. When value1_ is -1 the id
					// stays -1, and a text label is drawn instead of a model. Slots after 0 always
					// use aroundFacility_.
					if (value1_ != -1) {
						id = combination.facilities_[value1_];
					}
					if (facilityIndex > 0) {
						id = combination.aroundFacility_[facilityIndex - 1];
					}
					// Each slot is clipped to its own width and 60 px of height, so a wide model
					// cannot draw over the next slot.
					g.SetClip(intary[0], y, intary[1] - intary[0], 60);
					if (id == -1) {
						g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
						g.DrawString("または", intary[0] + (intary[1] - intary[0]) / 2, y + 60 - game.Map.SIZE_H, Graphics.ALIGN_CENTRAL);
					}
					else {
						apdat_.DrawChipModel(g, apdat_.chipModels_[id], intary[0] + (intary[1] - intary[0]) / 2 - game.Map.STEP_X, y + 60 - game.Map.SIZE_H, false);
					}
					g.ClearClip();
				}
				y = r[WNDRET_BOX_BOTTOM] - 20;
				string	text2 = "<co=3c64c8>" + combination.GetEffectRange() + "</co> " + combination.explain_;
				g.SetColor(Graphics.GetColorOfRGB(30, 30, 30));
				g.DrawString2(text2, 120, y, Graphics.ALIGN_CENTRAL);
				y = GetBoxFooterY(r[WNDRET_BOX_BOTTOM]);
				// flag2 becomes true if any model in facilities_ is STATE_FINDED. The second loop
				// then overwrites it for each around facility and stops at the first one that is
				// not. For example, one found facility plus around models found, not found gives
				// false.
				bool	flag2 = false;
				for (int l = 0; l < combination.facilities_.Length; l++) {
					if (apdat_.chipModels_[combination.facilities_[l]].state_ == data.ChipModel.STATE_FINDED) {
						flag2 = true;
					}
				}
				for (int l = 0; l < combination.aroundFacility_.Length && flag2; l++) {
					flag2 = (apdat_.chipModels_[combination.aroundFacility_[l]].state_ == data.ChipModel.STATE_FINDED);
				}
				if (!flag2) {
					g.SetColor(Graphics.GetColorOfRGB(200, 0, 0));
					g.DrawString("まだ作れません", 120, y, Graphics.ALIGN_CENTRAL);
				}
				else {
					// Once it can be built, the placed count comes from map_.combinations_,
					// indexed by the same list1_ entry as the page.
					num = apdat_.map_.combinations_[list1_[page_]];
					g.SetColor(Graphics.GetColorOfRGB(60, 100, 200));
					if (num <= 0) {
						g.DrawString("旅館内に存在していません", 120, y, Graphics.ALIGN_CENTRAL);
					}
					else {
						g.DrawString(LT("", num), 120, y, Graphics.ALIGN_CENTRAL);
					}
				}
				// list2_ is incremented at the combination's id_ every time its page is drawn.
				list2_[combination.id_]++;
			}
			else {
				// Any type_ not handled above is passed on to _draw4 with the same Graphics.
				_draw4(g);
			}
		}
	}
}
