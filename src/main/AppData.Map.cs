/*
 * Builds the starting map, converts between map cells and isometric screen positions, and collects
 * per-frame drawables that are sorted by depth before drawing. Each frame, callers clear the list,
 * insert objects, then draw; drawing can be repeated with different type masks over the same list.
 * Chip models draw from the normal or the seasonal chip resource, chosen by their seb number. The
 * file also totals building upkeep and has small array and layout helpers.
 */
using System.Collections.Generic;
using bririlin.unity.ui;
using data;
using game;
using java.lang;
using java.util;

namespace main
{
	// マップ・施設・Zソート
	public partial class AppData
	{
		public game.Map map_;
		public int[] haveChipModels_;
		public Vector destructSmokes_ = new Vector ();

		// Zソートの描画物 {深さ, 種類, ID, seb, フレーム, x, y, 灰色, 入れた順}
		List<float[]> zSortObjects_ = new List<float[]> ();

		// 新しいゲームのマップ：土地と、門・廊下・玄関・客室・温泉
		public void NewMap ()
		{
			map_ = new game.Map ();
			// The start layout is placed relative to the sidewalk: the gate goes one row below y,
			// road fills row y from LOT_LEFT, and lobby, baths and two rooms go on the row above.
			int x = game.Map.SIDEWALK_X - 4, y = game.Map.SIDEWALK_Y - 2;
			// The fence is inserted at the bottom of the cell's under stack before the gate is
			// built on the same cell.
			map_.mapchips_ [y + 1] [x].underStack_.InsertElementAt (new short[] { CHIP_FENCE, 0 }, 0);
			map_.Build (CHIP_GATE, x, y + 1, true);
			for (int xi = game.Map.LOT_LEFT; xi < game.Map.SIDEWALK_X - 1; xi++)
				map_.Build (CHIP_ROAD, xi, y, true);
			map_.Build (CHIP_LOBBY_OUTCOUNTER, x + 1, y - 1, true);
			map_.Build (CHIP_BATH_MALE, x - 1, y - 1, true);
			map_.Build (CHIP_BATH_FEMALE, x - 2, y - 1, true);
			map_.Build (CHIP_ROOM00, game.Map.LOT_LEFT + 1, y - 1, true);
			map_.Build (CHIP_ROOM00, game.Map.LOT_LEFT + 3, y - 1, true);
			// Runs once, after every starting building is placed, so it sees the finished layout.
			map_.UpdateEntranceLinkFlush ();
		}

		public int[] GetIsometric (int xi, int yi)
		{
			return new int[] { GetIsometricX (xi, yi), GetIsometricY (xi, yi) };
		}

		// マスの左上の描画位置
		public int GetIsometricX (int xi, int yi)
		{
			// Moving one cell along xi shifts right and down, while one cell along yi shifts left
			// and down. For example, cell (3, 1) starts at x = 2*STEP_X and y = 4*STEP_Y.
			return (xi - yi) * game.Map.STEP_X;
		}

		public int GetIsometricY (int xi, int yi)
		{
			return (xi + yi) * game.Map.STEP_Y;
		}

		// 位置 (x, y) を含むマス {xi, yi}（カメラの範囲の隅などマップの外の位置は一番近い端のマス）
		public int[] GetCellLocation (int x, int y)
		{
			// This reverses GetCellCenter: substituting x = (xi - yi)*STEP_X + STEP_X and y = (xi
			// + yi)*STEP_Y gives a = 2*xi*STEP_X*STEP_Y and b = 2*yi*STEP_X*STEP_Y. Dividing by
			// unit and flooring gives the cell, and the clamp pulls positions outside the map onto
			// the nearest edge cell.
			int a = (x - game.Map.STEP_X) * game.Map.STEP_Y + y * game.Map.STEP_X;
			int b = y * game.Map.STEP_X - (x - game.Map.STEP_X) * game.Map.STEP_Y;
			int unit = game.Map.SIZE_W * game.Map.STEP_Y;
			return new int[] { Clamp (FloorDiv (a, unit), 0, map_.GetWidthNum () - 1), Clamp (FloorDiv (b, unit), 0, map_.GetHeightNum () - 1) };
		}

		static int FloorDiv (int a, int b)
		{
			// Rounds toward negative infinity, whereas C# '/' truncates toward zero. For example,
			// FloorDiv(-1, 10) is -1 but -1/10 is 0. This assumes b is positive.
			return a >= 0 ? a / b : -((-a + b - 1) / b);
		}

