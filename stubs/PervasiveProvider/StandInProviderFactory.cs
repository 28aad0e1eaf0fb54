// Stands in for the Pervasive ADO.NET provider and its database server, doing the work on SQLite:
// the factory that DbProviderFactories hands out for the invariant name Pervasive.Data.SqlClient.
using System.Data.Common;
using Mono.Data.Sqlite;

namespace PervasiveProvider
{
    public sealed class StandInProviderFactory : DbProviderFactory
    {
        public static readonly StandInProviderFactory Instance = new StandInProviderFactory();

        public override DbConnection CreateConnection()
        {
            return new StandInConnection();
        }

        public override DbCommand CreateCommand()
        {
            return new StandInCommand();
        }

        public override DbConnectionStringBuilder CreateConnectionStringBuilder()
        {
            return new DbConnectionStringBuilder();
        }

        public override DbParameter CreateParameter()
        {
            return new SqliteParameter();
        }
    }
}
