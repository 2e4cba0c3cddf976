/*
 * Keeps a queue of integer command arrays in script_, each starting with a SCR_ type code.
 * Script() drains the queue, and _update calls it once per main-play pass. _update then returns
 * early while commands remain, so queued waits, events and room guidance finish before normal play
 * resumes. The same partial class also holds the per-frame Update entry, which runs _update one or
 * more times per call, a check that unlocks paired-character achievements from popularity, and
 * SetCursor, which clamps the cursor and recentres the camera.
 */
namespace form
{
using global::java.lang;
using global::java.util;
using global::bririlin.common.cfg;
using global::bririlin.unity.math;
using global::bririlin.common;
using global::bririlin.unity.ui;
using global::game;
using global::main;
using global::bririlin.unity.form;
using global::bririlin.unity.util;
public partial class GameForm : MyFormBase
	{
		/// <summary>
		/// Peeks without removing: callers remove the head themselves after acting on it. A null
		/// result means the queue is empty.
		/// </summary>
		public virtual int[] GetFirstScript()
		{
			if (script_.Size() == 0)
			{
				return null;
			}
			return (int[])script_.FirstElement();
		}

		public virtual void  ClearScript()
		{
			script_.RemoveAllElements();
		}

		public virtual void  AddCommandWait(int wait)
		{
			script_.AddElement(new int[]{SCR_WAIT, wait});
		}

		public virtual void  AddCommandEvent(int evtId)
		{
			script_.AddElement(new int[]{SCR_EVENT, evtId});
		}

		public virtual void  AddCommandScene(int on)
		{
			script_.AddElement(new int[]{SCR_SCENE, on});
		}

		/// <summary>
		/// Stored as SCR_SPECIAL followed by every argument. A null argument list becomes an empty
		/// one, so the command is still queued with just its type code. Example: {0, 3} is stored
		/// as {SCR_SPECIAL, 0, 3}, which Script() reads as room guidance for investData_[3].
		/// </summary>
		public virtual void  AddCommandSpecial(int[] arg)
		{
			if (arg == null)
			{
				arg = new int[0];
			}
			int[] sc = new int[arg.Length + 1];
			sc[0] = SCR_SPECIAL;
			if (arg.Length > 0)
			{
				java.lang.JSystem.Arraycopy(arg, 0, sc, 1, arg.Length);
			}
			script_.AddElement(sc);
		}

		/// <summary>
		/// Scene commands only set sceneMode_ and loop on to the next command. A wait, event or
		/// special command is removed and then the loop breaks, so at most one of those runs per
		/// call and the next one waits for a later frame.
		/// </summary>
		public virtual void  Script()
		{
			while (script_.Size() > 0)
			{
				int[] sc = GetFirstScript();
				int type = sc[0];
				if (type == SCR_WAIT)
				{
					Push(SubForm.MakeWait(sc[1]));
					script_.RemoveElementAt(0);
				}
				else if (type == SCR_EVENT)
				{
					apdat_.ExecEvent(sc[1], apdat_.save_.strs[main.AppData.SAVES_NAME], null);
					script_.RemoveElementAt(0);
				}
				else if (type == SCR_SCENE)
				{
					sceneMode_ = sc[1] == 1;
					script_.RemoveElementAt(0);
					continue;
				}
				else if (type == SCR_SPECIAL)
				{
					// Only a special command whose first argument is 0 does anything, and it needs
					// a second argument to index investData_. Other special commands are removed
					// without effect.
					if (sc.Length > 1 && sc[1] == 0)
					{
						GuideRoomMode(apdat_.investData_[sc[2]]);
					}
					script_.RemoveElementAt(0);
				}
				break;
			}
		}

		public virtual int GetCharaPopularity(int charaNum)
		{
			return apdat_.characters_[charaNum].popularity_;
		}

