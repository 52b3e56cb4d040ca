// Stand-in for the commercial XtraGrid control library, which no registry serves: a plain
// control painted in its back colour.
using System.Windows.Forms;

namespace DevExpress.XtraGrid
{
    public class GridControl : Control
    {
        public GridControl()
        {
            SetStyle(ControlStyles.ResizeRedraw, true);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.Clear(BackColor);
            ControlPaint.DrawBorder(e.Graphics, ClientRectangle, ForeColor, ButtonBorderStyle.Solid);
            base.OnPaint(e);
        }
    }
}
