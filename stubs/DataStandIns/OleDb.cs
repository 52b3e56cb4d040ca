// Stand-in for the Access engine reached through OLE DB (System.Data.OleDb), which can't be had
// here: only the members the project calls, handing the work on to SQLite. Parameters bind by
// position, as the real provider does.
using System.Data;
using DataStandIns;

namespace System.Data.OleDb
{
    public enum OleDbType
    {
        Integer = 3,
        Date = 7,
        TinyInt = 16,
        Binary = 128,
        VarChar = 200
    }

    public class OleDbConnection : StandInConnection
    {
        public OleDbConnection(string connectionString)
        {
            ConnectionString = connectionString;
        }
    }

    public class OleDbParameter : StandInParameter
    {
        public OleDbParameter(string name, OleDbType type)
            : this(name, type, 0)
        {
        }

        public OleDbParameter(string name, OleDbType type, int size)
        {
            ParameterName = name;
            OleDbType = type;
            Size = size;
        }

        public OleDbType OleDbType { get; set; }
        public int Size { get; set; }
    }

    public class OleDbCommand : StandInCommand<OleDbParameter>
    {
        public OleDbCommand(string cmdText, OleDbConnection connection)
        {
            CommandText = cmdText;
            Connection = connection;
        }

        public OleDbConnection Connection { get; set; }

        internal override StandInConnection BaseConnection
        {
            get { return Connection; }
        }

        internal override bool BindsByPosition
        {
            get { return true; }
        }
    }

    public class OleDbDataAdapter
    {
        private readonly OleDbCommand command;

        public OleDbDataAdapter(OleDbCommand selectCommand)
        {
            command = selectCommand;
        }

        public int Fill(DataSet dataSet, string srcTable)
        {
            return command.FillInto(dataSet, srcTable);
        }
    }
}
