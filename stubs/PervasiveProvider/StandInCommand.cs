// Stands in for the Pervasive ADO.NET provider and its database server, doing the work on SQLite:
// a command that hands its text and parameters to a SqliteCommand on the connection's database,
// but for the table changes that StandInTableChange carries out.
using System.Data;
using System.Data.Common;
using Mono.Data.Sqlite;

namespace PervasiveProvider
{
    /// <summary>
    /// Keeps the StandInConnection as DbConnection and gives the wrapped SqliteCommand that
    /// connection's inner SQLite connection, so assigning a connection of any other type fails the
    /// cast. Only ExecuteNonQuery consults StandInTableChange, and it reports 0 rows when that
    /// class made the change; scalar and reader calls go straight to SQLite.
    /// </summary>
    public class StandInCommand : DbCommand
    {
        readonly SqliteCommand inner = new SqliteCommand();
        StandInConnection connection;

        public StandInCommand()
        {
        }

        public StandInCommand(string commandText, StandInConnection connection)
        {
            CommandText = commandText;
            DbConnection = connection;
        }

        public override string CommandText
        {
            get { return inner.CommandText; }
            set { inner.CommandText = value; }
        }

        public override int CommandTimeout
        {
            get { return inner.CommandTimeout; }
            set { inner.CommandTimeout = value; }
        }

        public override CommandType CommandType
        {
            get { return inner.CommandType; }
            set { inner.CommandType = value; }
        }

        public override bool DesignTimeVisible { get; set; } = true;

        public override UpdateRowSource UpdatedRowSource
        {
            get { return inner.UpdatedRowSource; }
            set { inner.UpdatedRowSource = value; }
        }

        protected override DbConnection DbConnection
        {
            get { return connection; }
            set
            {
                connection = (StandInConnection)value;
                inner.Connection = connection == null ? null : connection.Inner;
            }
        }

        protected override DbParameterCollection DbParameterCollection
        {
            get { return inner.Parameters; }
        }

        protected override DbTransaction DbTransaction
        {
            get { return inner.Transaction; }
            set { inner.Transaction = (SqliteTransaction)value; }
        }

        public override void Cancel()
        {
            inner.Cancel();
        }

        public override void Prepare()
        {
            inner.Prepare();
        }

        protected override DbParameter CreateDbParameter()
        {
            return inner.CreateParameter();
        }

        public override int ExecuteNonQuery()
        {
            return connection != null && StandInTableChange.Run(connection, CommandText) ? 0 : inner.ExecuteNonQuery();
        }

        public override object ExecuteScalar()
        {
            return inner.ExecuteScalar();
        }

        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
        {
            return inner.ExecuteReader(behavior);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                inner.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