		/// <summary>
		/// Checks six character pairs. For each pair, a save slot of 0 turns to 1 once both
		/// characters reach their thresholds in popularityNum[pair, 0] and popularityNum[pair, 1],
		/// adding one to the achievement count and saving at once. Slots already at 1 or 2 are
		/// mirrored into effortSave. The call that unlocks a slot does not mirror it, so effortSave
		/// picks the slot up on the next call.
		/// </summary>
		public virtual void  EffortAchievement()
		{
			if (apdat_.save_.ints[main.AppData.SAVEI_EFFORT_TUBO] == 0 && GetCharaPopularity(28) >= popularityNum[0, 0] && GetCharaPopularity(23) >= popularityNum[0, 1])
			{
				apdat_.save_.ints[main.AppData.SAVEI_EFFORT_TUBO] = 1;
				apdat_.save_.ints[main.AppData.SAVEI_EFFORT_EFFORTNUM] += 1;
				apdat_.SaveGame();
			}
			else if (apdat_.save_.ints[main.AppData.SAVEI_EFFORT_TUBO] == 1)
			{
				effortSave[0] = 1;
			}
			else if (apdat_.save_.ints[main.AppData.SAVEI_EFFORT_TUBO] == 2)
			{
				effortSave[0] = 2;
			}
			if (apdat_.save_.ints[main.AppData.SAVEI_EFFORT_RIBEN] == 0 && GetCharaPopularity(25) >= popularityNum[1, 0] && GetCharaPopularity(11) >= popularityNum[1, 1])
			{
				apdat_.save_.ints[main.AppData.SAVEI_EFFORT_RIBEN] = 1;
				apdat_.save_.ints[main.AppData.SAVEI_EFFORT_EFFORTNUM] += 1;
				apdat_.SaveGame();
			}
			else if (apdat_.save_.ints[main.AppData.SAVEI_EFFORT_RIBEN] == 1)
			{
				effortSave[1] = 1;
			}
			else if (apdat_.save_.ints[main.AppData.SAVEI_EFFORT_RIBEN] == 2)
			{
				effortSave[1] = 2;
			}
			if (apdat_.save_.ints[main.AppData.SAVEI_EFFORT_HUIHU] == 0 && GetCharaPopularity(43) >= popularityNum[2, 0] && GetCharaPopularity(41) >= popularityNum[2, 1])
			{
				apdat_.save_.ints[main.AppData.SAVEI_EFFORT_HUIHU] = 1;
				apdat_.save_.ints[main.AppData.SAVEI_EFFORT_EFFORTNUM] += 1;
				apdat_.SaveGame();
			}
			else if (apdat_.save_.ints[main.AppData.SAVEI_EFFORT_HUIHU] == 1)
			{
				effortSave[2] = 1;
			}
			else if (apdat_.save_.ints[main.AppData.SAVEI_EFFORT_HUIHU] == 2)
			{
				effortSave[2] = 2;
			}
			if (apdat_.save_.ints[main.AppData.SAVEI_EFFORT_DASHI] == 0 && GetCharaPopularity(13) >= popularityNum[3, 0] && GetCharaPopularity(22) >= popularityNum[3, 1])
			{
				apdat_.save_.ints[main.AppData.SAVEI_EFFORT_DASHI] = 1;
				apdat_.save_.ints[main.AppData.SAVEI_EFFORT_EFFORTNUM] += 1;
				apdat_.SaveGame();
			}
			else if (apdat_.save_.ints[main.AppData.SAVEI_EFFORT_DASHI] == 1)
			{
				effortSave[3] = 1;
			}
			else if (apdat_.save_.ints[main.AppData.SAVEI_EFFORT_DASHI] == 2)
			{
				effortSave[3] = 2;
			}
			if (apdat_.save_.ints[main.AppData.SAVEI_EFFORT_GULUN] == 0 && GetCharaPopularity(10) >= popularityNum[4, 0] && GetCharaPopularity(12) >= popularityNum[4, 1])
			{
				apdat_.save_.ints[main.AppData.SAVEI_EFFORT_GULUN] = 1;
				apdat_.save_.ints[main.AppData.SAVEI_EFFORT_EFFORTNUM] += 1;
				apdat_.SaveGame();
			}
			else if (apdat_.save_.ints[main.AppData.SAVEI_EFFORT_GULUN] == 1)
			{
				effortSave[4] = 1;
			}
			else if (apdat_.save_.ints[main.AppData.SAVEI_EFFORT_GULUN] == 2)
			{
				effortSave[4] = 2;
			}
			if (apdat_.save_.ints[main.AppData.SAVEI_EFFORT_TIANZHU] == 0 && GetCharaPopularity(36) >= popularityNum[5, 0] && GetCharaPopularity(42) >= popularityNum[5, 1])
			{
				apdat_.save_.ints[main.AppData.SAVEI_EFFORT_TIANZHU] = 1;
				apdat_.save_.ints[main.AppData.SAVEI_EFFORT_EFFORTNUM] += 1;
				apdat_.SaveGame();
			}
			else if (apdat_.save_.ints[main.AppData.SAVEI_EFFORT_TIANZHU] == 1)
			{
				effortSave[5] = 1;
			}
			else if (apdat_.save_.ints[main.AppData.SAVEI_EFFORT_TIANZHU] == 2)
			{
				effortSave[5] = 2;
			}
		}

