/*
 * Opens and closes the batConn connection. Open stores a new connection from GetConnection,
 * subscribes the begin, commit and rollback completion handlers, then opens with empty user id and
 * password and -1 for options; Close clears the record sets first and closes batConn only when it
 * exists and is not already closed.
 */
using ADODB;

namespace OBMEVAN.Data.DBUtility
{
    public partial class DbHelperADODB
    {
        #region 打开/关闭连接
        /// <summary>
        /// 按 ConnectionString 打开 batConn，并挂上事务完成的处理函数
        /// </summary>
        public void Open()
        {
            batConn = DbHelperADODB.GetConnection();
            batConn.BeginTransComplete += batConn_BeginTransComplete;
            batConn.CommitTransComplete += batConn_CommitTransComplete;
            batConn.RollbackTransComplete += batConn_RollbackTransComplete;
            // The handlers are attached before opening, so they are in place for the first
            // transaction on this connection.
            batConn.Open("", "", "", -1);
        }

        /// <summary>
        /// 关闭所有记录集，再关闭 batConn
        /// </summary>
        public void Close()
        {
            ClearRecordSet();
            if (batConn != null && batConn.State != (int)ADODB.ObjectStateEnum.adStateClosed)
            {
                batConn.Close();
            }
        }
        #endregion
    }
}
