/*
 * Prepares a SubForm for its type_ before it is shown. It sets the soft key labels and menu
 * entries, and precomputes the lists and counters that the draw and update code later read
 * (list1_, list2_, list3_, ary1_, ary2_, buildList_, edItems_, edPoints_ and others). Each type
 * has its own branch, and several of them order their lists in place with bubble sorts keyed on a
 * model's sort_, a character's money or traits, or a building's mood. Some branches change game
 * data: using a facility item adds bonuses and raises use counts, and several types start a
 * one-time explanation event through ExecEvent. The main menu may also start effortTalk on a new
 * thread.
 */
using java.lang;
using java.util;
using bririlin.common.cfg;
using bririlin.unity.ui;
using bririlin.unity.util;
using data;
using game;
using main;
namespace form{
	public	partial	class	SubForm	:	MyFormBase{
		/// <summary>
		/// Calls base.Init first and resets jingle_ and frame_ before any type-specific setup. It
		/// returns true on every path.
		/// </summary>
		public	override	bool	Init(){
			base.Init();
			jingle_	=	-1;
			frame_	=	0;
			Vector	ary	=	new	Vector();
			// configData_[type_] holds the indices of the two soft key labels. Trial builds show
			// the SOFT_SITE label at the top of every menu.
			int	topName	=	configData_[type_][0];
			int	lowName	=	configData_[type_][1];
			if(Config.TRIAL_VERSION	&&	IsMenu()){
				topName	=	AppData.SOFT_SITE;
			}
			string	topName2	=	AppData.softLabels_[topName];
			string	lowName2	=	AppData.softLabels_[lowName];
			// A dialog with value1_ == 1 uses "." as its top label.
			if(type_	==	TYPE_DIALOG	&&	value1_	==	1){
				topName2	=	".";
			}
			SetSoftLabel(topName2,	lowName2,	null,	null);
			if(type_	==	TYPE_MAIN_MENU){
				menus_	=	null;
				AddMenu(MENU_BUILD,	MENUSTATE_ENABLE);
				AddMenu(MENU_CUSTOMER,	MENUSTATE_ENABLE);
				// The purchase and invest entries appear only when their flags are set in the save
				// data.
				if(BitUtil.Check(apdat_.save_.ints[AppData.SAVEI_FLAG],	AppData.FLAG_MERCHANT)){
					AddMenu(MENU_PURCHASE,	MENUSTATE_ENABLE);
				}
				if(BitUtil.Check(apdat_.save_.ints[AppData.SAVEI_FLAG],	AppData.FLAG_INVEST)){
					AddMenu(MENU_INVEST,	MENUSTATE_ENABLE);
				}
				AddMenu(MENU_INFO,	MENUSTATE_ENABLE);
				AddMenu(MENU_SYSTEM,	MENUSTATE_ENABLE);
				AddMenu(MENU_EFFORT,	MENUSTATE_ENABLE);
				AddMenu(MENU_VIDEO,	MENUSTATE_ENABLE);
				// formTime counts main-menu inits. effortTalk starts on its own thread only on the
				// second init, and only while SAVEI_EFFORT_YINDAO is 0; the nested if without
				// braces requires both conditions.
				formTime++;
				if(formTime	==	2)
				if(apdat_.save_.ints[AppData.SAVEI_EFFORT_YINDAO]	==	0)
				{
					System.Threading.Thread	effortTalkThread	=	new	System.Threading.Thread(new	System.Threading.ThreadStart(effortTalk));
					effortTalkThread.Start();
				}
			}	else	if(type_	==	TYPE_SYSTEM_MENU){
				AddMenu(MENU_SAVE,	MENUSTATE_ENABLE);
				AddMenu(MENU_CONFIG,	MENUSTATE_ENABLE);
				AddMenu(MENU_TUTORIAL,	MENUSTATE_ENABLE);
				AddMenu(MENU_RANKING,	MENUSTATE_ENABLE);
				AddMenu(MENU_EXIT,	MENUSTATE_ENABLE);
			}	else	if(type_	==	TYPE_INFO_MENU){
				AddMenu(MENU_FACILITY_LIST,	MENUSTATE_ENABLE);
				AddMenu(MENU_HOTEL_INFO,	MENUSTATE_ENABLE);
				AddMenu(MENU_DICTIONARY,	MENUSTATE_ENABLE);
				if(BitUtil.Check(apdat_.save_.ints[AppData.SAVEI_FLAG],	AppData.FLAG_GUIDEBOOK)){
					AddMenu(MENU_GUIDEBOOK,	MENUSTATE_ENABLE);
				}
			}	else	if(type_	==	TYPE_MANUAL){
				textLay_	=	new	TextLayout();
				// The widths 146 and 186 are the same ones _draw uses to centre the manual text.
				if(Jp()){
					textLay_.SetSize(146,	124);
					textLay_.SetLineSpace(6);
				}	else{
					textLay_.SetSize(186,	124);
					textLay_.SetLineSpace(8);
					textLay_.SetFontSize(10);
				}
				textLay_.SetTextCheckSize(-1);
				textLay_.SetColor(Graphics.GetColorOfRGB(30,	30,	30));
				textLay_.SetText(apdat_.manualTexts_[page_]);
				textLay_.Flush();
			}	else	if(type_	==	TYPE_SAVE){
				InitDialog("ゲームセーブ中",	"");
			}	else	if(type_	==	TYPE_NEWS)
			{
			}	else	if(type_	==	TYPE_CLEARPOINT){
				// points holds raw counts. edPoints_ holds those counts times POINT_MUL, and the
				// weighted money is then divided by 500. For example, 1,000,000 yen with a
				// multiplier of 1 gives 2,000 points.
				long[]	points	=	new	long[POINT_END];
				edItems_	=	new	string[POINT_END];
				edPoints_	=	new	long[POINT_END];
				edEffectPoints_	=	new	long[POINT_END];
				points[POINT_MONEY]	=	apdat_.save_.lngs[AppData.SAVEL_MONEY];
				for(int	i	=	0;	i	<	apdat_.combinationData_.Length;	i++){
					if(apdat_.combinationData_[i].state_	==	CombinationData.STATE_FINDED){
						points[POINT_COMBINATION]++;
					}
				}
				// This loop starts at 1, so investment entry 0 is never counted.
				for(int	i	=	1;	i	<	apdat_.investData_.Length;	i++){
					if(apdat_.investData_[i].state_	==	InvestData.STATE_COMPLETE){
						points[POINT_INVESTS]++;
					}
				}
				for(int	i	=	0;	i	<	apdat_.characters_.Length;	i++){
					Character	chara	=	apdat_.characters_[i];
					// Only customer types that are found and count as normal customers are scored.
					if(chara.state_	==	Character.STATE_UNFINDED	||	!chara.CheckNormalCustomer()	){
						continue;
					}
					points[POINT_CUSTOMERTYPE]++;
				}
				points[POINT_CUSTOMERS]	=	apdat_.save_.ints[AppData.SAVEI_TOTAL_LODGING_CUSTOMERS];
				points[POINT_POPULARITY]	=	apdat_.GetHotelPopularity();
				for(int	i	=	0;	i	<	apdat_.guideBookData_.Length;	i++){
					if(apdat_.guideBookData_[i].acquiredTrophy_){
						points[POINT_TROPHY]++;
					}
				}
				points[POINT_SPRING]	=	apdat_.save_.ints[AppData.SAVEI_BEST_EFFICACY];
				points[POINT_MOOD]	=	apdat_.save_.ints[AppData.SAVEI_BEST_MOOD];
				for(int	i	=	0;	i	<	points.Length;	i++){
					edPoints_[i]	=	points[i]	*	POINT_MUL[i];
				}
				edPoints_[POINT_MONEY]	/=	500;
				// Subtotal 1 sums edPoints_ from 0 to POINT_PAGE[0] - 2; the page's last row is
				// the subtotal itself.
				for(int	i	=	0;	i	<	POINT_PAGE[0]	-	1;	i++){
					points[POINT_TOTAL1]	+=	edPoints_[i];
				}
				edPoints_[POINT_TOTAL1]	=	points[POINT_TOTAL1];
				// This loop starts at POINT_TOTAL1 and runs after edPoints_[POINT_TOTAL1] has been
				// stored, so subtotal 2 includes subtotal 1 and is cumulative.
				for(int	i	=	POINT_TOTAL1;	i	<	POINT_PAGE[1]	-	1;	i++){
					points[POINT_TOTAL2]	+=	edPoints_[i];
				}
				edPoints_[POINT_TOTAL2]	=	points[POINT_TOTAL2];
				// Each item label shows the raw count, or the money in yen, rather than the
				// weighted points.
				for(int	i	=	0;	i	<	edPoints_.Length;	i++){
					if(i	==	POINT_MONEY){
						edItems_[i]	=	StringUtil.Replace(LT(POINT_STR[i]),	"<0>",	YEN("円",	points[i]));
					}	else{
						edItems_[i]	=	StringUtil.Replace(LT(POINT_STR[i]),	"<0>",	AppData.CommaSeparate(points[i]));
					}
				}
			}	else	if(type_	==	TYPE_EVENT){
				// Holds one resource slot per event kind. SetEvent(0) opens the first page.
				resEvents_	=	new	ResourceManager[EVENT_END];
				SetEvent(0);
			}	else	if(type_	==	TYPE_SAVE_MENU){
				AddMenu(MENU_CONTINUE,	MENUSTATE_ENABLE);
				AddMenu(MENU_NEWGAME,	MENUSTATE_ENABLE);
				AddMenu(MENU_DELETE,	MENUSTATE_ENABLE);
			}
			//建設メニュー
			if(type_	==	TYPE_BUILD){
				// Sorts found chip models that have at least one build ground into category lists.
				// A negative category is clamped to 0.
				Vector[]	categoryVecs	=	new	Vector[BCATEGORY_END];
				for(int	i	=	0;	i	<	categoryVecs.Length;	i++){
					categoryVecs[i]	=	new	Vector();
				}
				for(int	i	=	0;	i	<	apdat_.chipModels_.Length;	i++){
					if(apdat_.chipModels_[i]	==	null	||	apdat_.chipModels_[i].state_	!=	ChipModel.STATE_FINDED){
						continue;
					}
					ChipModel	model	=	apdat_.chipModels_[i];
					if(model.buildGrounds_.Length	==	0){
						continue;
					}
					int	category	=	AppData.ClampMin(model.category_,	0);
					categoryVecs[category].AddElement(new	JInteger(i));
				}
				for(int	j	=	0;	j	<	categoryVecs.Length;	j++){
					ary	=	categoryVecs[j];
					// Bubble sort in ascending sort_ order, so models with equal keys keep their
					// order.
					for(int	i	=	0;	i	<	ary.Size()	-	1;	i++)
					for(int	l	=	ary.Size()	-	1;	l	>	i;	l--)
							if(apdat_.chipModels_[((JInteger)ary.ElementAt(l	-	1)).IntValue()].sort_	>	apdat_.chipModels_[((JInteger)ary.ElementAt(l)).IntValue()].sort_){
								object	o	=	ary.ElementAt(l);
								ary.SetElementAt(ary.ElementAt(l	-	1),	l);
								ary.SetElementAt(o,	l	-	1);
							}
				
				}
				// Category 0 gets one extra slot. After the list is filled from index 1, the first
				// model moves to slot 0 and slot 1 becomes the {-1} demolition entry. For example,
				// models A and B end up as [A, {-1}, B]. This needs at least one model in category
				// 0.
				buildList_	=	new	int[BCATEGORY_END][][];
				for(int	l	=	0;	l	<	categoryVecs.Length;	l++){
					int	addCnt	=	0;
					if(l	==	0){
						addCnt	=	1;
					}
					buildList_[l]	=	new	int[categoryVecs[l].Size()	+	addCnt][];
					for(int	i	=	0;	i	<	categoryVecs[l].Size();	i++){
						int	index	=	((JInteger)categoryVecs[l].ElementAt(i)).IntValue();
						// Each entry is {owned count from haveChipModels_, model index}, the pair
						// read by the build drawing.
						buildList_[l][i	+	addCnt]	=	new	int[]{apdat_.haveChipModels_[index],	index};
					}
				}
				buildList_[0][0]	=	buildList_[0][1];
				buildList_[0][1]	=	new	int[1]{-1};
				buildCategory_	=	BCATEGORY_ENVIRONMENT;
				// The build explanation event runs only the first time.
				if(!apdat_.CheckAlreadyEvent(AppData.EVENT_EXPL_BUILD)){
					apdat_.ExecEvent(AppData.EVENT_EXPL_BUILD,	null,	null);
				}
			}	else	if(type_	==	TYPE_BUILD_INFO){
				// A structure building on the map chip takes priority over the chip's own model.
				// Without mapchip_, chipModel_ must already be set.
				if(mapchip_	!=	null){
					chipModel_	=	mapchip_.GetModel();
					if(mapchip_.GetStructBuilding()	!=	null){
						chipModel_	=	mapchip_.GetStructBuilding().GetModel(true);
					}
				}
				// buildFrame_ starts at the model's frame_ times 100.
				buildFrame_	=	chipModel_.frame_	*	100;
				workerFrame_	=	0;
                Building	building	=	null;
				if(mapchip_	!=	null){
					building	=	mapchip_.GetBuilding(true);
				}

                // For visitable buildings, the last 12 months are walked back from the current
                // one. For example, month 3 gives 3, 2, 1, 0, 11, …, 4. Each month that has
                // visitors adds a {month} marker followed by that month's records.
                if ((building != null) && chipModel_.Check(ChipModel.FLAG_VISIT))
                {
                    SetSoftLabel(AppData.softLabels_[AppData.SOFT_KAIMEI], AppData.softLabels_[configData_[type_][1]], null, null);
					ary1_	=	new	Vector();
					int	month	=	apdat_.save_.ints[AppData.SAVEI_MONTH];
					for(int	i	=	0;	i	<	12;	i++){
						int	lastMonth	=	(month	-	i	+	12)	%	12;
						if(building.visitorRecord_[lastMonth].Size()	==	0){
							continue;
						}
						ary1_.AddElement(new	int[]{lastMonth});
						for(int	j	=	0;	j	<	building.visitorRecord_[lastMonth].Size();	j++){
							ary1_.AddElement(building.visitorRecord_[lastMonth].ElementAt(j));
						}
					}
				}
				if(chipModel_.type_	==	ChipModel.TYPE_BATH){
					// The seven slots hold efficacy indices 0 to 6, or -1 past the end of
					// efficacyData_. For example, 5 efficacies give 0 to 4, then -1 and -1.
					list2_	=	new	int[7];
					int	efficacyCount	=	0;
					for(int	i	=	0;	i	<	list2_.Length;	i++)
					{
						if(efficacyCount	<	apdat_.efficacyData_.Length)
						{
							list2_[i]	=	efficacyCount;
						}
						else
						{
							list2_[i]	=	-1;
						}
						efficacyCount++;
					}
				}
				// ary2_ starts with an empty page. Combination indices are then grouped into pages
				// whose summed aroundFacility_ lengths stay within SHOW_COMBINATION_H, and a new
				// page starts whenever the next combination would exceed it. The last group is
				// added if it is non-empty or if no page has been added yet.
				ary2_	=	new	Vector();
				ary2_.AddElement(new	int[0]);
				if(building	!=	null	&&	building.Check(ChipModel.FLAG_VISIT)	&&	building.Check(ChipModel.FLAG_BUILD_ENABLE)){
					Vector	combinationVec	=	new	Vector();
					int	height	=	0;
					for(int	i	=	0;	i	<	building.combinations_.Length;	i++){
						if(building.combinations_[i]	<=	0){
							continue;
						}
						CombinationData	combinationData	=	apdat_.combinationData_[i];
						if(height	+	combinationData.aroundFacility_.Length	>	SHOW_COMBINATION_H){
							ary2_.AddElement(apdat_.IntegerVectorToIntAry(combinationVec));
							combinationVec.RemoveAllElements();
							height	=	0;
						}
						combinationVec.AddElement(new	JInteger(i));
						height	+=	combinationData.aroundFacility_.Length;
					}
					if(combinationVec.Size()	>	0	||	ary2_.Size()	==	1	){
						ary2_.AddElement(apdat_.IntegerVectorToIntAry(combinationVec));
					}
				}
				// Without a map chip the model is viewed from the catalogue, so there is no record
				// page. Baths also get an efficacy page.
				if(mapchip_	==	null	){
					if(chipModel_.type_	==	ChipModel.TYPE_BATH){
						buildInfoPages_	=	new	int[]{
							BUILDINFOPAGE_DEFAULT,
							BUILDINFOPAGE_EFFICACY,
							BUILDINFOPAGE_AFFINITY,
							BUILDINFOPAGE_ITEM
						};
					}	else	{
						buildInfoPages_	=	new	int[]{
							BUILDINFOPAGE_DEFAULT,
							BUILDINFOPAGE_AFFINITY,
							BUILDINFOPAGE_ITEM
						};
					}
				}	else	if(chipModel_.type_	==	ChipModel.TYPE_BATH){
					//						温泉
					buildInfoPages_	=	new	int[]{
						BUILDINFOPAGE_DEFAULT,
						BUILDINFOPAGE_EFFICACY,
						BUILDINFOPAGE_AFFINITY,
						BUILDINFOPAGE_RECORD,
						BUILDINFOPAGE_ITEM
					};
				}	else{
					buildInfoPages_	=	new	int[]{
						BUILDINFOPAGE_DEFAULT,
						BUILDINFOPAGE_AFFINITY,
						BUILDINFOPAGE_RECORD,
						BUILDINFOPAGE_ITEM
					};
				}
			}	else	if(type_	==	TYPE_NEW_BUILD	||	type_	==	TYPE_NEW_CUSTOMER	||	type_	==	TYPE_NEW_EFFICACY){
				resEvents_	=	new	ResourceManager[EVENT_END];
				eventIds_	=	new	int[]{	EVENT_SPECIAL	};
				SetEvent(0);
			}	else	if(type_	==	TYPE_CUSTOMER_LIST){
				if(!apdat_.CheckAlreadyEvent(AppData.EVENT_EXPL_TARGET_CUSTOMER)){
					apdat_.ExecEvent(AppData.EVENT_EXPL_TARGET_CUSTOMER,	null,	null);
				}
			}	else	if(type_	==	TYPE_CUSTOMER){
			}	else	if(type_	==	TYPE_CUSTOMER_TARGET){
				// Collects found normal customers. If chara_ is set, a -1 placeholder goes first
				// and the sort starts after it. The list is sorted by money in ascending order,
				// and select_ is set to chara_'s position, searching from index 1.
				for(int	i	=	0;	i	<	apdat_.characters_.Length;	i++){
					Character	chara	=	apdat_.characters_[i];
					if(!chara.CheckNormalCustomer()	||	chara.state_	!=	Character.STATE_FINDED){
						continue;
					}
					ary.AddElement(new	JInteger(i));
				}
				if(chara_	!=	null){
					ary.InsertElementAt(new	JInteger(-1),	0);
				}
				list1_	=	apdat_.IntegerVectorToIntAry(ary);
				list2_	=	new	int[list1_.Length];
				for(int	i	=	(chara_	!=	null	?	1	:	0);	i	<	list1_.Length	-	1;	i++){
					for(int	j	=	list1_.Length	-	1;	j	>	i;	j--)
					if(apdat_.characters_[list1_[j	-	1]].money_	>	apdat_.characters_[list1_[j]].money_){
						int	tmp	=	list1_[j];
						list1_[j]	=	list1_[j	-	1];
						list1_[j	-	1]	=	tmp;
					}
				}
				for(int	j	=	1;	j	<	list1_.Length;	j++){
					if(apdat_.characters_[list1_[j]]	==	chara_){
						select_	=	j;
						break;
					}
				}
				ScrollUpdate(list1_.Length,	SHOW_CUSTOMER_TARGET_H);
			}	else	if(type_	==	TYPE_PURCHASE){
				// Lists items that are on sale, found, and have a saleNum_ other than 0.
				ary1_	=	new	Vector();
				for(int	i	=	0;	i	<	apdat_.itemData_.Length;	i++){
					ItemData	item	=	apdat_.itemData_[i];
					if(item	==	null){
						continue;
					}
					if(!item.CheckCategory(CategoryData.FLAG_SALE)){
						continue;
					}
					if(item.state_	!=	ItemData.STATE_FINDED){
						continue;
					}
					if(item.saleNum_	==	0){
						continue;
					}
					ary1_.AddElement(new	JInteger(i));
				}
				list2_	=	new	int[apdat_.itemData_.Length];
				if(!apdat_.CheckAlreadyEvent(AppData.EVENT_MERCHANT_IN)){
					apdat_.ExecEvent(AppData.EVENT_MERCHANT_IN,	null,	null);
				}
			}	else	if(type_	==	TYPE_INVEST_LIST){
				// Three passes group the investments by state: executing first, then developing,
				// then found.
				for(int	i	=	0;	i	<	apdat_.investData_.Length;	i++){
					InvestData	invest	=	apdat_.investData_[i];
					if(invest.state_	==	InvestData.STATE_EXECUTE)
					{
						ary.AddElement(new	JInteger(i));
					}
				}
				for(int	i	=	0;	i	<	apdat_.investData_.Length;	i++){
					InvestData	invest	=	apdat_.investData_[i];
					if(invest.state_	==	InvestData.STATE_DEVELOP)
					{
						ary.AddElement(new	JInteger(i));
					}
				}
				for(int	i	=	0;	i	<	apdat_.investData_.Length;	i++){
					InvestData	invest	=	apdat_.investData_[i];
					if(invest.state_	==	InvestData.STATE_FINDED){
						ary.AddElement(new	JInteger(i));
					}
				}
				list1_	=	apdat_.IntegerVectorToIntAry(ary);
				list2_	=	new	int[apdat_.investData_.Length];
			}	else	if(type_	==	TYPE_GUIDE_BOOK){
				qlist1_	=	guideBook_.Publish();
			}	else	if(type_	==	TYPE_USE_FACILITY)
			{
				// Applies item_ to this facility. Effect codes are -1 for earnings, -2 for
				// satisfaction, below 1000 for zone affinity, 1000 to 1999 for efficacy and 2000
				// to 2999 for mood. Non-negative codes are skipped once the item has already been
				// used on this model.
				Building	building	=	mapchip_.GetBuilding(true);
				int	id	=	item_.SearchFacility(chipModel_.id_);
				Vector	affinityVec	=	new	Vector();
				Vector	efficacyVec	=	new	Vector();
				int	spMood	=	0;
				list1_	=	new	int[2];
				if(id	!=	-1){
					for(int	i	=	0;	i	<	item_.useEffect_[id].Length;	i++){
						int	[]useEffect	=	item_.useEffect_[id][i];
						int	value	=	useEffect[1];
						if(useEffect[0]	>=	0	&&	chipModel_.itemUseNum_[item_.id_]	>	0){
							continue;
						}
						//使用効果の減少
						if(!item_.Check(ItemData.FLAG_INFINITY)){
							// Each earlier use cuts the value by 25% with integer division, unless
							// the item has FLAG_INFINITY. For example, 100 becomes 75 after one
							// use and 56 after two.
							for(int	j	=	0;	j	<	chipModel_.itemUseNum_[item_.id_];	j++){
								value	=	value	*	75	/	100;
							}
						}
						//端数切り捨て
						if(useEffect[0]	==	-1){
							// Earnings effects are rounded down to tens; for example, 56 becomes
							// 50.
							value	=	value	/	10	*	10;
						}
						if(useEffect[0]	==	-1)
						{
							list1_[0]	=	value;
						}	else	if(useEffect[0]	==	-2)
						{
							list1_[1]	=	value;
						}	else	{
							int	effectCode	=	useEffect[0];
							if(effectCode	<	1000){
								// Affinity is limited to the room left below AFFINITY_MAX. A gain
								// that stays inside the same AFFINITY_UNIT band is applied at
								// once. A gain that crosses into a new band is only listed for
								// display. For example, with a unit of 100, 130 + 20 is applied
								// but 190 + 20 is listed.
								value	=	AppData.ClampMax(value,	ChipModel.AFFINITY_MAX	-	chipModel_.customerZoneAffinity_[effectCode]);
								if(value	==	0){
									continue;
								}
								int	newValue	=	chipModel_.customerZoneAffinity_[effectCode]	+	value;
								if(chipModel_.customerZoneAffinity_[effectCode]	/	ChipModel.AFFINITY_UNIT	==	newValue	/	ChipModel.AFFINITY_UNIT	){
									chipModel_.customerZoneAffinity_[effectCode]	=	newValue;
								}	else{
									affinityVec.AddElement(new	int[]{effectCode	%	1000,	value});
								}
							}	else if(effectCode	<	2000){
								// Efficacy is limited to the room left below RANK_MAX and is only
								// listed, not applied. A zero gain is still listed while that
								// efficacy is unfound.
								value	=	AppData.ClampMax(value,	EfficacyData.RANK_MAX	-	chipModel_.efficacies_[(effectCode	%	1000)]);
								if(value	==	0	&&	apdat_.efficacyData_[(effectCode	%	1000)].state_	!=	EfficacyData.STATE_UNFINDED){
									continue;
								}
								efficacyVec.AddElement(new	int[]{effectCode	%	1000,	value});
							}	else if(effectCode	<	3000){
								spMood	=	value;
							}
						}
					}
				}
				//利益制限
				if(list1_[0]	>	0){
					int	nowEarningsBonus	=	chipModel_.earnings_	+	chipModel_.bonusEarnings_;
					int	maxEarnings	=	chipModel_.earningsMax_;
					int	addValue	=	list1_[0];
					if((nowEarningsBonus	+	addValue)	>	maxEarnings){	//利益が上限を超そうな場合
						int	addValue2	=	AppData.ClampMin(maxEarnings	-	nowEarningsBonus,	0);	//上限値まで足りない値
						addValue2	+=	(addValue	-	addValue2)	/	5;	//被った分の５分の１
						list1_[0]	=	addValue2;
						addValue	-=	addValue2;
					}
				}
				// Each gain is then capped at the model's current value plus its bonus.
				list1_[0]	=	AppData.ClampMax(list1_[0],	chipModel_.earnings_	+	chipModel_.bonusEarnings_);
				list1_[1]	=	AppData.ClampMax(list1_[1],	chipModel_.satisfaction_	+	chipModel_.bonusSatisfaction_);
				// The building's totals are recorded before and after the bonuses are added.
				// list1_ then holds the actual difference, which is what gets displayed.
				list3_	=	new	int[4];
				list3_[0]	=	chipModel_.earnings_	+	building.GetBonusEarnings();
				list3_[1]	=	chipModel_.satisfaction_	+	building.GetBonusSatisfaction();
				// The model's bonuses are changed here, during Init.
				chipModel_.bonusEarnings_	+=	list1_[0];
				chipModel_.bonusSatisfaction_	+=	list1_[1];
				list3_[2]	=	chipModel_.earnings_	+	building.GetBonusEarnings();
				list3_[3]	=	chipModel_.satisfaction_	+	building.GetBonusSatisfaction();
				list1_[0]	=	list3_[2]	-	list3_[0];
				list1_[1]	=	list3_[3]	-	list3_[1];
				// ary1_ alternates a page id and that page's int[][] effect rows.
				ary1_	=	new	Vector();
				if(efficacyVec.Size()	>	0){
					int[][]	efficacyUseEffect	=	new	int[efficacyVec.Size()][];
					for(int	i	=	0;	i	<	efficacyUseEffect.Length;	i++){
						efficacyUseEffect[i]	=	(int[])efficacyVec.ElementAt(i);
					}
					ary1_.AddElement(new	JInteger(BUILDINFOPAGE_EFFICACY));
					ary1_.AddElement(efficacyUseEffect);
				}
				if(affinityVec.Size()	>	0){
					int[][]	affinityUseEffect	=	new	int[affinityVec.Size()][];
					for(int	i	=	0;	i	<	affinityUseEffect.Length;	i++){
						affinityUseEffect[i]	=	(int[])affinityVec.ElementAt(i);
					}
					ary1_.AddElement(new	JInteger(BUILDINFOPAGE_AFFINITY));
					ary1_.AddElement(affinityUseEffect);
				}
				if(spMood	>	0){
					ary1_.AddElement(new	JInteger(BUILDINFOPAGE_MOOD));
					ary1_.AddElement(new	int[][]{new	int[]{0,	spMood}});
				}
				// The use count is capped at 99 so it fits the sbyte slot.
				chipModel_.itemUseNum_[item_.id_]	=	(sbyte)AppData.ClampMax(chipModel_.itemUseNum_[item_.id_]	+	1,	99);
				item_.useNum_++;
				list2_	=	new	int[7];
				{
					int	efficacyCount	=	0;
					for(int	i	=	0;	i	<	list2_.Length;	i++)
					{
						if(efficacyCount	<	apdat_.efficacyData_.Length)
						{
							list2_[i]	=	efficacyCount;
						}
						else
						{
							list2_[i]	=	-1;
						}
						efficacyCount++;
					}
				}
			}	else	if(type_	==	TYPE_COME_INVITE_CUSTOMER){
				resEvents_	=	new	ResourceManager[EVENT_END];
				eventIds_	=	new	int[]{	EVENT_REPORT_START	};
				SetEvent(0);
			}	else	if(type_	==	TYPE_INVEST_INFO){
				// Lists found investments, and sets page_ to the position of invest_ among them.
				ary	=	new	Vector();
				for(int	i	=	0;	i	<	apdat_.investData_.Length;	i++){
					if(apdat_.investData_[i].state_	!=	InvestData.STATE_FINDED){
						continue;
					}
					if(invest_	==	apdat_.investData_[i]){
						page_	=	ary.Size();
					}
					ary.AddElement(new	JInteger(i));
				}
				list1_	=	apdat_.IntegerVectorToIntAry(ary);
			}	else	if(type_	==	TYPE_UPKEEP){
				// Counts placed instances of each model that has upkeep. value1_ and value2_ add
				// the total count and total cost onto their current values. ary1_ rows are {model,
				// count, cost}, sorted by sort_.
				int	[]modelNums	=	new	int[apdat_.chipModels_.Length];
				for(int	i	=	0;	i	<	apdat_.chipModels_.Length;	i++){
					if(apdat_.chipModels_[i]	==	null	||	apdat_.map_.modelTable_[i].Size()	==	0	||	apdat_.chipModels_[i].upkeep_	==	0){
						continue;
					}
					modelNums[i]	+=	apdat_.map_.modelTable_[i].Size();
				}
				ary1_	=	new	Vector();
				for(int	i	=	0;	i	<	modelNums.Length;	i++){
					if(modelNums[i]	==	0){
						continue;
					}
					value1_	+=	modelNums[i];
					value2_	+=	apdat_.chipModels_[i].upkeep_	*	modelNums[i];
					ary1_.AddElement(new	int[]{i,	modelNums[i],	apdat_.chipModels_[i].upkeep_	*	modelNums[i]});
				}
				for(int	i	=	0;	i	<	ary1_.Size()	-	1;	i++)
				for(int	j	=	ary1_.Size()	-	1;	j	>	i;	j--){
					int[]	a	=	(int[])ary1_.ElementAt(j	-	1);
					int	[]b	=	(int[])ary1_.ElementAt(j);
					if(apdat_.chipModels_[a[0]].sort_	>	apdat_.chipModels_[b[0]].sort_){
						ary1_.SetElementAt(b,	j	-	1);
						ary1_.SetElementAt(a,	j);
					}
				}
			}	else	if(type_	==	TYPE_PRIZE){
				resEvents_	=	new	ResourceManager[EVENT_END];
				ary1_	=	new	Vector();
				string	lines1	=	LT("<co=0066cc><0></co>で\n<co=0066cc>1位</co>を獲得しました!!",	guideBook_.name_);
				// Every guide book except the town one gets the "ついに、" prefix.
				if(guideBook_.id_	!=	GuideBookData.ID_CHOUNAI){
					lines1	=	LT("ついに、")	+	lines1;
				}
				ary1_.AddElement(lines1);
				ary1_.AddElement(LT("すばらしいトロフィーと<br>賞金 <co=0066cc><0></co>そして副賞が<br>贈呈されます!!",	YEN("円",	qlist1_[0][1])));
				eventIds_	=	new	int[]	{	EVENT_PRIZE	};
				// Clears the jingle and sets the sound volume to 0 before the prize event starts.
				Main.jingle_	=	null;
				SoundPlayer.GetInstance().SetVolume(0,	0);
				SetEvent(0);
			}	else	if(type_	==	TYPE_FACILITY_GROUP_LIST){
				ary	=	new	Vector();
				for(int	i	=	0;	i	<	apdat_.chipModels_.Length;	i++){
					ChipModel	model	=	apdat_.chipModels_[i];
					// Keeps visitable, buildable models that are on the map, excluding the two
					// natural baths. A -1 header is inserted only when at least one model is
					// listed, and the sort starts after it.
					if(model	==	null	||	!model.Check(ChipModel.FLAG_VISIT)	||	!model.Check(ChipModel.FLAG_BUILD_ENABLE)	||	apdat_.map_.modelTable_[i].Size()	<=	0){
						continue;
					}
					//温泉（天然）は除外する
					if(model.id_	==	AppData.CHIP_BATH_FEMALE_H	||	model.id_	==	AppData.CHIP_BATH_MALE_H){
						continue;
					}
					ary.AddElement(new	JInteger(i));
				}
				if(ary.Size()	>	0){
					ary.InsertElementAt(new	JInteger(-1),	0);
				}
				list1_	=	apdat_.IntegerVectorToIntAry(ary);
				for(int	i	=	1;	i	<	list1_.Length	-	1;	i++){
					for(int	j	=	list1_.Length	-	1;	j	>	i;	j--){
						int	sort1	=	apdat_.chipModels_[list1_[j	-	1]].sort_;
						int	sort2	=	apdat_.chipModels_[list1_[j]].sort_;
						if(sort1	>	sort2){
							int	tmp	=	list1_[j];
							list1_[j]	=	list1_[j	-	1];
							list1_[j	-	1]	=	tmp;
						}
					}
				}
			}	else	if(type_	==	TYPE_FACILITY_LIST){
				ary1_	=	new	Vector();
				// With no chipModel_ the list holds every visitable, buildable building. Otherwise
				// it holds that model's buildings, and male and female baths also take in their
				// natural variants.
				if(chipModel_	==	null){
					for(int	i	=	0;	i	<	apdat_.map_.buildings_.Size();	i++){
						Building	building	=	(Building)apdat_.map_.buildings_.ElementAt(i);
						if(building.Check(ChipModel.FLAG_VISIT)	&&	building.Check(ChipModel.FLAG_BUILD_ENABLE)){
							ary1_.AddElement(building);
						}
					}
				}	else	{
					for(int	i	=	0;	i	<	apdat_.map_.modelTable_[chipModel_.id_].Size();	i++){
						ary1_.AddElement(apdat_.map_.modelTable_[chipModel_.id_].ElementAt(i));
					}
					Vector	vector2	=	null;
					if(chipModel_.id_	==	AppData.CHIP_BATH_MALE){
						vector2	=	apdat_.map_.modelTable_[AppData.CHIP_BATH_MALE_H];
					}
					if(chipModel_.id_	==	AppData.CHIP_BATH_FEMALE){
						vector2	=	apdat_.map_.modelTable_[AppData.CHIP_BATH_FEMALE_H];
					}
					if(vector2	!=	null){
						for(int	i	=	0;	i	<	vector2.Size();	i++){
							ary1_.AddElement(vector2.ElementAt(i));
						}
					}
				}
				// Sorted by mood in descending order.
				for(int	i	=	0;	i	<	ary1_.Size()	-	1;	i++){
					for(int	j	=	ary1_.Size()	-	1;	j	>	i;	j--){
						Building	building1	=	(Building)ary1_.ElementAt(j	-	1);
						Building	building2	=	(Building)ary1_.ElementAt(j);
						if(building1.mood_	<	building2.mood_){
							object	o	=	ary1_.ElementAt(j);
							ary1_.SetElementAt(ary1_.ElementAt(j	-	1),	j);
							ary1_.SetElementAt(o,	j	-	1);
						}
					}
				}
			}	else	if(type_	==	TYPE_LODGING_GROUP_LIST){
				// Counts lodging group leaders that have a home, per character.
				int	[]nums	=	new	int[apdat_.characters_.Length];
				for(int	i	=	0;	i	<	apdat_.humans_.Size();	i++){
					Human	customer	=	(Human)apdat_.humans_.ElementAt(i);
					if(customer.type_	!=	Human.TYPE_CUSTOMER	||	customer.groupParent_	!=	null){
						continue;
					}
					if(customer.lodgingDaysMax_	<=	0	||	customer.home_	==	null){
						continue;
					}
					nums[customer.characterIndex_]++;
				}
				ary	=	new	Vector();
				for(int	i	=	0;	i	<	nums.Length;	i++){
					if(nums[i]	>	0){
						ary.AddElement(new	JInteger(i));
					}
				}
				list1_	=	apdat_.IntegerVectorToIntAry(ary);
				// Special characters move after non-special ones. Among special characters the
				// order is by gender, then age, while non-special characters keep their relative
				// order. For example, [special, plain] becomes [plain, special].
				for(int	i	=	0;	i	<	list1_.Length	-	1;	i++)
				for(int	j	=	list1_.Length	-	1;	j	>	i;	j--){
					bool	sort	=	false;
					Character	chara1	=	apdat_.characters_[list1_[j	-	1]];
					Character	chara2	=	apdat_.characters_[list1_[j]];
					if(chara1.Check(Character.FLAG_SPECIAL)	&&	!chara2.Check(Character.FLAG_SPECIAL)){
						sort	=	true;
					}
					if(chara1.Check(Character.FLAG_SPECIAL)	&&	chara2.Check(Character.FLAG_SPECIAL)){
						if(chara1.gender_	>	chara2.gender_){
							sort	=	true;
						}
						if(chara1.gender_	==	chara2.gender_	&&	chara1.age_	>	chara2.age_){
							sort	=	true;
						}
					}
					if(sort){
						int	tmp	=	list1_[j];
						list1_[j]	=	list1_[j	-	1];
						list1_[j	-	1]	=	tmp;
					}
				}
				list2_	=	new	int[list1_.Length];
				for(int	i	=	0;	i	<	list1_.Length;	i++){
					// list2_ lines up with list1_ and holds each character's lodging group count.
					list2_[i]	=	nums[list1_[i]];
				}
			}	else	if(type_	==	TYPE_LODGING_LIST){
				ary	=	new	Vector();
				for(int	i	=	0;	i	<	apdat_.humans_.Size();	i++){
					Human	customer	=	(Human)apdat_.humans_.ElementAt(i);
					if(customer.type_	!=	Human.TYPE_CUSTOMER	||	customer.groupParent_	!=	null){
						continue;
					}
					if(customer.lodgingDaysMax_	<=	0	||	customer.home_	==	null){
						continue;
					}
					if(customer.characterIndex_	!=	chara_.id_){
						continue;
					}
					ary.AddElement(new	JInteger(i));
				}
				list1_	=	apdat_.IntegerVectorToIntAry(ary);
			}	else	if(type_	==	TYPE_MOOD_TOP10){
				ary	=	new	Vector();
				for(int	i	=	0;	i	<	apdat_.map_.buildings_.Size();	i++){
					Building	building	=	(Building)apdat_.map_.buildings_.ElementAt(i);
					ChipModel	model	=	building.GetModel(true);
					if(!model.Check(ChipModel.FLAG_BUILD_ENABLE)){
						continue;
					}
					if(!model.Check(ChipModel.FLAG_VISIT)){
						continue;
					}
					ary.AddElement(new	JInteger(i));
				}
				// list1_ keeps at most the first 10 buildings_ indices, ordered by mood from
				// highest.
				int	[]buildings	=	apdat_.IntegerVectorToIntAry(ary);
				for(int	i	=	0;	i	<	buildings.Length	-	1;	i++){
					for(int	j	=	buildings.Length	-	1;	j	>	i;	j--){
						Building	building1	=	(Building)apdat_.map_.buildings_.ElementAt(buildings[j	-	1]);
						Building	building2	=	(Building)apdat_.map_.buildings_.ElementAt(buildings[j]);
						if(building1.mood_	<	building2.mood_){
							int	tmp	=	buildings[j];
							buildings[j]	=	buildings[j	-	1];
							buildings[j	-	1]	=	tmp;
						}
					}
				}
				list1_	=	new	int[AppData.ClampMax(buildings.Length,	10)];
				for(int	i	=	0;	i	<	list1_.Length;	i++){
					list1_[i]	=	buildings[i];
				}
			}	else	if(type_	==	TYPE_DICTIONARY){
				// A list1_ that was set beforehand is kept; the list of found combinations is
				// built only when it is null.
				if(list1_	==	null){
					for(int	i	=	0;	i	<	apdat_.combinationData_.Length;	i++){
						if(apdat_.combinationData_[i].state_	==	CombinationData.STATE_FINDED){
							ary.AddElement(new	JInteger(i));
						}
					}
					list1_	=	apdat_.IntegerVectorToIntAry(ary);
				}
				list2_	=	new	int[apdat_.combinationData_.Length];
				value2_	=	value1_;
				// Sets frame_ so the dictionary starts at entry value1_.
				frame_	=	value1_	*	DICTIONARY_SPEED;
			}	else	if(type_	==	TYPE_SORT_MENU){
				AddMenu(MENU_SORT_POPULARITY,	MENUSTATE_ENABLE);
				AddMenu(MENU_SORT_MOOD,	MENUSTATE_ENABLE);
				AddMenu(MENU_SORT_CHARGE,	MENUSTATE_ENABLE);
				AddMenu(MENU_SORT_VISITOR,	MENUSTATE_ENABLE);
				AddMenu(MENU_SORT_PROFIT,	MENUSTATE_ENABLE);
				x_	=	0;
				// The menu is placed 14 px above the bottom edge, with a height of 25 px per entry
				// plus 3. For example, 5 entries give y = game height - 142.
				y_	=	view_.GetGameHeight()	-	(menus_.Length	*	25	+	3)	-	14;
				list2_	=	new	int[5];
			}
			return	true;
		}
	}
}
