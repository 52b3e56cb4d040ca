/*
 * Runs SQL through classic ADO (ADODB) connections and converts between ADO, .NET and DbType
 * types. Static members build an OLE DB connection string from the configured database type. They
 * open a fresh connection for each Execute or Query call and close it before returning or
 * rethrowing. Instance members work on the batConn field instead: GetRecordSet keeps every
 * recordset it opens in lstRS, the transaction methods act on batConn only while it is open, and
 * the batConn_* handlers set IsInTrans as a transaction begins, commits or rolls back. Dispose and
 * the finalizer share one cleanup path, guarded by IsDisposing so it runs once.
 */
using System;
using System.Collections.Generic;
using System.Data;
using ADODB;
using System.Data.SqlClient;
using OBMEVAN.ConfigManager;

namespace OBMEVAN.Data.DBUtility
{
    public partial class DbHelperADODB:IDisposable
    {
        #region 数据库连接相关
        /// <summary>
        /// Parts of the SQL Server connection, parsed from DbHelperSQL.connectionString by
        /// ConnectionString and reused while Server is non-empty, so later changes to that string
        /// are not picked up.
        /// </summary>
        private static string Server = null;
        private static string DataBase = null;
        private static string UserId = null;
        private static string Password = null;
        private static bool IsTrustedConnection = false;
        /// <summary>
        /// Rebuilt on every read from AppSite.Instance.DataType: Access reuses DbHelperOleDb's
        /// string, SQL Server gets a sqloledb OLE DB string, and any other type yields an empty
        /// string.
        /// </summary>
        public static string ConnectionString
        {
            get
            {
                switch (OBMEVAN.ConfigManager.AppSite.Instance.DataType)
                {
                    case OBMEVAN.ConfigManager.DataType.Access:
                        return DbHelperOleDb.connectionString;
                    case OBMEVAN.ConfigManager.DataType.SqlServer:
                        // Only a read that finds Server empty parses the SqlClient string; every
                        // later read reuses the cached parts.
                        if (String.IsNullOrEmpty(Server))
                        {
                            DbHelperSQL.GetDatabaseAddress(DbHelperSQL.connectionString, out IsTrustedConnection, out Password, out DataBase, out UserId, out Server);
                        }
                        // Without a trusted connection the credentials are embedded, e.g. Server
                        // "db1" and DataBase "Sales" give Provider='sqloledb';Data
                        // Source='db1';Initial Catalog='Sales';User ID=...;Password=...; and with
                        // one they are replaced by Integrated Security='SSPI'.
                        if (!IsTrustedConnection)
                        {
                            return String.Format("Provider='sqloledb';Data Source='{0}';Initial Catalog='{1}';User ID='{2}';Password='{3}';", Server, DataBase, UserId, Password);
                        }
                        else
                        {
                            return String.Format("Provider='sqloledb';Data Source='{0}';Initial Catalog='{1}';Integrated Security='SSPI';", Server, DataBase);
                        }
                    default:
                        return String.Empty;
                }
            }
        }

