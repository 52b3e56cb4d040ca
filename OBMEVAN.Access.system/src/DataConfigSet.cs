/*
 * Dialog that asks whether the database is Access or SQL Server and reports the choice through
 * DataType as an integer. It saves nothing itself.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using OBMEVAN.ConfigManager;

namespace OBMEVAN.Access.system
{
    /// <summary>
    /// 选择数据库类型：Access 或 SQL Server
    /// </summary>
    public class DataConfigSet : Form
    {
        /// <summary>
        /// 1：Access；2：SQL Server；0：取消
        /// </summary>
        public int DataType { get; private set; }

        public DataConfigSet()
        {
            InitializeComponent();
            // Any saved type other than SQL Server preselects Access, including a missing or
            // unparsable one.
            if (AppSite.Instance.DataType == OBMEVAN.ConfigManager.DataType.SqlServer)
            {
                rbSqlServer.Checked = true;
            }
            else
            {
                rbAccess.Checked = true;
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // Stores the enum's number: 1 for Access, 2 for SQL Server.
            DataType = rbAccess.Checked ? (int)OBMEVAN.ConfigManager.DataType.Access : (int)OBMEVAN.ConfigManager.DataType.SqlServer;
            this.Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // 0 matches no enum member and marks a cancelled choice. Closing with the window's
            // close box also leaves the initial 0.
            DataType = 0;
            this.Close();
        }

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            this.rbAccess = new RadioButton();
            this.rbSqlServer = new RadioButton();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();
            this.rbAccess.Location = new Point(30, 20);
            this.rbAccess.Name = "rbAccess";
            this.rbAccess.Size = new Size(200, 20);
            this.rbAccess.Text = "Access";
            this.rbSqlServer.Location = new Point(30, 50);
            this.rbSqlServer.Name = "rbSqlServer";
            this.rbSqlServer.Size = new Size(200, 20);
            this.rbSqlServer.Text = "SQL Server";
            this.btnOK.Location = new Point(60, 90);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(75, 25);
            this.btnOK.Text = "OK";
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            this.btnCancel.Location = new Point(145, 90);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(75, 25);
            this.btnCancel.Text = "Cancel";
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(280, 130);
            this.Controls.AddRange(new Control[] { this.rbAccess, this.rbSqlServer, this.btnOK, this.btnCancel });
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DataConfigSet";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Database type";
            this.ResumeLayout(false);
        }
        #endregion

        private RadioButton rbAccess;
        private RadioButton rbSqlServer;
        private Button btnOK;
        private Button btnCancel;
    }
}
