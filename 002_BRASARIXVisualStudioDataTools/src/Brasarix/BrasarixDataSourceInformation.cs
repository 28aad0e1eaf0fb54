/*
 * Describes the connected data source to the designer. Fixed capabilities such as quoting, catalog
 * use and command support are registered up front. The current database and the host are read from
 * the live connection when asked for.
 */
using System;
using System.ComponentModel.Design;
using System.Data.Common;
using Microsoft.VisualStudio.Data;
using BRASARIX.VisualStudio.DataTools.Common;
using Microsoft.VisualStudio.Data.AdoDotNet;

namespace BRASARIX.VisualStudio.DataTools.Brasarix
{
    internal class BrasarixDataSourceInformation : AdoDotNetDataSourceInformation
    {
        internal const string Host = "Host";
        internal const string Database = "Database";
        

        public BrasarixDataSourceInformation(DataConnection connection)
            : base(connection)
        {
            AddProperty("CommandPrepareSupport",     "1,4");
            AddProperty("CommandDeriveParametersSupport", "4");
            AddProperty("CommandExecuteSupport", "1,4");

            AddProperty("SupportsAnsi92Sql", true);
            AddProperty("SupportsQuotedIdentifierParts", true);
            // Identifiers are quoted with double quotes. Names are qualified by catalog only,
            // because schemas are reported as unsupported.
            AddProperty("IdentifierOpenQuote", "\"");
            AddProperty("IdentifierCloseQuote", "\"");

            AddProperty("CatalogSeparator", ".");
            AddProperty("SchemaSupported", false);
            AddProperty("SchemaSupportedInDml", false);
            AddProperty("CatalogSupported", true);
            AddProperty("CatalogSupportedInDml", true);
            // Host and Database are registered without a value, so reads of them reach
            // RetrieveValue.
            AddProperty(Host);
            AddProperty(Database);
        }


        protected override object RetrieveValue(string propertyName)
        {
            if (propertyName.Equals("DefaultCatalog", StringComparison.InvariantCultureIgnoreCase))
            {
                // DefaultCatalog and Database both return the connection's current Database, so
                // they always agree. A provider object that is not a DbConnection makes the cast
                // yield null, and the read then throws NullReferenceException.
                DbConnection conn = ProviderObject as DbConnection;
                return conn.Database;
            }

            if (propertyName.Equals(BrasarixDataSourceInformation.Database, StringComparison.InvariantCultureIgnoreCase))
            {
                DbConnection conn = ProviderObject as DbConnection;
                return conn.Database;
            }

            if (propertyName.Equals(BrasarixDataSourceInformation.Host, StringComparison.InvariantCultureIgnoreCase))
            {
                // Host comes from the first row of the provider's data source information table,
                // so that table must have a row and a Host column.
                return DataSourceInformation.Rows[0][BrasarixDataSourceInformation.Host];
            }
           

            return base.RetrieveValue(propertyName);
        }
    }
}
