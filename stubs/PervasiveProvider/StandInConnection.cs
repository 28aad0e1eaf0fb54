// Stands in for the Pervasive ADO.NET provider and its database server, doing the work on SQLite:
// a connection whose "Database Name" names the SQLite file; Host, Port, Server Name, User ID and
// Password are kept as given, Host being reported as the data source.
using System;
using System.Data;
using System.Data.Common;
using Mono.Data.Sqlite;

namespace PervasiveProvider
{
    /// <summary>
    /// Parses the connection string into a builder that ConnectionString and Setting read back,
    /// where a missing keyword gives an empty string. The inner SqliteConnection gets only a Data
    /// Source built from Database Name. State, Open, Close and transactions come from that inner
    /// connection, and ServerVersion is SQLite's version only while it is open. Database is fixed
    /// at main, and GetSchema is answered by StandInSchema.
    /// </summary>
    public class StandInConnection : DbConnection
    {
        readonly SqliteConnection inner = new SqliteConnection();
        readonly DbConnectionStringBuilder settings = new DbConnectionStringBuilder();

        public StandInConnection()
        {
        }

        public StandInConnection(string connectionString)
        {
            ConnectionString = connectionString;
        }

        internal SqliteConnection Inner
        {
            get { return inner; }
        }

        public override string ConnectionString
        {
            get { return settings.ConnectionString; }
            set
            {
                settings.ConnectionString = value;
                DbConnectionStringBuilder sqlite = new DbConnectionStringBuilder();
                sqlite["Data Source"] = Setting("Database Name");
                inner.ConnectionString = sqlite.ConnectionString;
            }
        }

        // The one catalog of a SQLite file; the identifier resolver contracts it away.
        public override string Database
        {
            get { return "main"; }
        }

        public override string DataSource
        {
            get { return Setting("Host"); }
        }

        public override string ServerVersion
        {
            get { return State == ConnectionState.Open ? "SQLite " + inner.ServerVersion : string.Empty; }
        }

        public override ConnectionState State
        {
            get { return inner.State; }
        }

        public override void Open()
        {
            inner.Open();
        }

        public override void Close()
        {
            inner.Close();
        }

        public override void ChangeDatabase(string databaseName)
        {
            if (!"main".Equals(databaseName, StringComparison.OrdinalIgnoreCase))
            {
                throw new NotSupportedException("Only the catalog \"main\" exists.");
            }
        }

        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
        {
            return inner.BeginTransaction(isolationLevel);
        }

        protected override DbCommand CreateDbCommand()
        {
            StandInCommand command = new StandInCommand();
            command.Connection = this;
            return command;
        }

        public override DataTable GetSchema()
        {
            return GetSchema("MetaDataCollections", null);
        }

        public override DataTable GetSchema(string collectionName)
        {
            return GetSchema(collectionName, null);
        }

        public override DataTable GetSchema(string collectionName, string[] restrictionValues)
        {
            return new StandInSchema(this).Get(collectionName, restrictionValues ?? new string[0]);
        }

        internal string Setting(string keyword)
        {
            object value;
            return settings.TryGetValue(keyword, out value) ? Convert.ToString(value) : string.Empty;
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
