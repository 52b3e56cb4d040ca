/*
 * Runs the login window: the constructor applies the embedded skin and theme colours, and
 * LoginNew_Load restores any remembered credentials from AppSite settings. LoginNew_Load also
 * keeps the Login button disabled until DatabaseUpdate.CheckAndUpdateDB returns a non-negative
 * result. Login_Click checks the credentials through LoginHelper, then copies UserInfo user ids
 * into BioTemplate rows by badge number, and closes the form on success. Every close, including
 * after a login or a database change, runs LoginNew_FormClosed, which either saves the user name
 * and encrypted password or clears them. The database link opens the configuration dialogs and
 * sets NeedSync2ZKTime when the database type or identity changes.
 */
#region using

using System;
using System.IO;
using System.Windows.Forms;
using OBMEVAN.Data.DBUtility;
using OBMEVAN.ConfigManager;
using OBMEVAN.Utils;
using LorriNo;

#endregion

namespace OBMEVAN.Access.system
{
    public partial class LoginNew : FormWithControlBox
    {
        /// <summary>
        /// Stays null if constructing the engine throws, because the catch below swallows that
        /// exception.
        /// </summary>
        public Sunisoft.IrisSkin.SkinEngine SkinEngine { get; private set; }

        public LoginNew()
        {
            InitializeComponent();
            // Any failure while configuring the skin is ignored, so the form still opens; the
            // localisation and theming after this block run either way.
            try
            {
                SkinEngine = new Sunisoft.IrisSkin.SkinEngine();

                SkinEngine.__DrawButtonFocusRectangle = true;
                SkinEngine.AddtionalBuiltInSkins.Add(ZKAccessSkin);
                SkinEngine.DisabledButtonTextColor = System.Drawing.Color.Gray;
                SkinEngine.DisabledMenuFontColor = System.Drawing.SystemColors.GrayText;
                SkinEngine.InactiveCaptionColor = System.Drawing.SystemColors.InactiveCaptionText;
                SkinEngine.SerialNumber = "";
                SkinEngine.SkinFile = null;
                SkinEngine.SkinFormOnly = true;
                // One MemoryStream over the embedded blue skin resource is assigned both to the
                // designer's skin item and to the engine.
                SkinEngine.SkinStream = ZKAccessSkin.SkinSteam = new MemoryStream(Resources.ZKAccess_Blue);
                // System menu texts come from the localised message table, with the second
                // argument as the default text.
                SkinEngine.ResSysMenuClose = ShowMsgInfos.GetInfo("Close", "关闭(&C)");
                SkinEngine.ResSysMenuMax = ShowMsgInfos.GetInfo("MaximizeOrRestor", "最大化/还原(&X)");
                SkinEngine.ResSysMenuMin = ShowMsgInfos.GetInfo("Minimize", "最小化(&N)");
            }
            catch (Exception)
            {
            }
            // Localisation runs after InitializeComponent so that every designer control already
            // exists.
            initLang.LocaleForm(this, this.Name);
            this.AcceptButton = Login;
            Login.BackColor = ThemeColors.Theme;
            ucPanelSplitter.BackColor = ThemeColors.Theme;
            // The splitter is placed directly under the title panel at full form width, so it
            // follows pnlTitle's actual height rather than the designer coordinates.
            ucPanelSplitter.Left = 0;
            ucPanelSplitter.Top = pnlTitle.Bottom;
            ucPanelSplitter.Width = this.Width;

            // The close button always shows its hover image.
            cbiClose.NormalImage = cbiClose.MouseHoverImage;
            this.pnlTitle.BackColor = System.Drawing.SystemColors.Control;
        }
        #region Login_Click
        private void Login_Click(object sender, EventArgs e)
        {
            try
            {
                // Returns while LoginNew_Load's database check has not yet enabled the button.
                if (!Login.Enabled)
                {
                    return;
                }
                string name = user_id.Text;
                string password = pass_word.Text;
                // Exceptions thrown by LoginHelper.Login reach the outer catch, which shows and
                // logs them, and the form stays open.
                bool flag = LoginHelper.Login(name, password);
                //更新数据库Biotemplate的userid
                try
                {
                    // This sync runs after every attempt, whether the login succeeded or not, and
                    // its errors are swallowed so they never stop the form closing.
                    switch (AppSite.Instance.DataType)
                    {
                        case OBMEVAN.ConfigManager.DataType.Access:
                            // Access needs its join-update syntax; the SQL Server branch uses
                            // UPDATE…FROM. Both copy UserInfo's user id onto BioTemplate rows with
                            // a matching BadgeNumber.
                            DbHelperOleDb.ExecuteSql("update BioTemplate inner join userinfo on BioTemplate.BadgeNumber = UserInfo.BadgeNumber set BioTemplate.userid= userinfo.userid where BioTemplate.BadgeNumber = UserInfo.BadgeNumber");
                            break;
                        case OBMEVAN.ConfigManager.DataType.SqlServer:
                            DbHelperSQL.ExecuteSql("update BioTemplate set BioTemplate.UserID=UserInfo.UserID from BioTemplate inner join UserInfo on BioTemplate.BadgeNumber = UserInfo.BadgeNumber");
                            break;
                        default:
                            break;
                    }
                }
                catch { }
                //登陆成功
                if (flag)
                {
                    // Closing fires LoginNew_FormClosed, which stores or clears the remembered
                    // credentials.
                    this.Close();
                }
            }
            catch (Exception ex)
            {
                SysDialogs.ShowWarningMessage(ex.Message);
                SysLogServer.WriteLog(ex.Message);
            }
        }
        #endregion