        /// <summary>
        /// Returns a new, unopened connection on each call; the caller opens it and must close it,
        /// as Execute and Query do.
        /// </summary>
        public static ADODB.Connection GetConnection()
        {
            ADODB.Connection conn = new ADODB.Connection();
            conn.ConnectionString = DbHelperADODB.ConnectionString;
            return conn;
        }
        /// <summary>
        /// Wraps one statement in a list with ContinueOnError true and no transaction, so a failing
        /// statement is swallowed and counts as 0 rows, while a failure to open the connection
        /// still throws.
        /// </summary>
        public static int Execute(string strSql, CommandTypeEnum cmdType = CommandTypeEnum.adCmdText)
        {
            return DbHelperADODB.Execute(new List<string> { strSql }, true, false, cmdType);
        }
        /// <summary>
        /// Runs the statements in list order on one new connection and returns the sum of the rows
        /// each reports as affected; a null or empty list returns 0 without opening anything.
        /// </summary>
        public static int Execute(List<string> lstSql, bool ContinueOnError = true, bool RunAsTransaction = false, CommandTypeEnum cmdType = CommandTypeEnum.adCmdText)
        {
            if (lstSql == null || lstSql.Count <= 0)
            {
                return 0;
            }
            ADODB.Connection conn = null;
            string strSql;
            int iAffected = 0;
            conn = DbHelperADODB.GetConnection();
            try
            {
                conn.Open("", "", "", -1);
                if (RunAsTransaction)
                {
                    conn.BeginTrans();
                }
                for (int index = 0; index < lstSql.Count; index++)
                {
                    strSql = lstSql[index];
                    try
                    {
                        object RecordsAffected;
                        // adExecuteNoRecords is OR-ed with cmdType so no recordset is built; e.g.
                        // three statements affecting 2, 0 and 5 rows return 7.
                        conn.Execute(strSql, out RecordsAffected, (int)ADODB.ExecuteOptionEnum.adExecuteNoRecords | (int)cmdType);
                        iAffected += (int)RecordsAffected;
                    }
                    catch (Exception ex)
                    {
                        // Inside a transaction, or with ContinueOnError false, the error goes to
                        // the outer catch, which rolls back and closes; otherwise the failed
                        // statement is skipped and adds nothing to the count.
                        if (RunAsTransaction || !ContinueOnError)
                        {
                            throw ex;
                        }
                    }
                }
                if (RunAsTransaction)
                {
                    conn.CommitTrans();
                }
                conn.Close();
                conn = null;
                return iAffected;
            }
            catch (Exception e)
            {
                // conn is still set here because it is nulled only on the success path; the state
                // check keeps RollbackTrans and Close off a connection that never opened.
                if (conn != null && conn.State != (int)ADODB.ObjectStateEnum.adStateClosed)
                {
                    if (RunAsTransaction)
                    {
                        conn.RollbackTrans();
                    }
                    conn.Close();
                    conn = null;
                }
                throw e; //抛出异常交由客户端程序处理
            }
        }
        #endregion

        #region 数据库操作事务
        #region 声明变量
        /// <summary>
        /// Every recordset from GetRecordSet is kept here so ClearRecordSet can close them
        /// together; batRs only holds the most recent one.
        /// </summary>
        private List<Recordset> lstRS = new List<Recordset>();
        private Recordset batRs = null;
        private ADODB.Connection batConn = null;
        /// <summary>
        /// Changed only by the batConn_* handlers below, not by BeginTransaction, CommitTransaction
        /// or RollbackTransaction themselves.
        /// </summary>
        private bool IsInTrans = false;
        private bool IsDisposing = false;
        #endregion
        public bool IsInTransaction
        {
            get
            {
                return IsInTrans;
            }
        }
        #region 事务发生时的处理函数
        /// <summary>
        /// Each handler sets IsInTrans without looking at pError or adStatus, so a failed commit or
        /// rollback still clears the flag.
        /// </summary>
        private void batConn_RollbackTransComplete(Error pError, ref EventStatusEnum adStatus, ADODB.Connection pConnection)
        {
            IsInTrans = false;
        }

        private void batConn_CommitTransComplete(Error pError, ref EventStatusEnum adStatus, ADODB.Connection pConnection)
        {
            IsInTrans = false;
        }

