/*
 * Runs integer-array scripts that change game state and open forms, evaluates integer-array
 * condition terms, converts script arrays to and from numeric delay ids, and queues and draws
 * short-lived on-screen effects. ExecuteScript copies a command, replaces argument references,
 * then dispatches on its first element. Many branches push new forms through Push. CheckTermScript
 * reads a value or flag chosen by the term's kind, then checks it against an optional inclusive
 * range and can negate the result. Effects are int arrays in effect_: the AddEffect methods append
 * them, UpdateEffect ages and removes them, and DrawEffect renders them, using DrawMoney to draw
 * amounts digit by digit.
 */
using data;
using form;
using game;
using java.lang;
using java.util;
using bririlin.common.cfg;
using bririlin.unity.form;
using bririlin.unity.graph;
using bririlin.unity.ui;
using bririlin.unity.util;

namespace main
{
	public partial class AppData : SaveRecorder
	{
		/// <summary>
		/// Runs one command: scr[0] picks the action and the remaining elements are its operands.
		/// Returns the form the action created (talk, news, event, wait, new build, new customer,
		/// or whatever ExecEvent returns), else null; most of these forms are also pushed here.
		/// script is the whole script this command belongs to, and only case 12 uses it, comparing
		/// it by reference.
		/// </summary>
		public SubForm ExecuteScript(int[] scr, bool popup, string args, int[] argi, int[][] script)
		{
			// A null or empty command does nothing and returns null.
			if ((scr == null) || (scr.Length == 0)) return null;
			SubForm f = null;
			int type = scr [0];
			// Operands are resolved into a copy, so the caller's array keeps its argument
			// references for later runs.
			int[] temp = new int[scr.Length];
			JSystem.Arraycopy (scr, 0, temp, 0, temp.Length);
			for (int i = 1; i < temp.Length; i++) {
				// Values at or below int.MinValue + 99 refer to argi, and the offset from
				// int.MinValue is the index: int.MinValue reads argi[0] and int.MinValue + 5 reads
				// argi[5]. Element 0, the command type, is never replaced.
				if (temp [i] <= -2147483549) {
					int n = temp [i] - int.MinValue;
					// In debug builds these checks only show a dialog and do not stop the read
					// from argi below.
					if (Config.DEBUG) {
						if (argi == null) {
							Dialog d = new Dialog (0, "ｴﾗｰ");
							d.SetText ("スクリプトの実行に失敗しました。整数引数への参照が null です。");
							d.Show ();
						} else if (argi.Length <= n) {
							Dialog d = new Dialog (0, "ｴﾗｰ");
							d.SetText ("スクリプトの実行に失敗しました。整数引数への参照番号が範囲外です。" + n + "/" + argi.Length);
							d.Show ();
						}
					}
					temp [i] = argi [n];
				}
			}
			scr = temp;
			switch (type) {
			case 0:
				{
					// Money change: scr[1] is a signed amount, negative for spending. The report
					// records its absolute value with a direction, in category REPORT_PRIZE when
					// scr[2] is 1. E.g. {0, -500} reports 500 going out and subtracts 500.
					int rt = REPORT_ETC;
					if ((2 < scr.Length) && (scr [2] == 1))
						rt = REPORT_PRIZE;
					if (scr [1] < 0)
						AddReport (REPORTTYPE_OUT, rt, -scr [1]);
					else
						AddReport (REPORTTYPE_IN, rt, scr [1]);
					if (scr [1] < 0)
						SubMoney (-scr [1]);
					else
						AddMoney (scr [1]);
				}
				break;
			case 1:
				{
					// Passes event id scr[1] to ExecEvent, along with the text and integer
					// arguments unchanged.
					f = ExecEvent (scr [1], args, argi);
				}
				break;
			case 2:
				{
					// When extra operands follow, each scr[i] from index 2 on picks a string from
					// EventData.stringTable_ and args is substituted into it. The results are
					// joined with tabs and become the new args, so {2, c, 4, 7} yields table[4], a
					// tab, then table[7].
					if (2 < scr.Length) {
						string s = string.Empty;
						for (int i = 2; i < scr.Length; i++) {
							if (i != 2)
								s += "\t";
							string a = EventData.stringTable_ [scr [i]];
							s += StringUtil.Replace (a, args);
						}
						args = s;
					}
					f = SubForm.MakeTalkForm (scr [1], args);
					Push (f);
				}
				break;
			case 3:
				{
					// The notice dialog is pushed first, then the news form for scr[1].
					Push (SubForm.MakeDialog ("ゆけむり通信最新号\nが発行されました"));
					f = SubForm.MakeNews (scr [1], args);
					Push (f);
				}
				break;
			case 4:
				{
					// Builds args from tab-joined table strings as case 2 does, then shows
					// eventMsgs_[scr[1]] as an event form.
					if (2 < scr.Length) {
						string s = string.Empty;
						for (int i = 2; i < scr.Length; i++) {
							if (i != 2)
								s += "\t";
							string a = EventData.stringTable_ [scr [i]];
							s += StringUtil.Replace (a, args);
						}
						args = s;
					}
					f = SubForm.MakeEvent (eventMsgs_ [scr [1]], args);
					Push (f);
				}
				break;
			case 5:
				{
				}
				break;
			case 6:
				{
					// Grants scr[2] units of item scr[1], or 1 unit when scr[2] is absent. For
					// build-category items the count goes to haveChipModels_ at the model index
					// stored in purchaseScript_[0][1], not to stock_.
					int num = 1;
					if (2 < scr.Length)
						num = scr [2];
					if (itemData_ [scr [1]].category_ == CategoryData.ID_BUILD) {
						int[][] p = itemData_ [scr [1]].purchaseScript_;
						haveChipModels_ [p [0] [1]] += num;
					} else {
						stock_ [scr [1]] += num;
					}
					if (popup) {
						// The popup shows when scr[3] is absent or equal to 1. Any other value
						// suppresses it.
						if ((3 >= scr.Length) || (scr [3] == 1)) {
							AddPopupMessage (POPUP_MERCHANT, SubForm.LT ("『<co=000080><0></co>』を<1>個入手",
								itemData_ [scr [1]].name_ + "\t" + num));
						}
					}
				}
				break;
			case 7:
				{
				}
				break;
			case 8:
				{
					// Adds one owned copy of chip model scr[1]. If scr[2] is absent or 1 and the
					// model is still unfound, a new-build form is pushed, and three specific
					// models also write system save data or reveal a character.
					++haveChipModels_ [scr [1]];
					if ((2 >= scr.Length) || (scr [2] == 1)) {
						if (chipModels_ [scr [1]].state_ == ChipModel.STATE_UNFINDED) {
							ChipModel m = chipModels_ [scr [1]];
							f = new SubForm (SubForm.TYPE_NEW_BUILD);
							f.chipModel_ = m;
							Push (f);
							if (m.id_ == CHIP_LBATH_MALE) {
								// Stores the model's efficacy ranks in system save, one byte per
								// efficacy entry.
								sysSave_.bins [SYSSAVEB_EFFICACIES_MALE] = new byte[efficacyData_.Length];
								for (int i = 0; i < efficacyData_.Length; i++)
									sysSave_.bins [SYSSAVEB_EFFICACIES_MALE] [i] = (byte)m.efficacies_ [i];
								characters_ [CHARA_CIMPAN].ChangeState (Character.STATE_FINDED);
							}
							if (m.id_ == CHIP_LBATH_FEMALE) {
								sysSave_.bins [SYSSAVEB_EFFICACIES_FEMALE] = new byte[efficacyData_.Length];
								for (int i = 0; i < efficacyData_.Length; i++)
									sysSave_.bins [SYSSAVEB_EFFICACIES_FEMALE] [i] = (byte)m.efficacies_ [i];
							}
							if (m.id_ == CHIP_VIP_ROOM) {
								sysSave_.ints [SYSSAVEI_VIPROOM] = 1;
								characters_ [CHARA_BRIRILIN].ChangeState (Character.STATE_FINDED);
							}
						}
					}
					// The model is marked found only after the unfound check above, so the
					// new-build form appears only on the first grant.
					chipModels_ [scr [1]].ChangeState (ChipModel.STATE_FINDED);
				}
				break;
			case 9:
				{
					f = SubForm.MakeWait (scr [1]);
					Push (f);
				}
				break;
			case 10:
				{
					// scr[1] is a bit mask ORed into the save flags.
					save_.ints [SAVEI_FLAG] |= scr [1];
				}
				break;
			case 11:
				{
					// Clears the bits of mask scr[1] using BitUtil.Off.
					save_.ints [SAVEI_FLAG] = BitUtil.Off (save_.ints [SAVEI_FLAG], scr [1]);
				}
				break;
			case 12:
				{
					// The listed characters that are still unfound are collected before any state
					// changes. Only these newly found ones go into the new-customer form, and no
					// form is pushed if there are none.
					Vector list = new Vector ();
					for (int i = 1; i < scr.Length; i++) {
						if (characters_ [scr [i]].state_ == Character.STATE_UNFINDED) {
							list.AddElement (new JInteger (scr [i]));
						}
					}
					for (int i = 0; i < list.Size (); i++) {
						int chara = ((JInteger)list.ElementAt (i)).IntValue ();
						characters_ [chara].ChangeState (Character.STATE_FINDED);
					}
					if (0 < list.Size ()) {
						f = new SubForm (SubForm.TYPE_NEW_CUSTOMER);
						f.list1_ = new int[list.Size ()];
						for (int i = 0; i < f.list1_.Length; i++) {
							f.list1_ [i] = ((JInteger)list.ElementAt (i)).IntValue ();
						}
						bool first = false;
						// arg1_ is set to 1 when the enclosing script is, by reference, the
						// success script of an invite-type invest entry.
						if (script != null) {
							for (int i = 0; i < investData_.Length && !first; i++) {
								if (investData_ [i].type_ != InvestData.TYPE_INVITE)
									continue;
								if (investData_ [i].successScript_ == script) {
									first = true;
								}
							}
						}
						if (first)
							f.arg1_ = 1;
						Push (f);
					}
				}
				break;
			case 13:
				{
				}
				break;
			case 14:
				{
				}
				break;
			case 15:
				{
					// Adds scr[2] to the item's sale count unless that count is -1, which stays
					// unchanged.
					if ((2 < scr.Length) && (itemData_ [scr [1]].saleNum_ != -1))
						itemData_ [scr [1]].saleNum_ += scr [2];
					if (itemData_ [scr [1]].state_ == ItemData.STATE_UNFINDED) {
						SetFindItem (scr [1], popup);
					} else if (popup && BitUtil.Check (save_.ints [SAVEI_FLAG], FLAG_MERCHANT)) {
					}
				}
				break;
			case 16:
				{
					// Hands lot scr[1] and operand scr[2] to the game form's PurchaseLot.
					frmGame_.PurchaseLot (scr [1], scr [2]);
				}
				break;
			case 17:
				{
				}
				break;
			case 18:
				{
					SetFindInvest (scr [1], popup);
				}
				break;
			case 19:
				{
					SetFindEfficacy (scr [1], popup);
				}
				break;
			case 20:
				{
					// Makes sure efficacy scr[1] is found, then adds scr[2] to that efficacy on
					// every non-null chip model. The result is capped at EfficacyData.RANK_MAX and
					// has no lower bound.
					if (efficacyData_ [scr [1]].state_ == EfficacyData.STATE_UNFINDED) {
						SetFindEfficacy (scr [1], popup);
					}
					for (int j = 0; j < chipModels_.Length; j++) {
						if (chipModels_ [j] != null) {
							chipModels_ [j].efficacies_ [scr [1]] = ClampMax (chipModels_ [j].efficacies_ [scr [1]] + scr [2], EfficacyData.RANK_MAX);
						}
					}
				}
				break;
			case 21:
				{
					guideBookData_ [scr [1]].ChangeState (GuideBookData.STATE_FINDED);
				}
				break;
			case 22:
				{
					// Unless the target book is special, every other non-special book that is
					// entered is withdrawn and its reEntryCount_ reset. This happens before the
					// target itself is entered.
					if (!guideBookData_ [scr [1]].Check (GuideBookData.FLAG_SPECIAL)) {
						for (int i = 0; i < guideBookData_.Length; i++) {
							GuideBookData gb = guideBookData_ [i];
							if (i == scr [1])
								continue;
							if (!gb.entry_)
								continue;
							if (gb.Check (GuideBookData.FLAG_SPECIAL))
								continue;
							gb.entry_ = false;
							gb.reEntryCount_ = 0;
						}
					}
					guideBookData_ [scr [1]].Entry ();
				}
				break;
			case 23:
			case 24:
				{
					// scr[1] is a filter. Its thousands band picks the field and its remainder the
					// value: below 1000 is the character id, 1000s customer zone, 2000s age, 3000s
					// gender, 4000s income. E.g. 2003 selects age 3. Only found normal customers
					// count, and 5000 or more matches nobody.
					Vector targets = new Vector ();
					for (int j = 0; j < characters_.Length; j++) {
						Character ch = characters_ [j];
						if (!ch.CheckNormalCustomer())
							continue;
						if (ch.state_ == Character.STATE_UNFINDED)
							continue;
						if (scr [1] < 1000) {
							if (ch.id_ == (scr [1] % 1000)) {
								targets.AddElement (ch);
							}
						} else if (scr [1] < 2000) {
							if (ch.customerZone_ == (scr [1] % 1000)) {
								targets.AddElement (ch);
							}
						} else if (scr [1] < 3000) {
							if (ch.age_ == (scr [1] % 1000)) {
								targets.AddElement (ch);
							}
						} else if (scr [1] < 4000) {
							if (ch.gender_ == (scr [1] % 1000)) {
								targets.AddElement (ch);
							}
						} else if (scr [1] < 5000) {
							if (ch.income_ == (scr [1] % 1000)) {
								targets.AddElement (ch);
							}
						}
					}
					for (int j = 0; j < targets.Size (); j++) {
						Character ch = (Character)targets.ElementAt (j);
						if (type == 23) {
							// Popularity gains scr[2] and is capped at Character.POPULARITY_MAX.
							ch.popularity_ = ClampMax (ch.popularity_ + scr [2], Character.POPULARITY_MAX);
						}
						if (type == 24) {
							// Money gains firstMoney_ * scr[2] / ZLOW. The total is then truncated
							// to a multiple of MONEY_MINIMUM_FIG by integer division.
							ch.money_ = (ch.money_ + ch.firstMoney_ * scr [2] / ZLOW) / MONEY_MINIMUM_FIG * MONEY_MINIMUM_FIG;
						}
					}
				}
				break;
			case 25:
				{
					save_.ints [SAVEI_LODGING_BOOM] += scr [1];
				}
				break;
			case 26:
				{
					save_.ints [SAVEI_SAMEDAY_BOOM] += scr [1];
					// Raising the same-day boom also resets its wait counter to zero.
					save_.ints [SAVEI_SAMEDAY_BOOM_WAIT] = 0;
				}
				break;
			case 27:
			case 28:
				{
					// Appends each operand to the comma-separated lodging string, as 0&id for type
					// 27 or 1&id for type 28. An empty string with {27, 4, 9} becomes 0&4,0&9.
					for (int i = 1; i < scr.Length; i++) {
						if (StringEx.Length (save_.strs [SAVES_LODGING]) > 0) {
							save_.strs [SAVES_LODGING] += ",";
						}
						if (type == 27) {
							save_.strs [SAVES_LODGING] += "0&" + scr [i];
						} else {
							save_.strs [SAVES_LODGING] += "1&" + scr [i];
						}
					}
				}
				break;
			case 29:
				{
			        // scr[2] picks which field of chip model scr[1] changes by scr[3]: 0 is the
			        // earnings bonus, 1 the satisfaction bonus, 2 to 999 the customer-zone
			        // affinity at that index, and 1000 to 1999 the efficacy at scr[2] % 1000.
			        // Bonuses are kept non-negative. Affinity and efficacy are clamped between
			        // zero and their maximum.
			        ChipModel cm = chipModels_[scr[1]];
			        if (scr[2] == 0)
			        {
			          cm.bonusEarnings_ = ClampMin(cm.bonusEarnings_ + scr[3], 0);
			        }
			        else if (scr[2] == 1)
			        {
			          cm.bonusSatisfaction_ = ClampMin(cm.bonusSatisfaction_ + scr[3], 0);
			        }
			        else if (scr[2] < 1000)
			        {
			          cm.customerZoneAffinity_[scr[2] % 1000] = Clamp(cm.customerZoneAffinity_[scr[2] % 1000] + scr[3], 0, ChipModel.AFFINITY_MAX);
			        }
			        else if (scr[2] < 2000)
			        {
			          cm.efficacies_[scr[2] % 1000] = Clamp(cm.efficacies_[scr[2] % 1000] + scr[3], 0, EfficacyData.RANK_MAX);
			        }
				}
				break;
			case 30:
				{
					save_.ints [SAVEI_ARRIVAL_MAX] += scr [1];
				}
				break;
			case 31:
				{
					save_.ints [SAVEI_ARRIVAL_SPEED] += scr [1];
				}
				break;
			case 32:
				{
					// Only subcommand 0 is handled: it ranks characters by their voting ratio for
					// guide book scr[2] and names up to three of the top voters.
					if (scr [1] == 0) {
						int d = scr [2];
						int[] gbTable = new int[characters_.Length];
						for (int i = 0; i < gbTable.Length; i++) {
							gbTable [i] = i;
						}
						// Bubble sort of character indexes by descending ratio. Only a strictly
						// smaller predecessor swaps, so equal ratios keep index order.
						for (int i = 0; i < gbTable.Length - 1; i++) {
							for (int j = gbTable.Length - 1; j > i; j--) {
								if (characters_ [gbTable [j - 1]].guideVotingRatio_ [d] < characters_ [gbTable [j]].guideVotingRatio_ [d]) {
									int tmp = gbTable [j];
									gbTable [j] = gbTable [j - 1];
									gbTable [j - 1] = tmp;
								}
							}
						}
						Vector alreadyChara = new Vector ();
						for (int i = 0; i < gbTable.Length; i++) {
							Character ch = characters_ [gbTable [i]];
							if (!ch.CheckNormalCustomer())
								continue;
							if (ch.state_ == Character.STATE_UNFINDED)
								continue;
							// The list is sorted, so the first ratio below 50 ends the scan.
							// Unfound or non-normal characters are skipped without ending it.
							if (ch.guideVotingRatio_ [d] < 50)
								break;
							alreadyChara.AddElement (new JInteger (ch.id_));
							if (3 <= alreadyChara.Size ())
								break;
						}
						Push (SubForm.MakeTalkForm (CHARA_MINAKO, "このガイドブックによく票を入れるのは…", string.Empty));
						string a = string.Empty;
						if (alreadyChara.Size () == 0) {
							a = "まだデータが揃っていないので不明です。客層が増えれば判明すると思います。";
						} else {
							for (int i = 0; i < alreadyChara.Size (); i++) {
								if (i != 0)
									a += (SubForm.LT ("と"));
								a += ("<co=0070c0>" + characters_ [((JInteger)alreadyChara.ElementAt (i)).IntValue ()].name_ + "</co>");
							}
							// Exactly three names get one closing phrase, and one or two names get
							// a different one.
							if (alreadyChara.Size () == 3) {
								a += (SubForm.LT ("の方々です。"));
							} else {
								a += (SubForm.LT ("と他にまだ見ぬ誰かがいそうです。"));
							}
						}
						Push (SubForm.MakeTalkForm (CHARA_MINAKO, a, string.Empty));
					}
				}
				break;
			}
			return f;
		}

