// Stand-in: the database engines the project talks to (the Access engine behind OLE DB, Microsoft
// SQL Server, ADO) can't be had here. This file holds what the three stand-ins share: every
// connection string is opened as a SQLite file through Microsoft.Data.Sqlite.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;

namespace DataStandIns
{
    /// <summary>
    /// Opens the SQLite file a connection string names and runs statements on it.
    /// </summary>
    public static class StandInDatabase
    {
        static StandInDatabase()
        {
            SQLitePCL.Batteries_V2.Init();
        }

        /// <summary>
        /// A SQL Server string (Database or Initial Catalog) names one file, catalog + ".db", in the
        /// program's folder; any other string opens its Data Source file, a relative path being
        /// taken from the program's folder.
        /// </summary>
        public static string FileOf(string connectionString)
        {
            DbConnectionStringBuilder builder = new DbConnectionStringBuilder();
            builder.ConnectionString = connectionString ?? "";
            string catalog = Value(builder, "Initial Catalog", "Database");
            string file = catalog != "" ? catalog + ".db" : Value(builder, "Data Source");
            if (file == "")
            {
                throw new ArgumentException("The connection string names no database: " + connectionString);
            }
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, file);
        }

        public static string Value(DbConnectionStringBuilder builder, params string[] keys)
        {
            object value;
            foreach (string key in keys)
            {
                if (builder.TryGetValue(key, out value) && value != null)
                {
                    return value.ToString().Trim();
                }
            }
            return "";
        }

        public static SqliteConnection Open(string connectionString)
        {
            SqliteConnectionStringBuilder builder = new SqliteConnectionStringBuilder();
            builder.DataSource = FileOf(connectionString);
            builder.Pooling = false;
            SqliteConnection conn = new SqliteConnection(builder.ToString());
            conn.Open();
            return conn;
        }

        /// <summary>
        /// Binds the values; byPosition gives the n-th value to the n-th @placeholder whatever its
        /// name, as OLE DB does.
        /// </summary>
        public static void Bind(SqliteCommand cmd, IList<KeyValuePair<string, object>> values, bool byPosition)
        {
            if (byPosition && values.Count > 0)
            {
                int index = 0;
                cmd.CommandText = Regex.Replace(cmd.CommandText, @"@\w+", m => "@p" + (index++));
            }
            for (int i = 0; i < values.Count; i++)
            {
                string name = byPosition ? "@p" + i : values[i].Key;
                object value = values[i].Value;
                cmd.Parameters.AddWithValue(name.StartsWith("@") ? name : "@" + name, value ?? DBNull.Value);
            }
        }

        /// <summary>
        /// Reads every row into a table whose columns hold the values as SQLite returns them.
        /// </summary>
        public static DataTable Fill(SqliteCommand cmd, string tableName)
        {
            DataTable table = new DataTable(tableName);
            using (SqliteDataReader reader = cmd.ExecuteReader())
            {
                for (int i = 0; i < reader.FieldCount; i++)
                {
                    table.Columns.Add(reader.GetName(i), typeof(object));
                }
                while (reader.Read())
                {
                    object[] row = new object[reader.FieldCount];
                    reader.GetValues(row);
                    table.Rows.Add(row);
                }
            }
            return table;
        }
    }

    /// <summary>
    /// What the OLE DB, SQL client and ADO connections share.
    /// </summary>
    public class StandInConnection : IDisposable
    {
        internal SqliteConnection Inner;
        internal SqliteTransaction Transaction;

        public string ConnectionString { get; set; }

        public ConnectionState State
        {
            get { return Inner == null ? ConnectionState.Closed : ConnectionState.Open; }
        }

        public void Open()
        {
            Inner = StandInDatabase.Open(ConnectionString);
        }

        public void Close()
        {
            if (Transaction != null)
            {
                Transaction.Dispose();
                Transaction = null;
            }
            if (Inner != null)
            {
                Inner.Dispose();
                Inner = null;
            }
        }

        public void Dispose()
        {
            Close();
        }

        internal SqliteConnection Live()
        {
            if (Inner == null)
            {
                throw new InvalidOperationException("The connection is not open.");
            }
            return Inner;
        }

        internal SqliteCommand CreateCommand(string sql)
        {
            SqliteCommand cmd = Live().CreateCommand();
            cmd.CommandText = sql;
            cmd.Transaction = Transaction;
            return cmd;
        }
    }

    /// <summary>
    /// What the OLE DB and SQL client parameters share.
    /// </summary>
    public class StandInParameter
    {
        public string ParameterName { get; set; }
        public object Value { get; set; }
        public ParameterDirection Direction { get; set; } = ParameterDirection.Input;
    }

    /// <summary>
    /// What the OLE DB and SQL client commands share.
    /// </summary>
    public abstract class StandInCommand<TParameter> : IDisposable where TParameter : StandInParameter
    {
        public string CommandText { get; set; }
        public CommandType CommandType { get; set; } = CommandType.Text;
        public List<TParameter> Parameters { get; } = new List<TParameter>();

        internal abstract StandInConnection BaseConnection { get; }
        internal abstract bool BindsByPosition { get; }

        internal SqliteCommand Prepare()
        {
            SqliteCommand cmd = BaseConnection.CreateCommand(CommandText);
            List<KeyValuePair<string, object>> values = new List<KeyValuePair<string, object>>();
            foreach (TParameter p in Parameters)
            {
                values.Add(new KeyValuePair<string, object>(p.ParameterName, p.Value));
            }
            StandInDatabase.Bind(cmd, values, BindsByPosition);
            return cmd;
        }

        public int ExecuteNonQuery()
        {
            using (SqliteCommand cmd = Prepare())
            {
                return cmd.ExecuteNonQuery();
            }
        }

        public object ExecuteScalar()
        {
            using (SqliteCommand cmd = Prepare())
            {
                return cmd.ExecuteScalar();
            }
        }

        internal int FillInto(DataSet dataSet, string srcTable)
        {
            using (SqliteCommand cmd = Prepare())
            {
                DataTable table = StandInDatabase.Fill(cmd, srcTable);
                dataSet.Tables.Add(table);
                return table.Rows.Count;
            }
        }

        public void Dispose()
        {
        }
    }
}