        private void batConn_BeginTransComplete(int TransactionLevel, Error pError, ref EventStatusEnum adStatus, ADODB.Connection pConnection)
        {
            IsInTrans = true;
        }
        #endregion
        /// <summary>
        /// Opens on batConn with a keyset cursor and optimistic locking, so the caller can edit
        /// rows through it; batConn must already be open, and the recordset stays open until
        /// ClearRecordSet closes it.
        /// </summary>
        public Recordset GetRecordSet(string strSql, CommandTypeEnum cmdType)
        {
            batRs = new Recordset();
            lstRS.Add(batRs);
            batRs.Open(strSql, batConn, CursorTypeEnum.adOpenKeyset, LockTypeEnum.adLockOptimistic, (int)cmdType);
            return batRs;
        }
        /// <summary>
        /// Returns the first field of the first row, or null when there are no rows; the recordset
        /// is closed on both the success and the failure path.
        /// </summary>
        public object ExecuteScalar(string strSql)
        {
            object obj = null;
            Recordset rs = new Recordset();
            try
            {
                rs.Open(strSql, batConn, CursorTypeEnum.adOpenKeyset, LockTypeEnum.adLockReadOnly, (int)CommandTypeEnum.adCmdText);
                // A keyset cursor is used so that RecordCount reports a real count rather than -1.
                if (rs.RecordCount > 0)
                {
                    if (rs.BOF)
                    {
                        rs.MoveNext();
                    }
                    obj = rs.Fields[0].Value;
                }
                rs.Close();
                rs = null;
            }
            catch (Exception e)
            {
                obj = null;
                if (rs != null)
                {
                    rs.Close();
                    rs = null;
                }
                throw e; //抛出异常交由客户端程序处理
            }
            return obj;
        }
        /// <summary>
        /// Each transaction method does nothing when batConn is null or closed, so a call without
        /// an open connection is silently ignored.
        /// </summary>
        public void BeginTransaction()
        {
            if (batConn != null && batConn.State != (int)ADODB.ObjectStateEnum.adStateClosed)
            {
                batConn.BeginTrans();
            }
        }
        public void CommitTransaction()
        {
            if (batConn != null && batConn.State != (int)ADODB.ObjectStateEnum.adStateClosed)
            {
                batConn.CommitTrans();
            }
        }
        public void RollbackTransaction()
        {
            if (batConn != null && batConn.State != (int)ADODB.ObjectStateEnum.adStateClosed)
            {
                batConn.RollbackTrans();
            }
        }
        /// <summary>
        /// Closes each still-open recordset in lstRS and empties the list; entries that are null or
        /// already closed are passed over.
        /// </summary>
        private void ClearRecordSet()
        {
            Recordset rs;
            for (int index = 0; index < lstRS.Count; index++)
            {
                rs = lstRS[index];
                if (rs != null)
                {
                    if (rs.State != (int)ADODB.ObjectStateEnum.adStateClosed)
                    {
                        rs.Close();
                    }
                    rs = null;
                }
            }
            lstRS.Clear();
        }
        #endregion

        #region 数据库类型转换
        /// <summary>
        /// Reads the whole result into a DataTable whose columns are all typed object, using its
        /// own connection, which is closed before returning or rethrowing.
        /// </summary>
        protected static DataTable Query(string strSql)
        {
            ADODB.Connection cn = null;
            ADODB.Recordset rs = null;
            DataTable dt = new DataTable();
            try
            {
                cn = DbHelperADODB.GetConnection();
                cn.Open("", "", "", -1);
                rs = new ADODB.Recordset();
                // The provider decides how to interpret strSql.
                rs.Open(strSql, cn, ADODB.CursorTypeEnum.adOpenKeyset, ADODB.LockTypeEnum.adLockReadOnly, (int)ADODB.ExecuteOptionEnum.adOptionUnspecified);
                // With no rows the table comes back with no columns at all, not just no rows.
                if (rs.RecordCount > 0)
                {
                    for (int i = 0; i < rs.Fields.Count; i++)
                    {
                        dt.Columns.Add(rs.Fields[i].Name, typeof(object));
                    }
                    // Moves onto the first record if the cursor starts before it.
                    if (rs.BOF)
                    {
                        rs.MoveNext();
                    }
                    while (!rs.EOF)
                    {
                        DataRow row = dt.NewRow();
                        for (int i = 0; i < rs.Fields.Count; i++)
                        {
                            // A null field value is stored as DBNull.Value, the DataTable's marker
                            // for a missing value.
                            if (rs.Fields[i].Value == null)
                            {
                                row[i] = DBNull.Value;
                            }
                            else
                            {
                                row[i] = rs.Fields[i].Value;
                            }
                        }
                        dt.Rows.Add(row);
                        rs.MoveNext();
                    }
                    rs.Close();
                    rs = null;
                }
                cn.Close();
                cn = null;
            }
            catch (Exception e)
            {
                if (cn != null && cn.State != (int)ADODB.ObjectStateEnum.adStateClosed)
                {
                    cn.Close();
                    cn = null;
                }
                throw e; //抛出异常交由客户端程序处理
            }
            return dt;
        }

