// Stand-in for ADO (ADODB), a Windows COM library that can't be had here: only the members the
// project calls, handing the work on to SQLite. A sqloledb string opens the same file as the SQL
// client stand-in does for that catalog; a Jet string opens its Data Source file. The enums keep
// ADO's own numeric values.
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using DataStandIns;
using Microsoft.Data.Sqlite;

namespace ADODB
{
    #region enums
    public enum CommandTypeEnum
    {
        adCmdUnspecified = -1,
        adCmdText = 1,
        adCmdTable = 2,
        adCmdStoredProc = 4,
        adCmdUnknown = 8,
        adCmdFile = 256,
        adCmdTableDirect = 512
    }

    public enum ExecuteOptionEnum
    {
        adOptionUnspecified = -1,
        adAsyncExecute = 16,
        adAsyncFetch = 32,
        adAsyncFetchNonBlocking = 64,
        adExecuteNoRecords = 128
    }

    public enum CursorTypeEnum
    {
        adOpenUnspecified = -1,
        adOpenForwardOnly = 0,
        adOpenKeyset = 1,
        adOpenDynamic = 2,
        adOpenStatic = 3
    }

    public enum LockTypeEnum
    {
        adLockUnspecified = -1,
        adLockReadOnly = 1,
        adLockPessimistic = 2,
        adLockOptimistic = 3,
        adLockBatchOptimistic = 4
    }

    public enum ObjectStateEnum
    {
        adStateClosed = 0,
        adStateOpen = 1,
        adStateConnecting = 2,
        adStateExecuting = 4,
        adStateFetching = 8
    }

    public enum EventStatusEnum
    {
        adStatusOK = 1,
        adStatusErrorsOccurred = 2,
        adStatusCantDeny = 3,
        adStatusCancel = 4,
        adStatusUnwantedEvent = 5
    }

    public enum ParameterDirectionEnum
    {
        adParamUnknown = 0,
        adParamInput = 1,
        adParamOutput = 2,
        adParamInputOutput = 3,
        adParamReturnValue = 4
    }

    public enum DataTypeEnum
    {
        adEmpty = 0,
        adSmallInt = 2,
        adInteger = 3,
        adSingle = 4,
        adDouble = 5,
        adCurrency = 6,
        adDate = 7,
        adBSTR = 8,
        adIDispatch = 9,
        adError = 10,
        adBoolean = 11,
        adVariant = 12,
        adIUnknown = 13,
        adDecimal = 14,
        adTinyInt = 16,
        adUnsignedTinyInt = 17,
        adUnsignedSmallInt = 18,
        adUnsignedInt = 19,
        adBigInt = 20,
        adUnsignedBigInt = 21,
        adFileTime = 64,
        adGUID = 72,
        adBinary = 128,
        adChar = 129,
        adWChar = 130,
        adNumeric = 131,
        adUserDefined = 132,
        adDBDate = 133,
        adDBTime = 134,
        adDBTimeStamp = 135,
        adChapter = 136,
        adPropVariant = 138,
        adVarNumeric = 139,
        adVarChar = 200,
        adLongVarChar = 201,
        adVarWChar = 202,
        adLongVarWChar = 203,
        adVarBinary = 204,
        adLongVarBinary = 205
    }
    #endregion

    public class Error
    {
    }

    public class Parameter
    {
        public string Name { get; set; }
        public ParameterDirectionEnum Direction { get; set; }
        public DataTypeEnum Type { get; set; }
        public int Size { get; set; }
        public object Value { get; set; }
    }

    public delegate void ConnectionEvents_BeginTransCompleteEventHandler(int TransactionLevel, Error pError, ref EventStatusEnum adStatus, Connection pConnection);
    public delegate void ConnectionEvents_CommitTransCompleteEventHandler(Error pError, ref EventStatusEnum adStatus, Connection pConnection);
    public delegate void ConnectionEvents_RollbackTransCompleteEventHandler(Error pError, ref EventStatusEnum adStatus, Connection pConnection);

    public class Connection
    {
        private readonly StandInConnection link = new StandInConnection();

        public string ConnectionString
        {
            get { return link.ConnectionString; }
            set { link.ConnectionString = value; }
        }

        public int State
        {
            get { return (int)(link.Inner == null ? ObjectStateEnum.adStateClosed : ObjectStateEnum.adStateOpen); }
        }

        public event ConnectionEvents_BeginTransCompleteEventHandler BeginTransComplete;
        public event ConnectionEvents_CommitTransCompleteEventHandler CommitTransComplete;
        public event ConnectionEvents_RollbackTransCompleteEventHandler RollbackTransComplete;

        /// <summary>
        /// UserID, Password and Options are ignored in this stub, whereas ADO uses UserID and
        /// Password as the login credentials.
        /// </summary>
        public void Open(string ConnectionString = "", string UserID = "", string Password = "", int Options = -1)
        {
            if (!String.IsNullOrEmpty(ConnectionString))
            {
                this.ConnectionString = ConnectionString;
            }
            link.Open();
        }

        public void Close()
        {
            link.Close();
        }