		/// <summary>
		/// Every term must pass. The loop stops at the first failing term, and an empty array
		/// yields true.
		/// </summary>
		public bool CheckTermScript (int[][] terms)
		{
			bool b = true;
			for (int i = 0; i < terms.Length; i++) {
				b = CheckTermScript (terms [i]);
				if (b == false)
					break;
			}
			return b;
		}

		/// <summary>
		/// terms[0] equal to 1 negates the result, and terms[1] picks the quantity. Next come the
		/// quantity's own operands, which advance pos, and then an optional inclusive minimum and
		/// maximum. Each case either sets b directly or loads num for the range check.
		/// </summary>
		public bool CheckTermScript (int[] terms)
		{
			var num = 0L;
			var pos = 2;
			var b = true;
			switch (terms [1]) {
			case 0:
				// Kind 0 always fails, or always passes when negated.
				b = false;
				break;
			case 1:
				{
					num = save_.lngs [SAVEL_MONEY];
				}
				break;
			case 2:
				{
					b = CheckAlreadyEvent (terms [pos++]);
				}
				break;
			case 3:
				{
					// Year, month, week and hour are made one-based. Time is divided by 3600, so a
					// time of 7200 gives hour 3.
					num = save_.ints [SAVEI_YEAR] + 1;
				}
				break;
			case 4:
				{
					num = save_.ints [SAVEI_MONTH] + 1;
				}
				break;
			case 5:
				{
					num = save_.ints [SAVEI_WEEK] + 1;
				}
				break;
			case 6:
				{
					num = (save_.ints [SAVEI_TIME] / 3600) + 1;
				}
				break;
			case 7:
				{
					b = (itemData_ [terms [pos++]]).state_ == ItemData.STATE_FINDED;
				}
				break;
			case 8:
				{
					b = (chipModels_ [terms [pos++]]).state_ == ChipModel.STATE_FINDED;
				}
				break;
			case 9:
				{
					num = 12;
				}
				break;
			case 10:
				{
				}
				break;
			case 11:
				{
					b = (investData_ [terms [pos++]]).state_ == InvestData.STATE_COMPLETE;
				}
				break;
			case 12:
				{
					var i = 0;
					while (i < characters_.Length) {
						var ch = characters_ [i];
						// Sums the popularity of every character, whatever its state.
						num += ch.popularity_;
						++i;
					}
				}
				break;
			case 13:
				{
					var ch = characters_ [terms [pos++]];
					num += ch.popularity_;
				}
				break;
			case 14:
				{
					var ch = characters_ [terms [pos++]];
				}
				break;
			case 15:
				{
					num = 0;
				}
				break;
			case 16:
				{
				}
				break;
			case 18:
				{
					var ch = characters_ [terms [pos++]];
					num = ch.lodgingCount_;
				}
				break;
			case 19:
				{
					num = chipModels_ [terms [pos++]].useNum_;
				}
				break;
			case 22:
				{
					var u = itemData_ [terms [pos++]].buyNum_;
					// If a range operand follows, the buy count is checked against the range.
					// Otherwise the term only needs at least one purchase. Cases 25 and 26 follow
					// the same pattern.
					if (pos < terms.Length) {
						num = u;
					} else
						b = 0 < u;
				}
				break;
			case 23:
				{
					b = (characters_ [terms [pos++]]).state_ == Character.STATE_FINDED;
				}
				break;
			case 24:
				{
					num = (guideBookData_ [terms [pos++]])
					.ranking_;
				}
				break;
			case 25:
				{
					var filter = terms [pos++];
					var u = 0;
					// Counts occupied customer slots (-1 marks an empty slot) whose character
					// matches the filter. The filter uses the same thousands bands as
					// ExecuteScript cases 23 and 24, minus income.
					for (var i = 0; i < customerSlot_.Length; i++) {
						if (customerSlot_ [i] == -1)
							continue;
						var x = false;
						var k = characters_ [customerSlot_ [i]];
						if (filter < 1000) {
							x = k.id_ == (filter % 1000);
						} else if (filter < 2000) {
							x = k.customerZone_ == (filter % 1000);
						} else if (filter < 3000) {
							x = k.age_ == (filter % 1000);
						} else if (filter < 4000) {
							x = k.gender_ == (filter % 1000);
						}
						if (x) {
							u++;
						}
					}
					if (pos < terms.Length)
						num = u;
					else
						b = 1 <= u;
				}
				break;
			case 26:
				{
					var ef = efficacyData_ [terms [pos++]];
					if (pos < terms.Length) {
						// The rank is read from the building of scriptArgMapChip_, which has to be
						// set before this term is evaluated.
						var b1 = scriptArgMapChip_.GetBuilding (true);
						num = b1.efficacies_ [ef.id_];
					} else
						b = ef.state_ == EfficacyData.STATE_FINDED;
				}
				break;
			case 27:
				{
	          var md = scriptArgMapChip_.GetModel();
	          num = md.itemUseNum_[terms[pos++]];
				}
				break;
			case 28:
				{
					b = (guideBookData_ [terms [pos++]]).state_ == GuideBookData.STATE_FINDED;
				}
				break;
			case 29:
				{
					b = (guideBookData_ [terms [pos++]]).entry_;
				}
				break;
			case 30:
				{
					var filter = terms [pos++];
					// Below 1000 the filter names one character, whose popularity counts only if
					// it is found. Otherwise popularity is summed over found normal customers in
					// the zone, age or gender band, and 4000 or more sums nothing.
					if (filter < 1000) {
						var kc = characters_ [filter];
						if (kc.state_ == Character.STATE_FINDED)
							num = kc.popularity_;
					} else {
						var u = filter % 1000;
						var i = 0;
						while (i < characters_.Length) {
							var kc = characters_ [i];
							if (kc.CheckNormalCustomer() == false) {
								++i;
								continue;
							}
							if (kc.state_ == Character.STATE_UNFINDED) {
								++i;
								continue;
							}
							if (filter < 2000) {
								if (kc.customerZone_ == (u)) {
									num += (kc.popularity_);
								}
							} else if (filter < 3000) {
								if (kc.age_ == (u)) {
									num += (kc.popularity_);
								}
							} else if (filter < 4000) {
								if (kc.gender_ == (u)) {
									num += (kc.popularity_);
								}
							}
							++i;
						}
					}
				}
				break;
			case 31:
				{
					num = GetHotelPopularity ();
				}
				break;
			case 32:
				{

					if (Config.DEBUG) {
						Log.Info ("この機能は使えないよ");
					}
					// -1 means no visit value is set. The term then returns false at once, before
					// negation is applied, so a negated term fails too.
					if (scriptArgVisitMoney_ == -1)
						return false;
					num = scriptArgVisitMoney_;
				}
				break;
			case 33:
				{
					if (scriptArgVisitSatisfaction_ == -1)
						return false;
					num = scriptArgVisitSatisfaction_;
				}
				break;
			case 34:
				{
					num = map_.modelTable_ [terms [pos++]].Size ();
				}
				break;
			case 35:
				{
					// Passes when Random(ZLOW) is below terms[2].
					b = (Random (ZLOW) < terms [pos++]);
				}
				break;
			case 36:
				{
					num = scriptArgEstimation_;
				}
				break;
			case 37:
				{
				}
				break;
			}
			// Range check: num must be at least terms[pos], and at most terms[pos + 1] when
			// present. A money term {0, 1, 100, 500} passes for 100 to 500, and {0, 1, 100} for
			// 100 or more. A case that already set b false skips this check.
			if (b && (pos < terms.Length))
				b = (terms [pos] <= num) && ((terms.Length <= pos + 1)
				|| (num <= terms [pos + 1]));
			// Negation is applied after the range check.
			if (terms [0] == 1) {
				b = !b;
			}
			if (!b)
				return false;
			return true;
		}

