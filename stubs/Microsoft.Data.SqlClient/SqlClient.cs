// Stand-in for SQL Server: no SQL Server runs on these machines, so this gives the few Microsoft.Data.SqlClient
// members that the repositories call and hands storage and SQL on to SQLite (Microsoft.Data.Sqlite).
// A stored procedure is the file DataBase/{name}.sql beside the program; the database file named by the
// connection string's Data Source is made from DataBase/Tables.sql when it is missing. Connections opened inside
// one TransactionScope share one SQLite connection and transaction, as SQL Server enlists them in the scope.
using System.Data;
using System.Transactions;
using Microsoft.Data.Sqlite;

namespace Microsoft.Data.SqlClient
{
    public class SqlException : Exception
    {
        internal SqlException(string message, Exception inner = null) : base(message, inner) { }
    }

    public class SqlConnection : IDisposable
    {
        private static readonly object CreateLock = new object();
        private static readonly Dictionary<string, SharedTransaction> Enlisted = new Dictionary<string, SharedTransaction>();
        internal SqliteConnection Inner;
        internal SqliteTransaction Transaction;

        public SqlConnection(string connectionString)
        {
            Inner = new SqliteConnection(connectionString);
        }

        internal static string DataBaseFile(string name) => Path.Combine(AppContext.BaseDirectory, "DataBase", name + ".sql");

        public void Open()
        {
            var ambient = System.Transactions.Transaction.Current;
            if (ambient == null)
                Create();
            else
            {
                string id = ambient.TransactionInformation.LocalIdentifier;
                SharedTransaction shared;
                lock (Enlisted)
                    Enlisted.TryGetValue(id, out shared);
                if (shared == null)
                {
                    // Waits for SQLite's write lock outside Enlisted, which a scope holding that lock needs to go on.
                    Create();
                    shared = new SharedTransaction(id, Inner, Inner.BeginTransaction());
                    lock (Enlisted)
                        Enlisted[id] = shared;
                    ambient.EnlistVolatile(shared, EnlistmentOptions.None);
                }
                else
                    Inner.Dispose();
                (Inner, Transaction) = (shared.Connection, shared.Transaction);
            }
        }