        /// <summary>
        /// In this stub the text always runs as a non-query whatever Options holds, and null is
        /// returned. ADO returns a Recordset, which is closed when the command yields no rows.
        /// </summary>
        public Recordset Execute(string CommandText, out object RecordsAffected, int Options = -1)
        {
            using (SqliteCommand cmd = CreateCommand(CommandText))
            {
                RecordsAffected = cmd.ExecuteNonQuery();
            }
            return null;
        }

        /// <summary>
        /// Always returns 1 and reports level 1 to the handler, while ADO returns the nesting level
        /// of the new transaction.
        /// </summary>
        public int BeginTrans()
        {
            link.Transaction = link.Live().BeginTransaction();
            EventStatusEnum status = EventStatusEnum.adStatusOK;
            if (BeginTransComplete != null)
            {
                BeginTransComplete(1, null, ref status, this);
            }
            return 1;
        }

        public void CommitTrans()
        {
            EndTransaction(true);
            EventStatusEnum status = EventStatusEnum.adStatusOK;
            if (CommitTransComplete != null)
            {
                CommitTransComplete(null, ref status, this);
            }
        }

        public void RollbackTrans()
        {
            EndTransaction(false);
            EventStatusEnum status = EventStatusEnum.adStatusOK;
            if (RollbackTransComplete != null)
            {
                RollbackTransComplete(null, ref status, this);
            }
        }

        private void EndTransaction(bool commit)
        {
            if (link.Transaction == null)
            {
                throw new InvalidOperationException("No transaction is active.");
            }
            if (commit)
            {
                link.Transaction.Commit();
            }
            else
            {
                link.Transaction.Rollback();
            }
            link.Transaction.Dispose();
            link.Transaction = null;
        }

        internal SqliteCommand CreateCommand(string sql)
        {
            return link.CreateCommand(sql);
        }
    }

    public class Field
    {
        private readonly Recordset owner;
        private readonly int index;

        internal Field(Recordset owner, int index)
        {
            this.owner = owner;
            this.index = index;
        }

        public string Name
        {
            get { return owner.Names[index]; }
        }

        public object Value
        {
            get { return owner.GetValue(index); }
            set { owner.SetValue(index, value); }
        }
    }

    public class Fields
    {
        private readonly Recordset owner;

        internal Fields(Recordset owner)
        {
            this.owner = owner;
        }

        public int Count
        {
            get { return owner.Names.Count; }
        }

        public Field this[object Index]
        {
            get
            {
                return new Field(owner, Index is string ? owner.IndexOf((string)Index) : Convert.ToInt32(Index));
            }
        }
    }

    /// <summary>
    /// Holds the rows it read; a recordset opened for update on one table writes each Update back
    /// to that table by rowid.
    /// </summary>
    public class Recordset
    {
        private const string RowIdColumn = "__rowid";
        private Connection conn;
        private string table;
        private bool updatable;
        private List<object[]> rows = new List<object[]>();
        private List<long> rowIds = new List<long>();
        private int pos;
        private object[] buffer;
        private bool isNew;
        private HashSet<int> changed = new HashSet<int>();

        internal List<string> Names = new List<string>();

        public int State { get; private set; }

        public Fields Fields
        {
            get { return new Fields(this); }
        }

        public int RecordCount
        {
            get { return rows.Count; }
        }

        public bool BOF
        {
            get { return rows.Count == 0 || pos < 0; }
        }

        public bool EOF
        {
            get { return rows.Count == 0 || pos >= rows.Count; }
        }

        /// <summary>
        /// CursorType is ignored here, and every lock type except adLockReadOnly makes the set
        /// writable. In ADO the cursor type decides how the rows can be moved through.
        /// </summary>
        public void Open(object Source, object ActiveConnection, CursorTypeEnum CursorType, LockTypeEnum LockType, int Options)
        {
            conn = (Connection)ActiveConnection;
            string source = Source.ToString();
            bool isTable = Options == (int)CommandTypeEnum.adCmdTable || !Regex.IsMatch(source, @"^\s*select\s", RegexOptions.IgnoreCase);
            table = isTable ? source : Regex.Match(source, @"\bfrom\s+\[?(\w+)", RegexOptions.IgnoreCase).Groups[1].Value;
            updatable = LockType != LockTypeEnum.adLockReadOnly && table != "" && !Regex.IsMatch(source, @"\bjoin\b", RegexOptions.IgnoreCase);
            string sql = isTable ? "select * from [" + table + "]" : source;
            if (updatable)
            {
                sql = Regex.Replace(sql, @"^\s*select\s", "select rowid as " + RowIdColumn + ", ", RegexOptions.IgnoreCase);
            }
            using (SqliteCommand cmd = conn.CreateCommand(sql))
            using (SqliteDataReader reader = cmd.ExecuteReader())
            {
                int first = updatable ? 1 : 0;
                for (int i = first; i < reader.FieldCount; i++)
                {
                    Names.Add(reader.GetName(i));
                }
                while (reader.Read())
                {
                    object[] values = new object[reader.FieldCount];
                    reader.GetValues(values);
                    if (updatable)
                    {
                        rowIds.Add(Convert.ToInt64(values[0]));
                    }
                    object[] row = new object[Names.Count];
                    Array.Copy(values, first, row, 0, row.Length);
                    rows.Add(row);
                }
            }
            pos = 0;
            State = (int)ObjectStateEnum.adStateOpen;
        }

