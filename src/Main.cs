/*
 * Sets up the game once and then runs one frame per engine call. Start creates the application,
 * app data and form manager, gives the surface manager a game view and pad, and makes a new title
 * form current. Update settles the key state before the forms update and draw.
 */
using bririlin.unity.form;
using bririlin.unity.ui;
using form;
using main;

//______________________________________________________
//		起動クラス: エンジンが Start() を一度、Update() を毎フレーム呼ぶ
public class Main : UnityEngine.MonoBehaviour
{
	/** 鳴っているジングル */
	public static object jingle_;

	public void Start()
	{
		new IApplication();
		AppData apdat = AppData.CreateInstance();
		FormManager.CreateInstance();
		surface.SurfaceManager.view_ = new surface.GameView();
		surface.SurfaceManager.gpad_ = new surface.GamePad();
		apdat.frmTitle_ = new TitleForm();
		FormManager.GetInstance().ChangeCurrentForm(apdat.frmTitle_, false);
	}

	/** 1フレーム: キーを確定し、一番上のフォームを更新して、すべてのフォームを描く */
	public void Update()
	{
		Canvas canvas = Canvas.GetInstance();
		// Keys are settled before UpdateFrame, so every form reads the same key state for this
		// frame.
		canvas.DecideKeyState();
		FormManager formMan = FormManager.GetInstance();
		formMan.UpdateFrame();
		formMan.DrawFrame(canvas.GetGraphics());
	}
}
