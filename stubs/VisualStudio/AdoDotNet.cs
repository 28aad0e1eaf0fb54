// Stand-in for Visual Studio's ADO.NET data provider base classes
// (Microsoft.VisualStudio.Data.AdoDotNet): connection properties on a connection string builder, a
// connection support over the provider's DbConnection, the provider object factory, the data source
// information read from the provider's DataSourceInformation schema, and a DataTable reader.
using System;
using System.Data;
using System.Data.Common;

namespace Microsoft.VisualStudio.Data.AdoDotNet
{
    public class AdoDotNetConnectionProperties : DataConnectionProperties
    {
        public AdoDotNetConnectionProperties(string providerName)
        {
            ConnectionStringBuilder = DbProviderFactories.GetFactory(providerName).CreateConnectionStringBuilder()
                ?? new DbConnectionStringBuilder();
        }

        public DbConnectionStringBuilder ConnectionStringBuilder { get; private set; }

        public override object this[string propertyName]
        {
            get { return ConnectionStringBuilder.ContainsKey(propertyName) ? ConnectionStringBuilder[propertyName] : null; }
            set
            {
                if (value == null)
                {
                    ConnectionStringBuilder.Remove(propertyName);
                }
                else
                {
                    ConnectionStringBuilder[propertyName] = value;
                }
            }
        }

        public override bool Contains(string propertyName)
        {
            return ConnectionStringBuilder.ContainsKey(propertyName);
        }

        public override void Reset(string propertyName)
        {
            ConnectionStringBuilder.Remove(propertyName);
        }

        public override void Parse(string connectionString)
        {
            ConnectionStringBuilder.ConnectionString = connectionString;
        }

        public override string ToFullString()
        {
            return ConnectionStringBuilder.ConnectionString;
        }
    }

    public class AdoDotNetConnectionSupport : DataConnectionSupport
    {
        private readonly string invariantName;
        private DbConnection connection;

        public AdoDotNetConnectionSupport(string providerInvariantName)
        {
            invariantName = providerInvariantName;
        }

        public override object ProviderObject
        {
            get
            {
                if (connection == null)
                {
                    connection = DbProviderFactories.GetFactory(invariantName).CreateConnection();
                }
                return connection;
            }
        }

        public override string ConnectionString
        {
            get { return ((DbConnection)ProviderObject).ConnectionString; }
            set { ((DbConnection)ProviderObject).ConnectionString = value; }
        }

        public override DataConnectionState State
        {
            get
            {
                return connection != null && connection.State == ConnectionState.Open
                    ? DataConnectionState.Open : DataConnectionState.Closed;
            }
        }

        /// <summary>
        /// doPromptCheck is ignored, so this stub never prompts for missing connection values as
        /// Visual Studio's support can; it gives true, or lets the provider's exception out.
        /// </summary>
        public override bool Open(bool doPromptCheck)
        {
            DbConnection dbConnection = (DbConnection)ProviderObject;
            if (dbConnection.State != ConnectionState.Open)
            {
                dbConnection.Open();
            }
            return true;
        }

        public override void Close()
        {
            if (connection != null)
            {
                connection.Close();
            }
        }
    }

    public class AdoDotNetProviderObjectFactory
    {
        /// <summary>
        /// Always null for any type in this stub, whereas Visual Studio's factory creates the
        /// ADO.NET support objects, such as the connection support, for the types it knows.
        /// </summary>
        public virtual object CreateObject(Type objectType)
        {
            return null;
        }
    }

    public class AdoDotNetDataSourceInformation : DataSourceInformation
    {
        public AdoDotNetDataSourceInformation(DataConnection connection)
            : base(connection)
        {
        }

        protected object ProviderObject
        {
            get { return Connection.ConnectionSupport.ProviderObject; }
        }

        // The provider's DataSourceInformation schema, read on each access.
        protected DataTable DataSourceInformation
        {
            get { return ((DbConnection)ProviderObject).GetSchema("DataSourceInformation"); }
        }

        protected override object RetrieveValue(string propertyName)
        {
            // Only DataSourceProduct is read from the schema here; other names go to the base,
            // which gives null in this stub, unlike Visual Studio's class, which fills many more
            // from that schema.
            if (propertyName == "DataSourceProduct")
            {
                return DataSourceInformation.Rows[0]["DataSourceProductName"];
            }
            return base.RetrieveValue(propertyName);
        }
    }

    public class AdoDotNetDataTableReader : DataReader
    {
        private readonly DataTable table;
        private int rowIndex = -1;

        public AdoDotNetDataTableReader(DataTable table)
        {
            this.table = table;
        }

        public override bool Read()
        {
            rowIndex++;
            return rowIndex < table.Rows.Count;
        }

        public override object GetItem(int index)
        {
            return table.Rows[rowIndex][index];
        }

        public override object GetItem(string name)
        {
            return table.Rows[rowIndex][name];
        }

        public override int ItemCount
        {
            get { return table.Columns.Count; }
        }
    }
}