        public void MoveFirst()
        {
            pos = 0;
        }

        /// <summary>
        /// At EOF this stub leaves the position unchanged without error. ADO raises an error when
        /// MoveNext is called while EOF is already true.
        /// </summary>
        public void MoveNext()
        {
            if (pos < rows.Count)
            {
                pos++;
            }
        }

        /// <summary>
        /// Criteria "Column=value" (the value may be quoted); searches forward from the current
        /// row and leaves the recordset at EOF when no row matches.
        /// </summary>
        public void Find(string Criteria, int SkipRecords = 0, int SearchDirection = 1, object Start = null)
        {
            // Only an equality test is understood here, and SearchDirection and Start are ignored.
            // ADO also accepts comparison operators and LIKE, and can search backward.
            string[] parts = Criteria.Split(new[] { '=' }, 2);
            int column = IndexOf(parts[0].Trim());
            string wanted = parts[1].Trim().Trim('\'', '#');
            for (pos = Math.Max(pos, 0) + SkipRecords; pos < rows.Count; pos++)
            {
                if (Convert.ToString(rows[pos][column]) == wanted)
                {
                    return;
                }
            }
        }

        public void AddNew(object FieldList, object Values)
        {
            buffer = new object[Names.Count];
            for (int i = 0; i < buffer.Length; i++)
            {
                buffer[i] = DBNull.Value;
            }
            isNew = true;
            changed.Clear();
        }

        /// <summary>
        /// This stub ignores the Fields and Values arguments and does nothing when no edit is
        /// pending. ADO's Update sets the given fields before saving.
        /// </summary>
        public void Update(object Fields, object Values)
        {
            if (buffer == null)
            {
                return;
            }
            if (!updatable)
            {
                throw new InvalidOperationException("The recordset is read-only.");
            }
            List<int> columns = new List<int>(changed);
            StringBuilder sql = new StringBuilder();
            if (isNew)
            {
                sql.Append("insert into [" + table + "] (");
                sql.Append(String.Join(",", columns.ConvertAll(c => "[" + Names[c] + "]")));
                sql.Append(") values (");
                sql.Append(String.Join(",", columns.ConvertAll(c => "@c" + c)));
                sql.Append(")");
                if (columns.Count == 0)
                {
                    sql.Length = 0;
                    sql.Append("insert into [" + table + "] default values");
                }
            }
            else
            {
                sql.Append("update [" + table + "] set ");
                sql.Append(String.Join(",", columns.ConvertAll(c => "[" + Names[c] + "]=@c" + c)));
                sql.Append(" where rowid=@rowid");
            }
            using (SqliteCommand cmd = conn.CreateCommand(sql.ToString()))
            {
                foreach (int c in columns)
                {
                    cmd.Parameters.AddWithValue("@c" + c, buffer[c] ?? DBNull.Value);
                }
                if (!isNew)
                {
                    cmd.Parameters.AddWithValue("@rowid", rowIds[pos]);
                }
                if (isNew || columns.Count > 0)
                {
                    cmd.ExecuteNonQuery();
                }
            }
            if (isNew)
            {
                using (SqliteCommand cmd = conn.CreateCommand("select last_insert_rowid()"))
                {
                    rowIds.Add((long)cmd.ExecuteScalar());
                }
                rows.Add(buffer);
                pos = rows.Count - 1;
            }
            else
            {
                rows[pos] = buffer;
            }
            CancelUpdate();
        }

        public void CancelUpdate()
        {
            buffer = null;
            isNew = false;
            changed.Clear();
        }

        public void Close()
        {
            CancelUpdate();
            rows.Clear();
            rowIds.Clear();
            State = (int)ObjectStateEnum.adStateClosed;
        }

        internal int IndexOf(string name)
        {
            int index = Names.FindIndex(n => String.Equals(n, name, StringComparison.OrdinalIgnoreCase));
            if (index < 0)
            {
                throw new IndexOutOfRangeException("Item cannot be found in the collection: " + name);
            }
            return index;
        }

        internal object GetValue(int index)
        {
            if (buffer != null)
            {
                return buffer[index];
            }
            if (EOF || BOF)
            {
                throw new InvalidOperationException("Either BOF or EOF is True, or the current record has been deleted.");
            }
            return rows[pos][index];
        }

        internal void SetValue(int index, object value)
        {
            if (buffer == null)
            {
                if (EOF || BOF)
                {
                    throw new InvalidOperationException("Either BOF or EOF is True, or the current record has been deleted.");
                }
                buffer = (object[])rows[pos].Clone();
                isNew = false;
            }
            buffer[index] = value ?? DBNull.Value;
            changed.Add(index);
        }
    }
}