		/// <summary>
		/// Finds the table holding this exact array, compared by reference, and returns the band
		/// base plus the index. Bands: event exec 0, item exec 1000, item purchase 2000, invest
		/// find, invest, finish, success and failure 3000 to 7000, efficacy find 8000, trophy 9000,
		/// hint 10000, character special 11000. Item 12's purchase script gives 2012. Returns -1
		/// when nothing matches. Indexes must stay below 1000 to decode correctly.
		/// </summary>
		public int GetDelayId (int[][] script)
		{
			for (int i = 0; i < eventData_.Length; i++) {
				if (eventData_ [i] == null)
					continue;
				// Because the comparison is by reference, a null script matches the first entry
				// whose script is also null.
				if (script == eventData_ [i].execsScript_) {
					return 0 + i;
				}
			}
			for (int i = 0; i < itemData_.Length; i++) {
				if (itemData_ [i] == null)
					continue;
				if (script == itemData_ [i].execsScript_) {
					return 1000 + i;
				}
				if (script == itemData_ [i].purchaseScript_) {
					return 2000 + i;
				}
			}
			for (int i = 0; i < investData_.Length; i++) {
				if (investData_ [i] == null)
					continue;
				if (script == investData_ [i].findScript_) {
					return 3000 + i;
				} else if (script == investData_ [i].investScript_) {
					return 4000 + i;
				} else if (script == investData_ [i].finishScript_) {
					return 5000 + i;
				} else if (script == investData_ [i].successScript_) {
					return 6000 + i;
				} else if (script == investData_ [i].failureScript_) {
					return 7000 + i;
				}
			}
			for (int i = 0; i < efficacyData_.Length; i++) {
				if (script == efficacyData_ [i].findScript_) {
					return 8000 + i;
				}
			}
			for (int i = 0; i < guideBookData_.Length; i++) {
				if (script == guideBookData_ [i].trophyScript_) {
					return 9000 + i;
				}
				if (script == guideBookData_ [i].hintScript_) {
					return 10000 + i;
				}
			}
			for (int i = 0; i < characters_.Length; i++) {
				if (script == characters_ [i].specialExecScript_) {
					return 11000 + i;
				}
			}
			if (Config.PRINT) {
				Log.Info ("getDelayId:" + (-1));
			}
			return -1;
		}

