/*
 * Checks a user name and password against the auth_user table of the database named in the
 * configuration, and shows a warning on any failure. The same SQL text goes to SQL Server when
 * that is the type, and through OLE DB for any other type. Only the first row's password column is
 * compared.
 */
extern alias DataStandIns;
using System.Data;
using DataStandIns::System.Data.OleDb;
using DataStandIns::System.Data.SqlClient;
using OBMEVAN.ConfigManager;
using OBMEVAN.Data.DBUtility;
using OBMEVAN.Utils;

namespace OBMEVAN.Access.system
{
    /// <summary>
    /// 登录验证(auth_user 表)
    /// </summary>
    public static class LoginHelper
    {
        /// <summary>
        /// 用户名为空、用户不存在或密码错误时提示并返回 false
        /// </summary>
        public static bool Login(string name, string password)
        {
            // IsNullOrEmpty keeps Trim from running on null, and the Trim comparison rejects names
            // made only of spaces.
            if (string.IsNullOrEmpty(name) || name.Trim() == "")
            {
                SysDialogs.ShowWarningMessage(ShowMsgInfos.GetInfo("UserNameEmpty", "请输入用户名"));
                return false;
            }
            string sql = "select password from auth_user where username=@username";
            DataSet ds;
            if (AppSite.Instance.DataType == DataType.SqlServer)
            {
                ds = DbHelperSQL.Query(sql, new SqlParameter("@username", name.Trim()));
            }
            else
            {
                // OLE DB matches parameters by position, so the name is only a label here. The
                // value is declared as a 30-character VarChar.
                OleDbParameter parameter = new OleDbParameter("@username", OleDbType.VarChar, 30);
                parameter.Value = name.Trim();
                ds = DbHelperOleDb.Query(sql, parameter);
            }
            DataTable dt = ds.Tables[0];
            // A missing user and a wrong password give the same warning. A null password is
            // compared as an empty string, and the comparison is exact: it is case-sensitive and
            // nothing is trimmed.
            if (dt.Rows.Count == 0 || dt.Rows[0]["password"].ToString() != (password ?? ""))
            {
                SysDialogs.ShowWarningMessage(ShowMsgInfos.GetInfo("UserOrPasswordError", "用户名或密码错误"));
                return false;
            }
            return true;
        }
    }
}
