/*
 * Dialog that picks an Access database file and writes it to the shared configuration. On opening
 * it pre-fills the path from the saved connection string when Access is the current type. OK
 * rejects a blank path, saves DataType and a Jet OLE DB connection string, sets IsOk, and flags
 * Program to run the login loop again; Cancel just closes.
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
    /// Access 数据库设置：选择数据库文件，保存数据库类型与连接字符串
    /// </summary>
    public class AccessSet : Form
    {
        /// <summary>
        /// 已确认并保存设置
        /// </summary>
        public bool IsOk { get; private set; }

        public AccessSet()
        {
            InitializeComponent();
            if (AppSite.Instance.DataType == DataType.Access)
            {
                string dataBaseName = "";
                string ip = "";
                // Only the database name output is used; the address output is discarded.
                DbHelperOleDb.GetDatabaseAddress(AppSite.Instance.GetNodeValueByName("ConnectionString"), ref dataBaseName, ref ip);
                txtFile.Text = dataBaseName;
            }
        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                // The first filter entry lists .mdb files, the second lists all files.
                dialog.Filter = "Access (*.mdb)|*.mdb|*.*|*.*";
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    txtFile.Text = dialog.FileName;
                }
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // The trimmed check also rejects a path of only spaces, and the dialog stays open
            // after the warning.
            if (txtFile.Text.Trim() == "")
            {
                SysDialogs.ShowWarningMessage(ShowMsgInfos.GetInfo("DatabaseFileEmpty", "请选择数据库文件"));
                return;
            }
            // The enum is saved as its number (Access is 1), which AppSite.DataType parses back.
            AppSite.Instance.SetNodeValue("DataType", ((int)DataType.Access).ToString());
            // The path is trimmed before saving, so surrounding spaces in the text box never reach
            // the connection string.
            AppSite.Instance.SetNodeValue("ConnectionString", "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + txtFile.Text.Trim());
            IsOk = true;
            // Program.Main shows the login window again while this is set, reloading the
            // connection string just written.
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
            this.txtFile = new TextBox();
            this.btnBrowse = new Button();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();
            this.txtFile.Location = new Point(20, 20);
            this.txtFile.Name = "txtFile";
            this.txtFile.Size = new Size(260, 21);
            this.btnBrowse.Location = new Point(290, 18);
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.Size = new Size(40, 25);
            this.btnBrowse.Text = "...";
            this.btnBrowse.Click += new EventHandler(this.btnBrowse_Click);
            this.btnOK.Location = new Point(170, 60);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(75, 25);
            this.btnOK.Text = "OK";
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            this.btnCancel.Location = new Point(255, 60);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(75, 25);
            this.btnCancel.Text = "Cancel";
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(350, 100);
            this.Controls.AddRange(new Control[] { this.txtFile, this.btnBrowse, this.btnOK, this.btnCancel });
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AccessSet";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Access database";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        private TextBox txtFile;
        private Button btnBrowse;
        private Button btnOK;
        private Button btnCancel;
    }
}