		/// <summary>
		/// Runs once per frame in this order: the debug key, achievements, the trial-end dialog,
		/// the soft keys, then _update repeated 'times' times, with an autosave at the end if
		/// ProgressTime asked for one.
		/// </summary>
		public override bool Update()
		{
			base.Update();
			if (Config.DEBUG && canvas_.CheckKeyPulse(1))
			{
				return formMan_.Push(new DebugForm());
			}
			// 実績解除メソッド
			EffortAchievement();
			if (dialog_ != null && dialog_.dialogId_ == DLGID_TESTLIMIT)
			{
				formMan_.RemoveAllForms();
				string aps = IApplication.GetCurrentApp().GetPackageName();
				aps = aps.Substring(0, aps.Length - 1);
				Canvas.OpenBrowser("market://details?id=" + aps);
				return true;
			}
			// Passes per call are normally 1, or 2 at the faster game speed but only in
			// STATE_MAIN. The debug fast key gives 20, or 400 with the second key held. A touch
			// skip forces 1.
			int times = 1;
			if (apdat_.save_.ints[main.AppData.SAVEI_GAME_SPEED] == 1)
			{
				times = 2;
			}
			if (state_ != STATE_MAIN)
			{
				times = 1;
			}
			if (Config.DEBUG_FAST && canvas_.CheckKeyState(16))
			{
				times = 20;
				if (canvas_.CheckKeyState(32))
				{
					times *= 20;
				}
			}
			errFunc_ = 1;
			errLine_ = 0;
			bool skip = touchSkip_;
			touchSkip_ = false;
			if (skip)
			{
				times = 1;
			}
			if (apdat_.IsPushSoftLabel(AppData.SOFT_MENU))
			{
				return Push(menu_);
			}
			if (apdat_.IsPushSoftLabel(AppData.SOFT_SAVE))
			{
				return Push(new SubForm(SubForm.TYPE_SAVE));
			}
			// Pass 0 always runs and gets frameCount 0, which _update uses for input and cursor
			// handling. Further passes only advance the simulation, and run only while Active()
			// holds.
			for (int m = 0; m < times; m++)
			{
				// フォームがあったらUpdate
				if (m == 0 || Active())
				{
					_update(m, skip);
				}
			}
			// ProgressTime sets autoSave_ when the clock wraps to a lower hour. Saving here, after
			// all passes, writes the save at most once per frame.
			if (autoSave_)
			{
				apdat_.SaveGame(true);
				autoSave_ = false;
			}
			errFunc_ = - 1;
			return true;
		}

		/// <summary>
		/// Clamps the cursor to the map view less a 6-unit margin, then centres the camera on it
		/// within the view. Example: with view x 0..100 and game width 40, x = 95 gives cursor 94,
		/// and camera x 94 - 20 = 74 is clamped to 60. The vertical camera is clamped to the
		/// minimum first and the maximum second, so the maximum wins when the view is shorter than
		/// the screen.
		/// </summary>
		public virtual void  SetCursor(int x, int y)
		{
			game.Map map = apdat_.map_;
			int rightX = map.viewX_ + map.viewW_;
			int rightY = map.viewY_ + map.viewH_;
			apdat_.save_.ints[main.AppData.SAVEI_CURSOR_X] = main.AppData.Clamp(x, map.viewX_, rightX - 6);
			apdat_.save_.ints[main.AppData.SAVEI_CURSOR_Y] = main.AppData.Clamp(y, map.viewY_, rightY - 6);
			camX_ = main.AppData.Clamp(apdat_.save_.ints[main.AppData.SAVEI_CURSOR_X] - GetGameWidth() / 2, map.viewX_, rightX - GetGameWidth());
			camY_ = main.AppData.ClampMin(apdat_.save_.ints[main.AppData.SAVEI_CURSOR_Y] - GetGameHeight() / 2, map.viewY_);
			camY_ = main.AppData.ClampMax(camY_, rightY - GetGameHeight());
		}
	}
}
