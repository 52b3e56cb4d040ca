// Stand-in for the commercial DotNetBar control library, which no registry serves: plain Windows
// Forms controls with only the members the project sets, showing them.
using System.Drawing;
using System.Windows.Forms;

namespace DevComponents.DotNetBar
{
    /// <summary>
    /// A button that shows Image, HoverImage while hovered and PressedImage while pressed.
    /// </summary>
    public class ButtonX : Button
    {
        private bool hover;
        private bool pressed;

        public Image HoverImage { get; set; }
        public Image PressedImage { get; set; }
        /// <summary>
        /// FadeEffect is only stored, and this stub draws no fade, unlike the library.
        /// </summary>
        public bool FadeEffect { get; set; }

        protected override void OnMouseEnter(System.EventArgs e)
        {
            hover = true;
            Invalidate();
            base.OnMouseEnter(e);
        }

        protected override void OnMouseLeave(System.EventArgs e)
        {
            hover = false;
            Invalidate();
            base.OnMouseLeave(e);
        }

        protected override void OnMouseDown(MouseEventArgs mevent)
        {
            pressed = true;
            Invalidate();
            base.OnMouseDown(mevent);
        }

        protected override void OnMouseUp(MouseEventArgs mevent)
        {
            pressed = false;
            Invalidate();
            base.OnMouseUp(mevent);
        }

        protected override void OnPaint(PaintEventArgs pevent)
        {
            base.OnPaint(pevent);
            Image shown = pressed && PressedImage != null ? PressedImage : (hover && HoverImage != null ? HoverImage : Image);
            if (shown != null)
            {
                pevent.Graphics.DrawImage(shown, ClientRectangle);
            }
        }
    }

    public class ColorEx
    {
        public Color Color { get; set; }
    }

    public class ElementStyle
    {
        public ColorEx BackColor1 { get; } = new ColorEx();
        public ColorEx BackColor2 { get; } = new ColorEx();
        public ColorEx BorderColor { get; } = new ColorEx();
    }

    /// <summary>
    /// A panel painted with Style's two back colours and its border colour.
    /// </summary>
    public class PanelEx : Panel
    {
        public ElementStyle Style { get; } = new ElementStyle();

        protected override void OnPaint(PaintEventArgs e)
        {
            using (System.Drawing.Drawing2D.LinearGradientBrush brush = new System.Drawing.Drawing2D.LinearGradientBrush(ClientRectangle.Size.IsEmpty ? new Rectangle(0, 0, 1, 1) : ClientRectangle, Style.BackColor1.Color, Style.BackColor2.Color, 90f))
            {
                e.Graphics.FillRectangle(brush, ClientRectangle);
            }
            if (!Style.BorderColor.Color.IsEmpty)
            {
                using (Pen pen = new Pen(Style.BorderColor.Color))
                {
                    e.Graphics.DrawRectangle(pen, 0, 0, Width - 1, Height - 1);
                }
            }
            base.OnPaint(e);
        }
    }

    public class TabControlPanel : PanelEx
    {
    }

    public class TabColorScheme
    {
        public Color TabBackground { get; set; }
        public Color TabBackground2 { get; set; }
        public Color TabItemBackground { get; set; }
        public Color TabItemBackground2 { get; set; }
        public Color TabItemBorder { get; set; }
        public Color TabItemBorderDark { get; set; }
        public Color TabItemSelectedBackground { get; set; }
        public Color TabItemSelectedBackground2 { get; set; }
        public Color TabItemSelectedBorder { get; set; }
        public Color TabItemSelectedBorderDark { get; set; }
        public Color TabItemSelectedBorderLight { get; set; }
        public Color TabItemHotBorder { get; set; }
        public Color TabItemHotBorderDark { get; set; }
        public Color TabItemHotBorderLight { get; set; }
    }

    /// <summary>
    /// A container painted in its colour scheme's tab background, with a selected-tab strip.
    /// </summary>
    public class TabControl : Control
    {
        public TabColorScheme ColorScheme { get; } = new TabColorScheme();

        protected override void OnPaint(PaintEventArgs e)
        {
            using (SolidBrush back = new SolidBrush(ColorScheme.TabBackground.IsEmpty ? BackColor : ColorScheme.TabBackground))
            using (SolidBrush tab = new SolidBrush(ColorScheme.TabItemSelectedBackground.IsEmpty ? SystemColors.Control : ColorScheme.TabItemSelectedBackground))
            using (Pen border = new Pen(ColorScheme.TabItemSelectedBorder.IsEmpty ? SystemColors.ControlDark : ColorScheme.TabItemSelectedBorder))
            {
                e.Graphics.FillRectangle(back, ClientRectangle);
                // Only one fixed 80 by 22 tab showing Text is drawn, and this stub has no tab
                // items to switch between, unlike the library's control.
                e.Graphics.FillRectangle(tab, 0, 0, 80, 22);
                e.Graphics.DrawRectangle(border, 0, 0, 80, 22);
                TextRenderer.DrawText(e.Graphics, Text, Font, new Rectangle(0, 0, 80, 22), ForeColor);
            }
            base.OnPaint(e);
        }
    }
}

namespace DevComponents.DotNetBar.Controls
{
    /// <summary>
    /// Adds no styling over DataGridView in this stub, unlike the library's grid.
    /// </summary>
    public class DataGridViewX : DataGridView
    {
    }
}
