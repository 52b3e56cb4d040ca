/*
 * Draws a small clickable control whose image, background and text colour switch between a normal
 * set and a hover set as the mouse enters and leaves. The enter and leave overrides flip one flag
 * and request a repaint. OnPaint reads that flag to choose the set, and falls back to the normal
 * image when no hover image is given.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace LorriNo
{
    /// <summary>
    /// 窗口控制按钮：平时显示 NormalImage，鼠标悬停显示 MouseHoverImage
    /// </summary>
    public class ControlBoxItem : Control
    {
        private bool _mouseHover;

        public ControlBoxItem()
        {
            // UserPaint with AllPaintingInWmPaint sends all drawing through OnPaint, and double
            // buffering keeps hover repaints from flickering. SupportsTransparentBackColor must be
            // set before the transparent BackColor below is accepted.
            SetStyle(ControlStyles.SupportsTransparentBackColor | ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint, true);
            BackColor = Color.Transparent;
        }

        #region 属性
        public Image NormalImage { get; set; }
        public Image MouseHoverImage { get; set; }
        public Image SelectedImage { get; set; }
        public Color NormalBackColor { get; set; }
        public Color MouseHoverBackColor { get; set; }
        public Color SelectedBackColor { get; set; }
        public Color SelectedAndMouseHoverBackColor { get; set; }
        public Color NormalFontColor { get; set; }
        public Color MouseHoverFontColor { get; set; }
        public Color SelectedFontColor { get; set; }
        public Color SelectedAndMouseHoverFontColor { get; set; }
        #endregion

        protected override void OnMouseEnter(EventArgs e)
        {
            _mouseHover = true;
            // Invalidate queues a repaint so the hover look appears now rather than at the next
            // unrelated repaint.
            Invalidate();
            base.OnMouseEnter(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            _mouseHover = false;
            Invalidate();
            base.OnMouseLeave(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Image image = NormalImage;
            Color backColor = NormalBackColor;
            Color fontColor = NormalFontColor;
            if (_mouseHover)
            {
                image = MouseHoverImage ?? image;
                // Unlike the image, the hover colours have no fallback. An unset hover back colour
                // means no fill while hovering, and an empty font colour is replaced by ForeColor
                // when the text is drawn.
                backColor = MouseHoverBackColor;
                fontColor = MouseHoverFontColor;
            }
            if (!backColor.IsEmpty)
            {
                using (SolidBrush brush = new SolidBrush(backColor))
                {
                    e.Graphics.FillRectangle(brush, ClientRectangle);
                }
            }
            if (image != null)
            {
                // Centres the image at its own size without scaling. For example, a 16x16 image in
                // a 24x24 control is drawn at (4,4), and an image larger than the control gets
                // negative offsets and is clipped.
                e.Graphics.DrawImage(image, (Width - image.Width) / 2, (Height - image.Height) / 2, image.Width, image.Height);
            }
            if (!string.IsNullOrEmpty(Text))
            {
                TextRenderer.DrawText(e.Graphics, Text, Font, ClientRectangle, fontColor.IsEmpty ? ForeColor : fontColor);
            }
            base.OnPaint(e);
        }
    }
}
