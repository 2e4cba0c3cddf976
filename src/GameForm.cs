/*
 * Drives the main game screen. Init swaps in the chip images for the current season, resets zoom,
 * menu, cursor and script state, and registers three callbacks with an offscreen buffer.
 * GameScreenLayout sizes that buffer. StaticRender fills it by walking every map chip, turning
 * each structure and its room furniture into depth-keyed entries in the shared Z-sort list held by
 * AppData, and then drawing the list in one pass. At night, chips without the light flag, and
 * guest rooms that are sleeping or empty, are queued grey.
 */
using System.Collections.Generic;
using java.util;

using bririlin.unity;
using bririlin.unity.io;
using bririlin.unity.ui;
using bririlin.unity.m3d4;
using bririlin.unity.m3d4.util3d;
using bririlin.unity.util;
using bririlin.unity.graphics;

using main;
using form;
using data;
using game;
using dalviren.panel;

namespace form {
	//______________________________________________________
	//		画面 － ゲーム
	public partial class GameForm : MyFormBase {
		/// <summary>
		/// Current mode, one of the STATE_* values below; it also selects the row of softLabels_.
		/// </summary>
		public int state_;
		private int buildNo_;
		private bool[][] buildPermissions_;
		private int constructBlinkWait_;

		// ビルド用状態
		public int buildEffectX_; // 変更プランマップチップが見つかるタイルのX座標
		public int buildEffectY_; // 変更プランマップチップが見つかるタイルのY座標
		public int buildEffectWait_; // 変更プランマップチップが見つかってから何フレーム経過か
		private int buildTouchFrame_;

		// その他処理
		private SubForm menu_;
		private int frame_;
		int camX_, camY_, qCamX_, qCamY_;


        // ビルドロード用状態（道路のオン/オフ切り替えボタンだったころの名残？）
		private int destructRoadModel_;
		private int buildRoadStartX_;
		private int buildRoadStartY_;

		// タッチ用変数
		// ボタン長押し対応による変更
		// 倉庫の「ボタン」→「スクロールバー」対応を取り込む
		// CalcTouchBuildCursor()内で serveReductFrame_で使われた変数があるが、
		// 一時変数にすると長押し解除後CalcTouchBuildCursor()を呼んだ時に消えてしまう
		// →長押し解除時はserveReductFrame_ = 0にすることで意図しない呼び出しを回避
		int cursorPressCnt_;
		// カーソル表示有効フラグ
		int cursorHideWait_; // どのぐらいカーソル表示を有効にしておくか指定

		// カメラ情報
		int[] lastCameraTouch_ = new int[2]; // タッチされた位置
		List<int[]> cameraMoveTrace_ = new List<int[]>(); // カメラ移動記録（参考にケツキック2を。スワイプする時に使用ね）※元々はfaceが一種のカメラ役だったよう
		internal int[] anim = new int[2];		// カメラ位置（アニメ中）


		// ビルドモード用
		public Human focus_;
		public bool trackingFocus_;
		private int focusWait_;

		public Human catchHuman_;
		public MapChip catchMapChip_;
		private int catchFrame_;
		private int catchStartCursorX_;
		private int catchStartCursorY_;

		// 土地購入モード時
		private int purchaseLotWidth_;
		private int purchaseLotHeight_;

		//条件イベント用
		public java.util.Vector script_;
        public bool sceneMode_;
		public bool stop_;

		private int errFunc_;
		private int errLine_;

		//冬、春とかに変わったフレーム
		public int seasonFrame_;

		//評判
		public int oldGuidePoints_;
		public long addGuidePoints_;
		public int addGuideFrame_;
		public InvestData inviteInvest_;

		public int offYear_;
		public int offMonth_;
		public int offHour_;
		public long offMoney_;
		public int offSeason_;



		/// <summary>
		/// The STATE_* values run 0 to 6 with no gaps, because softLabels_ is indexed by them
		/// directly.
		/// </summary>
		public static int STATE_MAIN         = 0;
		public static int STATE_BUILD        = 1;
		public static int STATE_BUILD_ROAD   = 2;
		public static int STATE_DESTRUCT     = 3;
		public static int STATE_CATCH        = 4;
		public static int STATE_PURCHASE_LOT = 5;
		public static int STATE_GUIDE_ROOM   = 6;

