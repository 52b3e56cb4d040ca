namespace OBMEVAN.Access.system
{
    partial class LoginNew
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LoginNew));
            this.check_save = new System.Windows.Forms.CheckBox();
            this.Login = new System.Windows.Forms.Button();
            this.user_id = new DevExpress.XtraEditors.TextEdit();
            this.pass_word = new DevExpress.XtraEditors.TextEdit();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            this.linlab_DataBase = new System.Windows.Forms.LinkLabel();
            this.ZKAccessSkin = new Sunisoft.IrisSkin.SkinCollectionItem();
            this.ucPanelSplitter = new LorriNo.UCPanel();
            this.pnlTitle.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.user_id.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pass_word.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // cbiClose
            // 
            this.cbiClose.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.cbiClose.Location = new System.Drawing.Point(357, 5);
            // 
            // pnlTitle
            // 
            this.pnlTitle.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.pnlTitle.Caption = "ZKAccess";
            this.pnlTitle.Size = new System.Drawing.Size(388, 60);
            this.pnlTitle.TabIndex = 7;
            // 
            // check_save
            // 
            this.check_save.AutoSize = true;
            this.check_save.Location = new System.Drawing.Point(102, 165);
            this.check_save.Name = "check_save";
            this.check_save.Size = new System.Drawing.Size(90, 16);
            this.check_save.TabIndex = 4;
            this.check_save.Text = "Remember Me";
            this.check_save.UseVisualStyleBackColor = true;
            // 
            // Login
            // 
            this.Login.BackColor = System.Drawing.Color.FromArgb(122, 193, 67);
            this.Login.Cursor = System.Windows.Forms.Cursors.Default;
            this.Login.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.Login.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(63, 66, 69);
            this.Login.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(63, 66, 69);
            this.Login.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.Login.ForeColor = System.Drawing.Color.White;
            this.Login.Location = new System.Drawing.Point(130, 203);
            this.Login.Name = "Login";
            this.Login.Size = new System.Drawing.Size(130, 32);
            this.Login.TabIndex = 5;
            this.Login.Text = "Login";
            this.Login.UseVisualStyleBackColor = false;
            this.Login.Click += new System.EventHandler(this.Login_Click);
            // 
            // user_id
            // 
            this.user_id.EditValue = "";
            this.user_id.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.user_id.Location = new System.Drawing.Point(101, 82);
            this.user_id.Name = "user_id";
            this.user_id.Properties.AutoHeight = false;
            this.user_id.Properties.ContextImage = ((System.Drawing.Image)(resources.GetObject("user_id.Properties.ContextImage")));
            this.user_id.Properties.NullValuePrompt = "username";
            this.user_id.Properties.NullValuePromptShowForEmptyValue = true;
            this.user_id.Size = new System.Drawing.Size(175, 30);
            this.user_id.TabIndex = 0;
            // 
            // pass_word
            // 
            this.pass_word.EditValue = "";
            this.pass_word.Location = new System.Drawing.Point(102, 123);
            this.pass_word.Name = "pass_word";
            this.pass_word.Properties.AutoHeight = false;
            this.pass_word.Properties.ContextImage = ((System.Drawing.Image)(resources.GetObject("pass_word.Properties.ContextImage")));
            this.pass_word.Properties.NullValuePrompt = "Password";
            this.pass_word.Properties.NullValuePromptShowForEmptyValue = true;
            this.pass_word.Properties.PasswordChar = '*';
            this.pass_word.Size = new System.Drawing.Size(174, 30);
            this.pass_word.TabIndex = 2;
            // 
            // labelControl1
            // 
            this.labelControl1.Appearance.ForeColor = System.Drawing.Color.Red;
            this.labelControl1.Location = new System.Drawing.Point(284, 92);
            this.labelControl1.Name = "labelControl1";
            this.labelControl1.Size = new System.Drawing.Size(7, 14);
            this.labelControl1.TabIndex = 1;
            this.labelControl1.Text = "*";
            // 
            // labelControl2
            // 
            this.labelControl2.Appearance.ForeColor = System.Drawing.Color.Red;
            this.labelControl2.Location = new System.Drawing.Point(284, 133);
            this.labelControl2.Name = "labelControl2";
            this.labelControl2.Size = new System.Drawing.Size(7, 14);
            this.labelControl2.TabIndex = 3;
            this.labelControl2.Text = "*";
            // 
            // linlab_DataBase
            // 
            this.linlab_DataBase.AutoSize = true;
            this.linlab_DataBase.LinkColor = System.Drawing.SystemColors.ActiveBorder;
            this.linlab_DataBase.Location = new System.Drawing.Point(285, 265);
            this.linlab_DataBase.Name = "linlab_DataBase";
            this.linlab_DataBase.Size = new System.Drawing.Size(77, 12);
            this.linlab_DataBase.TabIndex = 6;
            this.linlab_DataBase.TabStop = true;
            this.linlab_DataBase.Text = "Set Database";
            this.linlab_DataBase.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linlab_DataBase_LinkClicked);
            // 
            // ZKAccessSkin
            // 
            this.ZKAccessSkin.SkinPassword = null;
            this.ZKAccessSkin.SkinSteam = null;
            // 
            // ucPanelSplitter
            // 
            this.ucPanelSplitter.BackColor = System.Drawing.Color.SteelBlue;
            this.ucPanelSplitter.Enabled = false;
            this.ucPanelSplitter.Location = new System.Drawing.Point(0, 61);
            this.ucPanelSplitter.Name = "ucPanelSplitter";
            this.ucPanelSplitter.Size = new System.Drawing.Size(388, 5);
            this.ucPanelSplitter.TabIndex = 8;
            // 
            // LoginNew
            // 
            this.AcceptButton = this.Login;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.ClientSize = new System.Drawing.Size(388, 288);
            this.Controls.Add(this.ucPanelSplitter);
            this.Controls.Add(this.labelControl2);
            this.Controls.Add(this.labelControl1);
            this.Controls.Add(this.linlab_DataBase);
            this.Controls.Add(this.pass_word);
            this.Controls.Add(this.Login);
            this.Controls.Add(this.user_id);
            this.Controls.Add(this.check_save);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(400, 300);
            this.Name = "LoginNew";
            this.ShowCustomSizeBorder = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "ZKAccess";
            this.TopMost = true;
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.LoginNew_FormClosed);
            this.Load += new System.EventHandler(this.LoginNew_Load);
            this.Controls.SetChildIndex(this.check_save, 0);
            this.Controls.SetChildIndex(this.user_id, 0);
            this.Controls.SetChildIndex(this.Login, 0);
            this.Controls.SetChildIndex(this.pass_word, 0);
            this.Controls.SetChildIndex(this.linlab_DataBase, 0);
            this.Controls.SetChildIndex(this.labelControl1, 0);
            this.Controls.SetChildIndex(this.pnlTitle, 0);
            this.Controls.SetChildIndex(this.labelControl2, 0);
            this.Controls.SetChildIndex(this.ucPanelSplitter, 0);
            this.pnlTitle.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.user_id.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pass_word.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.CheckBox check_save;
        private System.Windows.Forms.Button Login;
        private DevExpress.XtraEditors.TextEdit user_id;
        private DevExpress.XtraEditors.TextEdit pass_word;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraEditors.LabelControl labelControl2;
        private System.Windows.Forms.LinkLabel linlab_DataBase;
        private Sunisoft.IrisSkin.SkinCollectionItem ZKAccessSkin;
        private LorriNo.UCPanel ucPanelSplitter;
    }
}
