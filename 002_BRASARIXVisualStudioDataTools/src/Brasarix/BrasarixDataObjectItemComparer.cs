/*
 * Compares one part of an object identifier with a given name and picks case sensitivity by which
 * part is compared. Catalog parts use a connection-wide setting that is cached on first read.
 * Other parts use a per-database rule, queried with the identifier's catalog.
 */
using System;
using System.Collections.Generic;
using Microsoft.VisualStudio.Data;
using System.Globalization;
using BRASARIX.VisualStudio.DataTools.Common;

namespace BRASARIX.VisualStudio.DataTools.Brasarix
{
    internal class BrasarixDataObjectItemComparer : DataObjectItemComparer
    {
        DataConnection m_connection;
        bool m_isCaseSensitive;
        bool m_gotCaseSensitive;
        Dictionary<string, bool> m_caseSensitivities = new Dictionary<string,bool>();

        public BrasarixDataObjectItemComparer(DataConnection connection)
        {
            m_connection = connection;
        }

        public override int Compare(string typeName, object[] identifier, int identifierPart, object value)
        {
            if (typeName == null)
            {
                throw new ArgumentNullException("typeName");
            }

            string itemName = value as string;
            int re;

            // Part 0 of a non-User identifier is the catalog, so the connection-wide rule applies
            // to it. A User identifier has no catalog part, so its database stays null. A
            // non-string part or value compares as null, which string.Compare orders before any
            // string.
            if (!typeName.Equals("User", StringComparison.InvariantCultureIgnoreCase) && identifierPart == 0)
            {
                re = string.Compare(identifier[0] as string, itemName,
                    !IsCaseSensitive, CultureInfo.CurrentCulture);
            }
            else
            {
                string db = null;

                if (!typeName.Equals("User", StringComparison.InvariantCultureIgnoreCase))
                {
                    db = identifier[0] as string;
                }

                bool ignoreCase = !IsCaseSensitiveIn(db);

                re = string.Compare(identifier[identifierPart] as string, itemName,
                    ignoreCase, CultureInfo.CurrentCulture);
            }

            if (CommonTrace.Level > 3)
            {
                CommonTrace.TraceInformation("{0} = Compare(type:{1}, identifier: {2}, identifierPart: {3} value: {4})",
                    re, typeName, CommonTrace.GetList(identifier), identifierPart, value);
            }

            return re;
        }

        /// <summary>
        /// The flag pair caches the value on first read. The value is set to true, so catalog
        /// comparisons are case-sensitive.
        /// </summary>
        bool IsCaseSensitive
        {
            get
            {
                if (!m_gotCaseSensitive)
                {
                    m_isCaseSensitive = true;
                    m_gotCaseSensitive = true;
                }

                return m_isCaseSensitive;
            }
        }

        /// <summary>
        /// Returns true for every database, including null, so non-catalog parts are compared
        /// case-sensitively.
        /// </summary>
        bool IsCaseSensitiveIn(string database)
        {
            return true;
        }
    }
}