		/// <summary>
		/// Two soft-key labels per state, listed in STATE_* order; adding a state needs a matching
		/// row here or the lookup goes out of range.
		/// </summary>
		private static int[][] softLabels_ = {
			new int[] { AppData.SOFT_SAVE, AppData.SOFT_MENU  }, // STATE_MAIN
			new int[] { AppData.SOFT_NONE, AppData.SOFT_MODORU },   // STATE_BUILD
			new int[] { AppData.SOFT_NONE, AppData.SOFT_MODORU },   // STATE_BUILD_ROAD
			new int[] { AppData.SOFT_NONE, AppData.SOFT_MODORU },   // STATE_DESTRUCT
			new int[] { AppData.SOFT_NONE, AppData.SOFT_NONE  },   // STATE_CATCH
			new int[] { AppData.SOFT_NONE, AppData.SOFT_NONE  },   // STATE_PURCHASE_LOT
			new int[] { AppData.SOFT_NONE, AppData.SOFT_MODORU }    // STATE_GUIDE_ROOM
		};

		public static int BOTTOM_INFO_BAR = 22;
		public static int VIEW_X = 0x00;
		public static int VIEW_Y = 24;


		public static int VIEW_W = 240;
		/// <summary>
		/// 240 minus the 24-pixel top offset gives a 216-pixel view height.
		/// </summary>
		public static int VIEW_H = 240-VIEW_Y;
        

		//カーソル見せるのを操作後、何フレームにするか
		private static int CURSOR_HIDE_WAIT = 40;

		public static int SCR_EVENT   = 0;
		public static int SCR_WAIT    = 1;
		public static int SCR_SCENE   = 2;
		public static int SCR_SPECIAL = 3;

        public static int AROUNDWND_WIDTH = 240;
		public static int AROUNDWND_HEIGHT = 70;

		public static int PINCH_SCALE_PADDING = 40;
		public int scale_;
		public int pinchScaleValue_;

		public static int DLGID_TESTLIMIT = 100;

		Offscreen offGameScreen_;
		bool resetOffscreen_;
		private int[] getCurCellLocation_tmp = new int[2];
		private int[] getCellLocation_tmp = new int[2];
		private int[] getScaleRange_tmp = new int[2];
		private int[] appearSameDayCustomer_tmp;

		public bool isBuildTrack_;
		public int buildDownX_;
		public int buildDownY_;

		public bool buildLock_;
		/// <summary>
		/// Cell offsets {dx, dy} for the right, lower and diagonal neighbours of a tile, which
		/// together with the tile itself cover a 2x2 block.
		/// </summary>
		internal int[][] CHECK = new int[][]{
			new int[]{0, 1},
			new int[]{1, 0},
			new int[]{1, 1}
		};

		public int touchBuildDragFrame_;
		internal int touchCameraDelay_;
		internal bool touchDragCamera_;
		internal bool touchBuildDrag_;
		internal Vector3D touchCameraSpeed_ = new Vector3D();
		internal Vector3D touchCameraDecimal_ = new Vector3D();
		internal FastVector touchCameraPoint_ = new FastVector();

		public bool touchSkip_;
		public bool touchCursorRevision_;
		public bool autoSave_;

		public static int effortNum = 0;
		public static int[] effortSave = new int[] { 0, 0, 0, 0, 0, 0 };
		/// <summary>
		/// effortSave, effortImageNum and effortName are parallel six-entry arrays, so index k
		/// refers to the same entry in all three.
		/// </summary>
		public static int[] effortImageNum = new int[] { 101, 102, 103, 104, 105, 106 };
		public static string[] effortName = new string[] { "吐蕃", "日本", "回鹘", "大食", "骨伦国", "天竺" };
		//（＋評価目標／−評価目標／＋庇護／－庇護 0のとき＋評価目標：300、-評価目標：300以下 ＋庇護：No200、−庇護：No-200）
		public static int[,] popularityNum = { { 30, 30 }, { 30, 40 }, { 30, 30 }, { 30, 30 }, { 30, 40 }, { 30, 30 } };

		/// <summary>
		/// The objects built here go into locals only and none of them is kept on the form.
		/// </summary>
		public GameForm()
			: base(AppData.FORMID_GAME) {
			apdat_ = AppData.GetInstance();
			canvas_ = Canvas.GetInstance();
			formMan_ = FormManager.GetInstance();

			SubForm subForm1 = new SubForm();
			SubForm subForm2 = new SubForm();
			RankForm rankForm = new RankForm();
			DelayEvent delayEvent = new DelayEvent();
			Human human = new Human();
			Map map = new Map();
			MapChip mapChip = new MapChip();
			MainPanel mainPanel = new MainPanel();
		}

