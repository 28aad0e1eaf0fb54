/*
 * Converts object identifiers between their full form and a shortened form, using a fixed number
 * of parts for each object type. Expansion right-aligns a partial identifier into a full-length
 * array and leaves the missing leading parts null. Contraction does the same alignment, then drops
 * the catalog part when the connection's item comparer finds it equal to the default catalog.
 */
using System;
using System.ComponentModel.Design;
using System.Collections.Generic;
using BRASARIX.VisualStudio.DataTools.Common;
using Microsoft.VisualStudio.Data;

namespace BRASARIX.VisualStudio.DataTools.Brasarix
{
    internal class BrasarixDataObjectIdentifierResolver : DataObjectIdentifierResolver
    {
        private DataConnection m_connection;

        public BrasarixDataObjectIdentifierResolver(DataConnection connection)
        {
            m_connection = connection;
        }

        /// <summary>
        /// Example: "Column" has length 3, so the partial identifier {"Orders","Id"} expands to
        /// {null,"Orders","Id"}. An unknown type throws NotSupportedException, and a partial
        /// identifier longer than the type's length throws InvalidOperationException.
        /// </summary>
        protected override object[] QuickExpandIdentifier(string typeName, object[] partialIdentifier)
        {
            if (typeName == null)
            {
                throw new ArgumentNullException("typeName");
            }

            object[] re = null;

            int idLength = GetIdentifierLength(typeName);

            if (idLength == -1)
            {
                throw new NotSupportedException();
            }

            re = new object[idLength];

            if (partialIdentifier != null)
            {
                if (partialIdentifier.Length > idLength)
                {
                    throw new InvalidOperationException();
                }

                // Copying at offset idLength minus the partial length keeps the given parts as the
                // trailing, most specific parts.
                partialIdentifier.CopyTo(re, idLength - partialIdentifier.Length);
            }

            if (CommonTrace.Level > 0)
            {
                CommonTrace.TraceInformation("{0} = QuickExpandIdentifier(type:{1}, partialIdentifier: {2})", 
                    CommonTrace.GetList(re), typeName, CommonTrace.GetList(partialIdentifier));
            }

            return re;
        }

        protected override object[] QuickContractIdentifier(string typeName, object[] fullIdentifier)
        {
            if (typeName == null)
            {
                throw new ArgumentNullException("typeName");
            }

            // The root type and User have no catalog part to drop, so the base implementation
            // handles them.
            if (typeName == "" || typeName == "User")
                return base.QuickContractIdentifier(typeName, fullIdentifier);

            object[] re = null;
            int idLength = GetIdentifierLength(typeName);

            if (idLength == -1)
            {
                throw new NotSupportedException();
            }

            re = new object[idLength];

            // Unlike expansion, there is no length check here: a full identifier longer than the
            // type's length gives a negative offset, and CopyTo throws.
            if (fullIdentifier != null)
            {
                fullIdentifier.CopyTo(re, idLength - fullIdentifier.Length);
            }

            if (re.Length > 0 && re[0] != null)
            {
                string defaultCatalog = m_connection.SourceInformation["DefaultCatalog"] as string;
                // Passing the root type "" with part 0 makes the comparer use its catalog-level
                // case rule. Example: {"mydb","Orders"} on a connection whose default catalog is
                // "mydb" contracts to {null,"Orders"}.
                if (m_connection.ObjectItemComparer.Compare("", re, 0, defaultCatalog) == 0)
                    re[0] = null;
            }

            if (CommonTrace.Level > 0)
            {
                CommonTrace.TraceInformation("{0} = QuickContractIdentifier(type:{1},  fullIdentifier: {2})",
                    CommonTrace.GetList(re), typeName, CommonTrace.GetList(fullIdentifier));
            }

            return re;
        }

        /// <summary>
        /// Returns -1 for any unlisted type name, which both callers turn into
        /// NotSupportedException. Type names match case-sensitively.
        /// </summary>
        internal static int GetIdentifierLength(string typeName)
        {
            switch (typeName)
            {
                case "":
                    return 0;

                case "User":
                    return 1;

                case "Table":
                case "View":
                case "Procedure":
                case "Function":
                    return 2;

                case "Column":
                case "Index":
                case "ForeignKey":
                case "ViewColumn":
                case "ProcedureParameter":
                case "FunctionParameter":
                case "Trigger":
                    return 3;

                case "IndexColumn":
                case "ForeignKeyColumn":
                    return 5;

                default:
                    return -1;
            }
        }
    }
}