		/// <summary>
		/// Reverses GetDelayId: the thousands band picks the table and delayId % 1000 the index, so
		/// 4003 returns investData_[3].investScript_. Values of 12000 or more return null.
		/// </summary>
		public int[][] GetDelayScript (int delayId)
		{
			int n = delayId % 1000;
			if (delayId < 1000) {
				return eventData_ [n].execsScript_;
			} else if (delayId < 2000) {
				return itemData_ [n].execsScript_;
			} else if (delayId < 3000) {
				return itemData_ [n].purchaseScript_;
			} else if (delayId < 4000) {
				return investData_ [n].findScript_;
			} else if (delayId < 5000) {
				return investData_ [n].investScript_;
			} else if (delayId < 6000) {
				return investData_ [n].finishScript_;
			} else if (delayId < 7000) {
				return investData_ [n].successScript_;
			} else if (delayId < 8000) {
				return investData_ [n].failureScript_;
			} else if (delayId < 9000) {
				return efficacyData_ [n].findScript_;
			} else if (delayId < 10000) {
				return guideBookData_ [n].trophyScript_;
			} else if (delayId < 11000) {
				return guideBookData_ [n].hintScript_;
			} else if (delayId < 12000) {
				return characters_ [n].specialExecScript_;
			} else
				return null;
		}