        #region LoginNew_Load
        /// <summary>
        /// 记住密码,用来记录用户名及密码
        /// </summary>
        private void LoginNew_Load(object sender, EventArgs e)
        {
            string logoPath = AppSite.Instance.GetNodeValueByName("LogoPath");
            string imagePosition = AppSite.Instance.GetNodeValueByName("ImagePosition");
            string textPosition = AppSite.Instance.GetNodeValueByName("TextPosition");
            string caption = AppSite.Instance.GetNodeValueByName("Caption");
            // The comparison upper-cases both sides, so "True" or "TRUE" also restore the saved
            // credentials.
            string isSave = AppSite.Instance.GetNodeValueByName("SaveFlag");
            if ("true".ToUpper() == isSave.ToUpper())
            {
                // If Decrypt throws, nothing is filled in and the box stays unchecked; the box is
                // ticked only after both values load.
                try
                {
                    //密码解码后存在内存
                    pass_word.Text = Rijndael.Instance.Decrypt(AppSite.Instance.GetNodeValueByName("password"));
                    user_id.Text = AppSite.Instance.GetNodeValueByName("username");
                    this.check_save.Checked = true;
                }
                catch (Exception) { }
            }
            else
            {
                check_save.Checked = false;
                user_id.Text = "";
                pass_word.Text = "";
            }
            // The caption is shown only until the logo loads below, where the title text is
            // cleared.
            this.Text = caption;

            try
            {
                //设置背景图片
                this.pnlTitle.BackgroundImage = Resources.LogoLarge;
                ///背景图片重绘
                this.pnlTitle.BackgroundImageLayout = ImageLayout.Zoom;
                //窗体显示的Caption
                this.Text = String.Empty;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                SysLogServer.WriteLog(ex.Message);
            }
            user_id.Focus();
            // Login stays disabled unless the database check returns zero or more; after a
            // negative result, the user can only change the database through the link.
            Login.Enabled = false;
            int result = DatabaseUpdate.CheckAndUpdateDB();
            if (result < 0)
            {
                //数据库升级失败
            }
            else
            {
                Login.Enabled = true;
            }
        }
        #endregion

        #region LoginNew_FormClosed
        /// <summary>
        /// 窗口关闭时如果记住密码则保存到本地
        /// 采用AES或Rijndael加密
        /// </summary>
        private void LoginNew_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Runs on every close and saves whatever the text boxes hold at that moment, with the
            // password encrypted by Rijndael before it is stored.
            if (this.check_save.Checked)
            {
                //保存用户名
                AppSite.Instance.SetNodeValue("username", user_id.Text);
                //保存密码
                string password = Rijndael.Instance.Encrypt(pass_word.Text);
                AppSite.Instance.SetNodeValue("SaveFlag", "true");
                AppSite.Instance.SetNodeValue("password", password);
            }
            else
            {
                // Unticking the box clears the flag and both stored values, so the next load shows
                // empty fields.
                AppSite.Instance.SetNodeValue("SaveFlag", "false");
                AppSite.Instance.SetNodeValue("username", "");
                AppSite.Instance.SetNodeValue("password", "");
            }
        }
        #endregion