        public override string ToString()
        {
            // Packs the state and the two error markers into one string, for example
            // "GameForm:1,0,0".
            return "GameForm:" + state_ + "," + errFunc_ + "," + errLine_;
        }

		public override bool Init() {
			base.Init();

			// Disposes the previous season's chip resource before replacing it, so re-entering the
			// form does not keep two sets of season images alive.
			if (apdat_.resChipSeason_ != null) apdat_.resChipSeason_.Dispose();
			apdat_.resChipSeason_ = null;

			//季節が変わっているかの変数を初期化
			apdat_.loadedChipResourceSeason_ = apdat_.GetSeason(apdat_.save_.ints[AppData.SAVEI_MONTH]);

			// The resource file name comes from the season of the saved month. The loaded season
			// is recorded in loadedChipResourceSeason_, so a later season change can be detected
			// by comparing against it.
			apdat_.resChipSeason_ = new ResourceManager("img" + apdat_.loadedChipResourceSeason_ + ".inf");
			apdat_.resChipSeason_.Load(RecordStore.ReadRecord(AppData.RS_RESOURCE, AppData.RSRES_SEASON_CHIP),
									   3);

			// 100 is unscaled. The pinch value starts half the padding above it: 100 + 40 / 2 =
			// 120.
			this.scale_ = 100;
			this.pinchScaleValue_ = 100 + PINCH_SCALE_PADDING / 2;

			menu_ = new SubForm(SubForm.TYPE_MAIN_MENU,
								5,
								25);

			// Restores the cursor from the save before ChangeState, so the main state starts at
			// the saved position.
			SetCursor(apdat_.save_.ints[AppData.SAVEI_CURSOR_X], apdat_.save_.ints[AppData.SAVEI_CURSOR_Y]);
			ChangeState(STATE_MAIN);

			script_ = new java.util.Vector();

			// A check-in count of zero means none has run yet for this save, so one is performed
			// now.
			if (apdat_.save_.ints[AppData.SAVEI_CHECKIN_TIME_COUNT] == 0) {
				CheckIn();
			}

			// int.MaxValue marks that no season change has happened yet.
			seasonFrame_ = int.MaxValue;

			app_.SetOrientation(apdat_.sysSave_.ints[AppData.SYSSAVEI_SCREEN_ORIENTATION]);

			// スクロールバー情報
			SetTouchValue((6 << 16) | 0x00, GetTouchValue((6 << 16) | 0x00, 0));

			ResetCursor();


			// The offscreen calls GameScreenLayout for its size, StaticRender for the static map
			// layer and RenderGameScreen for the rest; resetOffscreen_ is cleared at the end of
			// StaticRender.
			offGameScreen_ = Offscreen.CreateOffscreen(RenderGameScreen, StaticRender, GameScreenLayout);
			Offscreen.SetLowDepthScaling(512);

			return true;
		}

		public void GameScreenLayout(out int width, out int height, out Image.Format format, out Image.Filter filterMode)
		{
			// Scales the game area by 100/60 and adds one pixel of margin for the integer
			// truncation. For example, a width of 240 gives 24000 / 60 + 1 = 401.
			width = view_.GetGameWidth() * 100 / 60 + 1;
			height = view_.GetGameHeight() * 100 / 60 + 1;
			format = Image.Format.ARGB32;
			filterMode = Image.Filter.Point;
		}