        private void Create()
        {
            string file = new SqliteConnectionStringBuilder(Inner.ConnectionString).DataSource;
            lock (CreateLock)
            {
                bool missing = !File.Exists(file);
                if (missing)
                    Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(file)));
                Inner.Open();
                if (missing)
                {
                    using var create = Inner.CreateCommand();
                    create.CommandText = File.ReadAllText(DataBaseFile("Tables"));
                    create.ExecuteNonQuery();
                }
            }
        }

        public Task OpenAsync()
        {
            // This stub opens synchronously and returns a finished task, where
            // SqlConnection.OpenAsync opens asynchronously.
            Open();
            return Task.CompletedTask;
        }

        public void Dispose()
        {
            if (Transaction == null)
                Inner.Dispose();
        }

        /// <summary>The scope's SQLite transaction: committed when the scope completes, else rolled back.</summary>
        private class SharedTransaction : IEnlistmentNotification
        {
            private readonly string id;
            internal readonly SqliteConnection Connection;
            internal readonly SqliteTransaction Transaction;

            internal SharedTransaction(string id, SqliteConnection connection, SqliteTransaction transaction)
            {
                this.id = id;
                Connection = connection;
                Transaction = transaction;
            }

            public void Prepare(PreparingEnlistment preparing)
            {
                try
                {
                    Transaction.Commit();
                    preparing.Prepared();
                }
                catch (Exception e)
                {
                    preparing.ForceRollback(e);
                }
                End();
            }

            public void Commit(Enlistment enlistment) => enlistment.Done();

            public void Rollback(Enlistment enlistment)
            {
                End();
                enlistment.Done();
            }

            public void InDoubt(Enlistment enlistment) => enlistment.Done();

            /// <summary>Closes the shared connection, which rolls back what was not committed.</summary>
            private void End()
            {
                lock (Enlisted)
                    Enlisted.Remove(id);
                Connection.Dispose();
            }
        }
    }

    public class SqlParameter
    {
        internal SqlParameter(string parameterName, object value)
        {
            ParameterName = parameterName;
            Value = value;
        }

        /// <summary>
        /// The type and size are ignored here and the value starts null, while the real
        /// SqlParameter keeps them as SqlDbType and Size.
        /// </summary>
        public SqlParameter(string parameterName, SqlDbType dbType, int size = 0) : this(parameterName, null) { }

        public string ParameterName { get; }
        public object Value { get; set; }
        public ParameterDirection Direction { get; set; } = ParameterDirection.Input;
    }

    public class SqlParameterCollection : List<SqlParameter>
    {
        public new SqlParameter Add(SqlParameter parameter)
        {
            base.Add(parameter);
            return parameter;
        }

        public SqlParameter AddWithValue(string parameterName, object value) => Add(new SqlParameter(parameterName, value));
    }

    public class SqlCommand : IDisposable
    {
        public SqlCommand(string commandText, SqlConnection connection = null)
        {
            CommandText = commandText;
            Connection = connection;
        }

        public string CommandText { get; set; }
        public SqlConnection Connection { get; set; }
        public CommandType CommandType { get; set; } = CommandType.Text;
        public SqlParameterCollection Parameters { get; } = new SqlParameterCollection();

        public SqlDataReader ExecuteReader()
        {
            string text = CommandText;
            if (CommandType == CommandType.StoredProcedure)
            {
                string file = SqlConnection.DataBaseFile(CommandText.Trim());
                if (!File.Exists(file))
                    throw new SqlException($"Could not find stored procedure '{CommandText.Trim()}'.");
                text = File.ReadAllText(file);
            }
            var command = Connection.Inner.CreateCommand();
            command.CommandText = text;
            command.Transaction = Connection.Transaction;
            foreach (var p in Parameters.Where(p => p.Direction != ParameterDirection.Output))
                command.Parameters.AddWithValue(p.ParameterName, p.Value ?? DBNull.Value);
            try
            {
                return new SqlDataReader(command.ExecuteReader());
            }
            catch (SqliteException e)
            {
                throw new SqlException(e.Message, e);
            }
        }

        /// <summary>Runs the command to its end; an Output parameter takes the column of its name in the last row returned.</summary>
        public int ExecuteNonQuery()
        {
            var outputs = Parameters.Where(p => p.Direction == ParameterDirection.Output).ToList();
            using var reader = ExecuteReader();
            do
            {
                var columns = Enumerable.Range(0, reader.Inner.FieldCount).Select(reader.Inner.GetName).ToList();
                var returned = outputs.Where(p => columns.Contains(p.ParameterName.TrimStart('@'), StringComparer.OrdinalIgnoreCase)).ToList();
                while (reader.Read())
                    foreach (var p in returned)
                    {
                        object value = reader[p.ParameterName.TrimStart('@')];
                        p.Value = value is long n ? (int)n : value;
                    }
            } while (reader.Inner.NextResult());
            return reader.Inner.RecordsAffected;
        }

        public Task<int> ExecuteNonQueryAsync() => Task.FromResult(ExecuteNonQuery());

        public void Dispose() { }
    }

    public class SqlDataReader : IDisposable
    {
        internal readonly SqliteDataReader Inner;

        internal SqlDataReader(SqliteDataReader inner)
        {
            Inner = inner;
        }

        public object this[string name] => Inner[name];

        public bool Read()
        {
            try
            {
                return Inner.Read();
            }
            catch (SqliteException e)
            {
                throw new SqlException(e.Message, e);
            }
        }

        public void Dispose() => Inner.Dispose();
    }

    public class SqlDataAdapter : IDisposable
    {
        private readonly SqlCommand command;

        public SqlDataAdapter(SqlCommand selectCommand)
        {
            command = selectCommand;
        }

        /// <summary>Fills one DataTable per result set, opening the connection when it is closed.</summary>
        public int Fill(DataSet dataSet)
        {
            // SqlDataAdapter.Fill closes a connection it had to open itself once it is done, but
            // this stub leaves that connection open.
            if (command.Connection.Inner.State != ConnectionState.Open)
                command.Connection.Open();
            using var reader = command.ExecuteReader().Inner;
            do
            {
                var table = dataSet.Tables.Add();
                for (int i = 0; i < reader.FieldCount; i++)
                    table.Columns.Add(reader.GetName(i), typeof(object));
                while (reader.Read())
                {
                    var values = new object[reader.FieldCount];
                    reader.GetValues(values);
                    table.Rows.Add(values);
                }
            } while (reader.NextResult());
            // This stub returns the number of tables now in the DataSet, counting any it held
            // before the call, whereas SqlDataAdapter.Fill returns the number of rows added or
            // refreshed.
            return dataSet.Tables.Count;
        }

        public void Dispose() { }
    }
}
