// Stand-in for SQL Server: SQL Server can't be had here, so these few System.Data.SqlClient
// classes, the members that ClassLibrary.Class1 calls and no others, hand each statement on to
// SQLite through Mono.Data.Sqlite. Compiled into ClassLibrary.dll they take the place of
// System.Data's own for Class1 (warning CS0436).
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.SqlClient
{
    internal class SqlConnection
    {
        internal readonly SqliteConnection sqlite;

        public SqlConnection(string connectionString)
        {
            sqlite = new SqliteConnection(connectionString);
        }

        public void Open()
        {
            sqlite.Open();
        }

        public void Close()
        {
            sqlite.Close();
        }
    }

    internal class SqlParameterCollection
    {
        internal readonly SqliteCommand command;

        internal SqlParameterCollection(SqliteCommand command)
        {
            this.command = command;
        }

        public SqliteParameter AddWithValue(string parameterName, object value)
        {
            return command.Parameters.AddWithValue(parameterName, value);
        }
    }

    internal class SqlCommand
    {
        private static readonly Regex top = new Regex(@"^\s*select\s+top\s+(\d+)\s+([\s\S]*)$", RegexOptions.IgnoreCase);
        internal readonly SqliteCommand sqlite = new SqliteCommand();
        private SqlConnection connection;

        public SqlCommand()
        {
            Parameters = new SqlParameterCollection(sqlite);
        }

        public SqlCommand(string cmdText, SqlConnection connection) : this()
        {
            CommandText = cmdText;
            Connection = connection;
        }

        public SqlParameterCollection Parameters { get; private set; }

        // T-SQL's "select top N ..." is SQLite's "select ... limit N"; everything else is passed as it is.
        public string CommandText
        {
            get { return sqlite.CommandText; }
            set { sqlite.CommandText = top.Replace(value, "select $2 limit $1"); }
        }

        public SqlConnection Connection
        {
            get { return connection; }
            set
            {
                connection = value;
                sqlite.Connection = value.sqlite;
            }
        }

        public int ExecuteNonQuery()
        {
            return sqlite.ExecuteNonQuery();
        }
    }

    internal class SqlDataAdapter
    {
        private readonly SqliteDataAdapter sqlite;

        public SqlDataAdapter(SqlCommand selectCommand)
        {
            sqlite = new SqliteDataAdapter(selectCommand.sqlite);
        }

        public int Fill(DataSet dataSet, string srcTable)
        {
            return sqlite.Fill(dataSet, srcTable);
        }
    }
}