		public bool StaticRender(bririlin.unity.ui.Graphics g, Offscreen offscreen)
		{
			// Read once per render, so every chip in this pass gets the same night setting.
			bool isNight = apdat_.CheckNightTime();

			// The Z-sort list is shared through AppData and is rebuilt from scratch each time, so
			// entries from the previous render are cleared first.
			apdat_.ClearZSortObjects();

			MapChip[][] mapchips = apdat_.map_.mapchips_;
			for (int j = 0; j < mapchips.Length; j++) {
				for (int i = 0; i < mapchips[j].Length; i++) {

					MapChip mapchip = mapchips[j][i];
					ChipModel mch = mapchip.GetModel();
					Building building = mapchip.GetBuilding();
					int x = mapchip.xi_;
					int y = mapchip.yi_;
					// A lake chip inside a lot is drawn only at its building's anchor tile, so a
					// multi-tile lake is queued once and not once per tile.
					if (mch.id_ == AppData.CHIP_LAKE &&
						apdat_.map_.CheckLot(mapchip.xi_, mapchip.yi_)) {
						if (mapchip.xi_ != building.xi_ || mapchip.yi_ != building.yi_) {
							continue;
						}
					}
					// For a structure spanning more than one tile, only the anchor tile draws the
					// whole footprint. The other tiles are skipped unless the building is under
					// construction, when each tile still goes through the steps below.
					if (building != null && 
						mch.structureTest_.Length * mch.structureTest_[0].Length > 1 &&
						(x != building.xi_ || y != building.yi_)) {
						if (!building.IsConstructing()) {
							continue;
						}
					}
					int drawx = mapchip.drawX_;
					int drawy = mapchip.drawY_;
					bool gray = false;
					// Grey means the chip has no light flag, or it is a guest room whose building
					// is sleeping or has no humans in it.
					if (isNight) {
						gray = !mapchip.Check(ChipModel.FLAG_LIGHT);

						// 中の者が１人も居ない場合は出さない
						// ゲストルームも同様に、誰も居ないときは消す
						if (mch.type_ == ChipModel.TYPE_GUEST_ROOM) {
							if (building.sleeping_ || 0 == building.humans_.Size()) {
								gray = true;
							}
						}
					}
					// The structure draw needs a chip that is not itself under construction. It
					// queues every cell of the model's structureTest_ grid of chip model ids.
					if (!mapchip.IsConstructing() && mch != null) {
						Seb seb = null;
						for (int cy = 0; cy < mch.structureTest_.Length; ++cy) {
							for (int cx = 0; cx < mch.structureTest_[cy].Length; ++cx) {
								int modelid = mch.structureTest_[cy][cx];
								ChipModel structchip = apdat_.chipModels_[modelid];
								seb = GetChipSeb(structchip);
								// The grid is laid out so the anchor (x, y) is its bottom-right
								// cell. For example, with a 2x2 grid anchored at x 10, y 8, cell
								// cy 0, cx 0 reads map tile x 9, y 7.
								MapChip structmc = apdat_.map_.mapchips_[y - (mch.structureTest_.Length - 1) + cy][x - (mch.structureTest_[cy].Length - 1) + cx];
								int drawx2 = structmc.drawX_;
								int drawy2 = structmc.drawY_;
								// The depth value grows with screen y and shrinks by the chip's
								// own depth, so deeper models sort earlier.
								int zDistMod = drawy2 + Map.STEP_Y - structchip.depth_;
								// Both entries share the key id * 10000 + y * 100 + x, which is
								// distinct per chip model and tile while x and y stay below 100.
								// For example, id 12 at x 7, y 5 gives 120507. Lowest chips go
								// only into group 3, 100 below their depth value. All other chips
								// go into group 3 at that value and again into group 2 at the full
								// depth value.
								if (BitUtil.Check(structchip.flag_, ChipModel.FLAG_LOWEST)) {
									apdat_.InsertGameObject(3,
															structchip.id_ * 10000 + y * 100 + x,
															zDistMod - 100,
															structchip.seb_,
															mapchip.GetFrame(),
															drawx2,
															drawy2,
															gray);
								} else {
									apdat_.InsertGameObject(3,
															structchip.id_ * 10000 + y * 100 + x,
															zDistMod - 100,
															structchip.seb_,
															mapchip.GetFrame(),
															drawx2,
															drawy2,
															gray);

									apdat_.InsertGameObject(2,
															structchip.id_ * 10000 + y * 100 + x,
															zDistMod,
															structchip.seb_,
															mapchip.GetFrame(),
															drawx2,
															drawy2,
															gray);
								}
								// Bathhouse cells add a curtain and sometimes a mat in group 4.
								// The frames are offset by the gender value in the chip's data, so
								// male and female variants share one image strip.
								if (structchip.type_ == ChipModel.TYPE_BATHHOUSE) {
									seb = apdat_.resGame_.seb[AppData.RESGAME_SEB_BATHHOUSE00_NOREN];
									if (structchip.id_ == AppData.CHIP_BATHHOUSE_MALE_H ||
										structchip.id_ == AppData.CHIP_BATHHOUSE_FEMALE_H) {
										int tx = drawx2 + 2;
										int ty = drawy2 + 11;
										apdat_.InsertGameObject(4,
																y * 100 + x,
																drawy2 + Map.STEP_Y - structchip.depth_ + 13,
																AppData.RESGAME_SEB_BATHHOUSE00_NOREN,
																2 + structchip.data_[ChipModel.DATA_BATHHOUSE_GENDER],
																tx,
																ty,
																gray);
										tx += 28;
										ty -= 14;
										apdat_.InsertGameObject(4,
																y * 100 + x,
																drawy2 + Map.STEP_Y - structchip.depth_ + 1,
																AppData.RESGAME_SEB_MAT,
																4 + structchip.data_[ChipModel.DATA_BATHHOUSE_GENDER],
																tx,
																ty,
																gray);
									} else {
										// Plain and L bathhouses put curtain frame gender at +28,
										// +10. Only MALE/FEMALE and LBATHHOUSE ids then add a mat,
										// at different offsets and frames. Any other bathhouse id
										// gets the curtain alone.
										apdat_.InsertGameObject(4,
																y * 100 + x,
																drawy2 + Map.STEP_Y - structchip.depth_ + 13,
																AppData.RESGAME_SEB_BATHHOUSE00_NOREN,
																structchip.data_[ChipModel.DATA_BATHHOUSE_GENDER],
																drawx2 + 28,
																drawy2 + 10,
																gray);
										if (structchip.id_ == AppData.CHIP_BATHHOUSE_MALE ||
											structchip.id_ == AppData.CHIP_BATHHOUSE_FEMALE) {
											apdat_.InsertGameObject(4,
																	y * 100 + x,
																	drawy2 + Map.STEP_Y - structchip.depth_ + 1,
																	AppData.RESGAME_SEB_MAT,
																	0 + structchip.data_[ChipModel.DATA_BATHHOUSE_GENDER],
																	drawx2 + 12 - 2,
																	drawy2 - 3,
																	gray);
										}
										if (structchip.id_ == AppData.CHIP_LBATHHOUSE_MALE ||
											structchip.id_ == AppData.CHIP_LBATHHOUSE_FEMALE) {
											apdat_.InsertGameObject(4,
																	y * 100 + x,
																	drawy2 + Map.STEP_Y - structchip.depth_ + 1,
																	AppData.RESGAME_SEB_MAT,
																	2 + structchip.data_[ChipModel.DATA_BATHHOUSE_GENDER],
																	drawx2 + 6,
																	drawy2 - 5,
																	gray);
										}
									}
								}

								//フロントです
								if (structchip.id_ == AppData.CHIP_LOBBY_OUTCOUNTER) {
									//52x26
									int x_ = drawx2 + 42 + 10 - 30 - 4;
									// The offsets sum to x + 18 and y + 18. The desk sorts 5 below
									// its draw y.
									int y_ = drawy2 + 2 - 5 + 15 + 6;
                                    apdat_.InsertGameObject(4,
                                                            y * 100 + x,
                                                            y_ + 5,
                                                            AppData.RESGAME_SEB_LOBBY_PARTS,
															AppData.LOBBY_PARTS_DESK,
                                                            x_,
                                                            y_,
                                                            gray);
								}
								if (structchip.id_ == AppData.CHIP_LOBBY_INCOUNTER) {
									//52x26
									int x_ = drawx2 + 33 + 10 - 3;
									int y_ = drawy2 + 14 - 5 + 3;

                                    apdat_.InsertGameObject(4,
                                                            y * 100 + x,
                                                            y_ + 11,
                                                            AppData.RESGAME_SEB_LOBBY_PARTS,
															AppData.LOBBY_PARTS_DESK2,
                                                            x_,
                                                            y_,
                                                            gray);
                                    apdat_.InsertGameObject(4,
                                                            y * 100 + x,
                                                            y_ + 5,
                                                            AppData.RESGAME_SEB_LOBBY_PARTS,
															AppData.LOBBY_PARTS_DESK3,
                                                            x_,
                                                            y_,
                                                            gray);

									// The tree reuses the locals at x + 14 and y + 13 and sorts at
									// exactly its draw y.
									x_ = drawx2 + 20 - 6;
									y_ = drawy2 + 10 + 3;
                                    apdat_.InsertGameObject(4,
                                                            y * 100 + x,
                                                            y_,
                                                            AppData.RESGAME_SEB_LOBBY_PARTS,
															AppData.LOBBY_PARTS_TREE,
                                                            x_,
                                                            y_,
                                                            gray);
								}
								if (structchip.id_ == AppData.CHIP_ESTHE_ROOM) {
									// The remaining rooms use depth drawy2 + STEP_Y plus a small
									// constant, which ties each piece's order to the room's tile
									// row rather than to its own offset.
									int x_ = drawx2 + 30 - 5;
									int y_ = drawy2 + 15 - 5;
                                    apdat_.InsertGameObject(4,
                                                            y * 100 + x,
                                                            drawy2 + Map.STEP_Y + 3,
                                                            AppData.RESGAME_SEB_ESTHE_BED,
															0,
                                                            x_,
                                                            y_,
                                                            gray);
								}
								if (structchip.id_ == AppData.CHIP_READING) {
									int x_ = drawx2 + 35;
									int y_ = drawy2 + 15;
                                    apdat_.InsertGameObject(4,
                                                            y * 100 + x,
                                                            drawy2 + Map.STEP_Y + 10,
                                                            AppData.RESGAME_SEB_READING_DESK,
															0,
                                                            x_,
                                                            y_,
                                                            gray);
								}
								if (structchip.id_ == AppData.CHIP_PINBALL) {
									int x_ = drawx2 + 32;
									int y_ = drawy2 +  9;
                                    apdat_.InsertGameObject(4,
                                                            y * 100 + x,
                                                            drawy2 + Map.STEP_Y + 5,
                                                            AppData.RESGAME_SEB_PINBALL_CHAIR,
															0,
                                                            x_,
                                                            y_,
                                                            gray);
								}
								// The bar queues two pieces. The chair, at +41, +13 with depth
								// +13, sorts above the desk, at +30, +9 with depth +5.
								if (structchip.id_ == AppData.CHIP_BAR) {
									int x_ = drawx2 + 34 + 7;
									int y_ = drawy2 + 17 - 4;
									int seb_ = AppData.RESGAME_SEB_BAR_CHAIR;
                                    apdat_.InsertGameObject(4,
                                                            y * 100 + x,
                                                            drawy2 + Map.STEP_Y + 13,
                                                            seb_,
															0,
                                                            x_,
                                                            y_,
                                                            gray);
									x_ = drawx2 + 24 + 6;
									y_ = drawy2 + 12 - 3;
									seb_ = AppData.RESGAME_SEB_BAR_DESK;
                                    apdat_.InsertGameObject(4,
                                                            y * 100 + x,
                                                            drawy2 + Map.STEP_Y + 5,
                                                            seb_,
															0,
                                                            x_,
                                                            y_,
                                                            gray);
								}
								if (structchip.id_ == AppData.CHIP_FORTUNE) {
									int x_ = drawx2 + 40;
									int y_ = drawy2 + 15;
                                    apdat_.InsertGameObject(4,
                                                            y * 100 + x,
                                                            drawy2 + Map.STEP_Y + 12,
                                                            AppData.RESGAME_SEB_FORTUNE_CHAIR,
															0,
                                                            x_,
                                                            y_,
                                                            gray);
								}
								if (structchip.id_ == AppData.CHIP_KARAOKE) {
									int x_ = drawx2 + 24;
									int y_ = drawy2 + 12;
                                    apdat_.InsertGameObject(4,
                                                            y * 100 + x,
                                                            drawy2 + Map.STEP_Y + 12,
                                                            AppData.RESGAME_SEB_KARAOKE_STAND,
															0,
                                                            x_,
                                                            y_,
                                                            gray);
								}
								// Only the R variant of the ping-pong chip gets a table, at +16,
								// +4.
								if (structchip.id_ == AppData.CHIP_PINGPONG_R) {
									int x_ = drawx2 + 12 + 4;
									int y_ = drawy2 +  6 - 2;
                                    apdat_.InsertGameObject(4,
                                                            y * 100 + x,
                                                            drawy2 + Map.STEP_Y + 2,
                                                            AppData.RESGAME_SEB_PINGPONG_TABLE,
															0,
                                                            x_,
                                                            y_,
                                                            gray);
								}
							}
						}
					}
				}
			}
			// Everything queued in this pass, including the grey flags, is drawn here in one
			// sorted pass.
			apdat_.DrawZSortObjects(g, true);
			// Clearing the flag records that the static layer now matches the map; setting it
			// elsewhere forces this method to run again.
			resetOffscreen_ = false;
			return true;
		}
	}

}
