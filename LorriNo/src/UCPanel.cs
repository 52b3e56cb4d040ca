/*
 * Panel that paints a caption near its top-left corner; with an empty caption it draws as a plain
 * panel.
 */
using System.Drawing;
using System.Windows.Forms;

namespace LorriNo
{
    /// <summary>
    /// 面板：可显示标题(Caption)，标题为空时即普通面板
    /// </summary>
    public class UCPanel : Panel
    {
        private string _caption = string.Empty;

        public string Caption
        {
            get { return _caption; }
            set
            {
                // Null is stored as an empty string so the single empty check in OnPaint covers
                // both, and Invalidate redraws the new caption.
                _caption = value ?? string.Empty;
                Invalidate();
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (_caption != string.Empty)
            {
                // Drawn after the base paint so it sits over the background, 8 pixels in from the
                // top and left.
                TextRenderer.DrawText(e.Graphics, _caption, Font, new Point(8, 8), ForeColor);
            }
        }
    }
}
