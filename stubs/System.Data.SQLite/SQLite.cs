// Stand-in for System.Data.SQLite: the classes this program calls (connection, command, parameter,
// reader, exception), each handing the work on to Mono's Mono.Data.Sqlite, which runs SQLite
// through the system's libsqlite3. Not the library's code; errors from SQLite arrive as
// SQLiteException from Open, the Execute methods and SQLiteDataReader.Read.
using System.Collections.Generic;
using System.Data.Common;
using Mono.Data.Sqlite;

namespace System.Data.SQLite
{
    public class SQLiteConnection : IDbConnection
    {
        internal readonly SqliteConnection Inner;

        public SQLiteConnection(string connectionString)
        {
            Inner = new SqliteConnection(connectionString);
        }

        /// <summary>The version of the SQLite library in use.</summary>
        public static string SQLiteVersion => SqliteConnection.SQLiteVersion;

        public string ConnectionString
        {
            get => Inner.ConnectionString;
            set => Inner.ConnectionString = value;
        }

        public int ConnectionTimeout => Inner.ConnectionTimeout;

        public string Database => Inner.Database;

        public ConnectionState State => Inner.State;

        public void Open() => SQLiteException.Translate(() => { Inner.Open(); return 0; });

        public void Close() => Inner.Close();

        public IDbCommand CreateCommand() => new SQLiteCommand(null, this);

        public IDbTransaction BeginTransaction() => SQLiteException.Translate(() => Inner.BeginTransaction());

        public IDbTransaction BeginTransaction(IsolationLevel il) => SQLiteException.Translate(() => Inner.BeginTransaction(il));

        public void ChangeDatabase(string databaseName) => Inner.ChangeDatabase(databaseName);

        public void Dispose() => Inner.Dispose();
    }

    /// <summary>
    /// Keeps its own parameters and hands their current values to Mono's command at each run, so
    /// one parameter object can be reused with new values.
    /// </summary>
    public class SQLiteCommand : IDbCommand
    {
        private readonly SqliteCommand inner = new SqliteCommand();
        private SQLiteConnection connection;

        public SQLiteCommand(string commandText, SQLiteConnection connection)
        {
            inner.CommandText = commandText;
            Connection = connection;
        }

        public SQLiteParameterCollection Parameters { get; } = new SQLiteParameterCollection();

        IDataParameterCollection IDbCommand.Parameters => Parameters;

        public IDbConnection Connection
        {
            get => connection;
            set
            {
                connection = (SQLiteConnection)value;
                inner.Connection = connection?.Inner;
            }
        }

        public IDbTransaction Transaction
        {
            get => inner.Transaction;
            set => inner.Transaction = (SqliteTransaction)value;
        }

        public string CommandText
        {
            get => inner.CommandText;
            set => inner.CommandText = value;
        }

        public int CommandTimeout
        {
            get => inner.CommandTimeout;
            set => inner.CommandTimeout = value;
        }

        public CommandType CommandType
        {
            get => inner.CommandType;
            set => inner.CommandType = value;
        }

        public UpdateRowSource UpdatedRowSource
        {
            get => inner.UpdatedRowSource;
            set => inner.UpdatedRowSource = value;
        }

        public void Cancel() => inner.Cancel();

        public void Prepare() => inner.Prepare();

        public IDbDataParameter CreateParameter() => new SQLiteParameter(null);

        public int ExecuteNonQuery() => Run(() => inner.ExecuteNonQuery());

        public object ExecuteScalar() => Run(() => inner.ExecuteScalar());

        public SQLiteDataReader ExecuteReader() => new SQLiteDataReader(Run(() => inner.ExecuteReader()));

        IDataReader IDbCommand.ExecuteReader() => Run(() => inner.ExecuteReader());

        IDataReader IDbCommand.ExecuteReader(CommandBehavior behavior) => Run(() => inner.ExecuteReader(behavior));

        public void Dispose() => inner.Dispose();

        private T Run<T>(Func<T> execute)
        {
            // Only each parameter's name and value reach SQLite. DbType, Direction and Size are
            // ignored here, whereas System.Data.SQLite uses a parameter's DbType when binding its
            // value.
            inner.Parameters.Clear();
            foreach (var parameter in Parameters)
            {
                inner.Parameters.Add(new SqliteParameter(parameter.ParameterName) { Value = parameter.Value });
            }
            return SQLiteException.Translate(execute);
        }
    }

    public class SQLiteParameter : IDbDataParameter
    {
        public SQLiteParameter(string parameterName)
        {
            ParameterName = parameterName;
        }

        public string ParameterName { get; set; }

        public object Value { get; set; }

        public DbType DbType { get; set; }

        public ParameterDirection Direction { get; set; } = ParameterDirection.Input;

        public bool IsNullable => true;

        public string SourceColumn { get; set; }

        public DataRowVersion SourceVersion { get; set; } = DataRowVersion.Current;

        public byte Precision { get; set; }

        public byte Scale { get; set; }

        public int Size { get; set; }
    }

    public class SQLiteParameterCollection : List<SQLiteParameter>, IDataParameterCollection
    {
        public SQLiteParameter AddWithValue(string parameterName, object value)
        {
            var parameter = new SQLiteParameter(parameterName) { Value = value };
            Add(parameter);
            return parameter;
        }

        public object this[string parameterName]
        {
            get => this[IndexOf(parameterName)];
            set => this[IndexOf(parameterName)] = (SQLiteParameter)value;
        }

        public bool Contains(string parameterName) => IndexOf(parameterName) >= 0;

        public int IndexOf(string parameterName) => FindIndex(p => string.Equals(p.ParameterName, parameterName, StringComparison.OrdinalIgnoreCase));

        public void RemoveAt(string parameterName) => RemoveAt(IndexOf(parameterName));
    }

    /// <summary>The rows of a query, read by column name.</summary>
    public class SQLiteDataReader : IDisposable
    {
        private readonly SqliteDataReader inner;

        internal SQLiteDataReader(SqliteDataReader inner)
        {
            this.inner = inner;
        }

        public object this[string name] => inner[name];

        public bool Read() => SQLiteException.Translate(() => inner.Read());

        public void Dispose() => inner.Dispose();
    }

    [Serializable]
    public class SQLiteException : DbException
    {
        public SQLiteException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        internal static T Translate<T>(Func<T> action)
        {
            try
            {
                return action();
            }
            catch (SqliteException e)
            {
                throw new SQLiteException(e.Message, e);
            }
        }
    }
}
