/*
 * Dialog that edits SQL Server connection settings and saves them to the shared configuration.
 * When SQL Server is the current type, the constructor splits the saved connection string back
 * into server, database, integrated-security flag, user and password. OK rebuilds a connection
 * string from the fields, saves it with DataType, sets IsOk, and flags Program to run the login
 * loop again; Cancel just closes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using OBMEVAN.ConfigManager;
using OBMEVAN.Data.DBUtility;
using OBMEVAN.Utils;

namespace OBMEVAN.Access.system
{
    /// <summary>
    /// SQL Server 数据库设置：服务器、数据库、集成验证或用户名密码
    /// </summary>
    public class SqlServerSet : Form
    {
        /// <summary>
        /// 已确认并保存设置
        /// </summary>
        public bool IsOk { get; private set; }

        public SqlServerSet()
        {
            InitializeComponent();
            if (AppSite.Instance.DataType == DataType.SqlServer)
            {
                bool isIntegratedSecurity;
                string password, dataBaseName, userName, ip;
                DbHelperSQL.GetDatabaseAddress(AppSite.Instance.GetNodeValueByName("ConnectionString"), out isIntegratedSecurity, out password, out dataBaseName, out userName, out ip);
                txtServer.Text = ip;
                txtDatabase.Text = dataBaseName;
                // Setting this to true raises CheckedChanged, which disables the user and password
                // boxes.
                chkIntegrated.Checked = isIntegratedSecurity;
                txtUser.Text = userName;
                txtPassword.Text = password;
            }
        }

        private void chkIntegrated_CheckedChanged(object sender, EventArgs e)
        {
            // Credentials are not used with integrated security, so both boxes are disabled while
            // it is checked.
            txtUser.Enabled = txtPassword.Enabled = !chkIntegrated.Checked;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            if (txtServer.Text.Trim() == "" || txtDatabase.Text.Trim() == "")
            {
                SysDialogs.ShowWarningMessage(ShowMsgInfos.GetInfo("ServerOrDatabaseEmpty", "请输入服务器和数据库"));
                return;
            }
            // Server srv and database db with integrated security give Data Source=srv;Initial
            // Catalog=db;Integrated Security=SSPI;
            string connectionString = string.Format("Data Source={0};Initial Catalog={1};", txtServer.Text.Trim(), txtDatabase.Text.Trim());
            if (chkIntegrated.Checked)
            {
                connectionString += "Integrated Security=SSPI;";
            }
            else
            {
                // The user name is trimmed, but the password is kept exactly as typed, so leading
                // or trailing spaces stay part of it.
                connectionString += string.Format("User ID={0};Password={1};", txtUser.Text.Trim(), txtPassword.Text);
            }
            // SQL Server is saved as 2, the number AppSite.DataType parses back.
            AppSite.Instance.SetNodeValue("DataType", ((int)DataType.SqlServer).ToString());
            AppSite.Instance.SetNodeValue("ConnectionString", connectionString);
            IsOk = true;
            Program.IsRestart = true;
            this.Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            this.txtServer = new TextBox();
            this.txtDatabase = new TextBox();
            this.chkIntegrated = new CheckBox();
            this.txtUser = new TextBox();
            this.txtPassword = new TextBox();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            Label lblServer = new Label();
            Label lblDatabase = new Label();
            Label lblUser = new Label();
            Label lblPassword = new Label();
            this.SuspendLayout();
            lblServer.Location = new Point(20, 23);
            lblServer.Size = new Size(90, 20);
            lblServer.Text = "Server";
            this.txtServer.Location = new Point(120, 20);
            this.txtServer.Name = "txtServer";
            this.txtServer.Size = new Size(200, 21);
            lblDatabase.Location = new Point(20, 53);
            lblDatabase.Size = new Size(90, 20);
            lblDatabase.Text = "Database";
            this.txtDatabase.Location = new Point(120, 50);
            this.txtDatabase.Name = "txtDatabase";
            this.txtDatabase.Size = new Size(200, 21);
            this.chkIntegrated.Location = new Point(120, 80);
            this.chkIntegrated.Name = "chkIntegrated";
            this.chkIntegrated.Size = new Size(200, 20);
            this.chkIntegrated.Text = "Integrated security";
            this.chkIntegrated.CheckedChanged += new EventHandler(this.chkIntegrated_CheckedChanged);
            lblUser.Location = new Point(20, 113);
            lblUser.Size = new Size(90, 20);
            lblUser.Text = "User";
            this.txtUser.Location = new Point(120, 110);
            this.txtUser.Name = "txtUser";
            this.txtUser.Size = new Size(200, 21);
            lblPassword.Location = new Point(20, 143);
            lblPassword.Size = new Size(90, 20);
            lblPassword.Text = "Password";
            this.txtPassword.Location = new Point(120, 140);
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.PasswordChar = '*';
            this.txtPassword.Size = new Size(200, 21);
            this.btnOK.Location = new Point(160, 180);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(75, 25);
            this.btnOK.Text = "OK";
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            this.btnCancel.Location = new Point(245, 180);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(75, 25);
            this.btnCancel.Text = "Cancel";
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(340, 220);
            this.Controls.AddRange(new Control[] { lblServer, this.txtServer, lblDatabase, this.txtDatabase, this.chkIntegrated, lblUser, this.txtUser, lblPassword, this.txtPassword, this.btnOK, this.btnCancel });
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SqlServerSet";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "SQL Server database";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        private TextBox txtServer;
        private TextBox txtDatabase;
        private CheckBox chkIntegrated;
        private TextBox txtUser;
        private TextBox txtPassword;
        private Button btnOK;
        private Button btnCancel;
    }
}
