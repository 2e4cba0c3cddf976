/*
 * Holds the touch ids that form code shares. The values 20 to 29 name touch parts, and
 * TOUCH_COMMAND is a group value in the high bits. The touch accessors mask off the low bits
 * before matching it.
 */
namespace form {

public partial class MyFormBase
{
    // ---- touch ---

    /**
     * タッチ部品ID（GameView.AddTouch の第2引数）
     */
    internal const int TOUCH_OK =                    20;
    /// <summary>
    /// OnTouchEvent switches on these ids, so each value must stay distinct.
    /// </summary>
    internal const int TOUCH_SCRCROSS =              21;
    internal const int TOUCH_SCRDRAG =               22;
    internal const int TOUCH_SCRSOFT =               23;
    internal const int TOUCH_LSOFT =                 24;
    internal const int TOUCH_LINK_BTN =              25;
    internal const int TOUCH_BUILDTAB =              26;
    internal const int TOUCH_VISTA_VALUE =           27;
    internal const int TOUCH_VIDEO_END_VALUE =       28;
    internal const int TOUCH_CUSTOMER_TARGET_VALUE = 29;

    /**
     * 行選択のタッチ値（0x20000 | 行、SubForm.SetTouchValue で select_ に入る）
     */
    internal const int TOUCH_COMMAND = 0x20000;
}

}
