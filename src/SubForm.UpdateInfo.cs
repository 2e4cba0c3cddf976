/*
 * Runs one frame of input handling for the SubForm screen variants. Update2 picks the branch for
 * type_ and reads key repeat and pulse state from canvas_. It moves select_, page_ and
 * scrollValue_, and returns the result of Push or Pop when a child form opens or this screen
 * closes. Children whose outcome matters are kept in dialog_; on a later frame the parent reads
 * dialog_.result_, chara_ or dialogId_, then clears dialog_ or pops as well. Many branches also
 * change shared game state in apdat_, such as money, stock, customer slots, investments, guide
 * book entries and new_ flags, and they fire events or scripts through it.
 */
using System;
using java.util;
using java.lang;
using bririlin.unity.util;
using bririlin.unity.graph;
using game;
using main;
using data;

namespace form
{
    public partial class SubForm : MyFormBase
    {
        /// <summary>
        /// Exactly one type_ branch runs per call. frame_ is reused by the branches either as a
        /// counter that wraps from 19 back to 0 or as an open-ended timer that a branch resets
        /// itself.
        /// </summary>
        private bool Update2()
        {
            if (type_ == TYPE_HOTEL_INFO)
            {
                // A non-null dialog_ means the lodging group list pushed from this screen has come
                // back. A result_ of 1 closes this screen too, and any other result just drops the
                // reference.
                if (dialog_ != null)
                {
                    // TYPE_LODGING_GROUP_LIST sets result_ to 1 once its own child has started a
                    // catch, so a 1 here unwinds the whole chain back to the game.
                    if (dialog_.result_ == 1)
                    {
                        return Pop();
                    }
                    else
                    {
                        dialog_ = null;
                    }
                }

                frame_ = (frame_ + 1) % 20;
                int oldPage = page_;
                if (canvas_.CheckKeyRepeat(MyForm.KEY_LEFT))
                {
                    // Adding HOTELINFOPAGE_END before the modulo keeps the value non-negative, so
                    // moving left from page 0 lands on HOTELINFOPAGE_END - 1 instead of -1.
                    page_ = (page_ - 1 + HOTELINFOPAGE_END) % HOTELINFOPAGE_END;
                }
                else if (canvas_.CheckKeyRepeat(MyForm.KEY_RIGHT))
                {
                    // The added HOTELINFOPAGE_END cancels out in the modulo, so the last page
                    // moves right to page 0.
                    page_ = (page_ + 1 + HOTELINFOPAGE_END) % HOTELINFOPAGE_END;
                }

                // A page change resets the cursor and scroll, so a position from the previous page
                // never indexes a shorter list on the new one.
                if (oldPage != page_)
                {
                    select_ = 0;
                    scrollValue_ = 0;
                }

                int num;
                if (page_ == HOTELINFOPAGE_MAIN)
                {
                    // The main page has three entries, and select_ wraps within 0..2 in both
                    // directions.
                    num = 3;
                    if (canvas_.CheckKeyRepeat(MyForm.KEY_UP))
                    {
                        select_ = (select_ - 1 + num) % num;
                    }
                    if (canvas_.CheckKeyRepeat(MyForm.KEY_DOWN))
                    {
                        select_ = (select_ + 1) % num;
                    }
                    // Only entry 1 is kept in dialog_, because only the lodging group list's
                    // result_ is inspected above. Entries 0 and 2 are pushed without a reference
                    // and need no follow-up.
                    if (canvas_.CheckKeyPulse(AppData.PAD_SELECT))
                    {
                        if (select_ == 0)
                        {
                            return Push(new SubForm(TYPE_MOOD_TOP10));
                        }
                        if (select_ == 1)
                        {
                            dialog_ = new SubForm(TYPE_LODGING_GROUP_LIST);
                            return Push(dialog_);
                        }
                        if (select_ == 2)
                        {
                            return Push(new SubForm(TYPE_UPKEEP));
                        }
                    }
                }
                else if (page_ == HOTELINFOPAGE_REPORT)
                {
                    // The report page uses ScrollControl with a two-entry list and a window of
                    // one.
                    ScrollControl(2, 1);
                }
                else if (page_ == HOTELINFOPAGE_LOG)
                {
                    if (canvas_.CheckKeyRepeat(MyForm.KEY_UP))
                    {
                        // The upper bound is log size + 1 - SHOW_LOG_H, which allows one row of
                        // scroll past the last entry. Example: 10 log entries and a window of 6
                        // give scrollValue_ a range of 0..5.
                        scrollValue_ = AppData.Clamp(scrollValue_ - 1, 0, apdat_.lodgingLog_.Size() + 1 - SHOW_LOG_H);
                    }
                    else if (canvas_.CheckKeyRepeat(MyForm.KEY_DOWN))
                    {
                        scrollValue_ = AppData.Clamp(scrollValue_ + 1, 0, apdat_.lodgingLog_.Size() + 1 - SHOW_LOG_H);
                    }
                }

                // This check is reached only when no push returned above, so a selection made on
                // the same frame takes priority over closing.
                if (apdat_.IsPushSoftLabel(AppData.SOFT_MODORU))
                {
                    return Pop();
                }
            }
            else if (type_ == TYPE_CUSTOMER_LIST)
            {
                // Applies the pick from the TYPE_CUSTOMER_TARGET child. A result_ of 0 means it
                // was confirmed, and the child's chara_ is either the chosen character or null to
                // empty the slot.
                if (dialog_ != null)
                {
                    if (dialog_.result_ == 0)
                    {
                        Character selectChara = dialog_.chara_;
                        if (selectChara != null)
                        {
                            // If the chosen character already sits in another slot, that slot
                            // receives this slot's old value, so the two swap and no id ever
                            // appears twice. Example: slots [3,7,-1], select_ 2, pick id 7: find
                            // is 1, slot 1 becomes -1, slot 2 becomes 7, giving [3,-1,7].
                            int find = AppData.SearchInteger(apdat_.customerSlot_, selectChara.id_);
                            if (find != -1)
                            {
                                apdat_.customerSlot_[find] = apdat_.customerSlot_[select_];
                            }
                            apdat_.customerSlot_[select_] = selectChara.id_;
                        }
                        else
                        {
                            // -1 marks an empty slot. The same sentinel is tested below before
                            // characters_ is indexed.
                            apdat_.customerSlot_[select_] = -1;
                        }
                    }
                    // dialog_ is cleared on every return, so a cancelled pick leaves the slots
                    // exactly as they were.
                    dialog_ = null;
                }

                frame_ = (frame_ + 1) % 20;
                if (canvas_.CheckKeyRepeat(MyForm.KEY_LEFT))
                {
                    // The cursor moves over the slots horizontally and wraps at both ends. The
                    // length is added first so the index stays non-negative.
                    select_ = (select_ - 1 + apdat_.customerSlot_.Length) % apdat_.customerSlot_.Length;
                }
                if (canvas_.CheckKeyRepeat(MyForm.KEY_RIGHT))
                {
                    select_ = (select_ + 1) % apdat_.customerSlot_.Length;
                }

                if (canvas_.CheckKeyPulse(AppData.PAD_SELECT))
                {
                    // Slot values are indices into characters_, or -1. The child receives the
                    // current occupant, or null, in chara_. This lets it allow a re-pick of that
                    // same character while rejecting one that is assigned elsewhere.
                    int selectChara = apdat_.customerSlot_[select_];
                    Character chara = null;
                    if (selectChara != -1)
                    {
                        chara = apdat_.characters_[selectChara];
                    }
                    dialog_ = new SubForm(TYPE_CUSTOMER_TARGET);
                    dialog_.chara_ = chara;
                    return Push(dialog_);
                }

                if (apdat_.IsPushSoftLabel(AppData.SOFT_MODORU))
                {
                    return Pop();
                }
            }
            else if (type_ == TYPE_CUSTOMER)
            {
                int oldPage = page_;
                // This screen has two pages. Paging is enabled only when human_ is set.
                int num = 2;
                if (human_ != null)
                {
                    if (canvas_.CheckKeyRepeat(MyForm.KEY_LEFT))
                    {
                        page_ = (page_ - 1 + num) % num;
                    }
                    if (canvas_.CheckKeyRepeat(MyForm.KEY_RIGHT))
                    {
                        page_ = (page_ + 1) % num;
                    }
                }

                // Scroll state resets only on arriving at page 1, the action record list, not on
                // going back to page 0.
                if (oldPage != page_ && page_ == 1)
                {
                    select_ = 0;
                    scrollValue_ = 0;
                }

                if (page_ == 1)
                {
                    // As with the lodging log, the +1 allows one row of scroll past the final
                    // record. Example: 4 records and SHOW_ACTREC_H of 3 allow scrollValue_ 0..2.
                    int num2 = human_.actionRecord_.Size() + 1;
                    
                    if (canvas_.CheckKeyRepeat(MyForm.KEY_UP))
                    {
                        scrollValue_ = AppData.Clamp(scrollValue_ - 1, 0, num2 - SHOW_ACTREC_H);
                    }
                    else if (canvas_.CheckKeyRepeat(MyForm.KEY_DOWN))
                    {
                        scrollValue_ = AppData.Clamp(scrollValue_ + 1, 0, num2 - SHOW_ACTREC_H);
                    }
                }

                // Both the soft label and the select pad close this screen; neither changes any
                // state first.
                if (apdat_.IsPushSoftLabel(AppData.SOFT_MODORU))
                {
                    return Pop();
                }
                if (canvas_.CheckKeyPulse(AppData.PAD_SELECT))
                {
                    return Pop();
                }
            }
            else if (type_ == TYPE_VIDEO)
            {
                // These viewing variants handle nothing per frame except closing through the
                // SOFT_MODORU label.
                if (apdat_.IsPushSoftLabel(AppData.SOFT_MODORU))
                {
                    return Pop();
                }
            }
            else if (type_ == TYPE_VIDEO_END)
            {
                if (apdat_.IsPushSoftLabel(AppData.SOFT_MODORU))
                {
                    return Pop();
                }
            }
            else if (type_ == TYPE_EFFORT)
            {
                if (apdat_.IsPushSoftLabel(AppData.SOFT_MODORU))
                {
                    return Pop();
                }
            }
            else if (type_ == TYPE_EFFORT_END)
            {
                if (apdat_.IsPushSoftLabel(AppData.SOFT_MODORU))
                {
                    return Pop();
                }
            }
            else if (type_ == TYPE_SHUOMING)
            {
                if (apdat_.IsPushSoftLabel(AppData.SOFT_MODORU))
                {
                    return Pop();
                }
            }
            else if (type_ == TYPE_CUSTOMER_TARGET)
            {
                // pop defers the close so that the new_ clearing further down runs on both the
                // confirm path and the back path.
                bool pop = false;
                // list1_ holds character indices, and a -1 entry stands for choosing no one.
                ScrollControl(list1_.Length, SHOW_CUSTOMER_TARGET_H);
                if (canvas_.CheckKeyPulse(AppData.PAD_SELECT))
                {
                    // A character already assigned to some slot is accepted only when it is the
                    // current occupant passed in through chara_. Any other assigned character
                    // shows a message dialog and keeps this form open.
                    if (list1_[select_] != -1)
                    {
                        int find = AppData.SearchInteger(apdat_.customerSlot_, list1_[select_]);
                        if (chara_ != apdat_.characters_[list1_[select_]] && find != -1)
                        {
                            return Push(MakeDialog("既に設定されています"));
                        }
                    }
                    // Choosing the -1 entry leaves chara_ null, which the customer list treats as
                    // emptying the slot.
                    chara_ = null;
                    if (list1_[select_] != -1)
                    {
                        chara_ = apdat_.characters_[list1_[select_]];
                    }
                    // TYPE_CUSTOMER_LIST looks for a result_ of 0. The back path leaves result_
                    // unchanged, so no slot is written.
                    result_ = 0;
                    pop = true;
                }
                else if (apdat_.IsPushSoftLabel(AppData.SOFT_MODORU))
                {
                    pop = true;
                }
                else if (canvas_.CheckKeyRepeat(MyForm.KEY_LEFT))
                {
                    // Left and right toggle between two pages. Adding 2 keeps the modulo
                    // non-negative.
                    page_ = (page_ - 1 + 2) % 2;
                }
                else if (canvas_.CheckKeyRepeat(MyForm.KEY_RIGHT))
                {
                    page_ = (page_ + 1) % 2;
                }

                if (pop)
                {
                    // list2_ is indexed in step with list1_. Entries with a positive value get
                    // their character's new_ flag cleared on close, and -1 entries are skipped
                    // because they have no character.
                    for (int i = 0; i < list2_.Length; i++)
                    {
                        if (list2_[i] > 0 && list1_[i] != -1)
                        {
                            apdat_.characters_[list1_[i]].new_ = false;
                        }
                    }
                    return Pop();
                }
            }
            else if (type_ == TYPE_PURCHASE)
            {
                // While a child in dialog_ reports result_ 0, this branch returns before handling
                // any input. Any other result clears dialog_.
                if (dialog_ != null)
                {
                    if (dialog_.result_ == 0)
                    {
                        return true;
                    }
                    else
                    {
                        dialog_ = null;
                    }
                }

                frame_ = (frame_ + 1) % 20;
                // ScrollControl is skipped for an empty list, and select is ignored for one as
                // well.
                if (ary1_.Size() > 0)
                {
                    ScrollControl(ary1_.Size(), SHOW_TRADE_H);
                }

                if (canvas_.CheckKeyPulse(AppData.PAD_SELECT))
                {
                    if (ary1_.Size() > 0)
                    {
                        // ary1_ holds boxed JInteger ids that index itemData_. They are read in
                        // on-screen order through select_.
                        ItemData itemData = apdat_.itemData_[((JInteger)ary1_.ElementAt(select_)).IntValue()];

                        int purchaseCost = itemData.GetPurchaseCost();
                        // Money is compared with the cost before anything changes, so a refusal
                        // leaves money, stock and price untouched.
                        if (apdat_.save_.lngs[AppData.SAVEL_MONEY] < purchaseCost)
                        {
                            return Push(MakeDialog("お金が足りません"));
                        }
                        // The money is deducted and recorded as an outgoing report entry of the
                        // same amount.
                        apdat_.SubMoney(purchaseCost);
                        apdat_.AddReport(AppData.REPORTTYPE_OUT, AppData.REPORT_PURCHASE, purchaseCost);

                        // buyNum_ counts units of this item bought so far. saleNum_ drops by one
                        // per purchase but never below zero, and reaching zero removes the item
                        // from the list below.
                        itemData.buyNum_++;
                        if (itemData.saleNum_ > 0) itemData.saleNum_--;

                        // Only items in the ITEM category add to stock_. Purchases in other
                        // categories leave stock_ alone in this method.
                        if (itemData.category_ == CategoryData.ID_ITEM)
                        {
                            apdat_.stock_[itemData.id_]++;
                        }

                        // totalNum is the sum of buyNum_ over every item, including the unit just
                        // bought. It drives both the price multiplier and the event thresholds
                        // below.
                        int totalNum = 0;
                        for (int i = 0; i < apdat_.itemData_.Length; i++)
                        {
                            if (apdat_.itemData_[i].buyNum_ > 0) totalNum += apdat_.itemData_[i].buyNum_;
                        }
                        // Buying raises this item's price by PURCHASE_RAISE. The raise is doubled
                        // once total purchases reach 200, quadrupled at 250 and multiplied by six
                        // at 300. Example: a raise of 500 with totalNum 260 adds 2000.
                        if (itemData.purchaseData_[ItemData.PURCHASE_RAISE] > 0)
                        {
                            int raise = itemData.purchaseData_[ItemData.PURCHASE_RAISE];
                            if (totalNum >= 300)
                            {
                                raise *= 6;
                            }
                            else if (totalNum >= 250)
                            {
                                raise *= 4;
                            }
                            else if (totalNum >= 200)
                            {
                                raise *= 2;
                            }
                            // The price is capped at 10000000 and then truncated down to a
                            // multiple of MONEY_MINIMUM_FIG. Example: with a figure of 100, 12345
                            // becomes 12300.
                            itemData.price_ = AppData.ClampMax(itemData.price_ + raise, 10000000);
                            itemData.price_ = itemData.price_ / AppData.MONEY_MINIMUM_FIG * AppData.MONEY_MINIMUM_FIG;
                        }

                        //remake
                        if (itemData.saleNum_ == 0)
                        {
                            // Iterating backwards keeps the remaining indices valid while elements
                            // are removed. Every occurrence of the sold-out id is taken out.
                            for (int i = ary1_.Size() - 1; i >= 0; i--)
                            {
                                int id = ((JInteger)ary1_.ElementAt(i)).IntValue();
                                if (id == itemData.id_)
                                {
                                    ary1_.RemoveElementAt(i);
                                }
                            }
                        }

                        // The script's return value is used below. When it is null, the
                        // purchase-finish and second pumpkin events may fire.
                        SubForm returnData = apdat_.ExecuteScript(itemData.purchaseScript_, true, null, null, 0);

                        if (ary1_.Size() != 0)
                        {
                            // After a removal the cursor may point past the end, so it is pulled
                            // back to the last entry and the scroll window is recalculated.
                            select_ = AppData.ClampMax(select_, ary1_.Size() - 1);
                            ScrollUpdate(ary1_.Size(), SHOW_TRADE_H);
                            // The event depends on SAVEI_ARRIVAL_MAX. At 0, PUMPKIN_INVEST fires
                            // once totalNum reaches 55, whatever the script returned. At 1,
                            // PUMPKIN_INVEST2 fires at 150, but only when the script returned
                            // null. In every other case, including an event already seen,
                            // PURCHASE_FINISH fires when the script returned null.
                            if (apdat_.save_.ints[AppData.SAVEI_ARRIVAL_MAX] == 0 && !apdat_.CheckAlreadyEvent(AppData.EVENT_PUMPKIN_INVEST) && totalNum >= 55)
                            {
                                apdat_.ExecEvent(AppData.EVENT_PUMPKIN_INVEST);
                            }
                            else if (apdat_.save_.ints[AppData.SAVEI_ARRIVAL_MAX] == 1 && !apdat_.CheckAlreadyEvent(AppData.EVENT_PUMPKIN_INVEST2) && totalNum >= 150)
                            {
                                if (returnData == null)
                                {
                                    apdat_.ExecEvent(AppData.EVENT_PUMPKIN_INVEST2);
                                }
                            }
                            else
                            {
                                if (returnData == null)
                                {
                                    apdat_.ExecEvent(AppData.EVENT_PURCHASE_FINISH);
                                }
                            }
                        }
                        else
                        {
                            // Buying the last offered item ends the visit. The merchant-out event
                            // fires, new_ is cleared for items marked in list2_, and the form
                            // closes. Here list2_ is indexed by itemData_ index, not by list
                            // position.
                            apdat_.ExecEvent(AppData.EVENT_MERCHANT_OUT);
                            for (int i = 0; i < list2_.Length; i++)
                            {
                                if (list2_[i] > 0)
                                {
                                    apdat_.itemData_[i].new_ = false;
                                }
                            }
                            return Pop();
                        }
                    }
                }
                else if (apdat_.IsPushSoftLabel(AppData.SOFT_MODORU))
                {
                    // Leaving through the soft label fires the merchant-out event only if it has
                    // not already run. The sold-out path above fires it without checking.
                    if (!apdat_.CheckAlreadyEvent(AppData.EVENT_MERCHANT_OUT))
                    {
                        apdat_.ExecEvent(AppData.EVENT_MERCHANT_OUT);
                    }
                    for (int i = 0; i < list2_.Length; i++)
                    {
                        if (list2_[i] > 0)
                        {
                            apdat_.itemData_[i].new_ = false;
                        }
                    }

                    return Pop();
                }
            }
            else if (type_ == TYPE_INVEST_LIST)
            {
                frame_ = (frame_ + 1) % 20;
                ScrollControl(list1_.Length, SHOW_INVEST_H);

                if (canvas_.CheckKeyPulse(AppData.PAD_SELECT))
                {
                    if (list1_.Length > 0)
                    {
                        // Counts the investments on the whole list that are in the develop or
                        // execute state. A found investment can be opened only while fewer than
                        // three are active.
                        int investCount = 0;
                        for (int i = 0; i < list1_.Length; i++)
                        {
                            InvestData investData = apdat_.investData_[list1_[i]];
                            if (investData.state_ == InvestData.STATE_DEVELOP || investData.state_ == InvestData.STATE_EXECUTE)
                            {
                                investCount++;
                            }
                        }

                        InvestData target = apdat_.investData_[list1_[select_]];
                        // Only STATE_FINDED entries react to select. Entries in other states do
                        // nothing.
                        if (target.state_ == InvestData.STATE_FINDED)
                        {
                            if (investCount >= 3)
                            {
                                return Push(MakeDialog("すでに三つ投資しています"));
                            }
                            else
                            {
                                // The detail form receives the same list2_ array reference as this
                                // list, not a copy.
                                dialog_ = new SubForm(TYPE_INVEST_INFO);
                                dialog_.invest_ = apdat_.investData_[list1_[select_]];
                                dialog_.list2_ = list2_;
                                return Push(dialog_);
                            }
                        }
                    }
                }
                else if (apdat_.IsPushSoftLabel(AppData.SOFT_MODORU))
                {
                    // Here list2_ is indexed by investData_ index, while list1_ maps list
                    // positions to those indices.
                    for (int i = 0; i < list2_.Length; i++)
                    {
                        if (list2_[i] > 0)
                        {
                            apdat_.investData_[i].new_ = false;
                        }
                    }
                    return Pop();
                }
            }
            else if (type_ == TYPE_GUIDE_BOOK)
            {
                // The animated counter value1_ runs from 0 up to this target, which is score_
                // scaled by 100.
                long score = guideBook_.score_ * 100;
                frame_++;
                // Phase 0 waits 10 frames, then eases value1_ towards score over divide frames.
                // Small scores use a shorter run: below 10 it is 25 frames, and at 2 or less the
                // later test overrides that to 5.
                if (prizeState_ == 0 && frame_ >= 10)
                {
                    int divide = 50;
                    if (score < 10)
                    {
                        divide = divide / 2;
                    }
                    if (score <= 2)
                    {
                        divide = 5;
                    }
                    // wk counts the frames since the 10-frame delay ended, and it is the time
                    // argument passed to Graph.Easing.
                    int wk = frame_ - 10;
                    value1_ = (int)Graph.Easing(0, score, divide, wk, 60);
                    // The phase ends 10 frames after the easing run, at frame_ = divide + 20.
                    // Example: divide 50 ends at frame 70, and frame_ then restarts from 0 for
                    // phase 1.
                    if (wk >= divide + 10)
                    {
                        prizeState_ = 1;
                        frame_ = 0;

                        apdat_.PlaySe(AppData.RESSOUND_SND_DENKYU);
                        // The explanation talk is set up once per save. The FLAG_EXPL_GUIDEBOOK
                        // bit is tested and then ORed into SAVEI_FLAG, so later results skip it.
                        if (!BitUtil.Check(apdat_.save_.ints[AppData.SAVEI_FLAG], AppData.FLAG_EXPL_GUIDEBOOK))
                        {
                            guideBookExplain_ = true;
                            guideBookExplainFrame_ = 0;
                            apdat_.save_.ints[AppData.SAVEI_FLAG] = apdat_.save_.ints[AppData.SAVEI_FLAG] | AppData.FLAG_EXPL_GUIDEBOOK;
                        }
                    }
                }

                // While the explanation is pending, every frame returns early and no selection is
                // handled. After 40 frames the talk form is pushed and the pending flag is
                // cleared.
                if (guideBookExplain_)
                {
                    if ((guideBookExplainFrame_ += 1) >= 40)
                    {
                        this.Push(MakeTalkForm(0, "なかなか高得点ですね!!<br>スクロールバーを下に移動すれば詳しい投票内容が確認できますよ。", string.Empty));
                        guideBookExplain_ = false;
                    }
                    return true;
                }

                if (prizeState_ == 1)
                {
                    ScrollControl(2, 1);

                    if (canvas_.CheckKeyPulse(AppData.PAD_SELECT))
                    {
                        // A guide book counts as won if its trophy was acquired or it ranks first
                        // now. The current book is therefore counted as soon as its ranking_ is 1.
                        int trophyNum = 0;
                        for (int i = 0; i < apdat_.guideBookData_.Length; i++)
                        {
                            if (apdat_.guideBookData_[i].acquiredTrophy_ || apdat_.guideBookData_[i].ranking_ == 1)
                            {
                                trophyNum++;
                            }
                        }
                        // First place without a trophy yet pushes a TYPE_PRIZE form that carries
                        // qlist1_ and guideBook_; that form pays the prizes and sets
                        // acquiredTrophy_. If this win completes the set, a conquest event fires,
                        // picked by whether CHIP_LBATH_MALE is still unfound. Otherwise the book's
                        // trophy script runs with the player name and book name joined by a tab.
                        if (guideBook_.ranking_ == 1 && !guideBook_.acquiredTrophy_)
                        {
                            SubForm toInsert = new SubForm(TYPE_PRIZE);
                            toInsert.qlist1_ = qlist1_;
                            toInsert.guideBook_ = guideBook_;
                            Push(toInsert);
                            if (trophyNum == apdat_.guideBookData_.Length)
                            {
                                if (apdat_.chipModels_[AppData.CHIP_LBATH_MALE].state_ == ChipModel.STATE_UNFINDED)
                                {
                                    apdat_.ExecEvent(AppData.EVENT_GUIDEBOOK_CONQUEST1);
                                }
                                else
                                {
                                    apdat_.ExecEvent(AppData.EVENT_GUIDEBOOK_CONQUEST2);
                                }
                            }
                            else
                            {
                                apdat_.ExecuteScript(guideBook_.trophyScript_, true, apdat_.save_.strs[AppData.SAVES_NAME] + "\t" + guideBook_.name_);
                            }
                        }
                        else
                        {
                            // Each qlist1_ row is an item id and a count, and an id of -1 marks a
                            // money prize whose amount is in the second column. Item rows become
                            // popup entries. The money goes into the ranking premium event, and a
                            // later -1 row replaces an earlier amount.
                            int assistMoney = 0;
                            for (int i = 0; i < qlist1_.Length; i++)
                            {
                                if (qlist1_[i][0] == -1)
                                {
                                    assistMoney = qlist1_[i][1];
                                }
                                else
                                {
                                    apdat_.AddPopupScriptBuffer(new int[]
                                    {
                                6,
                                qlist1_[i][0],
                                qlist1_[i][1]
                                    }, AppData.POPUP_ASSIST, LT("副賞『<co=000080><0></co>』<1>個獲得", apdat_.itemData_[qlist1_[i][0]].name_ + "\t" + qlist1_[i][1]));
                                }
                            }
                            apdat_.ExecEvent(AppData.EVENT_RANKING_PREMIUM, guideBook_.name_ + "\t" + YEN("円", assistMoney), new int[]
                            {
                        assistMoney
                            });
                            apdat_.ExecEvent(AppData.EVENT_GUIDEBOOK_RESULT, guideBook_.name_ + "\t" + guideBook_.name_);
                        }
                        // A book without FLAG_SPECIAL chains into a new entry. It pushes a
                        // 10-frame wait, fires ENTRY2 when every book counts as won and ENTRY
                        // otherwise, then pushes a TYPE_GUIDEBOOK_ENTRY form.
                        if (!guideBook_.Check(GuideBookData.FLAG_SPECIAL))
                        {
                            Push(MakeWait(10));
                            if (trophyNum >= apdat_.guideBookData_.Length)
                            {
                                apdat_.ExecEvent(AppData.EVENT_GUIDEBOOK_ENTRY2);
                            }
                            else
                            {
                                apdat_.ExecEvent(AppData.EVENT_GUIDEBOOK_ENTRY);
                            }
                            Push(new SubForm(TYPE_GUIDEBOOK_ENTRY));
                        }
                        return Pop();
                    }
                }
            }
            else if (type_ == TYPE_USE_FACILITY)
            {
                // In this variant frame_ is an open-ended timer, and it is reset to 0 at each step
                // change below.
                frame_++;
                if (page_ == 0)
                {
                    // flag stays true only if every list1_ value is zero, and an empty list1_ also
                    // leaves it true. It selects the sound played at frame 40 and the timing that
                    // follows.
                    bool flag = true;
                    for (int i = 0; i < list1_.Length; i++)
                    {
                        if (list1_[i] != 0)
                        {
                            flag = false;
                        }
                    }

                    if (frame_ == 40)
                    {
                        if (!flag)
                        {
                            apdat_.PlaySe(AppData.RESSOUND_SND_SE01);
                        }
                        else
                        {
                            apdat_.PlaySe(AppData.RESSOUND_SND_SE02);
                        }
                    }

                    // When every value is zero, from frame 55 the screen moves on to the bonus
                    // steps if ary1_ has any, or otherwise waits for select to close. When some
                    // value is non-zero, it waits until frame 103 and a select press.
                    if (flag)
                    {
                        if (frame_ >= 55)
                        {
                            if (ary1_.Size() > 0)
                            {
                                frame_ = 0;
                                page_ = 1;
                            }
                            else if (canvas_.CheckKeyPulse(AppData.PAD_SELECT))
                            {
                                return Pop();
                            }
                        }
                    }
                    else if (frame_ >= 103 && canvas_.CheckKeyPulse(AppData.PAD_SELECT))
                    {
                        if (ary1_.Size() == 0)
                        {
                            return Pop();
                        }
                        frame_ = 0;
                        page_ = 1;
                    }
                }
                else if (frame_ >= 1 * 60 && canvas_.CheckKeyPulse(AppData.PAD_SELECT))
                {
                    // Page 1 applies one bonus pair per select press, with at least 60 frames
                    // between them. ary1_ is a flat list of pairs: a boxed type code followed by
                    // an int[][] of index and amount rows.
                    int type = ((JInteger)ary1_.ElementAt(0)).IntValue();
                    int[][] data = (int[][])ary1_.ElementAt(1);
                    if (type == BUILDINFOPAGE_AFFINITY)
                    {
                        for (int i = 0; i < data.Length; i++)
                        {
                            // Affinity rows add their amounts to chipModel_.customerZoneAffinity_
                            // at the given zone index.
                            chipModel_.customerZoneAffinity_[data[i][0]] += data[i][1];
                        }
                    }
                    else if (type == BUILDINFOPAGE_EFFICACY)
                    {
                        for (int i = 0; i < data.Length; i++)
                        {
                            // An efficacy that is still unfound is marked found before its amount
                            // is added to the chip's efficacies_.
                            if (apdat_.efficacyData_[data[i][0]].state_ == EfficacyData.STATE_UNFINDED)
                            {
                                apdat_.SetFindEfficacy(data[i][0], true);
                            }
                            chipModel_.efficacies_[data[i][0]] += data[i][1];
                        }
                    }
                    else if (type == BUILDINFOPAGE_MOOD)
                    {
                        // The mood bonus uses only the first row's amount, and ClampMin keeps
                        // moodBonus_ from going below 0.
                        chipModel_.moodBonus_ = (AppData.ClampMin(chipModel_.moodBonus_ + data[0][1], 0));
                    }
                    // Removes the type and data pair just applied. Once the list is empty, the map
                    // recomputes spring efficacy, mood and affinity, and the form closes.
                    ary1_.RemoveElementAt(0);
                    ary1_.RemoveElementAt(0);
                    if (ary1_.Size() == 0)
                    {
                        apdat_.map_.UpdateSpringEfficacy(false);
                        apdat_.map_.UpdateMood(false);
                        apdat_.map_.UpdateAffinity(false);
                        return Pop();
                    }
                    // Resetting frame_ restarts the 60-frame gap before the next pair can be
                    // applied.
                    frame_ = 0;
                }
            }
            else if (type_ == TYPE_COME_INVITE_CUSTOMER)
            {
                // Advances the seb entry at RESCOM_SEB_PUSH by one frame each update while this
                // form is active.
                apdat_.resCom_.seb[AppData.RESCOM_SEB_PUSH].Frame();

                if (canvas_.CheckKeyPulse(AppData.PAD_SELECT))
                {
                    return Pop();
                }
            }
            else if (type_ == TYPE_USE_ITEM)
            {
                frame_ = (frame_ + 1) % 20;
                ScrollControl(list1_.Length, SHOW_ITEM_H);
                if (canvas_.CheckKeyPulse(AppData.PAD_SELECT))
                {
                    ItemData item = apdat_.itemData_[list1_[select_]];

                    // Stock is checked before anything else. With none left, a message dialog is
                    // shown and no facility form opens.
                    if (apdat_.stock_[item.id_] <= 0)
                    {
                        return Push(MakeDialog("そのｱｲﾃﾑは持っていません"));
                    }
                    // The facility form is set up and one unit is removed from stock_ before it is
                    // pushed, so the item is spent as soon as it is chosen. ClampMin keeps the
                    // stock at 0 or above.
                    dialog_ = new SubForm(TYPE_USE_FACILITY);
                    dialog_.item_ = item;
                    dialog_.mapchip_ = mapchip_;
                    dialog_.chipModel_ = chipModel_;
                    apdat_.stock_[item.id_] = AppData.ClampMin(apdat_.stock_[item.id_] - 1, 0);
                    return Push(dialog_);
                }
                else if (apdat_.IsPushSoftLabel(AppData.SOFT_MODORU))
                {
                    return Pop();
                }
            }
            else if (type_ == TYPE_INVEST_INFO)
            {
                // dialogId_ records which confirmation was shown: 0 for a plain investment and 1
                // when the plan has an inviteChara_. It becomes 2 after the hand-off to the game
                // form, and seeing 2 on a later call closes this screen.
                if (dialog_ != null)
                {
                    // page_ indexes list1_, which holds investData_ indices, so target is the plan
                    // currently displayed.
                    InvestData target = apdat_.investData_[list1_[page_]];
                    if (dialog_.dialogId_ == 2)
                    {
                        dialog_ = null;
                        return Pop();
                    }
                    else if (dialog_.dialogId_ == 1 && dialog_.result_ == 0)
                    {
                        // For id 1, the dialog is relabelled 2, the game form is moved to the top
                        // and given the special command {0, target.id_}. Returning true keeps
                        // dialog_ set, so the id-2 branch pops this form on a later call.
                        dialog_.dialogId_ = 2;
                        formMan_.MoveToTop(apdat_.frmGame_);
                        apdat_.frmGame_.AddCommandSpecial(new int[]
                        {
                            0,
                            target.id_
                        });
                        return true;
                    }
                    else if (dialog_.dialogId_ == 0 && dialog_.result_ == 0)
                    {
                        // Id 0 starts the investment at once through StartInvest, then closes the
                        // screen.
                        dialog_ = null;
                        apdat_.StartInvest(target);
                        return Pop();
                    }
                }

                if (canvas_.CheckKeyRepeat(MyForm.KEY_LEFT))
                {
                    page_ = (page_ - 1 + list1_.Length) % list1_.Length;
                }
                if (canvas_.CheckKeyRepeat(MyForm.KEY_RIGHT))
                {
                    page_ = (page_ + 1) % list1_.Length;
                }

                if (canvas_.CheckKeyPulse(AppData.PAD_SELECT))
                {
                    InvestData target = apdat_.investData_[list1_[page_]];
                    // Investments that are already running, or that cost more than the saved
                    // money, show a message dialog instead of the yes/no confirmation.
                    if (target.state_ == InvestData.STATE_DEVELOP || target.state_ == InvestData.STATE_EXECUTE)
                    {
                        return Push(MakeDialog("すでに投資を行いました"));
                    }
                    if (target.cost_ > apdat_.save_.lngs[AppData.SAVEL_MONEY])
                    {
                        return Push(MakeDialog("お金が足りません"));
                    }
                    dialog_ = MakeDialog(LT("『<0>』計画へ<br><1>を投資します", target.name_ + "\t" + YEN("円", target.cost_)), BUTTONSTR_HAI_IIE);
                    // An inviteChara_ of -1 means no character is involved, so the confirmation
                    // takes the direct-start path.
                    if (target.inviteChara_ == -1)
                    {
                        dialog_.dialogId_ = 0;
                    }
                    else
                    {
                        dialog_.dialogId_ = 1;
                    }
                    return Push(dialog_);
                }
                else if (apdat_.IsPushSoftLabel(AppData.SOFT_MODORU))
                {
                    return Pop();
                }
            }
            else if (type_ == TYPE_UPKEEP)
            {
                frame_ = (frame_ + 1) % 20;

                if (canvas_.CheckKeyRepeat(MyForm.KEY_UP))
                {
                    // The bound is ary1_.Size() - SHOW_UPKEEP_H, with no extra row. Example: 12
                    // rows and a window of 8 allow scrollValue_ 0..4. The soft label is read only
                    // on frames where neither up nor down repeated.
                    this.scrollValue_ = AppData.Clamp(this.scrollValue_ - 1, 0, this.ary1_.Size() - SHOW_UPKEEP_H);
                }
                else if (canvas_.CheckKeyRepeat(MyForm.KEY_DOWN))
                {
                    this.scrollValue_ = AppData.Clamp(this.scrollValue_ + 1, 0, this.ary1_.Size() - SHOW_UPKEEP_H);
                }
                else if (apdat_.IsPushSoftLabel(AppData.SOFT_MODORU))
                {
                    return Pop();
                }
            }
            else if (type_ == TYPE_GUIDEBOOK_LIST || type_ == TYPE_GUIDEBOOK_ENTRY)
            {
                // list1_ is built on the first frame from the indices of STATE_FINDED books. page_
                // is set to the position the manual entry book takes. Example: found books 0, 2
                // and 3 with curEntry 2 give list1_ [0,2,3] and page_ 1. If no index matches,
                // page_ keeps its value.
                if (list1_ == null)
                {
                    Vector tmp = new Vector();
                    int curEntry = apdat_.GetManualEntryGuideBook();
                    for (int i = 0; i < apdat_.guideBookData_.Length; i++)
                    {
                        if (curEntry == i)
                        {
                            page_ = tmp.Size();
                        }
                        if (apdat_.guideBookData_[i].state_ == GuideBookData.STATE_FINDED)
                        {
                            tmp.AddElement(new JInteger(i));
                        }
                    }
                    list1_ = apdat_.IntegerVectorToIntAry(tmp);
                    // list2_ starts as zeros, one per list1_ entry.
                    list2_ = new int[list1_.Length];
                }

                if (dialog_ != null)
                {
                    // A confirmed entry clears votes_ and buildingVotePoints_ on every non-special
                    // book. It also withdraws every other non-special book that was entered, then
                    // calls Entry on the chosen book and fires the entry-finish event with its
                    // name.
                    if (dialog_.result_ == 0)
                    {
                        int selectGuideBook = list1_[page_];
                        for (int tmp = 0; tmp < apdat_.guideBookData_.Length; tmp++)
                        {
                            GuideBookData gbook = apdat_.guideBookData_[tmp];
                            if (!gbook.Check(GuideBookData.FLAG_SPECIAL))
                            {
                                gbook.votes_ = new Vector();
                                gbook.buildingVotePoints_ = new Vector();
                            }
                        }

                        for (int tmp = 0; tmp < apdat_.guideBookData_.Length; tmp++)
                        {
                            GuideBookData gbook = apdat_.guideBookData_[tmp];
                            // The negated condition is true only when tmp is not the selected
                            // book, gbook.entry_ is set and FLAG_SPECIAL is clear. Only those
                            // books lose their entry and reEntryCount_.
                            if (!(tmp == selectGuideBook || !gbook.entry_ || gbook.Check(GuideBookData.FLAG_SPECIAL)))
                            {
                                gbook.entry_ = false;
                                gbook.reEntryCount_ = 0;
                            }
                        }

                        GuideBookData entryData = apdat_.guideBookData_[selectGuideBook];
                        entryData.Entry();
                        apdat_.ExecEvent(AppData.EVENT_GUIDEBOOK_ENTRY_FINISH, entryData.name_);

                        for (int tmp = 0; tmp < list2_.Length; tmp++)
                        {
                            if (list2_[tmp] > 0)
                            {
                                apdat_.guideBookData_[list1_[tmp]].new_ = false;
                            }
                        }

                        return Pop();
                    }
                    // Any result other than 0 drops the dialog and leaves every entry as it was.
                    dialog_ = null;
                }

                if (canvas_.CheckKeyRepeat(MyForm.KEY_LEFT))
                {
                    page_ = (page_ - 1 + list1_.Length) % list1_.Length;
                }
                else if (canvas_.CheckKeyRepeat(MyForm.KEY_RIGHT))
                {
                    page_ = (page_ + 1) % list1_.Length;
                }

                // Only the ENTRY variant accepts select. The LIST variant can only browse, close,
                // or run the hint script.
                if (type_ == TYPE_GUIDEBOOK_ENTRY && canvas_.CheckKeyPulse(AppData.PAD_SELECT))
                {
                    dialog_ = MakeDialog(LT("<0>へ\nエントリーします", apdat_.guideBookData_[list1_[page_]].name_), BUTTONSTR_HAI_IIE);
                    return Push(dialog_);
                }
                if (apdat_.IsPushSoftLabel(AppData.SOFT_MODORU))
                {
                    for (int i = 0; i < list2_.Length; i++)
                    {
                        if (list2_[i] > 0)
                        {
                            apdat_.guideBookData_[list1_[i]].new_ = false;
                        }
                    }

                    return Pop();
                }
                else if (apdat_.IsPushSoftLabel(AppData.SOFT_HINT))
                {
                    // SOFT_HINT runs the hint script of the book on the current page without
                    // closing the list.
                    int selectGuideBook = list1_[page_];
                    apdat_.ExecuteScript(apdat_.guideBookData_[selectGuideBook].hintScript_);
                }
            }
            else if (type_ == TYPE_PRIZE)
            {
                prizeFrame_++;
                apdat_.resCom_.seb[AppData.RESCOM_SEB_PUSH].Frame();
                // The first sound plays once at prizeFrame_ 40, and select is accepted from
                // prizeFrame_ 90.
                if (prizeState_ == PRIZESTATE_TROPHY && prizeFrame_ == 40)
                {
                    apdat_.PlaySe(AppData.RESSOUND_SND_LHAPPY1);
                }

                if (prizeState_ == PRIZESTATE_TROPHY && prizeFrame_ >= 90 && canvas_.CheckKeyPulse(AppData.PAD_SELECT))
                {
                    // Moving to PRIZESTATE_GET builds the particles. There are 28 rows from y -14
                    // to -176, in steps of 6, each spanning x from 18 to below 200. The x step
                    // starts at 4 and widens by 3 per row, and the row offset w cycles 0, 8, 16,
                    // 4, 12. Each particle holds a jittered x, a jittered y and two random fields.
                    prizeState_ = PRIZESTATE_GET;
                    prizeFrame_ = 0;
                    page_++;
                    apdat_.PlayJingle(AppData.RESSOUND_SND_LHAPPY2);

                    ary2_ = new Vector();
                    int w = 0;
                    int xStep = 4;
                    for (int y = -14; y >= -180; y -= 6)
                    {
                        for (int x = 18; x < 200; x += xStep)
                        {
                            ary2_.AddElement(new int[]
                            {
                                x + w + AppData.Random(6) - 3,
                                y + AppData.Random(6) - 3,
                                AppData.Random(9),
                                AppData.Random(20)
                            });
                        }

                        w = (w + 8) % 20;
                        xStep += 3;
                    }
                }

                if (ary2_ != null)
                {
                    // Each particle moves down by 1 + Random(2), or one less near a phase
                    // boundary. Its phase advances by a random step modulo 60. Field 2 keeps its
                    // even part and takes its low bit from which half the phase is in. x drifts
                    // right in phase 11..19 and left in 31..49. Particles past y 85 are removed,
                    // and iterating backwards keeps indices valid.
                    for (int i = ary2_.Size() - 1; i >= 0; i--)
                    {

                        int[] particle = (int[])ary2_.ElementAt(i);
                        particle[1] += 1 + AppData.Random(2);

                        if (particle[3] % 30 < 4 || 26 < particle[3] % 30)
                        {
                            particle[1]--;
                        }
                        particle[3] = (particle[3] + 1 + AppData.Random(5)) % 60;

                        if (particle[3] < 30)
                        {
                            particle[2] = particle[2] / 2 * 2;
                        }
                        if (particle[3] >= 30)
                        {
                            particle[2] = particle[2] / 2 * 2 + 1;
                        }
                        if (10 < particle[3] && particle[3] < 20)
                        {
                            particle[0]++;
                        }
                        if (30 < particle[3] && particle[3] < 50)
                        {
                            particle[0]--;
                        }
                        if (particle[1] > 85)
                        {
                            ary2_.RemoveElementAt(i);
                        }
                    }
                }

                // The payout adds money with an incoming report for -1 rows and queues popups for
                // item rows. Setting acquiredTrophy_ then stops TYPE_GUIDE_BOOK from pushing this
                // form again for the same book.
                if (prizeState_ == PRIZESTATE_GET && prizeFrame_ >= 17 && canvas_.CheckKeyPulse(AppData.PAD_SELECT))
                {
                    for (int i = 0; i < qlist1_.Length; i++)
                    {
                        if (qlist1_[i][0] == -1)
                        {
                            apdat_.AddReport(AppData.REPORTTYPE_IN, AppData.REPORT_PRIZE, qlist1_[i][1]);
                            apdat_.AddMoney(qlist1_[i][1]);
                        }
                        else
                        {
                            apdat_.AddPopupScriptBuffer(new int[]
                            {
                                6,
                                qlist1_[i][0],
                                qlist1_[i][1]
                            }, AppData.POPUP_ASSIST, LT("副賞『<co=000080><0></co>』<1>個獲得", apdat_.itemData_[qlist1_[i][0]].name_ + "\t" + qlist1_[i][1]));
                        }
                    }
                    guideBook_.acquiredTrophy_ = true;
                    return Pop();
                }
            }
            else if (type_ == TYPE_FACILITY_GROUP_LIST)
            {
                // result_ 1 from the TYPE_FACILITY_LIST child, which it sets after starting a
                // catch, closes this list as well.
                if (dialog_ != null)
                {
                    if (dialog_.result_ == 1)
                    {
                        return Pop();
                    }
                    else
                    {
                        dialog_ = null;
                    }
                }
                frame_ = (frame_ + 1) % 20;
                ScrollControl(list1_.Length, SHOW_FACILITY_H);
                if (canvas_.CheckKeyPulse(AppData.PAD_SELECT))
                {
                    if (list1_.Length > 0)
                    {
                        dialog_ = new SubForm(TYPE_FACILITY_LIST);
                        // A -1 entry in list1_ hands the child a null chipModel_; otherwise the
                        // chip model at that index is passed.
                        dialog_.chipModel_ = null;
                        if (list1_[select_] != -1)
                        {
                            dialog_.chipModel_ = apdat_.chipModels_[list1_[select_]];
                        }
                        return Push(dialog_);
                    }
                }
                else if (apdat_.IsPushSoftLabel(AppData.SOFT_MODORU))
                {
                    return Pop();
                }
            }
            else if (type_ == TYPE_FACILITY_LIST)
            {
                frame_ = (frame_ + 1) % 20;
                ScrollControl(ary1_.Size(), SHOW_FACILITY_H);

                // Left and right toggle between two pages.
                int num = 2;
                if (canvas_.CheckKeyRepeat(MyForm.KEY_LEFT))
                {
                    page_ = (page_ - 1 + num) % num;
                }
                if (canvas_.CheckKeyRepeat(MyForm.KEY_RIGHT))
                {
                    page_ = (page_ + 1 + num) % num;
                }
                if (canvas_.CheckKeyPulse(AppData.PAD_SELECT))
                {
                    // ary1_ holds Building objects. Select starts a catch on the map chip at the
                    // building's yi_ and xi_, and reports result_ 1 so the group list closes too.
                    game.Building target = (game.Building)ary1_.ElementAt(select_);
                    apdat_.frmGame_.StartCatch(apdat_.map_.mapchips_[target.yi_][target.xi_]);
                    result_ = 1;
                    return Pop();
                }
                else if (apdat_.IsPushSoftLabel(AppData.SOFT_MODORU))
                {
                    return Pop();
                }
                else if (apdat_.IsPushSoftLabel(AppData.SOFT_SORT))
                {
                    // The sort menu receives this same ary1_ Vector and reorders it in place
                    // through SetElementAt, so this list shows the new order with no copy.
                    SubForm subform = new SubForm(TYPE_SORT_MENU);
                    subform.ary1_ = ary1_;
                    return Push(subform);
                }
            }
            else if (type_ == TYPE_LODGING_GROUP_LIST)
            {
                if (dialog_ != null)
                {
                    if (dialog_.result_ == 1)
                    {
                        // The child's result_ 1 is passed upward, which makes TYPE_HOTEL_INFO
                        // close as well.
                        result_ = 1;
                        return Pop();
                    }
                    else
                    {
                        dialog_ = null;
                    }
                }
                frame_ = (frame_ + 1) % 20;
                ScrollControl(list1_.Length, SHOW_LODGING_H);
                if (canvas_.CheckKeyPulse(AppData.PAD_SELECT))
                {
                    if (list1_.Length > 0)
                    {

                        // list1_ holds characters_ indices. The child lists the lodging for the
                        // chosen character.
                        dialog_ = new SubForm(TYPE_LODGING_LIST);
                        dialog_.chara_ = apdat_.characters_[list1_[select_]];
                        return Push(dialog_);
                    }
                }
                else if (apdat_.IsPushSoftLabel(AppData.SOFT_MODORU))
                {
                    return Pop();
                }
            }
            else if (type_ == TYPE_LODGING_LIST)
            {
                frame_ = (frame_ + 1) % 20;
                ScrollControl(list1_.Length, SHOW_LODGING_H);
                if (canvas_.CheckKeyPulse(AppData.PAD_SELECT))
                {
                    // list1_ holds indices into apdat_.humans_. The catch targets the human
                    // directly, not a map chip.
                    game.Human target = (game.Human)apdat_.humans_.ElementAt(list1_[select_]);
                    apdat_.frmGame_.StartCatch(target);
                    result_ = 1;
                    return Pop();
                }
                else if (apdat_.IsPushSoftLabel(AppData.SOFT_MODORU))
                {
                    return Pop();
                }
            }
            else if (type_ == TYPE_MOOD_TOP10)
            {
                frame_ = (frame_ + 1) % 20;
                ScrollControl(list1_.Length, SHOW_MOOD10_H);
                if (canvas_.CheckKeyPulse(AppData.PAD_SELECT))
                {
                    // select_ is checked against list1_, which holds indices into map_.buildings_.
                    // The catch is started and the game form made current before this form pops.
                    if (select_ < list1_.Length)
                    {
                        game.Building target = (game.Building)apdat_.map_.buildings_.ElementAt(list1_[select_]);
                        apdat_.frmGame_.StartCatch(apdat_.map_.mapchips_[target.yi_][target.xi_]);
                        formMan_.ChangeCurrentForm(apdat_.frmGame_, false);
                        return Pop();
                    }
                }
                else if (apdat_.IsPushSoftLabel(AppData.SOFT_MODORU))
                {
                    return Pop();
                }
            }
            else if (type_ == TYPE_DICTIONARY)
            {
                int oldPage = page_;
                if (canvas_.CheckKeyRepeat(MyForm.KEY_LEFT))
                {
                    page_ = (page_ - 1 + list1_.Length) % list1_.Length;
                }
                if (canvas_.CheckKeyRepeat(MyForm.KEY_RIGHT))
                {
                    page_ = (page_ + 1 + list1_.Length) % list1_.Length;
                }
                // On a page change the cycle restarts. value1_ ends at 0, and frame_ becomes 0 *
                // DICTIONARY_SPEED, which is 0.
                if (oldPage != page_)
                {
                    value1_ = value2_;
                    value1_ = 0;
                    frame_ = value1_ * DICTIONARY_SPEED;
                }
                // For combinations with more than one facility, frame_ cycles over num *
                // DICTIONARY_SPEED frames. value1_ is the facility index shown, or -1 during the
                // last 10 frames of each slot. Example: speed 60 with 3 facilities gives value1_ 2
                // at frame 125 and -1 at frame 55. Single-facility combinations keep value1_ as
                // set above.
                if (apdat_.combinationData_[list1_[page_]].facilities_.Length > 1)
                {
                    int num = apdat_.combinationData_[list1_[page_]].facilities_.Length;
                    frame_ = (frame_ + 1) % (num * DICTIONARY_SPEED);
                    if (frame_ % DICTIONARY_SPEED < DICTIONARY_SPEED - 10)
                    {
                        value1_ = frame_ / DICTIONARY_SPEED;
                    }
                    else
                    {
                        value1_ = -1;
                    }
                }

                if (apdat_.IsPushSoftLabel(AppData.SOFT_MODORU))
                {
                    // Here list2_ is indexed by combinationData_ index, so new_ is cleared on the
                    // combinations themselves.
                    for (int i = 0; i < list2_.Length; i++)
                    {
                        if (list2_[i] > 0)
                        {
                            apdat_.combinationData_[i].new_ = false;
                        }
                    }
                    return Pop();
                }
            }

            else if (type_ == TYPE_SORT_MENU)
            {
                // A non-null result from FrameMenu carries the chosen menu id in sel[0], which is
                // mapped to a sort key from 0 to 4. An id that matches none of them leaves
                // sortType at 0.
                int[] sel = FrameMenu();
                if (sel != null)
                {
                    int menu = sel[0];
                    int sortType = 0;
                    if (menu == MENU_SORT_POPULARITY)
                    {
                        sortType = 0;
                    }
                    else if (menu == MENU_SORT_MOOD)
                    {
                        sortType = 1;
                    }
                    else if (menu == MENU_SORT_CHARGE)
                    {
                        sortType = 2;
                    }
                    else if (menu == MENU_SORT_VISITOR)
                    {
                        sortType = 3;
                    }
                    else if (menu == MENU_SORT_PROFIT)
                    {
                        sortType = 4;
                    }
                    // This is a bubble sort: each pass carries a value from the end down to
                    // position i, swapping neighbours that are out of order. A list2_[sortType] of
                    // 0 puts larger values first, and 1 puts smaller values first. When
                    // selectList_ is present, it is swapped in step so each row's selection stays
                    // with its building.
                    for (int i = 0; i < ary1_.Size() - 1; i++)
                    {
                        for (int j = ary1_.Size() - 1; j > i; j--)
                        {
                            game.Building building1 = (game.Building)ary1_.ElementAt(j - 1);
                            game.Building building2 = (game.Building)ary1_.ElementAt(j);
                            int value1 = 0, value2 = 0;
                            if (sortType == 0)
                            {
                                value1 = building1.GetTotalSatisfaction();
                                value2 = building2.GetTotalSatisfaction();
                            }
                            else if (sortType == 1)
                            {
                                value1 = building1.mood_;
                                value2 = building2.mood_;
                            }
                            else if (sortType == 2)
                            {
                                value1 = building1.GetTotalEarnings();
                                value2 = building2.GetTotalEarnings();
                            }
                            else if (sortType == 3)
                            {
                                value1 = building1.GetVisitorRecordNum();
                                value2 = building2.GetVisitorRecordNum();
                            }
                            else if (sortType == 4)
                            {
                                value1 = building1.lastMonthProfit_;
                                value2 = building2.lastMonthProfit_;
                            }
                            if ((list2_[sortType] == 0 && value1 < value2) || (list2_[sortType] == 1 && value1 > value2))
                            {
                                object tmp = ary1_.ElementAt(j - 1);
                                ary1_.SetElementAt(ary1_.ElementAt(j), j - 1);
                                ary1_.SetElementAt(tmp, j);
                                if (selectList_ != null)
                                {
                                    bool tmp2 = selectList_[j - 1];
                                    selectList_[j - 1] = selectList_[j];
                                    selectList_[j] = tmp2;
                                }
                            }
                        }
                    }
                    // After sorting, the chosen key's direction flips and every other key resets
                    // to 0. Picking the same key twice reverses the order, and a different key
                    // starts with larger values first.
                    for (int i = 0; i < list2_.Length; i++)
                    {
                        if (i == sortType)
                        {
                            list2_[i] = (list2_[sortType] + 1) % 2;
                        }
                        else
                        {
                            list2_[i] = 0;
                        }
                    }
                    // Redraws every form through formMan_, including the parent list whose ary1_
                    // was just reordered.
                    formMan_.DrawAllForms();
                }
            }
            else if (type_ == TYPE_NOTES)
            {
                // Either the soft label or the select pad closes these notes; the pad code is
                // passed as the second argument.
                if (apdat_.IsPushSoftLabel(AppData.SOFT_MODORU, AppData.PAD_SELECT))
                {
                    return Pop();
                }
            }

            // Reached when no branch pushed or popped this frame.
            return true;
        }
    }
}