        /// <summary>
        /// ADODB类型转换为.NET Framework 类型
        /// </summary>
        /// <param name="adType">ADODB参数类型</param>
        /// <returns></returns>
        protected static System.Type SwitchDataType(ADODB.DataTypeEnum adType)
        {
            // All date and time kinds become DateTime and the COM, variant and chapter kinds
            // become Object; adTinyInt is signed (SByte) while adUnsignedTinyInt is Byte, and any
            // unlisted kind is Object.
            switch (adType)
            {
                case ADODB.DataTypeEnum.adBigInt: return typeof(Int64);
                case ADODB.DataTypeEnum.adBinary: return typeof(Byte[]);
                case ADODB.DataTypeEnum.adBoolean: return typeof(Boolean);
                case ADODB.DataTypeEnum.adBSTR: return typeof(String);
                case ADODB.DataTypeEnum.adChapter: return typeof(Object);
                case ADODB.DataTypeEnum.adChar: return typeof(String);
                case ADODB.DataTypeEnum.adCurrency: return typeof(Decimal);
                case ADODB.DataTypeEnum.adDate: return typeof(DateTime);
                case ADODB.DataTypeEnum.adDBDate: return typeof(DateTime);
                case ADODB.DataTypeEnum.adDBTime: return typeof(DateTime);
                case ADODB.DataTypeEnum.adDBTimeStamp: return typeof(DateTime);
                case ADODB.DataTypeEnum.adDecimal: return typeof(Decimal);
                case ADODB.DataTypeEnum.adDouble: return typeof(Double);
                case ADODB.DataTypeEnum.adEmpty: return typeof(Object);
                case ADODB.DataTypeEnum.adError: return typeof(Int32);
                case ADODB.DataTypeEnum.adFileTime: return typeof(DateTime);
                case ADODB.DataTypeEnum.adGUID: return typeof(Guid);
                case ADODB.DataTypeEnum.adIDispatch: return typeof(Object);
                case ADODB.DataTypeEnum.adInteger: return typeof(Int32);
                case ADODB.DataTypeEnum.adIUnknown: return typeof(Object);
                case ADODB.DataTypeEnum.adLongVarBinary: return typeof(Byte[]);
                case ADODB.DataTypeEnum.adLongVarChar: return typeof(String);
                case ADODB.DataTypeEnum.adLongVarWChar: return typeof(String);
                case ADODB.DataTypeEnum.adNumeric: return typeof(Decimal);
                case ADODB.DataTypeEnum.adPropVariant: return typeof(Object);
                case ADODB.DataTypeEnum.adSingle: return typeof(Single);
                case ADODB.DataTypeEnum.adSmallInt: return typeof(Int16);
                case ADODB.DataTypeEnum.adTinyInt: return typeof(SByte);
                case ADODB.DataTypeEnum.adUnsignedBigInt: return typeof(UInt64);
                case ADODB.DataTypeEnum.adUnsignedInt: return typeof(UInt32);
                case ADODB.DataTypeEnum.adUnsignedSmallInt: return typeof(UInt16);
                case ADODB.DataTypeEnum.adUnsignedTinyInt: return typeof(Byte);
                case ADODB.DataTypeEnum.adUserDefined: return typeof(Object);
                case ADODB.DataTypeEnum.adVarBinary: return typeof(Byte[]);
                case ADODB.DataTypeEnum.adVarChar: return typeof(String);
                case ADODB.DataTypeEnum.adVariant: return typeof(Object);
                case ADODB.DataTypeEnum.adVarNumeric: return typeof(Decimal);
                case ADODB.DataTypeEnum.adVarWChar: return typeof(String);
                case ADODB.DataTypeEnum.adWChar: return typeof(String);
                default: return typeof(Object);
            }
        }

