/*
 * A base form that restyles its controls with theme colors when it loads. The load handler sets
 * the icon and hands each top-level control to ChangeSkin. ChangeSkin tries the control against
 * every handled type and then recurses into its children, so nested controls are styled too.
 * ButtonX buttons get their caption painted into two bitmaps: one for the normal state and one
 * shared by hover and pressed. Subclasses can override the virtual per-type methods, and the two
 * static ones can also be called from outside the form.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using DevComponents.DotNetBar;

namespace LorriNo
{
    /// <summary>
    /// 基本编辑窗口，所有编辑窗口须从此继承 
    /// </summary>
    public partial class FormEditBase: Form
    {
        /// <summary>
        /// Container that Dispose releases when the form is disposed from managed code.
        /// </summary>
        private System.ComponentModel.IContainer components;

        public FormEditBase()
        {
            // Sets up the layout and hooks the Load event, so no skinning runs until the form
            // loads.
            InitializeComponent();
        }

        private void FormEditBase_Load(object sender, EventArgs e)
        {
            // The resource icon is applied only when the form shows an icon; otherwise the Icon
            // property is left untouched.
            if (ShowIcon)
            {
                Icon = Resource.ico;
            }

            // Only top-level controls are visited here, because ChangeSkin handles the nesting.
            foreach (Control ctrl in Controls)
            {
                ChangeSkin(ctrl);
            }
        }

        /// <summary>
        /// Each `as` cast gives null unless the control is of that type, and the per-type methods
        /// that guard against null simply return for those. The recursion goes depth-first, so a
        /// parent is styled before its children.
        /// </summary>
        protected virtual void ChangeSkin(Control ctrl)
        {
            ChangeLinkLabelSkin(ctrl as LinkLabel);
            ChangePanelSkin(ctrl as Panel);
            ChangeGroupBoxSkin(ctrl as GroupBox);
            ChangeButtonXSkin(ctrl as ButtonX);
            ChangeTabControlSkin(ctrl as DevComponents.DotNetBar.TabControl);
            ChangeTabControlPanelSkin(ctrl as TabControlPanel);
            ChangePanelExSkin(ctrl as PanelEx);
            ChangeDotNetGridSkin(ctrl as DevComponents.DotNetBar.Controls.DataGridViewX);
            ChangeGridControlSkin(ctrl as DevExpress.XtraGrid.GridControl);

            foreach (Control childCtrl in ctrl.Controls)
            {
                ChangeSkin(childCtrl);
            }
        }

        /// <summary>
        /// 改变超链接控件外观
        /// </summary>
        /// <param name="linkLabel"></param>
        protected virtual void ChangeLinkLabelSkin(LinkLabel linkLabel)
        {
            if (linkLabel == null)
            {
                return;
            }

            linkLabel.ForeColor = ThemeColors.Theme;
        }

        /// <summary>
        /// 改变GroupBox皮肤
        /// </summary>
        /// <param name="groupBox"></param>
        protected virtual void ChangeGroupBoxSkin(GroupBox groupBox)
        {
            if (groupBox == null)
            {
                return;
            }

            groupBox.BackColor = Color.Transparent;
        }

        /// <summary>
        /// 改变Panel皮肤
        /// </summary>
        /// <param name="panel"></param>
        protected virtual void ChangePanelSkin(Panel panel)
        {
            if (panel == null)
            {
                return;
            }

            panel.BackColor = Color.Transparent;
        }

        /// <summary>
        /// 改变ButtonX皮肤
        /// </summary>
        /// <param name="btn"></param>
        public static void ChangeButtonXSkin(ButtonX btn)
        {
            // Returns early for a button that already has an image, including one skinned by an
            // earlier call, so a second pass leaves it alone. It also returns for a zero-sized
            // button, where no bitmap of that size could be created.
            if (btn == null || btn.Image != null || btn.Width <= 0 || btn.Height <= 0)
            {
                return;
            }

            // ForeColor must be set before textBrush is created, because the brush takes its color
            // from it and the caption is drawn in white.
            btn.ForeColor = Color.White;
            btn.FadeEffect = false;
            Bitmap btnImg;
            SolidBrush fillBrush;
            StringFormat strFormat = new StringFormat();
            strFormat.Alignment = StringAlignment.Center;
            strFormat.LineAlignment = StringAlignment.Center;
            SolidBrush textBrush = new SolidBrush(btn.ForeColor);

            // Normal-state image: the whole bitmap is filled with the theme color and the caption
            // is drawn centered over the button's full size.
            btnImg = new Bitmap(btn.Width, btn.Height);
            Graphics g = Graphics.FromImage(btnImg);
            fillBrush = new SolidBrush(ThemeColors.Theme);
            g.FillRectangle(fillBrush, new Rectangle(0, 0, btnImg.Width, btnImg.Height));
            g.DrawString(btn.Text, btn.Font, textBrush, new RectangleF(new PointF(0, 0), btn.Size), strFormat);
            g.Dispose();
            fillBrush.Dispose();
            btn.Image = btnImg;

            // This second bitmap, filled with a fixed RGB color, is assigned to both HoverImage
            // and PressedImage.
            btnImg = new Bitmap(btn.Width, btn.Height);
            g = Graphics.FromImage(btnImg);
            fillBrush = new SolidBrush(Color.FromArgb(0x3f, 0x42, 0x45));
            g.FillRectangle(fillBrush, new Rectangle(0, 0, btnImg.Width, btnImg.Height));
            g.DrawString(btn.Text, btn.Font, textBrush, new RectangleF(new PointF(0, 0), btn.Size), strFormat);
            g.Dispose();
            fillBrush.Dispose();
            btn.HoverImage = btnImg;
            btn.PressedImage = btnImg;
            // The text brush and string format are shared by both drawings, so they are released
            // only after the second bitmap is done.
            textBrush.Dispose();
            strFormat.Dispose();

            // The caption now lives inside the images, so clearing the text stops the button from
            // drawing it a second time.
            btn.Text = string.Empty;
        }

        /// <summary>
        /// 改变PanelEx皮肤
        /// </summary>
        /// <param name="panel">PanelEx对象</param>
        protected virtual void ChangePanelExSkin(PanelEx panel)
        {
            if (panel == null)
            {
                return;
            }

            // Setting both background colors to the same value gives a flat fill instead of a
            // gradient.
            panel.Style.BackColor1.Color = Color.WhiteSmoke;
            panel.Style.BackColor2.Color = Color.WhiteSmoke;
            panel.Style.BorderColor.Color = ThemeColors.Light;
        }

        /// <summary>
        /// 改变TabControl皮肤
        /// </summary>
        /// <param name="tabCtrl">TabControl对象</param>
        public static void ChangeTabControlSkin(DevComponents.DotNetBar.TabControl tabCtrl)
        {
            if (tabCtrl == null)
            {
                return;
            }

            tabCtrl.BackColor = Color.WhiteSmoke;
            tabCtrl.ColorScheme.TabBackground = Color.WhiteSmoke;
            tabCtrl.ColorScheme.TabBackground2 = Color.White;
            tabCtrl.ColorScheme.TabItemBackground2 = Color.WhiteSmoke;
            tabCtrl.ColorScheme.TabItemBackground = Color.White;
            tabCtrl.ColorScheme.TabItemBorder = Color.Gray;
            tabCtrl.ColorScheme.TabItemBorderDark = Color.DarkGray;
            tabCtrl.ColorScheme.TabItemSelectedBackground = ThemeColors.LightLight;
            tabCtrl.ColorScheme.TabItemSelectedBackground2 = Color.WhiteSmoke;
            // A chained assignment that gives the selected tab's dark, light and plain borders the
            // same light theme color.
            tabCtrl.ColorScheme.TabItemSelectedBorderDark = tabCtrl.ColorScheme.TabItemSelectedBorderLight = tabCtrl.ColorScheme.TabItemSelectedBorder = ThemeColors.Light;
            tabCtrl.ColorScheme.TabItemHotBorder = ThemeColors.Theme;
            tabCtrl.ColorScheme.TabItemHotBorderDark = ThemeColors.Theme;
            tabCtrl.ColorScheme.TabItemHotBorderLight = ThemeColors.Theme;
        }

        /// <summary>
        /// 改变TabControlPanel皮肤
        /// </summary>
        /// <param name="tabPanel">TabControlPanel对象</param>
        protected virtual void ChangeTabControlPanelSkin(TabControlPanel tabPanel)
        {
            if (tabPanel == null)
            {
                return;
            }

            // Both background colors match, so the tab page fills flat in the same color as the
            // tab strip background.
            tabPanel.Style.BackColor1.Color = Color.WhiteSmoke;
            tabPanel.Style.BackColor2.Color = Color.WhiteSmoke;
        }

        /// <summary>
        /// 改变Dot Net GridControl皮肤
        /// </summary>
        /// <param name="dataGridViewX">数据列表控件</param>
        protected virtual void ChangeDotNetGridSkin(DevComponents.DotNetBar.Controls.DataGridViewX dataGridViewX)
        {

        }

        /// <summary>
        /// Releases the components container only when called from Dispose(), not from the
        /// finalizer, and then lets the base form release its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Creates the close, minimize and maximize items with normal and mouse-hover images, and
        /// wires Load to FormEditBase_Load. Layout stays suspended while all of this is set up.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnClose = new ControlBoxItem();
            this.btnMin = new ControlBoxItem();
            this.btnMax = new ControlBoxItem();
            this.SuspendLayout();
            // 
            // btnClose
            // 
            this.btnClose.BackgroundImage = Resource.close;
            this.btnClose.Location = new System.Drawing.Point(0, 0);
            this.btnClose.MouseHoverBackColor = System.Drawing.Color.Empty;
            this.btnClose.MouseHoverFontColor = System.Drawing.Color.Empty;
            this.btnClose.MouseHoverImage = Resource.close1;
            this.btnClose.Name = "btnClose";
            this.btnClose.NormalBackColor = System.Drawing.Color.Empty;
            this.btnClose.NormalFontColor = System.Drawing.Color.Empty;
            this.btnClose.NormalImage = Resource.close;
            this.btnClose.SelectedAndMouseHoverBackColor = System.Drawing.Color.Empty;
            this.btnClose.SelectedAndMouseHoverFontColor = System.Drawing.Color.Empty;
            this.btnClose.SelectedBackColor = System.Drawing.Color.Empty;
            this.btnClose.SelectedFontColor = System.Drawing.Color.Empty;
            this.btnClose.SelectedImage = null;
            this.btnClose.Size = new System.Drawing.Size(150, 150);
            this.btnClose.TabIndex = 0;
            // 
            // btnMin
            // 
            this.btnMin.BackgroundImage = Resource.minimize;
            this.btnMin.Location = new System.Drawing.Point(0, 0);
            this.btnMin.MouseHoverBackColor = System.Drawing.Color.Empty;
            this.btnMin.MouseHoverFontColor = System.Drawing.Color.Empty;
            this.btnMin.MouseHoverImage = Resource.minimize1;
            this.btnMin.Name = "btnMin";
            this.btnMin.NormalBackColor = System.Drawing.Color.Empty;
            this.btnMin.NormalFontColor = System.Drawing.Color.Empty;
            this.btnMin.NormalImage = Resource.minimize;
            this.btnMin.SelectedAndMouseHoverBackColor = System.Drawing.Color.Empty;
            this.btnMin.SelectedAndMouseHoverFontColor = System.Drawing.Color.Empty;
            this.btnMin.SelectedBackColor = System.Drawing.Color.Empty;
            this.btnMin.SelectedFontColor = System.Drawing.Color.Empty;
            this.btnMin.SelectedImage = null;
            this.btnMin.Size = new System.Drawing.Size(150, 150);
            this.btnMin.TabIndex = 0;
            // 
            // btnMax
            // 
            this.btnMax.BackgroundImage = Resource.maximize;
            this.btnMax.Location = new System.Drawing.Point(0, 0);
            this.btnMax.MouseHoverBackColor = System.Drawing.Color.Empty;
            this.btnMax.MouseHoverFontColor = System.Drawing.Color.Empty;
            this.btnMax.MouseHoverImage = Resource.maximize1;
            this.btnMax.Name = "btnMax";
            this.btnMax.NormalBackColor = System.Drawing.Color.Empty;
            this.btnMax.NormalFontColor = System.Drawing.Color.Empty;
            this.btnMax.NormalImage = Resource.maximize;
            this.btnMax.SelectedAndMouseHoverBackColor = System.Drawing.Color.Empty;
            this.btnMax.SelectedAndMouseHoverFontColor = System.Drawing.Color.Empty;
            this.btnMax.SelectedBackColor = System.Drawing.Color.Empty;
            this.btnMax.SelectedFontColor = System.Drawing.Color.Empty;
            this.btnMax.SelectedImage = null;
            this.btnMax.Size = new System.Drawing.Size(150, 150);
            this.btnMax.TabIndex = 0;
            // 
            // FormEditBase
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(292, 266);
            this.Name = "FormEditBase";
            this.Text = "FormEditBase";
            this.Load += new System.EventHandler(this.FormEditBase_Load);
            this.ResumeLayout(false);

        }
        #endregion

        private ControlBoxItem btnClose;
        private ControlBoxItem btnMin;
        private ControlBoxItem btnMax;
    }
}
