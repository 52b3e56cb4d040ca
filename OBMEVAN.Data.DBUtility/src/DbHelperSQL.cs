/*
 * Runs SQL Server commands and queries through a static connection string, and splits a connection
 * string into its parts. ExecuteSql and Query each open a fresh SqlConnection from
 * connectionString when called and dispose it before returning, so the field must be set before
 * either runs. GetDatabaseAddress ignores the field and parses the string it is given, using
 * GetValue to try each accepted name of a key.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;

namespace OBMEVAN.Data.DBUtility
{
    /// <summary>
    /// SQLServer数据访问类
    /// 每次调用打开并关闭自己的连接
    /// </summary>
    public abstract class DbHelperSQL
    {
        /// <summary>
        /// 数据库连接字符串
        /// </summary>
        public static string connectionString = "";

        /// <summary>
        /// 执行SQL语句，返回影响的记录数
        /// </summary>
        public static int ExecuteSql(string SQLString)
        {
            // The using block closes the connection even when Open or the command throws.
            using (SqlConnection connection = new SqlConnection(connectionString))
            {
                connection.Open();
                using (SqlCommand cmd = new SqlCommand(SQLString, connection))
                {
                    return cmd.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// 执行带参数的查询语句，返回DataSet
        /// </summary>
        public static DataSet Query(string SQLString, params SqlParameter[] cmdParms)
        {
            using (SqlConnection connection = new SqlConnection(connectionString))
            {
                connection.Open();
                SqlCommand cmd = new SqlCommand(SQLString, connection);
                cmd.Parameters.AddRange(cmdParms);
                DataSet ds = new DataSet();
                // The first result table is named "ds", and any further result sets become "ds1",
                // "ds2" and so on. Fill leaves an already open connection open, so the using block
                // is what closes it.
                new SqlDataAdapter(cmd).Fill(ds, "ds");
                return ds;
            }
        }

        /// <summary>
        /// 解析连接字符串：服务器地址、数据库名、用户名、密码及是否集成验证
        /// </summary>
        public static void GetDatabaseAddress(string connectionString, out bool isIntegratedSecurity, out string password, out string dataBaseName, out string userName, out string ip)
        {
            // The generic builder matches keys case-insensitively but knows no SqlClient synonyms,
            // so GetValue tries each name in argument order. When both "Data Source" and "Server"
            // are present, the "Data Source" value wins.
            DbConnectionStringBuilder builder = new DbConnectionStringBuilder();
            builder.ConnectionString = connectionString;
            ip = GetValue(builder, "Data Source", "Server");
            dataBaseName = GetValue(builder, "Initial Catalog", "Database");
            userName = GetValue(builder, "User ID", "uid");
            password = GetValue(builder, "Password", "pwd");
            // For example, "Integrated Security=SSPI" gives "sspi" and therefore true, while a
            // missing key gives false.
            string security = GetValue(builder, "Integrated Security", "Trusted_Connection").ToLower();
            isIntegratedSecurity = security == "true" || security == "sspi" || security == "yes";
        }

        private static string GetValue(DbConnectionStringBuilder builder, params string[] keys)
        {
            object value;
            foreach (string key in keys)
            {
                if (builder.TryGetValue(key, out value))
                {
                    return value.ToString().Trim();
                }
            }
            return "";
        }
    }
}
