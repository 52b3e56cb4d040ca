/*
 * Runs SQL Server statements and queries through one static SqlConnection shared by every caller.
 * Open creates the connection from connectionString on first use and opens it when it is not open.
 * Each ExecuteSql overload and Query call Open first and then leave the connection open, except
 * when the boolean overload is asked to close it. Close shuts it only when m_iOpen is set and the
 * connection reports Open. PrepareCommand attaches the parameters and turns null input values into
 * DBNull.Value.
 */
using System;
using System.Data;
using System.Data.SqlClient;


namespace OBMEVAN.Data.DBUtility
{
    /// <summary>
    /// SQLServer数据访问类
    /// 主要功能包括
    /// 通过共享的数据库连接执行SQL语句和查询
    /// </summary>
    public abstract class DbHelperSqlDbEx
    {
        /// <summary>
        /// 数据库连接字符串
        /// </summary>
        public static string ConnectionString
        {
            set { connectionString = value; }
            get { return connectionString ; }
        }

        /// <summary>
        /// Default used until ConnectionString is set. It is read only when the connection is
        /// created, so setting it after the first Open leaves the existing connection unchanged.
        /// </summary>
        private static string connectionString = "Data Source=.;Database=ZKaccess;Integrated Security =false;Password=YOUR_PASSWORD;User ID=sa;";
        private static SqlConnection m_connection = null;
        /// <summary>
        /// Set when Open actually opens the connection; Close requires it.
        /// </summary>
        private static bool m_iOpen = false;


        /// <summary>
        /// Replaces the shared connection with a new, unopened one after closing any existing one;
        /// errors while closing are ignored.
        /// </summary>
        private static void CreateConnection()
        {
            if (m_connection != null)
            {
                try
                {
                    if (m_connection.State == ConnectionState.Open || m_connection.State == ConnectionState.Connecting)
                    {
                        m_connection.Close();
                    }
                    else
                    {
                        // While the old connection reports Executing, waits one second per check,
                        // for at most five checks (about five seconds), then closes it anyway.
                        int i = 0;
                        while (m_connection.State == ConnectionState.Executing)
                        {
                            i++;
                            System.Threading.Thread.Sleep(1000);
                            if (i >= 5)
                            {
                                break;
                            }
                        }
                        m_connection.Close();
                    }

                }
                catch
                { }
            }
            m_connection = new SqlConnection(connectionString);
            m_iOpen = false;
        }

