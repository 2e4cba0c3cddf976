/*
 * Computes a drawing origin from x_ and y_, adjusts it according to the bottom form in the
 * FormManager and the menu type, and then draws through _draw with that origin set. The offsets
 * add up in order: first the game-screen offset, then at most one branch for larger screens, then
 * the facility-list shift. The origin and sharpness are reset afterwards even if _draw throws.
 */
using bririlin.unity.form;
using main;
using surface;

namespace form {
//==========================================================================
// ■SubForm クラス
//==========================================================================
public partial class SubForm : MyFormBase {
	//=======================================================================
	// ・描画
	//=======================================================================
	public override void Draw(bririlin.unity.ui.Graphics g) {
		base.Draw(g);
		
		// This runs before x_ and y_ are copied into lx and ly.
		if (type_ == TYPE_MAIN_MENU || submenuParent_ != null) UpdateMenuLayout();
		
		int lx = x_;
		int ly = y_;
		// FormManagerの一番後ろがゲーム画面の場合、配置座標を修正する
		if (formMan_.GetForm(0) == apdat_.frmGame_) {
			ly += configData_[type_][2];
		}
		
		// ゲーム画面領域と物理画面領域が異なる場合
		if ((view_.GetGameWidth() > 240) || (view_.GetGameHeight() > 240)) {
			int bottomFormId = formMan_.GetForm(0).GetId();
			// ゲーム画面でメニューを開いている時
			if ((bottomFormId == main.AppData.FORMID_GAME) && this.IsMenu() && (type_ != TYPE_SORT_MENU)) {
				// nop
			}
			else if (bottomFormId == main.AppData.FORMID_TITLE && type_ == TYPE_SAVE_MENU) {
				lx += (view_.GetGameWidth() - 240) / 2;
				if (view_.GetGameHeight() > 240) {
					// Worked example: height 290 gives Clamp(20,0,40)=20, so ly grows by 20;
					// heights of 310 or more give the full 40.
					ly += 40 - main.AppData.Clamp(310 - view_.GetGameHeight(), 0, 40);
				}
			}
			else if ((bottomFormId == main.AppData.FORMID_TITLE) && (view_.GetGameHeight() > 240) &&
					((formMan_.GetFormsNum() <= 1) || (formMan_.GetForm(1).GetId() != main.AppData.FORMID_RANK))) {
				ly += 40;
			}
			else if (type_ == TYPE_CONFIG) {
				// 配置領域左上を起点にしていると、メニューが画面より下に配置される場合がある。
				// ゲーム内領域である「ゲーム表示解像度と物理ゲーム解像度の差の間で上下」をメニューの配置領域とする
				int menuHeight = 210;
				lx += (view_.GetGameWidth() - 240) / 2;
				ly += (view_.GetGameHeight() - 240) / 2;
				if (ly + (menuHeight + 3) >= view_.GetGameHeight()) {
					// Worked example: height 300 gives ly=y_+30; if that plus 213 reaches 300, ly
					// becomes (300-216)/2=42.
					ly = (view_.GetGameHeight() - (menuHeight + 6)) / 2;
				}
			}
			else {
				lx += (view_.GetGameWidth() - 240) / 2;
				ly += (view_.GetGameHeight() - 240) / 2;
			}
		}

		bririlin.unity.form.FormBase mainForm = formMan_.GetTopForm();
		// カテゴリメニューの為の移動
		if (type_ == TYPE_FACILITY_LIST && mainForm.GetId() == main.AppData.FORMID_SUB &&
				((SubForm)mainForm).type_ == TYPE_SORT_MENU)
				{
			lx += 25;
		}
		
		g.SetSharpnessEnable(true, 1, 48, 48);	// HBP上、ofsは余裕を持って大きく指定しておく
		g.SetOrigin(lx, ly);
		try {
			_draw(g);
		} 
		finally {
			g.SetOrigin(0, 0);
			g.SetSharpnessEnable(false);
			// Zero means no block is set; otherwise touches are cleared for 500 ms after
			// touchInvalidTime_.
			if (touchInvalidTime_ != 0 && java.lang.JSystem.CurrentTimeMillis() - touchInvalidTime_ < 500) {
				// タッチ操作無効時間
				GameView.GetInstance().ClearTouchComponent();
			}
		}
	}
}

}
