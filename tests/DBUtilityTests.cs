/*
 * Exercises the database helpers against the test database. It covers the static DbHelperADODB
 * calls for statement batches, transactions, parameters and type mappings, and its connection
 * string built from the configured data type. It also covers a DbHelperADODB instance that holds
 * one connection and transaction across recordset edits, and the shared connection kept by
 * DbHelperSqlDbEx. Protected members are reached through a nested subclass and private static
 * fields through reflection, so tests can read results and reset cached state. The data-type
 * setting and the shared SQL connection are put back in finally blocks because both are static and
 * outlive a test.
 */
extern alias DataStandIns;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Reflection;
using DataStandIns::ADODB;
using DataStandIns::System.Data.SqlClient;
using OBMEVAN.ConfigManager;
using OBMEVAN.Data.DBUtility;
using Xunit;

namespace OBMEVAN.Tests
{
    public class DBUtilityTests : TestDatabase
    {
        /// <summary>Reaches the protected Query as a derived helper class would.</summary>
        private class QueryHelper : DbHelperADODB
        {
            public static DataTable Run(string sql) { return Query(sql); }
            /// <summary>
            /// Exposes the protected mappings from an ADO data type to a CLR type and to a DbType,
            /// which are otherwise unreachable from a test.
            /// </summary>
            public static Type TypeOf(DataTypeEnum type) { return SwitchDataType(type); }
            public static DbType DbTypeOf(DataTypeEnum type) { return GetDbType(type); }
        }

        /// <summary>
        /// xUnit builds a new instance for each test, so table t is created before every test runs.
        /// Its Id is an integer primary key, so inserts that name only Name and Qty still succeed.
        /// </summary>
        public DBUtilityTests()
        {
            DbHelperADODB.Execute("create table t (Id INTEGER PRIMARY KEY, Name varchar(50), Qty int)");
        }

        [Fact]
        public void StaticExecuteSumsRowsAndQueryReturnsValues()
        {
            // The list overload adds up the rows each statement touched. Here that is 1 + 1 for
            // the inserts and 2 for the update that changes both rows, giving 4.
            int affected = DbHelperADODB.Execute(new List<string> {
                "insert into t (Name, Qty) values ('a', 1)",
                "insert into t (Name, Qty) values ('b', 2)",
                "update t set Qty = Qty + 10" });
            Assert.Equal(4, affected);
            DataTable dt = QueryHelper.Run("select Name, Qty from t order by Name");
            Assert.Equal(2, dt.Rows.Count);
            Assert.Equal("b", dt.Rows[1]["Name"].ToString());
            Assert.Equal("12", dt.Rows[1]["Qty"].ToString());
            // The single-statement overload reports a failing statement as 0 affected rows instead
            // of throwing.
            Assert.Equal(0, DbHelperADODB.Execute("insert into missing values (1)"));
        }

        [Fact]
        public void RunAsTransactionRollsBackEveryStatementWhenOneFails()
        {
            // With both flags set, the failure still throws, and the insert that ran before it is
            // undone with the transaction, so t stays empty.
            Assert.ThrowsAny<Exception>(() => DbHelperADODB.Execute(new List<string> {
                "insert into t (Name) values ('a')", "insert into missing values (1)" }, true, true));
            Assert.Equal(0, QueryHelper.Run("select * from t").Rows.Count);
        }

        [Fact]
        public void ContinueOnErrorFalseStopsAtTheFailingStatementAndThrows()
        {
            // Passing false for the first flag makes the failure throw at once, with no
            // transaction. The first insert stays and the third never runs, which leaves exactly
            // the row "a".
            Assert.ThrowsAny<Exception>(() => DbHelperADODB.Execute(new List<string> {
                "insert into t (Name) values ('a')", "insert into missing values (1)", "insert into t (Name) values ('c')" }, false));
            DataTable dt = QueryHelper.Run("select Name from t");
            Assert.Equal(1, dt.Rows.Count);
            Assert.Equal("a", dt.Rows[0][0].ToString());
        }

        [Fact]
        public void CreateParameterMapsTypesAndNull()
        {
            // A null value becomes DBNull with type adIUnknown. Non-null values pick their ADO
            // type from the CLR type, and an explicit type argument overrides that choice, so the
            // string "5" becomes adInteger.
            Parameter p = DbHelperADODB.CreateParameter("@p", null);
            Assert.Equal(DBNull.Value, p.Value);
            Assert.Equal(DataTypeEnum.adIUnknown, p.Type);
            Assert.Equal(DataTypeEnum.adVarChar, DbHelperADODB.CreateParameter("@p", "x").Type);
            Assert.Equal(DataTypeEnum.adInteger, DbHelperADODB.CreateParameter("@p", 5).Type);
            Assert.Equal(DataTypeEnum.adVarBinary, DbHelperADODB.CreateParameter("@p", new byte[1]).Type);
            Assert.Equal(DataTypeEnum.adDate, DbHelperADODB.CreateParameter("@p", DateTime.Now).Type);
            Assert.Equal(DataTypeEnum.adInteger, DbHelperADODB.CreateParameter("@p", "5", ParameterDirectionEnum.adParamInput, DataTypeEnum.adInteger).Type);
            Assert.Equal(int.MaxValue, p.Size);
            Assert.Equal(typeof(DateTime), QueryHelper.TypeOf(DataTypeEnum.adDBTimeStamp));
            Assert.Equal(typeof(string), QueryHelper.TypeOf(DataTypeEnum.adChar));
            Assert.Equal(DbType.DateTime, QueryHelper.DbTypeOf(DataTypeEnum.adDBTimeStamp));
        }