        private void linlab_DataBase_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                //原来的
                string oldIP = "";
                string oldDataBaseName = "";
                string oldUserName = "";
                string oldPassword = "";
                bool oldIsIntegratedSecurity = false;
                // The current settings are captured before the dialogs rewrite the configuration,
                // so they can be compared afterwards.
                DataType oldDataType = AppSite.Instance.DataType;
                switch (oldDataType)
                {
                    case DataType.Access:
                        // For Access, only the database name and IP are taken from the connection
                        // string.
                        DbHelperOleDb.GetDatabaseAddress(DbHelperOleDb.connectionString, ref oldDataBaseName, ref oldIP);
                        break;
                    case DataType.SqlServer:
                        DbHelperSQL.GetDatabaseAddress(DbHelperSQL.connectionString, out oldIsIntegratedSecurity, out oldPassword, out oldDataBaseName, out oldUserName, out oldIP);
                        break;
                    default:
                        break;
                }
                DataConfigSet mySet = new DataConfigSet();
                mySet.TopMost = true;
                // The modal type chooser reports its choice as an int, which is compared with the
                // DataType enum values.
                mySet.ShowDialog();

                if (mySet.DataType == (int)DataType.Access)
                {
                    AccessSet access = new AccessSet();
                    access.TopMost = true;
                    access.ShowDialog();
                    // Comparison and closing happen only if the dialog was confirmed and
                    // Program.IsRestart is set; otherwise the login form stays open.
                    if (access.IsOk && Program.IsRestart)
                    {
                        // A change of database type always marks the data for synchronisation.
                        if (oldDataType != DataType.Access)
                        {
                            AppSite.Instance.SetNodeValue("NeedSync2ZKTime","1");
                        }
                        else
                        {
                            string newIP = "";
                            string newDataBase = "";
                            //新的
                            DbHelperOleDb.GetDatabaseAddress(AppSite.Instance.GetNodeValueByName("ConnectionString"), ref newDataBase, ref newIP);
                            // Names are compared ignoring case, so "Att.mdb" and "att.mdb" count
                            // as the same database and set no flag.
                            if (newDataBase.ToLower() != oldDataBaseName.ToLower())
                            {
                                AppSite.Instance.SetNodeValue("NeedSync2ZKTime","1");
                            }
                        }
                        // Closing here also runs LoginNew_FormClosed, which saves or clears the
                        // remembered credentials.
                        this.Close();
                    }
                }
                else if (mySet.DataType == (int)DataType.SqlServer)
                {
                    SqlServerSet sqlserver = new SqlServerSet();
                    sqlserver.TopMost = true;
                    sqlserver.ShowDialog();
                    if (sqlserver.IsOk && Program.IsRestart)
                    {
                        if (oldDataType != DataType.SqlServer)
                        {
                            AppSite.Instance.SetNodeValue("NeedSync2ZKTime","1");
                        }
                        else
                        {
                            string newUserName = "";
                            string newIP = "";
                            string newPassword = "";
                            string newDataBaseName = "";
                            bool newIsIntegratedSecurity = false;
                            //新的
                            DbHelperSQL.GetDatabaseAddress(AppSite.Instance.GetNodeValueByName("ConnectionString"), out newIsIntegratedSecurity, out newPassword, out newDataBaseName, out newUserName, out newIP);
                            // For SQL Server, only the database name and password are compared,
                            // both ignoring case; the IP, user name and integrated-security
                            // setting are not.
                            if ((newDataBaseName.ToLower() != oldDataBaseName.ToLower()) || (newPassword.ToLower() != oldPassword.ToLower()))
                            {
                                AppSite.Instance.SetNodeValue("NeedSync2ZKTime","1");
                            }
                        }
                        this.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors from reading the settings or from the dialogs are shown as a warning and
                // not logged.
                OBMEVAN.Utils.SysDialogs.ShowWarningMessage(ex.Message);
            }
        }
    }
}