		/// <summary>
		/// Pushes the form onto the form manager above its current form and returns the manager's
		/// result.
		/// </summary>
		public bool Push (bririlin.unity.form.FormBase form)
		{
			global::form.FormManager fm = global::form.FormManager.GetInstance ();
			return fm.Push (fm.GetCurrentForm (), form);
		}

		/// <summary>
		/// Effect records are {kind, x, y, value, age}. Age starts at 0 and UpdateEffect raises it
		/// on each call.
		/// </summary>
		public void AddEffectSurplus (int x, int y, int value)
		{
			effect_.AddElement (new int[]{
				EFF_SURPLUS,
				x,
				y,
				value,
				0
			});
		}

		public void AddEffectSatisfactionUp (int x, int y, int value)
		{
			effect_.AddElement (new int[]{
				EFF_SATISFACTION_UP,
				x,
				y,
				value,
				0
			});
		}

		public void AddEffectSatisfactionDown (int x, int y, int value)
		{
			effect_.AddElement (new int[]{
				EFF_SATISFACTION_DOWN,
				x,
				y,
				value,
				0
			});
		}

		/// <summary>
		/// These records have zero position and carry the character in element 5. DrawEffect has no
		/// branch for these kinds, so here they are only aged and removed.
		/// </summary>
		public void AddEffectEstimationUp (int value,int chara)
		{
			effect_.AddElement (new int[]{
				EFF_ESTIMATION_UP,
				0,
				0,
				value,
				0,
				chara
			});
		}

