/*
 * Draws the body of a SubForm window, choosing one of three layouts from type_. The first is a
 * facility information window whose page kind comes from buildInfoPages_[page_]. The second is a
 * frame-driven animation of an item applied to a facility. The third is a description window for a
 * purchase note. Each branch calls DrawWindow first and places everything relative to the box
 * edges it returns, then draws a footer at GetBoxFooterY. All branches read shared form state:
 * chipModel_, mapchip_, list1_, list2_, list3_, ary1_, ary2_, select_, scrollValue_ and frame_,
 * which this method reads but never advances.
 */
using bririlin.unity.ui;
using bririlin.unity.surface;
using bririlin.unity.graph;

namespace form{
	public partial class SubForm : MyFormBase{
		//描画系
		private void _draw4(Graphics g){
			// Facility information. building stays null unless the form was opened for a chip
			// placed on the map, so every building-based bonus below is added only during play.
			if(type_ == TYPE_BUILD_INFO){
				int upk = chipModel_.upkeep_;
				// isReport gates three things: the page arrows, the popularity and charge table,
				// and the footer command.
				bool isReport = chipModel_.Check(data.ChipModel.FLAG_VISIT);
				game.Building building = null;
				if(mapchip_ != null){//プレイ中なら建物モデルデータから取得
					building = mapchip_.GetBuilding(true);
				}

				// The arrows and the page counter appear only for a report. For example, page_ 0
				// of four pages appends " 1/4" to the title.
				int wFlag = WNDFLAG_BOX;
				string title = LT("施設情報");
				if(isReport){
					wFlag |= WNDFLAG_LEFT_ARW | WNDFLAG_RIGHT_ARW;
					title += " " + (page_+1) + "/" + buildInfoPages_.Length;
				}
				// wRet holds the box edges, read through the WNDRET_* indices. Every position that
				// follows is derived from it, so resizing the window moves all content with it.
				int[] wRet = DrawWindow(g, main.AppData.WINDOW1_WIDTH, main.AppData.WINDOW1_HEIGHT, title, 8, 24, 21, 80, wFlag);
				int x = wRet[WNDRET_BOX_LEFT]+10;
				int y = GetBoxHeaderY(wRet[WNDRET_BOX_TOP]);

				// page_ is an index into buildInfoPages_, not a page kind. The kind is compared
				// against the BUILDINFOPAGE_* constants.
				int page = buildInfoPages_[page_];
				if(page == BUILDINFOPAGE_DEFAULT){//デフォルト
					string name = chipModel_.name_;
					if(mapchip_ != null){
						name = mapchip_.GetModelAndBuildingName();
					}
					g.SetColor(Graphics.GetColorOfRGB(0,0,0));
					g.DrawString(name, 120,y, Graphics.HCENTER);

					// x moves 70 px right to leave the left column free for the facility picture,
					// and y restarts just below the box top.
					x = x+70;
					y = wRet[WNDRET_BOX_TOP] + 7;
					y += 5;
					// y2 keeps the starting y. If no upkeep row and no table advances y, the check
					// further down centers the picture instead of using the left column.
					int y2 = y;
					if(upk > 0){//建物維持費
						g.SetColor(Graphics.GetColorOfRGB(60,100,200));
						g.DrawString(LF("10,,+1"), "維持/月",x,y);
						g.SetColor(Graphics.GetColorOfRGB(30,30,30));
						g.DrawString(LF("10,,+1"), YEN("\\",upk), wRet[WNDRET_BOX_RIGHT]-10,y, Graphics.RIGHT);
						y += 16;
					}
					if(isReport){
						y += 8;
						int x2 = x+34;
						// w spans from x-5 to the right box edge minus 10, so the horizontal grid
						// rows cover both columns and the left label strip.
						int w = wRet[WNDRET_BOX_RIGHT]-10-(x-2)+5;
						int h = 49;
						g.SetColor(Graphics.GetColorOfRGB(206,187,153));
						// Two stacked 16 px rows frame the base and bonus lines. Two 31 px and
						// remaining-width columns frame the popularity and charge values under the
						// headers.
						g.DrawRect(x-5,y+12+1, w-1+2,16);
						g.DrawRect(x-5,y+12+1+16, w-1+2,16);
						g.DrawRect(x+32,y-3, 31,h-1);
						g.DrawRect(x+32+31,y-3, w-67,h-1);
						g.SetColor(Graphics.GetColorOfRGB(60,100,200));
						g.DrawString(LF("10,,+1"), "人気",x2+14,y, Graphics.HCENTER);
						// The charge header is centered in the span between x2+28 and the right
						// box edge minus 10, shifted 2 px right.
						g.DrawString(LF("10,,+1"), "料金",x2+28+(wRet[WNDRET_BOX_RIGHT]-10-(x2+28))/2+2,y, Graphics.HCENTER);
						y += 16;
						g.SetColor(Graphics.GetColorOfRGB(60,100,200));
						g.DrawString(LF("10,,+1"), "基本",x,y);
						g.SetColor(Graphics.GetColorOfRGB(60,100,200));
						g.DrawString(LF("10,,+1"), ""+chipModel_.satisfaction_,x2+28-2,y, Graphics.RIGHT);
						g.DrawString(LF("10,,+1"), YEN("\\",chipModel_.earnings_),wRet[WNDRET_BOX_RIGHT]-10,y, Graphics.RIGHT);
						y += 16;
						g.SetColor(Graphics.GetColorOfRGB(60,100,200));
						g.DrawString(LF("10,,+1"), "ﾎﾞｰﾅｽ",x,y);
						g.SetColor(Graphics.GetColorOfRGB(60,100,200));
						// The bonus cell adds the building's bonus and mood contribution to the
						// model's bonus only when a building exists; otherwise it shows the
						// model's bonus alone.
						g.DrawString(LF("10,,+1"), ""+(chipModel_.bonusSatisfaction_+(building != null ? building.bonusSatisfaction_+building.GetMoodSatisfaction() : 0)) ,x2+28-2,y, Graphics.RIGHT);
						g.DrawString(LF("10,,+1"), YEN("\\",chipModel_.bonusEarnings_+(building != null ? building.bonusCharge_+building.GetMoodCharge() : 0)) ,wRet[WNDRET_BOX_RIGHT]-10,y, Graphics.RIGHT);
						y += 16+4;
						g.SetColor(Graphics.GetColorOfRGB(60,100,200));
						g.DrawString(LF("10,,+1"), "合計",x,y);
						// The total equals the base row plus the bonus row. For example, base 10,
						// model bonus 2, building bonus 3 and mood 1 give 16.
						int sat = chipModel_.satisfaction_+chipModel_.bonusSatisfaction_;
						int charge = chipModel_.earnings_+chipModel_.bonusEarnings_;
						if(mapchip_ != null){//プレイ中なら建物データから取得
							sat += building.bonusSatisfaction_+building.GetMoodSatisfaction();
							charge += building.bonusCharge_+building.GetMoodCharge();
						}
						g.SetColor(Graphics.GetColorOfRGB(30,30,30));
						g.DrawString(LF("10,,+1"), ""+sat,x2+28-2,y, Graphics.RIGHT);
						g.DrawString(LF("10,,+1"), YEN("\\",charge),wRet[WNDRET_BOX_RIGHT]-10,y, Graphics.RIGHT);

						g.SetColor(Graphics.GetColorOfRGB(60,100,200));
						// The mood figure shares the total row but sits in the left label strip,
						// right-aligned at x-13.
						g.DrawString(LF("10,,+1"), "景色",wRet[WNDRET_BOX_LEFT]+10,y);
						// A mood of 0 prints "--"; any other value is drawn with the numeric image
						// set.
						int mood = chipModel_.GetMood();
						if(building != null){//プレイ中なら建物データから取得
							mood = building.mood_;
						}
						if(mood == 0){
							g.SetColor(Graphics.GetColorOfRGB(30,30,30));
							g.DrawString(LF("10,,+1"), "--", x-13,y, Graphics.RIGHT);
						}else{
							apdat_.DrawNumImage(g, main.AppData.RESCOM_SEB_NUM21, ""+mood, x-13,y, 0, Graphics.RIGHT);
						}
						y += 16;
					}

					// x3 anchors the facility picture, by default in the left column next to the
					// table.
					int x3 = wRet[WNDRET_BOX_LEFT]+10+2;
					// Nothing was drawn on the right, so the picture is centered in the box and
					// may use the full 240 px clip width.
					if(y2 == y){
						x3 = wRet[WNDRET_BOX_LEFT]+(wRet[WNDRET_BOX_RIGHT]-wRet[WNDRET_BOX_LEFT])/2 - (game.Map.SIZE_W)/2;
						int add = 0;
						// The mood line further down is drawn below the picture only in this case,
						// so the clip loses 18 px and the picture moves up 18 px to make room.
						if(chipModel_.GetMood() > 0 && !isReport){
							add = 18;
						}
						g.SetClip(0,y2-5-2, 240,71+10- add);
						y2 -= add;
					}else{
						// With a table or upkeep row present, the picture is clipped to a 64 px
						// wide strip at the left edge.
						g.SetClip(wRet[WNDRET_BOX_LEFT]+10-2,y2-5-2, 64,71+10);
					}
					y = y2-5+12;
					// wNum and hNum are the tile counts minus one. Shifting by
					// (hNum-wNum)*STEP_X/2 centers multi-tile models. For example, width 2 and
					// height 1 give wNum 1 and hNum 0, which moves the picture STEP_X/2 to the
					// right.
					int wNum = chipModel_.GetWidthNum()-1;
					int hNum = chipModel_.GetHeightNum()-1;
					// The frame comes from the model's frame_ passed through ClampMin with 0, and
					// is replaced by the map chip's own frame during play so the picture matches
					// the map.
					int frame = main.AppData.ClampMin(chipModel_.frame_, 0);
					if(mapchip_ != null){
						frame = mapchip_.GetFrame();
					}
					apdat_.DrawChipModel(g, chipModel_, x3-(-wNum+hNum)*game.Map.STEP_X/2,y+35,true, frame);
					// The clip must be cleared here, or the text and commands drawn below would be
					// cut to the picture area.
					g.ClearClip();

					if(chipModel_.GetMood() > 0 && !isReport){
						g.SetColor(Graphics.GetColorOfRGB(60,100,200));
						g.DrawString(LF("10,,+1"), "景色",115,wRet[WNDRET_BOX_BOTTOM]-54,Graphics.RIGHT);
						apdat_.DrawNumImage(g, main.AppData.RESCOM_SEB_NUM21, ":"+chipModel_.GetMood(), 125,wRet[WNDRET_BOX_BOTTOM]-54,0);
					}

					// The explanation block is 28 px high and ends just above the footer. It moves
					// down 16 px for a report because the table pushes the layout down.
					y = wRet[WNDRET_BOX_BOTTOM]-5-28-2;
					if(isReport){
						y += 16;
					}
					TextLayout.Draw(g, chipModel_.explain_, wRet[WNDRET_BOX_LEFT]+8, y, wRet[WNDRET_BOX_RIGHT]-wRet[WNDRET_BOX_LEFT]-16,28, Graphics.GetColorOfRGB(30,30,30), Graphics.TOP, 0);

					y = GetBoxFooterY(wRet[WNDRET_BOX_BOTTOM]);
					// A footer command appears only for a report on the map. Its touch area (id 2)
					// uses the rectangle returned by DrawCommand in ft[0..3].
					if(mapchip_ != null){
						string txt = null;
						if(isReport){
							txt = "決定ｷｰでｱｲﾃﾑを使う";
						}
						if(txt != null){
							g.SetColor(Graphics.GetColorOfRGB(0,0,0));
							int[] ft = DrawCommand(g, txt, 120,y, Graphics.HCENTER,true,1,true);
							surface.GameView.AddTouch(g, 2, ft[0],ft[1],ft[2],ft[3], 0, TouchOption.Create(2));
						}
					}

				}else if(page == BUILDINFOPAGE_EFFICACY){//効能
					// The efficacy page draws one 16 px row per list2_ entry. The last row is 1 px
					// shorter so its border stays inside the box.
					g.SetColor(Graphics.GetColorOfRGB(30,30,30));
					g.DrawString("温泉の効能表", 120,y, Graphics.HCENTER);
					y = wRet[WNDRET_BOX_TOP] + 7;
					for(int i=0; i<list2_.Length; i++){
						int add = 0;
						if(i == list2_.Length-1){
							add = -1;
						}
						int w = wRet[WNDRET_BOX_RIGHT]-wRet[WNDRET_BOX_LEFT] - 20;
						// w2 is the name column: half the row width plus 40, with the rank icons
						// to its right.
						int w2 = w/2+40;
						if(select_ == i){
							g.SetColor(Graphics.GetColorOfRGB(200, 200, 255));
							g.FillRect(wRet[WNDRET_BOX_LEFT]+10+1,y+1, w-1-1,16+add-1);
						}
						// Every row registers a touch area tagged TOUCH_COMMAND|i, so a tap
						// reports the row index whether or not the row is selected.
						surface.GameView.AddTouch(g, 10, wRet[WNDRET_BOX_LEFT]+10+1,y+1, w-1-1,16+add-1, TOUCH_COMMAND|i, TouchOption.Create(16));
						g.SetColor(Graphics.GetColorOfRGB(206,187,153));
						g.DrawRect(wRet[WNDRET_BOX_LEFT]+10,y, w-1,16+add);
						g.DrawRect(wRet[WNDRET_BOX_LEFT]+10,y, w2,16+add);
						// An entry of -1 is an empty slot. Names and ranks appear only for
						// efficacies whose state is STATE_FINDED.
						int ef = list2_[i];
						if(ef != -1 && apdat_.efficacyData_[ef].state_ == data.EfficacyData.STATE_FINDED){
							g.SetColor(Graphics.GetColorOfRGB(96,64,32));
							g.DrawString(apdat_.efficacyData_[ef].name_, wRet[WNDRET_BOX_LEFT]+10+w2/2+1,y+3, Graphics.HCENTER);
							int x2 = wRet[WNDRET_BOX_LEFT]+10+w2+5;
							// RANK_MAX icons are drawn 14 px apart. Variant 6 marks ranks covered
							// by the building and variant 1 marks the model's base rank; the base
							// check comes second, so it wins. For example, base 1 and building 3
							// give 1,6,6 followed by empty icons.
							for(int j=0; j<data.EfficacyData.RANK_MAX; j++){
								int add2 = 0;
								if(building != null && j < building.efficacies_[ef]){
									add2 = 6;
								}
								if(j < chipModel_.efficacies_[ef]){
									add2 = 1;
								}
								apdat_.resCom_.DrawSeb(g, x2,y+3, main.AppData.RESCOM_SEB_AFFINITY, add2);
								x2 += 14;
							}
						}
						if(select_ == i){//選択しているなら指マークも描く
							apdat_.resCom_.seb[main.AppData.RESCOM_SEB_FINGER_R].Draw(g, x-10,y+6, apdat_.resCom_.img, -1);
						}
						y += 16;
					}
					y = GetBoxFooterY(wRet[WNDRET_BOX_BOTTOM]);
					// The footer shows the icon legend when the selected row is empty or
					// undiscovered, and otherwise shows that efficacy's explanation.
					if(list2_[select_] == -1 || apdat_.efficacyData_[list2_[select_]].state_ == data.EfficacyData.STATE_UNFINDED){
						g.SetColor(Graphics.GetColorOfRGB(60,100,200));
						apdat_.resCom_.DrawSeb(g, x,y+1, main.AppData.RESCOM_SEB_AFFINITY, 1);
						g.DrawString("基本の効能", x+20,y);
						apdat_.resCom_.DrawSeb(g, 140,y+1, main.AppData.RESCOM_SEB_AFFINITY, 6);
						g.DrawString("ボーナス", 160,y);
					}else{
						g.SetColor(Graphics.GetColorOfRGB(30,30,30));
						g.DrawString2(apdat_.efficacyData_[list2_[select_]].explain_, 120,y, Graphics.HCENTER);
					}
				}else if(page == BUILDINFOPAGE_AFFINITY){//相性
					// The scroll covers ary2_.Size() views, one at a time. View 0 is the heart
					// chart; every later view lists the combinations stored at that index of
					// ary2_.
					DrawScroll(g, wRet, ary2_.Size(),1,0, -1);
					if(scrollValue_ == 0){
						g.SetColor(Graphics.GetColorOfRGB(30,30,30));
						g.DrawString("相性によって人気と料金が更にｱｯﾌﾟ", 120,y, Graphics.HCENTER);
						y = wRet[WNDRET_BOX_TOP] + 7 + 18;
						// Each entry of GENDER_SEPARATE_LIST is an age row of customer zone ids,
						// one per gender column. Its first id supplies the age label. Rows are 20
						// px apart.
						for(int i=0; i<data.CustomerZone.GENDER_SEPARATE_LIST.Length; i++){
							data.CustomerZone c = apdat_.customerZone_[data.CustomerZone.GENDER_SEPARATE_LIST[i][0]];
							int dy = y + 4 + i*20;
							g.SetColor(Graphics.GetColorOfRGB(30,30,30));
							g.DrawString(c.age_, x,dy);
							for(int j=0; j<data.CustomerZone.GENDER_SEPARATE_LIST[i].Length; j++){
								c = apdat_.customerZone_[data.CustomerZone.GENDER_SEPARATE_LIST[i][j]];
								// GetEvenlyDivisionArea splits the span from x+29 to the right
								// edge minus 10 into two columns; area[0] and area[1] are the left
								// and right edges of column j.
								int[] area = apdat_.GetEvenlyDivisionArea(x+29, wRet[WNDRET_BOX_RIGHT]-10, 10, j, 2);
								int width = area[1]-area[0];
								// Row 0 paints a column background covering the rows below it and
								// puts the gender header 18 px above. The last row paints its own
								// 15 px strip. With four rows, the first strip is 55 px high.
								if(i == 0){
									g.SetColor(Graphics.GetColorOfRGB(230,255,240));
									g.FillRect(area[0],dy-2,  width,(data.CustomerZone.GENDER_SEPARATE_LIST.Length-2)*20+15);
									string txt;
									if(j == 0){
										g.SetColor(Graphics.GetColorOfRGB(0,0,255));
										txt = "男性";
									}else{
										g.SetColor(Graphics.GetColorOfRGB(255,0,0));
										txt = "女性";
									}
									g.DrawString(txt, area[0]+width/2,dy-18,Graphics.HCENTER);
								}else if(i == data.CustomerZone.GENDER_SEPARATE_LIST.Length-1){
									g.SetColor(Graphics.GetColorOfRGB(230,255,240));
									g.FillRect(area[0],dy-2,  width,15);
								}
								// Heart counts come from integer division by AFFINITY_UNIT, so any
								// remainder below one unit is not shown.
								int basic = chipModel_.customerZoneAffinity_[c.id_]/data.ChipModel.AFFINITY_UNIT;//基本のハート数
								int bonus = 0;
								if(building != null){//ボーナスのハート数
									bonus = building.customerZoneAffinity_[c.id_]/data.ChipModel.AFFINITY_UNIT;
								}
								int y2 = dy-1;
								// The combined count is capped at AFFINITY_MAX/AFFINITY_UNIT
								// through ClampMax.
								int num = main.AppData.ClampMax(basic+bonus, data.ChipModel.AFFINITY_MAX/data.ChipModel.AFFINITY_UNIT);
								// Two values of k share one 14 px slot. The even k draws the slot
								// background, and k%2 picks the half. Halves past basic use
								// variants 4 and 5 instead of 2 and 3. For example, basic 3 and
								// bonus 2 fill two and a half slots, with the last three halves
								// drawn as bonus.
								for(int k=0; k<num; k++){
									int dx = area[0]+k/2*14;
									if(k%2 == 0){
										apdat_.resCom_.DrawSeb(g, dx,y2+1, main.AppData.RESCOM_SEB_AFFINITY, 0);
									}
									int seb = 2;
									if(k >= basic){
										seb = 4;
									}
									apdat_.resCom_.DrawSeb(g, dx,y2+1, main.AppData.RESCOM_SEB_AFFINITY, seb+(k%2));
								}
							}
						}
						y = GetBoxFooterY(wRet[WNDRET_BOX_BOTTOM]);
						g.SetColor(Graphics.GetColorOfRGB(60,100,200));
						apdat_.resCom_.DrawSeb(g, x,y+1, main.AppData.RESCOM_SEB_AFFINITY, 1);
						g.DrawString("基本の相性", x+20,y);
						apdat_.resCom_.DrawSeb(g, 140,y+1, main.AppData.RESCOM_SEB_AFFINITY, 6);
						g.DrawString("ボーナス", 160,y);
					}else{
						// Each later view is an int[] of indexes into combinationData_, one group
						// per influencing combination.
						int[] list = (int[])ary2_.ElementAt(scrollValue_);
						g.SetColor(Graphics.GetColorOfRGB(30,30,30));
						g.DrawString(chipModel_.name_+LT(" と"), x,y);
						y = wRet[WNDRET_BOX_TOP] + 7;
						g.SetColor(Graphics.GetColorOfRGB(30,30,30));
						if(list.Length == 0){
							g.DrawString("影響のある物は周囲にありません", x,y);
						}
						for(int i=0; i<list.Length; i++){
							data.CombinationData cd = apdat_.combinationData_[list[i]];
							// The explanation is vertically centered against the group's name
							// lines: n names shift it by (max(n-2,0)*16+12)/2, so 1 name gives 0,
							// 2 names give 6 and 3 names give 14.
							int add = y;
							if(cd.aroundFacility_.Length > 1){
								add += (main.AppData.ClampMin(cd.aroundFacility_.Length-2,0)*16 + 12)/2;
							}
							g.SetColor(Graphics.GetColorOfRGB(30,30,30));
							g.DrawString(LF("10,+2,+1"), cd.explain_, wRet[WNDRET_BOX_RIGHT]-10,add, Graphics.RIGHT);
							g.SetColor(Graphics.GetColorOfRGB(60,100,200));
							for(int j=0; j<cd.aroundFacility_.Length; j++){
								int am = cd.aroundFacility_[j];
								// If SearchInteger returns -1 because this combination does not
								// list the model among its facilities, an entry naming the model
								// itself is replaced by facilities_[0].
								if(main.AppData.SearchInteger(cd.facilities_, chipModel_.id_) == -1
								&& am == chipModel_.id_)
								{
									am = cd.facilities_[0];
								}
								g.DrawString(LF("10,-2,+1"), apdat_.chipModels_[am].name_ + (j<cd.aroundFacility_.Length-1 ? LT(" と"):""), x,y);
								y += 16;
							}
							g.SetColor(Graphics.GetColorOfRGB(206,187,153));
							g.DrawLine(wRet[WNDRET_BOX_LEFT]+2,y-3, wRet[WNDRET_BOX_RIGHT]-3,y-3);
						}
						y = GetBoxFooterY(wRet[WNDRET_BOX_BOTTOM]);
						g.SetColor(Graphics.GetColorOfRGB(60,100,200));
						apdat_.resCom_.DrawSeb(g, x,y+1, main.AppData.RESCOM_SEB_AFFINITY, 6);
						g.DrawString("発生している施設の影響効果", x+20,y);
					}
				}else if(page == BUILDINFOPAGE_RECORD){//利用客記録
					// The record page shows SHOW_BUILD_RECORD_H rows of ary1_, starting at
					// scrollValue_ and stopping early at the end of the list.
					g.SetColor(Graphics.GetColorOfRGB(60,100,200));
					g.DrawString("利用客の履歴", x,y);
					g.DrawString(LF("-1,+20"), "満足",wRet[WNDRET_BOX_RIGHT]-80,y, Graphics.RIGHT);
					g.DrawString("料金", wRet[WNDRET_BOX_RIGHT]-10,y, Graphics.RIGHT);
					DrawScroll(g, wRet, ary1_.Size(),SHOW_BUILD_RECORD_H,0, -1);
					y = wRet[WNDRET_BOX_TOP] + 7;
					for(int i=scrollValue_; i<scrollValue_+SHOW_BUILD_RECORD_H; i++){
						if(i >= ary1_.Size()){
							break;
						}
						int[] rec = (int[])ary1_.ElementAt(i);
						// A one-element record is a month separator holding a zero-based month,
						// printed plus one on a filled bar.
						if(rec.Length == 1){
							g.SetColor(Graphics.GetColorOfRGB(60,100,200));
							g.FillRect(x-1,  y-1,   wRet[WNDRET_BOX_RIGHT]-10-x+2,14);
							g.SetColor(Graphics.GetColorOfRGB(255,255,255));
							g.DrawString(LT("<0>月",rec[0]+1),  x+6,  y);
						}else{//通常
							int flag = main.AppData.HUMANFLAG_BATHROBE;//客なので
							if(chipModel_.type_ == data.ChipModel.TYPE_BATH){//入浴なのでタオル裸
								flag |= main.AppData.HUMANFLAG_NUDE;
							}
							apdat_.DrawHuman(g, x+6,  y+12,  main.AppData.RESBODY_BUSTUP,0, game.Human.TYPE_CUSTOMER, apdat_.characters_[rec[game.Building.VRECORD_CHARA]], flag);
							g.SetColor(Graphics.GetColorOfRGB(30,30,30));
							g.DrawString(apdat_.characters_[rec[game.Building.VRECORD_CHARA]].name_, x+15,y);
							// A value of -1 means the entry has no figure, and that cell is left
							// blank.
							if(rec[game.Building.VRECORD_SATISFACTION] != -1){
								g.DrawString(LT("<0>P",rec[game.Building.VRECORD_SATISFACTION]), wRet[WNDRET_BOX_RIGHT]-80,y, Graphics.RIGHT);
							}
							if(rec[game.Building.VRECORD_MONEY] != -1){
								g.DrawString(YEN("円",rec[game.Building.VRECORD_MONEY]), wRet[WNDRET_BOX_RIGHT]-10,y, Graphics.RIGHT);
							}
						}
						y += 16;
					}
					y = wRet[WNDRET_BOX_BOTTOM]-21;
					g.SetColor(Graphics.GetColorOfRGB(206,187,153));
					g.DrawLine(wRet[WNDRET_BOX_LEFT]+2,y, wRet[WNDRET_BOX_RIGHT]-3,y);
					y += 4;
					int money = 0;
					int sati = 0;
					int total = 0;
					// Totals cover every record, not just the visible rows. Separators are
					// skipped, and -1 values add nothing but still count as a visit. For example,
					// records with money 100 and -1 give money 100 and total 2.
					for(int i=0; i<ary1_.Size(); i++){
						int[] rec = (int[])ary1_.ElementAt(i);
						if(rec.Length <= 1){
							continue;
						}
						if(rec[game.Building.VRECORD_MONEY] != -1){//利益
							money += rec[game.Building.VRECORD_MONEY];
						}
						if(rec[game.Building.VRECORD_SATISFACTION] != -1){//満足
							sati += rec[game.Building.VRECORD_SATISFACTION];
						}
						total++;
					}
					g.SetColor(Graphics.GetColorOfRGB(60,100,200));
					g.DrawString("合計", x,y);
					g.SetColor(Graphics.GetColorOfRGB(30,30,30));
					g.DrawString(LT("",total),  x+60,  y, Graphics.RIGHT);
					g.DrawString(LT("",sati),  wRet[WNDRET_BOX_RIGHT]-80,  y, Graphics.RIGHT);
					g.DrawString(YEN("円",money),  wRet[WNDRET_BOX_RIGHT]-10,  y, Graphics.RIGHT);
					// The best-ever satisfaction and charge are read from the building, not from
					// the records.
					y = GetBoxFooterY(wRet[WNDRET_BOX_BOTTOM]);
					g.SetColor(Graphics.GetColorOfRGB(60,100,200));
					g.DrawString("過去最高記録", x,y);
					g.SetColor(Graphics.GetColorOfRGB(30,30,30));
					g.DrawString(LT("<0>P",building.highestSatisfaction_), wRet[WNDRET_BOX_RIGHT]-80,y, Graphics.RIGHT);
					g.DrawString(YEN("円",building.highestCharge_), wRet[WNDRET_BOX_RIGHT]-10,y, Graphics.RIGHT);
				}else if(page == BUILDINFOPAGE_ITEM){//利用ｱｲﾃﾑ
					// Each entry of list1_ is an item id. The count shown comes from
					// chipModel_.itemUseNum_ for that id, scrolled SHOW_BUILD_ITEM_H rows at a
					// time.
					g.SetColor(Graphics.GetColorOfRGB(0,0,0));
					g.DrawString("使用アイテム", x+20,y);
					g.DrawString("回数", wRet[WNDRET_BOX_RIGHT]-10,y, Graphics.RIGHT);
					DrawScroll(g, wRet, list1_.Length,SHOW_BUILD_ITEM_H,0, -1);
					y = wRet[WNDRET_BOX_TOP] + 7;
					for(int i=scrollValue_; i<scrollValue_+SHOW_BUILD_ITEM_H; i++){
						if(i >= list1_.Length){
							break;
						}
						int id = list1_[i];
						data.ItemData dt = apdat_.itemData_[id];
						g.SetColor(Graphics.GetColorOfRGB(30,30,30));
						g.DrawString(dt.name_, x+20,  y);
						g.SetColor(Graphics.GetColorOfRGB(30,30,30));
						g.DrawString(LT("<0>個",chipModel_.itemUseNum_[id]),   wRet[WNDRET_BOX_RIGHT]-10,  y, Graphics.RIGHT);
						g.SetColor(Graphics.GetColorOfRGB(30,30,30));
						apdat_.DrawIcon(g, x,y-3, dt.icon_);
						y += 16;
					}
					y = GetBoxFooterY(wRet[WNDRET_BOX_BOTTOM]);
					g.SetColor(Graphics.GetColorOfRGB(60,100,200));
					g.DrawString("この施設に使用したｱｲﾃﾑの履歴", 120, y, Graphics.HCENTER);
				}
			}else if(type_ == TYPE_USE_FACILITY){
				// This window's look depends entirely on frame_. Page 0 animates the item's effect
				// on charge and popularity; any other page animates one entry of ary1_.
				int[] wRet = DrawWindow(g, main.AppData.WINDOW24_WIDTH, main.AppData.WINDOW24_HEIGHT, "施設の強化", 8, 24, 21, 80, WNDFLAG_BOX);
				int x = wRet[WNDRET_BOX_LEFT]+10;
				int y = GetBoxHeaderY(wRet[WNDRET_BOX_TOP]);
				g.SetColor(Graphics.GetColorOfRGB(0,0,0));
				g.DrawString(item_.name_, 120,y, Graphics.HCENTER);
				x = wRet[WNDRET_BOX_LEFT]+10;
				y = wRet[WNDRET_BOX_TOP] + 7;
				if(page_ == 0){
					int x2 = x+70;
					y += 5;
					int y2 = y;

					// The use counts as a failure only when ary1_ is empty and every delta in
					// list1_ is 0.
					bool failure = ary1_.Size() == 0;
					for(int i=0; i<list1_.Length; i++){
						if(list1_[i] != 0){
							failure = false;
						}
					}

					int x3 = x+2;
					x3 = wRet[WNDRET_BOX_LEFT]+(wRet[WNDRET_BOX_RIGHT]-wRet[WNDRET_BOX_LEFT])/2 - (game.Map.SIZE_W)/2;
					g.SetClip(0,y2-2+5, 240,66+3);
					y = y2+5;
					int w = chipModel_.GetWidthNum()-1;
					int h = chipModel_.GetHeightNum()-1;
					int frame = main.AppData.ClampMin(chipModel_.frame_, 0);
					if(mapchip_ != null){
						frame = mapchip_.GetFrame();
					}
					apdat_.DrawChipModel(g, chipModel_, x3-(-w+h)*game.Map.STEP_X/2,y+35,true, frame);
					// From frame 0 to 39 the item icon falls in along Graph.Easing. After frame 28
					// the blink condition hides it only on frames 31 and 35, and frames 38 and 39
					// always show it.
					if(0 <= frame_ && frame_ <= 39){
						if(frame_ < 29 || (frame_-29+2)%4 != 0 || frame_ >= 39-1){//点滅
							//アイテムのアイコン
							apdat_.resCom_.DrawSeb(g, 120-8,y+Graph.Easing(-10, 40-0, 30, frame_, 50)-8,  main.AppData.RESCOM_SEB_ICON,  item_.icon_);
						}
					}
					// From frame 42 the result sprite plays one frame per tick, held on its last
					// frame by ClampMax.
					if(42 <= frame_){
						if(failure){//失敗
							apdat_.resCom_.DrawSeb(g, 120,(y+40)-4+12,  main.AppData.RESCOM_SEB_ITEM_USE_FAILURE,main.AppData.ClampMax(frame_-42,apdat_.resCom_.seb[main.AppData.RESCOM_SEB_ITEM_USE_FAILURE].GetMaxFrame()-1));
						}else{//成功
							apdat_.resCom_.DrawSeb(g, 120,y+40,  main.AppData.RESCOM_SEB_ITEM_USE_SUCCESS,main.AppData.ClampMax(frame_-42,apdat_.resCom_.seb[main.AppData.RESCOM_SEB_ITEM_USE_SUCCESS].GetMaxFrame()-1));
						}
					}
					g.ClearClip(); {
						// Row 0 is charge and row 1 is popularity. Old values come from
						// list3_[0..1], new values from list3_[2..3], and deltas from list1_.
						y = wRet[WNDRET_BOX_BOTTOM]-5-32;
						int add = 36;
						x2 = x+36;
						string[] strs = new string[]{"料金", "人気"};
						int[] before = new int[]{ list3_[0], list3_[1] };
						int[] after = new int[]{ list3_[2], list3_[3] };
						for(int i=0; i<strs.Length; i++){//料金と人気
							g.SetColor(Graphics.GetColorOfRGB(60,100,200));
							g.DrawString(strs[i], x2,y);
							if(43 <= frame_ && list1_[i] != 0){//まだ数字の表示が必要
								int f = frame_-43;
								// Charge deltas are formatted with YEN and popularity deltas as
								// plain numbers. A "+" is added for zero or positive deltas;
								// negative values already carry a sign.
								string txt = (i==0 ? YEN("",list1_[i]) : ""+list1_[i]);
								if(list1_[i] >= 0){
									txt = "+"+txt;
								}
								// f counts from frame 43. For the first 40 frames the delta is
								// visible only when f%14 is 6 or more, which is 8 frames out of
								// every 14.
								if(f < 40 && f%14 >= 6){//数字の表示
									g.SetColor(Graphics.GetColorOfRGB(0,0,255));
									if(list1_[i] < 0){//負の数なら赤
										g.SetColor(Graphics.GetColorOfRGB(255,0,0));
									}
									g.DrawString(txt, wRet[WNDRET_BOX_RIGHT]-10-add+10,y);
								}
								if(f < 40){//前数字の表示
									g.SetColor(Graphics.GetColorOfRGB(30,30,30));
									g.DrawString((i==0 ? YEN("円",before[i]) : ""+before[i]+"  "), wRet[WNDRET_BOX_RIGHT]-10-add,y, Graphics.RIGHT);
								}else{//数字下にスライド
									f -= 40;
									g.SetClip(0,y,240,12);
									g.SetColor(Graphics.GetColorOfRGB(30,30,30));
									//前数字のスライド
									g.DrawString((i==0 ? YEN("円",before[i]) : ""+before[i]+"  "), wRet[WNDRET_BOX_RIGHT]-10-add,y-f, Graphics.RIGHT);
									g.SetColor(Graphics.GetColorOfRGB(0,0,255));
									//増減した数字のスライド
									if(list1_[i] < 0){//負の数なら赤
										g.SetColor(Graphics.GetColorOfRGB(255,0,0));
									}
									g.DrawString(txt, wRet[WNDRET_BOX_RIGHT]-10-add+10,y-f);
									g.SetColor(Graphics.GetColorOfRGB(30,30,30));
									//新しい数字のスライド
									g.DrawString((i==0 ? YEN("円",after[i]) : ""+after[i]+"  "), wRet[WNDRET_BOX_RIGHT]-10-add,y+main.AppData.ClampMin(14-f,0), Graphics.RIGHT);
									g.ClearClip();
								}
							}else{
								g.SetColor(Graphics.GetColorOfRGB(30,30,30));
								g.DrawString((i==0 ? YEN("円",before[i]) : ""+before[i]+"  "), wRet[WNDRET_BOX_RIGHT]-10-add,y, Graphics.RIGHT);
							}
							y += 16;
						}
					}
					y = GetBoxFooterY(wRet[WNDRET_BOX_BOTTOM]);
					// A failure shows its message and the push prompt from frame 50. A success
					// shows its message at 97 and the prompt at 103.
					if(failure == true){
						if(frame_ >= 50){
							g.SetColor(Graphics.GetColorOfRGB(30,30,30));
							g.DrawString("効果がありませんでした…", 120,y, Graphics.HCENTER);
							// Frame() advances the prompt's own animation on every draw, so it
							// keeps moving while this page stays open.
							apdat_.resCom_.seb[main.AppData.RESCOM_SEB_PUSH].Frame();
							apdat_.resCom_.seb[main.AppData.RESCOM_SEB_PUSH].Draw(g,wRet[WNDRET_BOX_RIGHT]-5,wRet[WNDRET_BOTTOM]-5, apdat_.resCom_.img);
						}
					}else{
						if(frame_ >= 97){
							int add = 0;
							// The size of the rise is scored as charge/100 plus popularity/2. For
							// example, charge +300 and popularity +2 score 4, which picks the
							// middle wording. Any negative delta picks the drop message instead.
							add += list1_[0]/100;//10000,20000…
							add += list1_[1]/2;
							string txt = "";
							if(list1_[0] != 0 && list1_[1] != 0){
								txt = LT("人気と料金が");
							}else if(list1_[0] != 0){
								txt = LT("料金が");
							}else if(list1_[1] != 0){
								txt = LT("人気が");
							}
							if(list1_[0] < 0 || list1_[1] < 0){
								txt += LT("ﾀﾞｳﾝ…");
							}else if(add <= 2){
								txt += LT("少しｱｯﾌﾟしました");
							}else if(add <= 4){
								txt += LT("ｱｯﾌﾟしました!!");
							}else{
								txt += LT("大幅にｱｯﾌﾟしました!!");
							}
							g.SetColor(Graphics.GetColorOfRGB(30,30,30));
							g.DrawString(txt, 120,y, Graphics.HCENTER);
						}
						if(frame_ >= 103){
							apdat_.resCom_.seb[main.AppData.RESCOM_SEB_PUSH].Frame();
							apdat_.resCom_.seb[main.AppData.RESCOM_SEB_PUSH].Draw(g,wRet[WNDRET_BOX_RIGHT]-5,wRet[WNDRET_BOTTOM]-5, apdat_.resCom_.img);
						}
					}
				}else{
					// ary1_[0] holds the page kind as a boxed integer, and ary1_[1] holds {id,
					// delta} pairs for that page.
					int page = ((java.lang.JInteger)ary1_.ElementAt(0)).IntValue();
					int[][] relate = (int[][])ary1_.ElementAt(1);
					if(page == BUILDINFOPAGE_AFFINITY){//相性
						y = wRet[WNDRET_BOX_TOP] + 7 + 18;
						for(int i=0; i<data.CustomerZone.GENDER_SEPARATE_LIST.Length; i++){
							data.CustomerZone c = apdat_.customerZone_[data.CustomerZone.GENDER_SEPARATE_LIST[i][0]];
							int dy = y + 4 + i*20;
							g.SetColor(Graphics.GetColorOfRGB(30,30,30));
							g.DrawString(c.age_, x,dy);
							for(int j=0; j<data.CustomerZone.GENDER_SEPARATE_LIST[i].Length; j++){
								c = apdat_.customerZone_[data.CustomerZone.GENDER_SEPARATE_LIST[i][j]];
								int[] area = apdat_.GetEvenlyDivisionArea(x+29, wRet[WNDRET_BOX_RIGHT]-10, 10, j, 2);
								int width = area[1]-area[0];
								if(i == 0){
									g.SetColor(Graphics.GetColorOfRGB(230,255,240));
									g.FillRect(area[0],dy-2,  width,(data.CustomerZone.GENDER_SEPARATE_LIST.Length-2)*20+15);
									string txt;
									if(j == 0){
										g.SetColor(Graphics.GetColorOfRGB(0,0,255));
										txt = "男性";
									}else{
										g.SetColor(Graphics.GetColorOfRGB(255,0,0));
										txt = "女性";
									}
									g.DrawString(txt, area[0]+width/2,dy-18,Graphics.HCENTER);
								}else if(i == data.CustomerZone.GENDER_SEPARATE_LIST.Length-1){
									g.SetColor(Graphics.GetColorOfRGB(230,255,240));
									g.FillRect(area[0],dy-2,  width,15);
								}
								int ch = chipModel_.customerZoneAffinity_[c.id_]/data.ChipModel.AFFINITY_UNIT;//先のハート数
								// -99 marks "no change for this zone". If several pairs match, the
								// last one wins.
								int rel = -99;
								for(int k=0; k<relate.Length; k++){
									if(relate[k][0] == c.id_){
										rel = relate[k][1];
									}
								}
								int y2 = dy-1;
								// A changed cell hides its hearts while the "+n" blinks for the
								// first 40 frames, then slides the new heart count up from 14 px
								// below inside a 13 px clip. An unchanged cell draws its current
								// hearts throughout.
								if(rel != -99){
									int f = frame_;
									if(f < 40 && f%14 >= 6){
										//先から増減分のハートの数
										int add = (chipModel_.customerZoneAffinity_[c.id_]+rel)/data.ChipModel.AFFINITY_UNIT - ch;
										g.SetColor(Graphics.GetColorOfRGB(0,0,255));
										g.DrawString("+"+add, area[1],dy+2-1,Graphics.RIGHT);
									}
									if(f >= 40){
										f -= 40;
										g.SetClip(0,y2,240,13);
										ch = (chipModel_.customerZoneAffinity_[c.id_]+rel)/data.ChipModel.AFFINITY_UNIT;//後のハート数
										y2 += main.AppData.ClampMin(14-f,0);
									}else{
										ch = 0;
									}
								}
								for(int k=0; k<ch; k++){
									int dx = area[0]+k/2*14;
									if(k%2 == 0){
										apdat_.resCom_.DrawSeb(g, dx,y2+1, main.AppData.RESCOM_SEB_AFFINITY, 0);
									}
									apdat_.resCom_.DrawSeb(g, dx,y2+1, main.AppData.RESCOM_SEB_AFFINITY, 2+(k%2));
								}
								// The clip is cleared after every cell so the next cell is not
								// drawn inside this one's clip.
								g.ClearClip();
							}
						}
					}else if(page == BUILDINFOPAGE_EFFICACY){//効能
						y = wRet[WNDRET_BOX_TOP] + 7;
						for(int i=0; i<list2_.Length; i++){
							int add = 0;
							if(i == list2_.Length-1){
								add = -1;
							}
							int w = wRet[WNDRET_BOX_RIGHT]-wRet[WNDRET_BOX_LEFT] - 20;
							int w2 = w/2+40;
							g.SetColor(Graphics.GetColorOfRGB(206,187,153));
							g.DrawRect(wRet[WNDRET_BOX_LEFT]+10,y, w-1,16+add);
							g.DrawRect(wRet[WNDRET_BOX_LEFT]+10,y, w2,16+add);
							int ef = list2_[i];
							if(ef != -1){
								int rel = -99;
								for(int k=0; k<relate.Length; k++){
									if(relate[k][0] == ef){
										rel = relate[k][1];
									}
								}
								// Each row is clipped to 12 px. ya1 and ya2 are where the current
								// name and stars sit, and they move up by at most 14 px as the new
								// content slides in.
								g.SetClip(0,y+3,240,12);
								int ya1 = y+3;
								int ya2 = y+3;
								if(rel != -99){
									// During the blink phase an undiscovered efficacy shows the
									// discovery text in its name column; a known one shows "+rel"
									// at the right edge.
									if(frame_ < 40 && frame_%14 >= 6){
										g.SetColor(Graphics.GetColorOfRGB(0,0,255));
										if(apdat_.efficacyData_[ef].state_ == data.EfficacyData.STATE_UNFINDED){
											g.DrawString("新発見!!", wRet[WNDRET_BOX_LEFT]+10+w2/2+1,y+3,Graphics.HCENTER);
										}else{
											g.DrawString("+"+rel, wRet[WNDRET_BOX_RIGHT]-14,y+3);
										}
									}
									if(frame_ >= 40){
										int f = frame_-40;
										// An undiscovered efficacy's name slides in from below.
										// Moving ya1 up has no effect here because old names are
										// drawn only for known efficacies.
										if(apdat_.efficacyData_[ef].state_ == data.EfficacyData.STATE_UNFINDED){//まだ未知なら発見する
											g.SetColor(Graphics.GetColorOfRGB(0,0,255));
											g.DrawString(apdat_.efficacyData_[ef].name_, wRet[WNDRET_BOX_LEFT]+10+w2/2+1,y+3+main.AppData.ClampMin(14-f,0),Graphics.HCENTER);
											ya1 -= main.AppData.ClampMax(f,14);
										}
										// New stars are drawn only when the rank after the change
										// is above 0, using efficacies_ plus rel filled icons.
										if(chipModel_.efficacies_[ef]+rel > 0){//今回の効果でランクが0以上になるなら
											//星も移動
											int x2 = wRet[WNDRET_BOX_LEFT]+10+w2+5;
											for(int j=0; j<data.EfficacyData.RANK_MAX; j++){
												int add4 = 0;
												if(j < chipModel_.efficacies_[ef]+rel){
													add4 = 1;
												}
												apdat_.resCom_.DrawSeb(g, x2,y+3+main.AppData.ClampMin(14-f,0), main.AppData.RESCOM_SEB_AFFINITY, add4);
												x2 += 14;
											}
											ya2 -= main.AppData.ClampMax(f,14);
										}
									}
								}
								// Existing names and stars are drawn only for efficacies that were
								// already known, at positions that move up and out of the clip as
								// the new ones arrive.
								if(apdat_.efficacyData_[ef].state_ != data.EfficacyData.STATE_UNFINDED){//発見は前
									g.SetColor(Graphics.GetColorOfRGB(96,64,32));
									g.DrawString(apdat_.efficacyData_[ef].name_, wRet[WNDRET_BOX_LEFT]+10+w2/2+1,ya1, Graphics.HCENTER);
									int x2 = wRet[WNDRET_BOX_LEFT]+10+w2+5;
									for(int j=0; j<data.EfficacyData.RANK_MAX; j++){
										int add2 = 0;
										if(j < chipModel_.efficacies_[ef]){
											add2 = 1;
										}
										apdat_.resCom_.DrawSeb(g, x2,ya2, main.AppData.RESCOM_SEB_AFFINITY, add2);
										x2 += 14;
									}
								}
								g.ClearClip();
							}
							y += 16;
						}
					}else if(page == BUILDINFOPAGE_MOOD){//景色
						// Only the first pair is read, and its delta is the mood change.
						int mood = relate[0][1];
						y += 5;
						int y2 = y;
						int x3 = x+2;
						x3 = wRet[WNDRET_BOX_LEFT]+(wRet[WNDRET_BOX_RIGHT]-wRet[WNDRET_BOX_LEFT])/2 - (game.Map.SIZE_W)/2;
						g.SetClip(0,y2-2+5, 240,66+3);
						y = y2+5;
						int w = chipModel_.GetWidthNum()-1;
						int h = chipModel_.GetHeightNum()-1;
						int frame = main.AppData.ClampMin(chipModel_.frame_, 0);
						if(mapchip_ != null){
							frame = mapchip_.GetFrame();
						}
						apdat_.DrawChipModel(g, chipModel_, x3-(-w+h)*game.Map.STEP_X/2,y+35,true, frame);
						g.ClearClip();

						y = wRet[WNDRET_BOX_BOTTOM]-5-16-6;
						int x2 = 90;
						int x4 =130;
						g.SetColor(Graphics.GetColorOfRGB(60,100,200));
						g.DrawString("景色", x2,y, Graphics.RIGHT);

						string txt = ":"+mood;
						// The ":delta" figure blinks to the right for the first 40 frames. Then
						// the old mood slides up out of a 12 px clip while the new total rises to
						// replace it over 14 frames.
						if(frame_ < 40 && frame_%14 >= 6){
							apdat_.DrawNumImage(g, main.AppData.RESCOM_SEB_NUM21, txt, x4+36,y+1, 0);
						}
						int f = main.AppData.ClampMin(frame_-40,0);
						g.SetClip(0,y,240,12);
						//景色の前数字
						apdat_.DrawNumImage(g, main.AppData.RESCOM_SEB_NUM21, ""+(chipModel_.GetMood()), x4,y+1-main.AppData.ClampMax(f,14), 0);
						//景色の数字のスライド
						apdat_.DrawNumImage(g, main.AppData.RESCOM_SEB_NUM21, ""+(chipModel_.GetMood()+mood), x4,y+1+14-main.AppData.ClampMax(f,14), 0);
						g.ClearClip();
					}
					y = GetBoxFooterY(wRet[WNDRET_BOX_BOTTOM]);
					// From frame 60 the confirm command appears. When ary1_ holds nothing beyond
					// its first two elements the command is "了解"; otherwise "さらに!!" is shown
					// instead.
					if(frame_ >= 60){
						g.SetColor(Graphics.GetColorOfRGB(30,30,30));
						if(ary1_.Size()-2 <= 0){
							DrawCommand(g, "了解", 120,y, Graphics.HCENTER,true,10,true);
						}else{
							DrawCommand(g, "さらに!!", 120,y, Graphics.HCENTER,true,10,true);
						}
					}
				}
				// Touch id 2 is registered for the whole window, not for a drawn rectangle.
				surface.GameView.AddTouch(2);
			}else if(type_ == TYPE_NOTES){
				int widW = 0;
				int widH = 0;
				// The window size is set only for TYPE_PURCHASE, and only then is notes_ cast to
				// ItemData and stored in item_ for the icon. Any other arg1_ passes a width and
				// height of 0 to DrawWindow.
				if(arg1_ == TYPE_PURCHASE){
					widW = main.AppData.WINDOW30_WIDTH;
					widH = main.AppData.WINDOW30_HEIGHT;
					item_ = (data.ItemData)notes_;
				}
				int[] wRet = DrawWindow(g, widW, widH, "Description", 8, 24, 21, WNDFLAG_BOX);
				int x = wRet[WNDRET_BOX_LEFT]+10;
				int y = GetBoxHeaderY(wRet[WNDRET_BOX_TOP]);

				// textAry_[0] is the title and textAry_[1] is the body, which TextLayout.Draw
				// wraps inside the box with a 10 px margin.
				int w = g.GetFont(null).StringWidth(textAry_[0]);
				g.SetColor(30,30,30);
				//アイテム名
				g.DrawString(textAry_[0], 120,y, Graphics.HCENTER);
				if(item_ != null){//アイテムアイコン
					apdat_.DrawIcon(g, wRet[WNDRET_BOX_LEFT],y-3, item_.icon_);
				}
				//アイテム説明
				TextLayout.Draw(g,  textAry_[1],  
					wRet[WNDRET_BOX_LEFT]+10,wRet[WNDRET_BOX_TOP]+10, 
					wRet[WNDRET_BOX_WIDTH]-20,wRet[WNDRET_BOX_HEIGHT]-20, 
					Graphics.GetColorOfRGB(7,7,7), Graphics.TOP, 0
				);
				// The confirm command shares touch id 2 with the whole-window area registered
				// below.
				y = GetBoxFooterY(wRet[WNDRET_BOX_BOTTOM]);
				g.SetColor(30,30,30);
				DrawCommand(g,"了解",120,y, Graphics.HCENTER, true, 10, true);
				surface.GameView.AddTouch(2);
			}
		}
	}
}
