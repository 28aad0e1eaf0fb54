/*
 * Enumerates the root object for the designer as a one-row table of DefaultCatalog, Host and
 * Database, all read from the connection's source information. Only the root type, the empty type
 * name, is accepted.
 */
using System;
using System.ComponentModel.Design;
using System.Data;
using System.Globalization;
using BRASARIX.VisualStudio.DataTools.Common;
using Microsoft.VisualStudio.Data;
using Microsoft.VisualStudio.Data.AdoDotNet;

namespace BRASARIX.VisualStudio.DataTools.Brasarix
{
    internal class BrasarixRootObjectEnumerator : DataObjectEnumerator
    {
        public BrasarixRootObjectEnumerator()
        {
        }

        public override DataReader
                    EnumerateObjects(string typeName, object[] items, object[] restrictions,
                                     string sort, object[] parameters)
        {
            if (typeName == null)
                throw new ArgumentNullException("typeName");

            // Any non-empty type name throws NotSupportedException. The items, restrictions, sort
            // and parameters arguments are not used.
            if (typeName.Length > 0)
            {
                throw new NotSupportedException();   
            }

            DataTable table = new DataTable();
            table.Locale = CultureInfo.CurrentCulture;

            table.Columns.Add("DefaultCatalog", typeof(string));
            table.Columns.Add("Host", typeof(string));
            table.Columns.Add("Database", typeof(string));


            DataSourceInformation dsi = Connection.SourceInformation;

            object defaultCatalog = dsi["DefaultCatalog"];
            object host = dsi["Host"];
            // The Database column is filled from DefaultCatalog, which the source information also
            // maps to the connection's current database, so both columns carry the same value.
            object db = dsi["DefaultCatalog"];

            if (CommonTrace.Level > 0)
            {
                CommonTrace.TraceInformation("RootObjectEnumerator - DefaultCatalog:{0}, Host:{1}, Database:{2}", defaultCatalog, host, db);
            }

            object[] row = new object[] { defaultCatalog, host, db };
            table.Rows.Add(row);
           

            return new AdoDotNetDataTableReader(table);

        }
      }
}