		public void AddEffectEstimationDown (int value,int chara)
		{
			effect_.AddElement (new int[]{
				EFF_ESTIMATION_DOWN,
				0,
				0,
				value,
				0,
				chara
			});
		}

		public void AddEffectPopularityUp (int value,int chara)
		{
			effect_.AddElement (new int[]{
				EFF_POPULARITY_UP,
				0,
				0,
				value,
				0,
				chara
			});
		}

		public void AddEffectPopularityDown (int value,int chara)
		{
			effect_.AddElement (new int[]{
				EFF_POPULARITY_DOWN,
				0,
				0,
				value,
				0,
				chara
			});
		}

		public void AddEffectPRPoint (int x, int y, int value)
		{
			effect_.AddElement (new int[]{ EFF_PR,
				x,
				y,
				value,
				0
			});
		}

		/// <summary>
		/// Age starts at -wait. The mark is drawn only from age 0 and removed at age 20, so with
		/// wait 5 it waits 5 updates, then shows for 20.
		/// </summary>
		public void AddEffectLevelUp (int x, int y, int wait,int chara)
		{
			effect_.AddElement (new int[]{
				EFF_LEVELUP,
				x,
				y,
				0,
				(-wait),
				chara
			});
		}

		public void DrawEffect (Graphics g, int camX, int camY)
		{
			for (int i = 0; i < effect_.Size (); i++) {
				int[] eff = (int[])effect_.ElementAt (i);
				if (eff [0] == EFF_SURPLUS) {
					int m = eff [3];
					// When the currency setting is 1, the amount is divided by ZLOW before
					// drawing.
					if (sysSave_.ints [SYSSAVEI_CURRENCY] == 1)
						m /= ZLOW;
					int x = eff [1] - camX;
					// The amount rises from y as age grows, using Graph.Easing, and is shifted 2
					// pixels up and into camera space.
					int y = (eff [2] - Graph.Easing (2, 10, 4, eff [4], ZLOW))
					        - 2
					        - camY;
					DrawMoney (g, x, y, m, Graphics.HCENTER);
				} else if (eff [0] == EFF_SATISFACTION_UP) {
					// The vertical offset is ((age - 10)^2 - ZLOW) / 10 - 10, which is symmetric
					// around age 10. The same curve is used for satisfaction, PR and level-up
					// marks.
					int y1 = eff [2] + (((eff [4] - 10) * (eff [4] - 10)) - ZLOW) / 10 - 10;
					resCom_.DrawSeb (g, eff [1] - 10 - camX,
						(y1) - camY,
						RESCOM_SEB_SMILE, 0);
					DrawNumImage (g, RESCOM_SEB_NUM11, eff [3], eff [1] + 4 - camX, (y1) - camY + 4);
				} else if (eff [0] == EFF_SATISFACTION_DOWN) {
					int y1 = eff [2] + (((eff [4] - 10) * (eff [4] - 10)) - ZLOW) / 10 - 10;
					resCom_.DrawSeb (g, eff [1] - 10 - camX,
						(y1) - camY,
						RESCOM_SEB_SMILE, 1);
					DrawNumImage (g, RESCOM_SEB_NUM11, eff [3], eff [1] + 4 - camX, (y1) - camY + 4);
				} else if (eff [0] == EFF_PR) {
					int y1 = eff [2] + (((eff [4] - 10) * (eff [4] - 10)) - ZLOW) / 10 - 10;
					resCom_.DrawSeb (g, eff [1] - camX, (y1) - camY,
						RESCOM_SEB_SMILE, 0);
				} else if (eff [0] == EFF_LEVELUP) {
					// Drawn only once the start delay has passed and SearchHumanId finds a human
					// with id eff[5].
					if (0 <= eff[4]) {
					Human h = SearchHumanId(eff[5]);
					if (h != null) {
						int y1 = eff[2] + (((eff[4] - 10) * (eff[4] - 10)) - ZLOW) / 10 - 10;
						resCom_.DrawSeb(g, eff[1] - camX, (y1) - camY, RESCOM_SEB_LEVELUP, 0);
					} }
				}
			}
		}