		public int[] GetCellCenter (int xi, int yi)
		{
			return GetCellCenter (xi, yi, 0, 0);
		}

		public int[] GetCellCenter (int xi, int yi, int offsetX, int offsetY)
		{
			// Adds one step on each axis to move from the cell's top-left drawing position to its
			// centre.
			return new int[] { GetIsometricX (xi, yi) + game.Map.STEP_X + offsetX, GetIsometricY (xi, yi) + game.Map.STEP_Y + offsetY };
		}

		// アイソメトリックの位置を真上から見た位置に（マスが SIZE_H 四方の正方形になる）
		public int[] TransformTopView (int x, int y)
		{
			// Uses integer division, so results are truncated toward zero.
			return new int[] {
				(x * game.Map.STEP_Y + y * game.Map.STEP_X) / game.Map.STEP_X,
				(y * game.Map.STEP_X - x * game.Map.STEP_Y) / game.Map.STEP_X
			};
		}

		public void InsertGameObject (int type, int id, float depth, int seb, int frame, int x, int y)
		{
			InsertGameObject (type, id, depth, seb, frame, x, y, false);
		}

		public void InsertGameObject (int type, int id, float depth, int seb, int frame, int x, int y, bool gray)
		{
			// The last element is the list count at insertion time, so it records insertion order.
			zSortObjects_.Add (new float[] { depth, type, id, seb, frame, x, y, gray ? 1 : 0, zSortObjects_.Count });
		}

		public void ClearZSortObjects ()
		{
			zSortObjects_.Clear ();
		}

		public void DrawZSortObjects (Graphics g, bool staticRender)
		{
			DrawZSortObjects (g, staticRender, GOBJTYPEBITS_ALL);
		}

		// 深さの浅い順（同じ深さは入れた順）に、種類が typeBits に入っているものを描く
		public void DrawZSortObjects (Graphics g, bool staticRender, int typeBits)
		{
			// The list is sorted in place. Ties on depth are broken by insertion order because
			// List.Sort is not stable; without that, equal-depth objects could swap between
			// frames.
			zSortObjects_.Sort ((a, b) => a [0] != b [0] ? a [0].CompareTo (b [0]) : a [8].CompareTo (b [8]));
			foreach (float[] o in zSortObjects_) {
				int type = (int)o [1], id = (int)o [2], seb = (int)o [3], frame = (int)o [4], x = (int)o [5], y = (int)o [6];
				// typeBits is a mask indexed by type. For example, type 3 is drawn only when bit 3
				// (value 8) is set.
				if ((typeBits & (1 << type)) == 0)
					continue;
				// The colour is set to mid grey for entries inserted with gray and to white
				// otherwise, before each draw.
				g.SetColor (o [7] != 0 ? Graphics.GetColorOfRGB (128, 128, 128) : Graphics.GetColorOfRGB (255, 255, 255));
				if (type == 2 || type == 3 || type == 7) {
					// Seb numbers of 100 and above select the seasonal resource, and seb % 100 is
					// the index. For example, 105 draws entry 5 of resChipSeason_.
					ResourceManager res = seb < 100 ? resChip_ : resChipSeason_;
					res.seb [seb % 100].DrawFrame (g, x, y, res.img, frame);
				} else if (type == 1 || type == 8) {
					resBody_.seb [seb].DrawFrame (g, x, y, resBody_.img, frame);
				} else if (type == 5) {
					resCom_.seb [seb].DrawFrame (g, x, y, resCom_.img, frame);
				} else if (type == 6) {
					// お客 humans_[id] の満足度のバー
					Human h = (Human)humans_.ElementAt (id);
					// Here id is an index into humans_, not a human's id_. The maximum is floored
					// at 1 so the division below cannot be by zero.
					int max = ClampMin (h.GetCharacter ().GetEstimationMax (), 1);
					int[] r = GetBRectSeb (resCom_.seb [RESCOM_SEB_BAR_BG], x, y, 4);
					resCom_.seb [RESCOM_SEB_BAR_BG].DrawFrame (g, x, y, resCom_.img, 4);
					// Filled width = background width * clamped satisfaction / max. For example,
					// width 40, satisfaction 30 and max 60 gives 20.
					DrawSebScale (g, r [0], r [1], resCom_.seb [RESCOM_SEB_BARW], 0, r [2] * Clamp (h.satisfaction_, 0, max) / max);
				} else if (type == 9) {
					// The seb value is used as the digit frame, capped at 9.
					resCom_.seb [RESCOM_SEB_NUM13].DrawFrame (g, x, y, resCom_.img, ClampMax (seb, 9));
				} else {
					resGame_.seb [seb].DrawFrame (g, x, y, resGame_.img, frame);
				}
			}
		}

