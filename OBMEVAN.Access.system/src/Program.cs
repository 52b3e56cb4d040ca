/*
 * Entry point that runs the login window in a loop. Each pass reads the database type and
 * connection string from the configuration, gives the string to the matching helper, and shows the
 * login form. A settings dialog that saves new values sets IsRestart, so the loop runs again with
 * them.
 */
using System;
using System.Windows.Forms;
using OBMEVAN.ConfigManager;
using OBMEVAN.Data.DBUtility;

namespace OBMEVAN.Access.system
{
    public static class Program
    {
        /// <summary>
        /// 数据库设置已改变，登录窗口关闭后按新设置重新打开
        /// </summary>
        public static bool IsRestart = false;

        /// <summary>
        /// 应用程序的主入口点
        /// </summary>
        [STAThread]
        public static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            do
            {
                // Reset before each pass so only a save made during this pass causes another one.
                IsRestart = false;
                string connectionString = AppSite.Instance.GetNodeValueByName("ConnectionString");
                switch (AppSite.Instance.DataType)
                {
                    case DataType.Access:
                        DbHelperOleDb.connectionString = connectionString;
                        break;
                    case DataType.SqlServer:
                        DbHelperSQL.connectionString = connectionString;
                        break;
                    // A missing or unknown type leaves both helpers' connection strings as they
                    // were.
                    default:
                        break;
                }
                // Blocks until the login form closes; the loop condition is checked only after
                // that.
                Application.Run(new LoginNew());
            }
            while (IsRestart);
        }
    }
}