		public void DrawMoney (Graphics g, int x, int y, int value)
		{
			DrawMoney (g, x, y, value, 17, RESCOM_SEB_NUM13);
		}

		public int DrawMoney (Graphics g, int x, int y, int value, int anchor)
		{
			return DrawMoney (g, x, y, value, anchor, RESCOM_SEB_NUM13);
		}

		public int DrawMoney (Graphics g, int x, int y, int value, int anchor, int seb)
		{
			return DrawMoney (g, x, y, value, anchor, seb, true);
		}

		/// <summary>
		/// Draws value as sprite digits with thousands separators and returns the x where the
		/// digits begin, after anchoring and the currency mark. The shorter overloads fill in
		/// anchor, sprite set RESCOM_SEB_NUM13 and the currency mark.
		/// </summary>
		public int DrawMoney (Graphics g, int x, int y, int value, int anchor, int seb, bool yenMark)
		{
			int spe = -1;
			// For positive values in the NUM13 set, spe is the last i, up to 6, for which value
			// divides by ZLOW * 10^i. m1 then drops spe + 2 trailing digits plus their separators,
			// which a suffix frame replaces. spe 1 drops 4 characters: three digits and one comma.
			if (0 < value && seb == RESCOM_SEB_NUM13) {
				var pow = ZLOW;
				for (int i = 0; i < 7; i++) {
					if (value % pow == 0)
						spe = i;
					else
						break;
					pow *= 10;
				}
			}
			int m1 = 0;
			if (spe != -1) {
				m1 = spe + 2 + (spe + 2) / 3;
			}
			int width = 0;
			if (yenMark)
				width = 9;
			int len = 0;
			int n = 0;
			int m = value;
			// Digits are written least significant first into drawMoney_tmp1, with a comma after
			// every three, then reversed into drawMoney_tmp2. Zero produces no digits.
			while (m != 0) {
				if (0 < len && len % 3 == 0) {
					drawMoney_tmp1[n++] = ',';
				}
				drawMoney_tmp1[n] = ('0' + (m % 10));
				m /= 10;
				len++;
				n++;
			}
			for (int i = 0; i < n; i++) {
				drawMoney_tmp2[i] = (drawMoney_tmp1[n - i - 1]);
			}
			width += (len * 8);
			// Only the first matching anchor flag applies. Flags 32 and 0x40 shift y only when no
			// horizontal flag is set. Width still counts the digits dropped by m1.
			if ((anchor & Graphics.HCENTER) != 0) {
				x -= width / 2;
			} else if ((anchor & Graphics.RIGHT) != 0) {
				x -= width;
			} else if ((anchor & 32) != 0) {
				y -= 5;
			} else if ((anchor & 0x40) != 0) {
				y -= 10;
			}
			// For languages other than ja-JP and en-US, centered amounts move 10 pixels further
			// left, and the currency frame is drawn after the digits instead of before.
			if (Language.GetLanguageCode () != "ja-JP" &&
			    Language.GetLanguageCode () != "en-US" && (anchor & Graphics.HCENTER) != 0) {
				x -= 10;
			}
			n -= m1;
			if (yenMark) {
				if (Language.GetLanguageCode () != "ja-JP" &&
				    Language.GetLanguageCode () != "en-US") {
					resCom_.seb [RESCOM_SEB_NUM13].DrawFrame (g, x + width + 3, y, resCom_.img, 13, -1);
				} else {
					// The currency setting picks frame 11 or frame 12.
					if (sysSave_.ints [SYSSAVEI_CURRENCY] == 0) {
						resCom_.seb [RESCOM_SEB_NUM13].DrawFrame (g, x, y, resCom_.img, 11, -1);
					} else {
						resCom_.seb [RESCOM_SEB_NUM13].DrawFrame (g, x, y, resCom_.img, 12, -1);
					}
				}
				x += 11;
			}

			var startX = x;
			bool flag = false;
			for (int i = 0; i < n; i++) {
				var c = ((char)drawMoney_tmp2 [i]);
				// A comma draws nothing and takes no width. Frame 10 is drawn 2 pixels left of the
				// next digit, and each digit advances 8 pixels.
				if (c == ',') {
					flag = true;
				} else {
					resCom_.seb [seb].DrawFrame (g, x, y, resCom_.img, c - '0', -1);
					if (flag) {
						resCom_.seb [seb].DrawFrame (g, x - 2, y, resCom_.img, 10, -1);
						flag = false;
					}
					x += 8;
				}
			}

			// Draws the suffix frame for the dropped trailing digits.
			if (spe != -1) {
				resCom_.seb [RESCOM_SEB_NUM13_OPT].DrawFrame (g, x, y, resCom_.img, spe, -1);
			}
			return startX;
		}

		/// <summary>
		/// Walks backward so removals do not skip records. Level-up records are removed at age 20,
		/// and others on the update that takes their age past 20.
		/// </summary>
		public void UpdateEffect ()
		{
			for (int i = effect_.Size () - 1; i >= 0; i--) {
				int[] eff = (int[])effect_.ElementAt (i);
				++eff [4];
				if ((eff [0] == EFF_LEVELUP) && (20 <= eff [4])) {
					effect_.RemoveElementAt (i);
					continue;
				}
				if ((20 < eff [4]))
					effect_.RemoveElementAt (i);
			}
		}
	}
}