        /// <summary>
        /// ADODB类型转换为DbType
        /// </summary>
        /// <param name="type">ADODB.DataTypeEnum</param>
        /// <returns></returns>
        protected static DbType GetDbType(DataTypeEnum type)
        {
            // ANSI types (adVarChar, adChar) map to AnsiString variants and wide types (adBSTR
            // included) to String variants; unlisted types fall to Object.
            switch (type)
            {
                case DataTypeEnum.adBigInt:
                    return (DbType.Int64);
                case DataTypeEnum.adBinary:
                    return (DbType.Binary);
                case DataTypeEnum.adBoolean:
                    return (DbType.Boolean);
                case DataTypeEnum.adBSTR:
                    return (DbType.String);
                case DataTypeEnum.adChapter:
                    return (DbType.Object);
                case DataTypeEnum.adChar:
                    return (DbType.AnsiStringFixedLength);
                case DataTypeEnum.adCurrency:
                    return (DbType.Currency);
                case DataTypeEnum.adDate:
                    return (DbType.DateTime);
                case DataTypeEnum.adDBDate:
                    return (DbType.DateTime);
                // Unlike SwitchDataType, adDBTime maps to Time here, and adError and adFileTime
                // map to Object rather than to Int32 and DateTime.
                case DataTypeEnum.adDBTime:
                    return (DbType.Time);
                case DataTypeEnum.adDBTimeStamp:
                    return (DbType.DateTime);
                case DataTypeEnum.adDecimal:
                    return (DbType.Decimal);
                case DataTypeEnum.adDouble:
                    return (DbType.Double);
                case DataTypeEnum.adEmpty:
                    return (DbType.Object);
                case DataTypeEnum.adError:
                    return (DbType.Object);
                case DataTypeEnum.adFileTime:
                    return (DbType.Object);
                case DataTypeEnum.adGUID:
                    return (DbType.Guid);
                case DataTypeEnum.adIDispatch:
                    return (DbType.Object);
                case DataTypeEnum.adInteger:
                    return (DbType.Int32);
                case DataTypeEnum.adIUnknown:
                    return (DbType.Object);
                case DataTypeEnum.adLongVarBinary:
                    return (DbType.Binary);
                case DataTypeEnum.adLongVarChar:
                    return (DbType.String);
                case DataTypeEnum.adLongVarWChar:
                    return (DbType.String);
                case DataTypeEnum.adNumeric:
                    return (DbType.Decimal);
                case DataTypeEnum.adPropVariant:
                    return (DbType.Object);
                case DataTypeEnum.adSingle:
                    return (DbType.Single);
                case DataTypeEnum.adSmallInt:
                    return (DbType.Int16);
                case DataTypeEnum.adTinyInt:
                    return (DbType.SByte);
                case DataTypeEnum.adUnsignedBigInt:
                    return (DbType.UInt64);
                case DataTypeEnum.adUnsignedInt:
                    return (DbType.UInt32);
                case DataTypeEnum.adUnsignedSmallInt:
                    return (DbType.UInt16);
                case DataTypeEnum.adUnsignedTinyInt:
                    return (DbType.Byte);
                case DataTypeEnum.adUserDefined:
                    return (DbType.Object);
                case DataTypeEnum.adVarBinary:
                    return (DbType.Binary);
                case DataTypeEnum.adVarChar:
                    return (DbType.AnsiString);
                case DataTypeEnum.adVariant:
                    return (DbType.Object);
                case DataTypeEnum.adVarNumeric:
                    return (DbType.Decimal);
                case DataTypeEnum.adVarWChar:
                    return (DbType.String);
                case DataTypeEnum.adWChar:
                    return (DbType.StringFixedLength);
                default:
                    return (DbType.Object);
            }
        }

        /// <summary>
        /// 根据输入参数创建ADODB参数对象
        /// </summary>
        /// <param name="pName">参数名</param>
        /// <param name="pValue">参数值</param>
        /// <param name="pDirection">参数方向</param>
        /// <param name="pType">参数类型(如果为adEmpty，则同自动转换pValue获得)</param>
        /// <returns>ADODB.Parameter对象</returns>
        public static ADODB.Parameter CreateParameter(string pName, object pValue, ParameterDirectionEnum pDirection = ParameterDirectionEnum.adParamInput, ADODB.DataTypeEnum pType = DataTypeEnum.adEmpty)
        {
            // Example: CreateParameter("@id", 5) yields an input parameter of type adInteger with
            // value 5. A null value with no type given falls through GetAdodbType to adIUnknown
            // and is sent as DBNull.Value.
            ADODB.Parameter ret = new ADODB.Parameter();
            ret.Name = pName;
            ret.Direction = pDirection;
            ret.Type = pType == ADODB.DataTypeEnum.adEmpty ? GetAdodbType(pValue) : pType;
            // Every parameter gets Size int.MaxValue, whatever its type or the length of its
            // value.
            ret.Size = int.MaxValue;
            if (pValue == null)
            {
                ret.Value = DBNull.Value;
            }
            else
            {
                ret.Value = pValue;
            }
            return ret;
        }

