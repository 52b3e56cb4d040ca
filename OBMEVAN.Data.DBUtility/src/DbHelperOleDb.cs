/*
 * Runs SQL against an OLE DB source, such as an Access file, through static methods sharing the
 * connectionString field, which must be set before any call. Each call opens its own connection,
 * builds the command in PrepareCommand and disposes both before returning, so nothing stays open
 * between calls; results come back as an affected-row count, a true or false count test, an int id
 * or a filled DataSet.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.OleDb;

namespace OBMEVAN.Data.DBUtility
{
    /// <summary>
    /// OleDb(Access)数据访问类
    /// 每次调用打开并关闭自己的连接
    /// </summary>
    public abstract class DbHelperOleDb
    {
        /// <summary>
        /// 数据库连接字符串
        /// </summary>
        public static string connectionString = "";

        #region 执行SQL语句
        /// <summary>
        /// 执行SQL语句，返回影响的记录数
        /// </summary>
        public static int ExecuteSql(string SQLString)
        {
            return ExecuteSql(SQLString, new OleDbParameter[0]);
        }

        /// <summary>
        /// 执行带参数的SQL语句，返回影响的记录数；参数按位置对应SQL中的占位符
        /// </summary>
        public static int ExecuteSql(string SQLString, params OleDbParameter[] cmdParms)
        {
            using (OleDbConnection connection = new OleDbConnection(connectionString))
            {
                connection.Open();
                using (OleDbCommand cmd = PrepareCommand(connection, SQLString, cmdParms))
                {
                    return cmd.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// 计数查询的第一个值大于0时返回true
        /// </summary>
        public static bool Exists(string strSql, params OleDbParameter[] cmdParms)
        {
            object obj;
            using (OleDbConnection connection = new OleDbConnection(connectionString))
            {
                connection.Open();
                using (OleDbCommand cmd = PrepareCommand(connection, strSql, cmdParms))
                {
                    obj = cmd.ExecuteScalar();
                }
            }
            int count;
            // Only a first value that parses as an int above 0 gives true; no row, DBNull or
            // non-numeric text gives false.
            return obj != null && obj != DBNull.Value && int.TryParse(obj.ToString(), out count) && count > 0;
        }

        /// <summary>
        /// 取字段最大值加1，空表返回1
        /// </summary>
        public static int GetMaxID(string FieldName, string TableName)
        {
            // max(...)+1 is NULL on an empty table, which becomes 1; with a largest value of 41
            // the result is 42, and a value beyond int range makes int.Parse throw.
            DataSet ds = Query("select max(" + FieldName + ")+1 from " + TableName);
            object obj = ds.Tables[0].Rows[0][0];
            return obj == null || obj == DBNull.Value ? 1 : int.Parse(obj.ToString());
        }
        #endregion

        #region 查询
        /// <summary>
        /// 执行查询语句，返回DataSet
        /// </summary>
        public static DataSet Query(string SQLString)
        {
            return Query(SQLString, new OleDbParameter[0]);
        }

        /// <summary>
        /// 执行带参数的查询语句，返回DataSet
        /// </summary>
        public static DataSet Query(string SQLString, params OleDbParameter[] cmdParms)
        {
            using (OleDbConnection connection = new OleDbConnection(connectionString))
            {
                connection.Open();
                using (OleDbCommand cmd = PrepareCommand(connection, SQLString, cmdParms))
                {
                    DataSet ds = new DataSet();
                    // The result goes into a table named "ds", which GetMaxID reads as Tables[0].
                    new OleDbDataAdapter(cmd).Fill(ds, "ds");
                    return ds;
                }
            }
        }
        #endregion

        /// <summary>
        /// 取连接字符串中的数据库文件；文件位于 \\主机\共享 时 ip 为该主机，否则为空
        /// </summary>
        public static void GetDatabaseAddress(string connectionString, ref string dataBaseName, ref string ip)
        {
            DbConnectionStringBuilder builder = new DbConnectionStringBuilder();
            // DbConnectionStringBuilder matches keys case-insensitively, so "data source" also
            // counts; without the key dataBaseName is empty.
            builder.ConnectionString = connectionString;
            object value;
            dataBaseName = builder.TryGetValue("Data Source", out value) ? value.ToString() : "";
            ip = "";
            if (dataBaseName.StartsWith(@"\\"))
            {
                // For \\host\share\db.mdb the text after the leading backslashes is cut at the
                // next backslash, giving host; a local path such as C:\db.mdb leaves ip empty.
                ip = dataBaseName.Substring(2).Split('\\')[0];
            }
        }

        private static OleDbCommand PrepareCommand(OleDbConnection conn, string cmdText, OleDbParameter[] cmdParms)
        {
            OleDbCommand cmd = new OleDbCommand(cmdText, conn);
            if (cmdParms != null)
            {
                foreach (OleDbParameter parm in cmdParms)
                {
                    // A null Value is replaced with DBNull.Value on the caller's own parameter
                    // object, so the command sends a database NULL instead of leaving the
                    // placeholder without a value.
                    if (parm.Value == null)
                    {
                        parm.Value = DBNull.Value;
                    }
                    cmd.Parameters.Add(parm);
                }
            }
            return cmd;
        }
    }
}