		// 絵の範囲 {x, y, 幅, 高さ}
		public int[] GetBRectSeb (Seb seb, int x, int y, int frame)
		{
			int[][] sprites = seb.GetSprites (frame);
			// The result is the union of the frame's sprite rectangles, using sp[6], sp[7] as the
			// offset and sp[4], sp[5] as the size.
			int left = int.MaxValue, top = int.MaxValue, right = int.MinValue, bottom = int.MinValue;
			for (int i = 0; i < sprites.Length; i++) {
				int[] sp = sprites [i];
				left = Min (left, x + sp [6]);
				top = Min (top, y + sp [7]);
				right = Max (right, x + sp [6] + sp [4]);
				bottom = Max (bottom, y + sp [7] + sp [5]);
			}
			// Checked after the loop because with no sprites the bounds stay at int.MaxValue and
			// int.MinValue, so an empty frame gets a zero-size rectangle at (x, y).
			if (sprites.Length == 0)
				return new int[] { x, y, 0, 0 };
			return new int[] { left, top, right - left, bottom - top };
		}

		public void DrawChipModel (Graphics g, ChipModel model, int x, int y, bool whole)
		{
			// A negative model frame is clamped to 0.
			DrawChipModel (g, model, x, y, whole, ClampMin (model.frame_, 0));
		}

		// (x, y) は基点（右下）のマスの左上。whole なら構造体の全ての部品を描く
		public void DrawChipModel (Graphics g, ChipModel model, int x, int y, bool whole, int frame)
		{
			int rows = model.structureTest_.Length;
			for (int cy = 0; cy < rows; cy++) {
				int cols = model.structureTest_ [cy].Length;
				for (int cx = 0; cx < cols; cx++) {
					// dx and dy are offsets from the last row and column, so the base cell is (0,
					// 0). For example, with 2 rows of 3, the top-left part gets dx = -2, dy = -1.
					int dx = cx - (cols - 1), dy = cy - (rows - 1);
					if (!whole && (dx != 0 || dy != 0))
						continue;
					// structureTest_ holds indexes into chipModels_, and each part chooses its own
					// resource by seb.
					ChipModel part = chipModels_ [model.structureTest_ [cy] [cx]];
					ResourceManager res = part.seb_ < 100 ? resChip_ : resChipSeason_;
					res.seb [part.seb_ % 100].DrawFrame (g, x + GetIsometricX (dx, dy), y + GetIsometricY (dx, dy), res.img, frame);
				}
			}
		}

		// 一時描画：描画の代役には重ねる層が無いので、画面にそのまま描く
		public Graphics BeginTempRender (Graphics g)
		{
			// Both methods return the given Graphics unchanged and ignore alpha.
			return g;
		}

		public Graphics EndTempRender (Graphics g, int alpha)
		{
			return g;
		}

		// 月々の維持費（出来上がった建物の分）
		public int GetTotalUpkeep ()
		{
			int total = 0;
			for (int i = 0; i < chipModels_.Length; i++) {
				// Each model's upkeep is multiplied by how many entries modelTable_ holds for it;
				// null model slots are skipped.
				if (chipModels_ [i] != null)
					total += chipModels_ [i].upkeep_ * map_.modelTable_ [i].Size ();
			}
			return total;
		}

		// left から right を margin 空けて num 等分した index 番目 {左, 右}
		public int[] GetEvenlyDivisionArea (int left, int right, int margin, int index, int num)
		{
			// Example: left 0, right 100, margin 4, num 3 gives width (100 - 8) / 3 = 30, and
			// index 2 gives {68, 98}. The remainder from the integer division stays unused at the
			// right end.
			int width = (right - left - margin * (num - 1)) / num;
			int start = left + index * (width + margin);
			return new int[] { start, start + width };
		}

		public int[] IntegerVectorToIntAry (Vector v)
		{
			int[] ary = new int[v.Size ()];
			// Every element must be a JInteger, or the cast throws.
			for (int i = 0; i < ary.Length; i++)
				ary [i] = ((JInteger)v.ElementAt (i)).IntValue ();
			return ary;
		}

		public static int SearchInteger (int[] ary, int value)
		{
			for (int i = 0; i < ary.Length; i++) {
				if (ary [i] == value)
					return i;
			}
			// Returns the first match, or -1 when the value is absent or the array is empty.
			return -1;
		}
	}
}
