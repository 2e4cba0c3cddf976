using bririlin.unity.ui;
using main;

namespace form
{
    public partial class SubForm : MyFormBase
    {
        //=======================================================================
        // ・描画（_draw2 以降に描画分岐を持たない種類）
        //=======================================================================
        private void _draw(Graphics g)
        {
            _draw2(g);
        }
    }
}
