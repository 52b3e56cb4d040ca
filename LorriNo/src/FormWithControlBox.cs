/*
 * Borderless base form that builds a 32-pixel title panel docked at the top, with a close button
 * in its right corner. It can also paint a one-pixel theme-coloured frame where the system border
 * would be. The constructor lays out the controls between SuspendLayout and ResumeLayout, and
 * derived forms reach the panel and button through the protected fields.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace LorriNo
{
    /// <summary>
    /// 无边框窗口：顶部标题面板 pnlTitle，右上角关闭按钮 cbiClose
    /// </summary>
    public class FormWithControlBox : Form
    {
        protected UCPanel pnlTitle;
        protected ControlBoxItem cbiClose;
        /// <summary>
        /// Defaults to true, so new forms draw the frame until it is switched off.
        /// </summary>
        private bool _showCustomSizeBorder = true;

        public FormWithControlBox()
        {
            this.pnlTitle = new UCPanel();
            this.cbiClose = new ControlBoxItem();
            this.pnlTitle.SuspendLayout();
            this.SuspendLayout();
            // 
            // cbiClose
            // 
            this.cbiClose.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            // An x of 272 with a 24-pixel width leaves a 4-pixel right margin in the 300-pixel
            // panel; the Top|Right anchor keeps that margin when the form is resized.
            this.cbiClose.Location = new Point(272, 4);
            this.cbiClose.MouseHoverImage = Resource.close1;
            this.cbiClose.Name = "cbiClose";
            this.cbiClose.NormalImage = Resource.close;
            this.cbiClose.Size = new Size(24, 24);
            this.cbiClose.Click += new EventHandler(this.cbiClose_Click);
            // 
            // pnlTitle
            // 
            this.pnlTitle.Controls.Add(this.cbiClose);
            this.pnlTitle.Dock = DockStyle.Top;
            this.pnlTitle.Name = "pnlTitle";
            this.pnlTitle.Size = new Size(300, 32);
            // 
            // FormWithControlBox
            // 
            this.FormBorderStyle = FormBorderStyle.None;
            this.Controls.Add(this.pnlTitle);
            this.pnlTitle.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// 是否显示自绘的窗口边框
        /// </summary>
        public bool ShowCustomSizeBorder
        {
            get { return _showCustomSizeBorder; }
            set
            {
                _showCustomSizeBorder = value;
                // Repaints so the frame appears or disappears at once.
                Invalidate();
            }
        }

        private void cbiClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (_showCustomSizeBorder)
            {
                using (Pen pen = new Pen(ThemeColors.Theme))
                {
                    // Width-1 and Height-1 are needed because DrawRectangle puts the right and
                    // bottom edges at x+width and y+height. A 300x200 form therefore gets its
                    // frame on columns 0 and 299.
                    e.Graphics.DrawRectangle(pen, 0, 0, Width - 1, Height - 1);
                }
            }
        }
    }
}
