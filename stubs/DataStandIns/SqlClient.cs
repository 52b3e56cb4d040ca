// Stand-in for Microsoft SQL Server reached through System.Data.SqlClient, which can't be had
// here: only the members the project calls, handing the work on to SQLite. A connection string
// opens one SQLite file named after its catalog in the program's folder.
using System.Data;
using DataStandIns;

namespace System.Data.SqlClient
{
    public class SqlConnection : StandInConnection
    {
        public SqlConnection(string connectionString)
        {
            ConnectionString = connectionString;
        }
    }

    public class SqlTransaction
    {
    }

    public class SqlParameter : StandInParameter
    {
        public SqlParameter(string parameterName, object value)
        {
            ParameterName = parameterName;
            Value = value;
        }
    }

    public class SqlCommand : StandInCommand<SqlParameter>
    {
        public SqlCommand()
        {
        }

        public SqlCommand(string cmdText, SqlConnection connection)
        {
            CommandText = cmdText;
            Connection = connection;
        }

        public SqlConnection Connection { get; set; }
        public SqlTransaction Transaction { get; set; }

        internal override StandInConnection BaseConnection
        {
            get { return Connection; }
        }

        internal override bool BindsByPosition
        {
            get { return false; }
        }
    }

    public class SqlDataAdapter
    {
        private readonly SqlCommand command;

        public SqlDataAdapter(string selectCommandText, SqlConnection selectConnection)
            : this(new SqlCommand(selectCommandText, selectConnection))
        {
        }

        public SqlDataAdapter(SqlCommand selectCommand)
        {
            command = selectCommand;
        }

        public int Fill(DataSet dataSet, string srcTable)
        {
            return command.FillInto(dataSet, srcTable);
        }
    }
}