        /// <summary>
        /// 开启数据库连接
        /// </summary>
        public static bool Open()
        {

            // The connection is created on the first call only; later calls reuse it.
            if (m_connection == null)
            {
                CreateConnection();
            }
            if (m_connection != null)
            {
                // The state is checked, so calling Open again on an open connection does nothing,
                // and one the driver closed (the flag still set) is opened again.
                if (m_connection.State != System.Data.ConnectionState.Open)
                {
                    m_connection.Open();
                    m_iOpen = true;
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// 关闭数据库连接
        /// </summary>
        public static bool Close()
        {
            //连接已经创建并且已经打开才能关闭
            if (m_connection != null && m_iOpen && m_connection.State == System.Data.ConnectionState.Open)
            {
                m_connection.Close();
                m_iOpen = false;
                return true;
            }
            // Returns false when there was nothing to close, e.g. before any Open.
            return false;
        }

        /// <summary>
        /// 对数据库执行增删改操作，返回受影响的行数。
        /// </summary>
        /// <param name="SQLString">SQL语句</param>
        /// <returns>受影响的行数</returns>
        public static int ExecuteSql(string SQLString, params SqlParameter[] cmdParms)
        {
            // The shared connection stays open after the call, and errors are rethrown as a new
            // Exception that carries only the message.
            Open();
            using (SqlCommand cmd = new SqlCommand())
            {
                try
                {
                    PrepareCommand(cmd, m_connection, null, SQLString, cmdParms);
                    int rows = cmd.ExecuteNonQuery();
                    // Clearing detaches the SqlParameter objects so they can be added to another
                    // command, since a SqlParameter belongs to one collection at a time.
                    cmd.Parameters.Clear();
                    return rows;
                }
                catch (Exception e)
                {
                    throw new Exception( e.Message);
                }
                finally
                {
                    cmd.Dispose();
                }
               
            }
        }

        /// <summary>
        /// 尽量不要使用，性能不是很好
        /// </summary>
        /// <param name="SQLString"></param>
        /// <param name="cmdParms"></param>
        /// <param name="isCloseConnection"></param>
        /// <returns></returns>
        public static int ExecuteSql(string SQLString, Boolean isCloseConnection, params SqlParameter[] cmdParms)
        {
            try
            {
                // Any failure, including failing to open the connection, returns -1 instead of
                // throwing.
                Open();
                using (SqlCommand cmd = new SqlCommand())
                {
                    try
                    {
                        PrepareCommand(cmd, m_connection, null, SQLString, cmdParms);
                        int rows = cmd.ExecuteNonQuery();
                        cmd.Parameters.Clear();
                        return rows;
                    }
                    catch
                    {
                        return -1;
                    }
                    finally
                    {
                        cmd.Dispose();
                        // When asked, closes the shared connection for every caller, whether or
                        // not the command succeeded.
                        if (isCloseConnection)
                        {
                            Close();
                        }
                    }
                }
            }
            catch
            {
                return -1;
            }
        }
        /// <summary>
        /// Runs the text as-is with no parameters and leaves the connection open.
        /// </summary>
        public static int ExecuteSql(string SQLString)
        {
            Open();
            using (SqlCommand cmd = new SqlCommand(SQLString, m_connection))
            {
                int rows = -1;
                try
                {
                    rows = cmd.ExecuteNonQuery();
                }
                catch (Exception e)
                {
                    throw new Exception(e.Message); 
                }finally
                {
                    cmd.Dispose();
                }
                return rows;
            }

        }

        /// <summary>
        /// 返回DataSet
        /// </summary>
        /// <param name="SQLString">查询语句</param>
        /// <returns>DataSet</returns>
        public static DataSet Query(string SQLString)
        {
            Open();
            DataSet ds = new DataSet();
            try
            {
                SqlDataAdapter command = new SqlDataAdapter(SQLString, m_connection);
                try
                {
                    // Fills a table named "ds"; because the connection is already open, Fill
                    // leaves it open.
                    command.Fill(ds, "ds");
                }
                catch (Exception ex)
                {
                    throw new Exception(ex.Message);
                }
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
            return ds;
        }

        /// <summary> 
        /// 为执行命令准备参数 
        /// </summary> 
        /// <param name="cmd">SqlCommand 命令</param> 
        /// <param name="conn">已经存在的数据库连接</param> 
        /// <param name="trans">数据库事物处理</param> 
        /// <param name="cmdText">SQL语句</param> 
        /// <param name="cmdParms">返回带参数的命令</param> 
        private static void PrepareCommand(SqlCommand cmd, SqlConnection conn, SqlTransaction trans, string cmdText, SqlParameter[] cmdParms)
        {
            cmd.Connection = conn;
            cmd.CommandText = cmdText;
            if (trans != null)
                cmd.Transaction = trans;
            cmd.CommandType = CommandType.Text;
            cmd.Parameters.Clear();
            if (cmdParms != null)
            {
                foreach (SqlParameter parm in cmdParms)
                {
                    // Only Input and InputOutput parameters have a null Value replaced by
                    // DBNull.Value so they are sent as SQL NULL; output and return-value
                    // parameters are left alone, and the caller's parameter objects are changed in
                    // place.
                    if (parm.Direction == ParameterDirection.InputOutput || parm.Direction == ParameterDirection.Input)
                    {
                        if (parm.Value == null)
                            parm.Value = DBNull.Value;
                    }
                    cmd.Parameters.Add(parm);

                }
            }
        }
    }
}