        /// <summary>
        /// 返回.Net参数对象对应的ADODB.DataTypeEnum
        /// </summary>
        /// <param name="pValue">参数对象</param>
        /// <returns>ADODB.DataTypeEnum</returns>
        protected static ADODB.DataTypeEnum GetAdodbType(object pValue)
        {
            // Tests run in order and the first match wins. Strings map to the ANSI adVarChar
            // rather than a wide type, TimeSpan maps to adDBTime, and null or any unlisted type
            // maps to adIUnknown.
            if (pValue is String)
            {
                return ADODB.DataTypeEnum.adVarChar;
            }
            else if (pValue is Char)
            {
                return ADODB.DataTypeEnum.adChar;
            }
            else if (pValue is SByte)
            {
                return ADODB.DataTypeEnum.adTinyInt;
            }
            else if (pValue is Byte)
            {
                return ADODB.DataTypeEnum.adUnsignedTinyInt;
            }
            else if (pValue is Int16)
            {
                return ADODB.DataTypeEnum.adSmallInt;
            }
            else if (pValue is UInt16)
            {
                return ADODB.DataTypeEnum.adUnsignedSmallInt;
            }
            else if (pValue is Int32)
            {
                return ADODB.DataTypeEnum.adInteger;
            }
            else if (pValue is UInt32)
            {
                return ADODB.DataTypeEnum.adUnsignedInt;
            }
            else if (pValue is Int64)
            {
                return ADODB.DataTypeEnum.adBigInt;
            }
            else if (pValue is UInt64)
            {
                return ADODB.DataTypeEnum.adUnsignedBigInt;
            }
            else if (pValue is Decimal)
            {
                return ADODB.DataTypeEnum.adDecimal;
            }
            else if (pValue is Single)
            {
                return ADODB.DataTypeEnum.adSingle;
            }
            else if (pValue is Double)
            {
                return ADODB.DataTypeEnum.adDouble;
            }
            else if (pValue is DateTime)
            {
                return ADODB.DataTypeEnum.adDate;
            }
            else if (pValue is TimeSpan)
            {
                return ADODB.DataTypeEnum.adDBTime;
            }
            else if (pValue is Boolean)
            {
                return ADODB.DataTypeEnum.adBoolean;
            }
            else if (pValue is Guid)
            {
                return ADODB.DataTypeEnum.adGUID;
            }
            else if (pValue is Byte[])
            {
                return ADODB.DataTypeEnum.adVarBinary;
            }
            else
            {
                return ADODB.DataTypeEnum.adIUnknown;
            }
        }

        #endregion

        #region IDisposable 成员
        /// <summary>
        /// The finalizer path cleans up with freeManagedObjectsAlso false, so lstRS is left
        /// untouched.
        /// </summary>
        ~DbHelperADODB()
        {
            this.Dispose(false);
        }
        /// <summary>
        /// Disposes the resources used by the 
        /// <see cref="DbHelperADODB"/> object.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true /* freeManagedObjectsAlso */);
            GC.SuppressFinalize(this);
        }
        /// <remarks>
        /// Called by the public <see cref="Dispose()"/> method with
        /// <paramref name="freeManagedObjectsAlso"/> set to true, and by the
        /// finalizer with <paramref name="freeManagedObjectsAlso"/> set to false.
        /// </remarks>
        private void Dispose(bool freeManagedObjectsAlso)
        {
            if (this.IsDisposing)
            {
                // We are already in the process of disposing so do nothing.
                return;
            }

            // The flag is set before cleanup, so a second Dispose returns at once.
            this.IsDisposing = true;

            // free unmanaged objects
            this.Close();

            this.batRs = null;
            this.batConn = null;

            // free managed objects
            if (freeManagedObjectsAlso)
            {
                // After this GetRecordSet fails on the null list, so the object must not be used
                // once disposed.
                this.lstRS = null;
            }
        }
        #endregion
    }
}