        [Fact]
        public void ConnectionStringFollowsTheDataType()
        {
            // With the default data type, the ADO string is the OLE DB helper's string unchanged.
            Assert.Equal(DbHelperOleDb.connectionString, DbHelperADODB.ConnectionString);
            // Server caches the built string in a private static field. Setting it to null before
            // each read forces ConnectionString to rebuild from the current settings.
            FieldInfo server = typeof(DbHelperADODB).GetField("Server", BindingFlags.NonPublic | BindingFlags.Static);
            try
            {
                AppSite.Instance.SetNodeValue("DataType", "2");
                server.SetValue(null, null);
                DbHelperSQL.connectionString = "Data Source=db-host;Initial Catalog=acc;User ID=sa;Password=secret;";
                // Data type "2" turns the SQL client string into an OLE DB one. Provider
                // 'sqloledb' is put first, every value is quoted, and the keys are passed through,
                // while Server and Database in the next case become Data Source and Initial
                // Catalog.
                Assert.Equal("Provider='sqloledb';Data Source='db-host';Initial Catalog='acc';User ID='sa';Password='secret';", DbHelperADODB.ConnectionString);
                server.SetValue(null, null);
                DbHelperSQL.connectionString = "Server=db-host;Database=acc;Integrated Security=SSPI;";
                Assert.Equal("Provider='sqloledb';Data Source='db-host';Initial Catalog='acc';Integrated Security='SSPI';", DbHelperADODB.ConnectionString);
            }
            finally
            {
                server.SetValue(null, null);
                AppSite.Instance.SetNodeValue("DataType", "1");
            }
        }

        [Fact]
        public void ObjectAddsAndUpdatesRowsInATransaction()
        {
            // One instance keeps a single open connection, so the transaction, the recordsets and
            // ExecuteScalar all run on it. Open must come before BeginTransaction.
            DbHelperADODB db = new DbHelperADODB();
            db.Open();
            db.BeginTransaction();
            Assert.True(db.IsInTransaction);
            Recordset rs = db.GetRecordSet("t", CommandTypeEnum.adCmdTable);
            rs.AddNew(Type.Missing, Type.Missing);
            rs.Fields["Name"].Value = "a";
            rs.Fields["Qty"].Value = 1;
            rs.Update(Type.Missing, Type.Missing);
            db.CommitTransaction();
            Assert.False(db.IsInTransaction);

            rs = db.GetRecordSet("select * from t where Name='a'", CommandTypeEnum.adCmdText);
            rs.Fields["Qty"].Value = 7;
            rs.Update(Type.Missing, Type.Missing);
            Assert.Equal("7", db.ExecuteScalar("select Qty from t").ToString());
            // A scalar query that matches no row gives null, not DBNull.
            Assert.Null(db.ExecuteScalar("select Qty from t where Name='none'"));

            db.BeginTransaction();
            rs.AddNew(Type.Missing, Type.Missing);
            rs.Fields["Name"].Value = "b";
            rs.Update(Type.Missing, Type.Missing);
            // Rolling back drops row "b" even though the recordset update itself succeeded, so
            // after Dispose only the committed row "a" remains.
            db.RollbackTransaction();
            Assert.False(db.IsInTransaction);
            db.Dispose();
            Assert.Equal(1, QueryHelper.Run("select * from t").Rows.Count);
        }

        [Fact]
        public void SqlDbExRunsItsThreeExecuteFormsAndQueryOnTheSharedConnection()
        {
            // A fresh catalog name for each run keeps the table u of one run away from any other.
            string catalog = "obm_sqldbex_" + Guid.NewGuid().ToString("N");
            DbHelperSqlDbEx.ConnectionString = "Data Source=.;Database=" + catalog + ";User ID=sa;Password=x;";
            Assert.True(DbHelperSqlDbEx.Open());
            try
            {
                DbHelperSqlDbEx.ExecuteSql("create table u (Name varchar(20))");
                Assert.Equal(1, DbHelperSqlDbEx.ExecuteSql("insert into u values (@n)", new SqlParameter("@n", "x")));
                // A parameter value of null is sent as a database NULL, which is read back below
                // as DBNull.
                Assert.Equal(1, DbHelperSqlDbEx.ExecuteSql("insert into u values (@n)", false, new SqlParameter("@n", null)));
                // With true as the bool, a failing statement returns -1 instead of throwing, as
                // the next call without it does.
                Assert.Equal(-1, DbHelperSqlDbEx.ExecuteSql("insert into missing values (1)", true));
                Assert.ThrowsAny<Exception>(() => DbHelperSqlDbEx.ExecuteSql("insert into missing values (1)"));
                // A shared connection the driver closed (a severe error, a dropped network) opens again.
                ((SqlConnection)typeof(DbHelperSqlDbEx).GetField("m_connection", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Close();
                // Query runs after the shared connection was closed behind the helper's back, and
                // it still succeeds. Its result table is named "ds", and the NULL row sorts first.
                DataSet ds = DbHelperSqlDbEx.Query("select Name from u order by Name");
                Assert.Equal(2, ds.Tables["ds"].Rows.Count);
                Assert.Equal(DBNull.Value, ds.Tables["ds"].Rows[0][0]);
            }
            finally
            {
                Assert.True(DbHelperSqlDbEx.Close());
            }
            // Close reports false once the shared connection is already closed.
            Assert.False(DbHelperSqlDbEx.Close());

            // A folder in the database file's place can't be opened: the overload still returns -1.
            string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, catalog + ".db");
            File.Delete(file);
            Directory.CreateDirectory(file);
            // ExecuteSql opens the connection itself here. Opening fails because a folder takes
            // the database file's place, and the error-swallowing overload still turns that
            // failure into -1.
            Assert.Equal(-1, DbHelperSqlDbEx.ExecuteSql("select 1", true));
            Directory.Delete(file);
        }
    }
}
