/*
 * Static helpers behind the table wizards: they read a table's columns, primary key, unique keys
 * and foreign keys through the connection's schema collections and build a Table from them. When a
 * copy is requested, they also rename the table and its keys to fit provider identifier limits.
 * PopulateTable drives the work, calling the Get...Collection readers, the index lookups and
 * Derive in turn. Columns must be filled first, because the keys hold references to ColumnList
 * entries. Other helpers keep list boxes in step, detect case-insensitive name clashes, convert
 * bytes to and from "0x" hex text, and run SQL then refresh the explorer node.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Data;
using Microsoft.VisualStudio.Data;
using EnvDTE;
using BRASARIX.VisualStudio.DataTools.Common;

namespace BRASARIX.VisualStudio.DataTools.Wizards
{
    #region Utilities
    internal class Utilities
    {
        #region Constructor
        /// <summary>
        /// The private constructor keeps this all-static class from being instantiated.
        /// </summary>
        private Utilities()
        { }
        #endregion

        #region FUNCTIONS
        /// <summary>
        /// Builds a four-character string from the high and low nibbles through the Digits table;
        /// for example 171 gives (171 &amp; 0xF0) &gt;&gt; 4 = 10 → "A" and 171 &amp; 0x0F = 11 →
        /// "B", so the result is "0xAB".
        /// </summary>
        internal static string GetHexString(byte value)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("0x");
            sb.Append(Digits[(value & 0xF0) >> 4]);
            sb.Append(Digits[value & 0x0F]);
            return sb.ToString();
        }
        /// <summary>
        /// Parses text such as "0x1F" back to a byte, skipping the first two characters whatever
        /// they are and folding each remaining digit in with a four-bit shift; "0x1F" gives 1, then
        /// 1×16+15 = 31. Lowercase digits work because of ToUpper, and text of two characters or
        /// fewer returns 0.
        /// </summary>
        internal static byte GetHexStringToByte(string value)
        {
            string valueUpper = value.ToUpper();
            byte toByte = 0;
            for (int i = 2; i < valueUpper.Length; ++i)
            {
                byte hexPlaceValue = 0;
                switch (valueUpper[i])
                {
                    case 'A':
                        hexPlaceValue = 10;
                        break;
                    case 'B':
                        hexPlaceValue = 11;
                        break;
                    case 'C':
                        hexPlaceValue = 12;
                        break;
                    case 'D':
                        hexPlaceValue = 13;
                        break;
                    case 'E':
                        hexPlaceValue = 14;
                        break;
                    case 'F':
                        hexPlaceValue = 15;
                        break;
                    default:
                        // Only 0–9 reach here successfully; any other character makes byte.Parse
                        // throw FormatException.
                        hexPlaceValue = byte.Parse(valueUpper[i].ToString());
                        break;
                }
                toByte <<= 4;
                toByte += hexPlaceValue;
            }
            return toByte;
        }
        //populate AvailableColumnList by removing null Columns from ColumnList
        internal static void PopulateAvailableColumnList(ListBox listBox, Table table, bool noCheck)
        {
            listBox.SelectedItems.Clear();
            listBox.Items.Clear();
            for (int i = 0; i < table.ColumnList.Count; i++)
            {
                // When noCheck is true the nullability filter is bypassed and every column is
                // listed in ColumnList order; otherwise only non-nullable columns are offered.
                if ((!noCheck) && table.ColumnList[i].IsAllowNull)
                { continue; }
                else
                {
                    listBox.Items.Add(table.ColumnList[i]);
                }
            }
        }
        /// <summary>
        /// Returns true when another item shows the same text as obj, ignoring case; the item that
        /// Equals obj is skipped so an entry already in the list does not clash with itself. With
        /// items "PK_A" and "pk_a" and obj the first, the second makes it return true.
        /// </summary>
        internal static bool CheckNameCollision(ComboBox.ObjectCollection items, object obj)
        {
            foreach (object item in items)
            {
                if (item.Equals(obj))
                    continue;
                if (item.ToString().Equals(obj.ToString(), StringComparison.InvariantCultureIgnoreCase))
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Returns the index of the first column whose name matches, ignoring case, or -1;
        /// PopulateTable uses it to turn key column names into references to Column objects already
        /// in the list.
        /// </summary>
        internal static int GetColumnIndexInColumnList(List<Column> colList, string columnName)
        {
            for (int i = 0; i < colList.Count; i++)
            {
                if (colList[i].ColumnName.Equals(columnName, StringComparison.InvariantCultureIgnoreCase))
                {
                    return i;
                }
            }
            return -1;
        }
        /// <summary>
        /// Same first-match, case-insensitive search over data type names, returning -1 on no match
        /// so the caller can choose a fallback type.
        /// </summary>
        internal static int GetDataTypeIndex(List<DataType> dataType, string dataTypeName)
        {
            for (int i = 0; i < dataType.Count; i++)
            {
                if (dataType[i].DataTypeName.Equals(dataTypeName, StringComparison.InvariantCultureIgnoreCase))
                {
                    return i;
                }
            }
            return -1;
        }
        /// <summary>
        /// Scans the column named keyIndex in every row for a case-insensitive match; PopulateTable
        /// uses it with "TABLE_NAME" to test whether a derived table name already exists. The
        /// column must exist or the row indexer throws.
        /// </summary>
        internal static bool CheckKeyName(DataTable keyCollection, string keyName, string keyIndex)
        {
            for (int i = 0; i < keyCollection.Rows.Count; i++)
            {
                if (keyCollection.Rows[i][keyIndex].ToString().Equals(keyName, StringComparison.InvariantCultureIgnoreCase))
                { return true; }
            }
            return false;
        }
        /// <summary>
        /// Reports whether the item at selectedIndex shares its text, ignoring case, with any other
        /// item; the index itself is skipped so the item is not compared with itself.
        /// </summary>
        internal static bool CheckColumnNameInListbox(ListBox listBox, int selectedIndex)
        {
            bool isCollision = false;
            for (int i = 0; i < listBox.Items.Count; i++)
            {
                if (
                    (i != selectedIndex) &&
                    (listBox.Items[i].ToString().Equals(
                        listBox.Items[selectedIndex].ToString(),
                        StringComparison.InvariantCultureIgnoreCase)))
                {
                    isCollision = true;
                    break;
                }
            }
            return isCollision;
        }
        /// <summary>
        /// Returns the position of the first node whose text matches, ignoring case, or -1.
        /// </summary>
        internal static int FindNodeIndex(TreeNodeCollection nodeCollection, string nodeText)
        {
            int tmpIndex = -1;
            for (int i = 0; i < nodeCollection.Count; i++)
            {
                if (nodeCollection[i].Text.Equals(nodeText, System.StringComparison.InvariantCultureIgnoreCase))
                {
                    tmpIndex = i;
                    break;
                }
            }
            return tmpIndex;
        }
        /// <summary>
        /// Maps a provider name to its longest identifier length; the switch matches exactly and
        /// case-sensitively, so "Shadow Server" and any unlisted name get 32.
        /// </summary>
        internal static int GetMaxIdentifierSize(string providerName)
        {
            switch (providerName)
            {
                case "Pervasive":
                    
                    return Constants.Pervasive_Max_IdentifierNameSize;
                case "DB2":
                    return Constants.DB2_Max_IdentifierNameSize;
                case "Microsoft SQL Server":
                    return Constants.MSS_Max_IdentifierNameSize;
                case "Oracle":
                    return Constants.Ora_Max_IdentifierNameSize;
                case "Sybase SQL Server":
                    return Constants.Sybase_Max_IdentifierNameSize;
                case "Shadow Server":
                default:
                    return Constants.Shadow_Max_IdentifierNameSize;
            }
        }
        // One generator for every call, so names that shorten to the same prefix get the next
        // number each time rather than the same one.
        private static readonly Random randomNumber = new Random(4);
        /// <summary>
        /// Names within the limit come back unchanged; longer ones keep their first limit−3
        /// characters and gain "_" plus a number from 0 to 98, so the result never exceeds the
        /// limit. With the limit of 20, a 25-character name keeps 17 characters, then an underscore
        /// and one or two digits.
        /// </summary>
        internal static string Derive(string identifierName, string providerName)
        {
            int namelen = GetMaxIdentifierSize(providerName);
            if (identifierName.Length > namelen)
            {
                identifierName = identifierName.Substring(0, namelen - 3);
                identifierName = identifierName + "_" + randomNumber.Next(99).ToString();
            }
            return identifierName;
        }
        /// <summary>
        /// Builds a Table for explorer item itemId from metadata read through its connection; with
        /// isCopy the table and every key are renamed so the table name clashes with no existing
        /// entry in the schema. A key none of whose columns can be matched in ColumnList is not
        /// added.
        /// </summary>
        internal static Table PopulateTable(string providerName, DataViewHierarchyAccessor hierarchyAccessor,
            int itemId, bool isCopy, WizardState wizState)
        {
            Table table = new Table(wizState);
            int colIndex;

            // The identifier array holds the table name at the index
            // GetTableNameIndexInObjectIdentifier returns and the schema in the slot just before
            // it.
            object[] objID = hierarchyAccessor.GetObjectIdentifier(itemId);
            string tableName =
                objID[GetTableNameIndexInObjectIdentifier(providerName)].ToString();
            table.TableSchema =
                objID[GetTableNameIndexInObjectIdentifier(providerName) - 1].ToString();
            table.TableName = tableName;

            List<DataType> dataType = DataTypes.GetDataTypes(providerName, wizState, hierarchyAccessor.Connection);

            DataTable columnCollection = GetColumnCollection(table.TableSchema, table.TableName,
                hierarchyAccessor.Connection);
            for (int i = 0; i < columnCollection.Rows.Count; i++)
            {
                Column col = new Column();
                col.State = StateOfObject.Existing;
                col.ColumnName = columnCollection.Rows[i]["Name"].ToString();
                string columnDataType =
                    columnCollection.Rows[i]["UserDataType"].ToString().Trim();
                int dataTypeIndex =
                    GetDataTypeIndex(dataType, columnDataType);
                if (dataTypeIndex != -1)
                {
                    col.ColumnDataType = dataType[dataTypeIndex];
                }
                else
                {
                    // An unrecognised type name falls back to the last entry in the type list; the
                    // list must not be empty or this index is -1 and throws.
                    col.ColumnDataType = dataType[dataType.Count - 1];
                }
                // Nullable must hold a boolean; the unboxing cast throws on DBNull or any other
                // type. The value is also kept in ExistingIsAllowNull beside the editable flag.
                col.IsAllowNull = (bool)columnCollection.Rows[i]["Nullable"];
                col.ExistingIsAllowNull = col.IsAllowNull;

                // DBNull becomes an empty string through ToString, so a missing length is skipped
                // rather than parsed; both the type flag and a value are required.
                string colLength = columnCollection.Rows[i]["Length"].ToString();
                if (col.ColumnDataType.IsLengthFieldPresent
                    && colLength.Length > 0)
                {
                    col.Length = uint.Parse(colLength, System.Globalization.CultureInfo.InvariantCulture);
                    col.IsLengthField = true;
                }
                string colPrecision = columnCollection.Rows[i]["Precision"].ToString();
                string colScale = columnCollection.Rows[i]["Scale"].ToString();
                // Precision and scale are set together: the type must allow precision and both
                // values must be present, or neither is set.
                if (col.ColumnDataType.IsPrecisionFieldPresent
                    && colPrecision.Length > 0
                    && colScale.Length > 0
                    )
                {
                    col.Precision = uint.Parse(colPrecision, System.Globalization.CultureInfo.InvariantCulture);
                    col.Scale = uint.Parse(colScale, System.Globalization.CultureInfo.InvariantCulture);
                    col.IsPrecisionField = true;
                    col.IsScaleField = true;
                }
                table.AddColumn(col);
            }

            DataTable uniqueIndexCollection =
                GetUniqueKeyCollection(table.TableSchema, table.TableName, hierarchyAccessor.Connection);
            // The primary key is the first row marked IsPrimary in the unique-key collection; only
            // its name is taken from here.
            DataRow[] dataRow = GetPrimaryKeyRows(uniqueIndexCollection);

            PrimaryKey pk = new PrimaryKey();
            if (dataRow != null && dataRow.Length != 0)
            {
                pk.PrimaryKeyName = dataRow[0]["Name"].ToString();
                pk.State = StateOfObject.Existing;
            }
            DataTable pkColumnCollection = GetPrimaryKeyCollection(table.TableSchema,
                table.TableName, hierarchyAccessor.Connection);

            if (pk.PrimaryKeyName != null)
            {
                for (int i = 0; i < pkColumnCollection.Rows.Count; i++)
                {
                    // PK_NAME is compared case-sensitively, unlike most matches here; primary-key
                    // columns not found in ColumnList are dropped.
                    if (pkColumnCollection.Rows[i]["PK_NAME"].ToString().Equals(pk.PrimaryKeyName))
                    {
                        colIndex = Utilities.GetColumnIndexInColumnList(table.ColumnList,
                            pkColumnCollection.Rows[i]["COLUMN_NAME"].ToString());
                        if (colIndex != -1)
                        {
                            pk.ColumnNames.Add(table.ColumnList[colIndex]);
                        }
                    }
                }
                if (pk.ColumnNames.Count != 0)
                {
                    table.AddPrimaryKey(pk);
                }
            }
            //uniqueIndexCollection
            DataRow[] uniqueIndexCollectionRows = GetUniqueKeyRows(uniqueIndexCollection);

            // Non-primary rows become unique keys; their columns come from the Indexes collection,
            // whose INDEX_NAME is matched case-sensitively against the key name.
            if (uniqueIndexCollectionRows.Length > 0)
            {
                DataTable columnIndexCollection =
                    GetIndexCollection(table.TableSchema, table.TableName, hierarchyAccessor.Connection);
                List<string> uqNameList = new List<string>();
                for (int i = 0; i < uniqueIndexCollectionRows.Length; i++)
                {
                    UniqueKey uq = new UniqueKey();
                    uq.State = StateOfObject.Existing;
                    uq.UniqueKeyName = uniqueIndexCollectionRows[i]["Name"].ToString();

                    if (uq.UniqueKeyName.Length == 0)
                    { continue; }

                    // A name already turned into a key is skipped so the same key is not added
                    // twice; a name enters uqNameList only after its key was added.
                    if (uqNameList.Contains(
                        uniqueIndexCollectionRows[i]["Name"].ToString()
                        ))
                    { continue; }

                    for (int k = 0; k < columnIndexCollection.Rows.Count; k++)
                    {
                        if (uq.UniqueKeyName.Equals(
                            columnIndexCollection.Rows[k]["INDEX_NAME"].ToString()))
                        {
                            colIndex = Utilities.GetColumnIndexInColumnList(table.ColumnList,
                                columnIndexCollection.Rows[k]["COLUMN_NAME"].ToString());
                            if (colIndex != -1)
                            {
                                uq.ColumnNames.Add(table.ColumnList[colIndex]);
                            }
                        }
                    }
                    if (uq.ColumnNames.Count > 0)
                    {
                        table.AddUniqueKey(uq);
                        uqNameList.Add(
                            uniqueIndexCollectionRows[i]["Name"].ToString()
                            );
                    }
                }
            }

            // Key names come from VS.ForeignKeys, restricted by schema and table, while column
            // pairs come from ForeignKeys rows matched by FK_NAME ignoring case.
            DataTable foreignKeyNames = GetForeignKeyNames(table.TableSchema, table.TableName,
                hierarchyAccessor.Connection);
            DataTable fkInfoCollection = GetForeignKeyCollection(table.TableSchema,
                table.TableName, hierarchyAccessor.Connection);

            for (int i = 0; i < foreignKeyNames.Rows.Count; i++)
            {
                ForeignKey fk = new ForeignKey();
                fk.State = StateOfObject.Existing;
                fk.ForeignKeyName = foreignKeyNames.Rows[i]["Name"].ToString();

                if (fk.ForeignKeyName.Length == 0)
                { continue; }

                for (int k = 0; k < fkInfoCollection.Rows.Count; k++)
                {
                    KeyMap keyMap = new KeyMap();
                    if (fkInfoCollection.Rows[k]["FK_NAME"].ToString().Equals(
                        fk.ForeignKeyName, StringComparison.InvariantCultureIgnoreCase))
                    {
                        // Each matching row adds one KeyMap and overwrites the referenced table
                        // name, so the last matching row's FK_TABLE_NAME remains. ForeignColumn is
                        // looked up in this table's ColumnList by PK_COLUMN_NAME and left unset
                        // when not found.
                        fk.ReferencedTableName = fkInfoCollection.Rows[k]["FK_TABLE_NAME"].ToString();
                        keyMap.ParentKeyColumnName = fkInfoCollection.Rows[k]["FK_COLUMN_NAME"].ToString();
                        keyMap.ForeignKeyColumnName = fkInfoCollection.Rows[k]["PK_COLUMN_NAME"].ToString();

                        colIndex = Utilities.GetColumnIndexInColumnList(table.ColumnList,
                            fkInfoCollection.Rows[k]["PK_COLUMN_NAME"].ToString());
                        if (colIndex != -1)
                        {
                            keyMap.ForeignColumn = table.ColumnList[colIndex];
                        }
                        fk.KeyMaps.Add(keyMap);
                    }
                }
                if (fk.KeyMaps.Count > 0)
                {
                    table.AddForeignKey(fk);
                }
            }

            // For a copy, "_2" is appended and passed through Derive until no row of the schema's
            // Tables collection matches, ignoring case; "ORDERS" becomes "ORDERS_2", or
            // "ORDERS_2_2" if that is taken. No type restriction is applied, so every entry in the
            // collection counts.
            if (isCopy)
            {
                DataTable existingTableCollection = GetTableCollection(table.TableSchema, hierarchyAccessor.Connection);
                bool canContinue = true;
                while (canContinue)
                {
                    tableName = Derive(tableName + "_2", providerName);
                    canContinue = Utilities.CheckKeyName(existingTableCollection, tableName, "TABLE_NAME");
                }
                table.TableName = tableName;

                // Key names are rebuilt as the new table name, "_" and the old key name, then
                // shortened by Derive.
                if (table.PrimaryKeyDetail.PrimaryKeyName != null)
                {
                    table.PrimaryKeyDetail.PrimaryKeyName = Derive(table.TableName + "_" + table.PrimaryKeyDetail.PrimaryKeyName, providerName);
                }
                if (table.UniqueKeys.Count != 0)
                {
                    for (int i = 0; i < table.UniqueKeys.Count; i++)
                    {
                        table.UniqueKeys[i].UniqueKeyName =
                            Derive(table.TableName + "_" + table.UniqueKeys[i].UniqueKeyName, providerName);
                    }
                }
                if (table.ForeignKeys.Count != 0)
                {
                    for (int i = 0; i < table.ForeignKeys.Count; i++)
                    {
                        table.ForeignKeys[i].ForeignKeyName =
                            Derive(table.TableName + "_" + table.ForeignKeys[i].ForeignKeyName, providerName);
                    }
                }

            }
            return table;
        }

        /// <summary>
        /// Runs sqlText as plain text with no parameters and a timeout argument of 1000; any
        /// exception is shown in an error box and swallowed, and the node is refreshed only when
        /// the command succeeded.
        /// </summary>
        internal static void ExecuteSQLCommand(DataViewHierarchyAccessor hierarchyAccessor, int itemId, string sqlText)
        {
            bool isExceptionOccured = false;
            try
            {
                DataCommand cmd = hierarchyAccessor.Connection.Command;
                cmd.ExecuteWithoutResults(sqlText, (int)CommandType.Text, null, 1000);
            }
            catch (Exception e)
            {
                isExceptionOccured = true;
                MessageBox.Show(e.Message, Resources.Error_title,
                        MessageBoxButtons.OK, MessageBoxIcon.Error,
                        MessageBoxDefaultButton.Button1);
            }

            if (!isExceptionOccured)
                Refresh(hierarchyAccessor, itemId);
        }

        /// <summary>
        /// Sends the standard Refresh command for node itemId through the hierarchy's ExecCommand,
        /// with no input or output arguments.
        /// </summary>
        internal static void Refresh(DataViewHierarchyAccessor dataViewHierarchy, int itemId)
        {
            Microsoft.VisualStudio.Shell.Interop.IVsUIHierarchy uiHierarchy = dataViewHierarchy.Hierarchy;
            Guid standardGroupGuid = Microsoft.VisualStudio.VSConstants.GUID_VSStandardCommandSet97;
            uiHierarchy.ExecCommand((uint)itemId,
                ref standardGroupGuid, (uint)Microsoft.VisualStudio.VSConstants.VSStd97CmdID.Refresh,
                0, IntPtr.Zero, IntPtr.Zero);
        }
        /// <summary>
        /// Returns 1 for every provider; PopulateTable reads the schema at this index minus one, so
        /// the two must stay consistent.
        /// </summary>
        internal static int GetTableNameIndexInObjectIdentifier(string providerName)
        {
            return 1;
        }

        /// <summary>
        /// Overload that applies no table-type restriction.
        /// </summary>
        internal static DataTable GetTableCollection(string schemaName, DataConnection dataCon)
        {
            return GetTableCollection(schemaName, dataCon, false);
        }

        /// <summary>
        /// Queries the Tables collection with positional restrictions: the first slot gets the
        /// schema and the third gets "TABLE" only when tableOnly is set; null slots apply no
        /// filter. The provider object must be a DbConnection or the cast throws.
        /// </summary>
        internal static DataTable GetTableCollection(string schemaName, DataConnection dataCon, bool tableOnly)
        {
            System.Data.Common.DbConnection dbConn = (System.Data.Common.DbConnection)dataCon.ConnectionSupport.ProviderObject;

            string[] restrict = new string[3];
            restrict[0] = schemaName;
            
            if(tableOnly)
                restrict[2] = "TABLE";

            return dbConn.GetSchema("Tables", restrict);
        }

        /// <summary>
        /// Reads VS.Columns restricted by schema and table; PopulateTable expects Name,
        /// UserDataType, Nullable, Length, Precision and Scale columns in the result.
        /// </summary>
        internal static DataTable GetColumnCollection(string schemaName, string tableName,
            DataConnection dataCon)
        {
            System.Data.Common.DbConnection dbConn =
                (System.Data.Common.DbConnection)dataCon.ConnectionSupport.ProviderObject;

            string[] restrict = new string[2];
            restrict[0] = schemaName;
            restrict[1] = tableName;
            return dbConn.GetSchema("VS.Columns", restrict);
        }

        /// <summary>
        /// Returns the PrimaryKeys rows for one table; PopulateTable reads PK_NAME and COLUMN_NAME
        /// from them.
        /// </summary>
        internal static DataTable GetPrimaryKeyCollection(string schemaName, string tableName,
            DataConnection dataCon)
        {
            System.Data.Common.DbConnection dbConn =
                (System.Data.Common.DbConnection)dataCon.ConnectionSupport.ProviderObject;

            string[] restrict = new string[2];
            restrict[0] = schemaName;
            restrict[1] = tableName;
            return dbConn.GetSchema("PrimaryKeys", restrict);
        }

        /// <summary>
        /// Only the second restriction slot is filled, so rows are filtered by table name but not
        /// by schema; schemaName is not applied.
        /// </summary>
        internal static DataTable GetForeignKeyCollection(string schemaName, string tableName,
            DataConnection dataCon)
        {
            System.Data.Common.DbConnection dbConn =
                (System.Data.Common.DbConnection)dataCon.ConnectionSupport.ProviderObject;

            string[] restrict = new string[2];
            restrict[1] = tableName;
            return dbConn.GetSchema("ForeignKeys", restrict);
        }

        /// <summary>
        /// Supplies one row per foreign key with its Name; the column pairs come from
        /// GetForeignKeyCollection.
        /// </summary>
        internal static DataTable GetForeignKeyNames(string schemaName, string tableName,
            DataConnection dataCon)
        {
            System.Data.Common.DbConnection dbConn =
                (System.Data.Common.DbConnection)dataCon.ConnectionSupport.ProviderObject;

            string[] restrict = new string[2];
            restrict[0] = schemaName;
            restrict[1] = tableName;
            return dbConn.GetSchema("VS.ForeignKeys", restrict);
        }

        /// <summary>
        /// As with foreign keys, only the table-name slot is set; rows supply INDEX_NAME and
        /// COLUMN_NAME for the unique-key lookup.
        /// </summary>
        internal static DataTable GetIndexCollection(string schemaName, string tableName,
            DataConnection dataCon)
        {
            System.Data.Common.DbConnection dbConn =
                (System.Data.Common.DbConnection)dataCon.ConnectionSupport.ProviderObject;

            string[] restrict = new string[2];
            restrict[1] = tableName;
            return dbConn.GetSchema("Indexes", restrict);
        }

        /// <summary>
        /// Rows must carry Name and IsPrimary, since both the primary key and the unique keys are
        /// split out of this one result.
        /// </summary>
        internal static DataTable GetUniqueKeyCollection(string schemaName, string tableName,
            DataConnection dataCon)
        {
            System.Data.Common.DbConnection dbConn =
                (System.Data.Common.DbConnection)dataCon.ConnectionSupport.ProviderObject;

            string[] restrict = new string[2];
            restrict[0] = schemaName;
            restrict[1] = tableName;
            return dbConn.GetSchema("VS.UniqueKeys", restrict);
        }

        /// <summary>
        /// Returns the provider's default schema collection; if the provider throws
        /// ArgumentException, a one-row table with a string column SCHEMA_NAME holding the
        /// connection's DefaultSchema is built instead. Other exceptions reach the caller.
        /// </summary>
        internal static DataTable GetSchema(DataViewHierarchyAccessor dataViewHierarchy)
        {
            DataTable dbSchema = null;

            try
            {
                System.Data.Common.DbConnection dbConn =
                    (System.Data.Common.DbConnection)dataViewHierarchy.Connection.ConnectionSupport.ProviderObject;
                dbSchema = dbConn.GetSchema();
            }
            catch (ArgumentException)
            {
                DataConnection dataConn = dataViewHierarchy.Connection;
                DataSourceInformation dsInfo = dataConn.SourceInformation;
                string schema = dsInfo["DefaultSchema"].ToString();
                dbSchema = new DataTable();
                dbSchema.Locale = System.Globalization.CultureInfo.InvariantCulture;
                DataColumn dc = new DataColumn("SCHEMA_NAME");
                dc.DataType = Type.GetType("System.String");
                dbSchema.Columns.Add(dc);
                DataRow dr = dbSchema.NewRow();
                dr[0] = schema;
                dbSchema.Rows.Add(dr);
            }
            return dbSchema;
        }

        /// <summary>
        /// DataTable.Select filters on the IsPrimary column, which must exist or the expression
        /// fails; false rows are unique keys.
        /// </summary>
        internal static DataRow[] GetUniqueKeyRows(DataTable dataTable)
        {
            return dataTable.Select("IsPrimary=false");
        }

        internal static DataRow[] GetPrimaryKeyRows(DataTable dataTable)
        {
            return dataTable.Select("IsPrimary=true");
        }

        /// <summary>
        /// Removes from the selected list every item the available list no longer contains. Items
        /// are gathered first and removed afterwards, because changing Items while enumerating it
        /// throws InvalidOperationException.
        /// </summary>
        internal static void CheckSelectedColumns(ListBox listBoxAvailableColumn, ListBox listBoxSelectedColumn)
        {
            object[] columnRemove = new object[listBoxSelectedColumn.Items.Count];
            int i = 0;
            foreach (object item in listBoxSelectedColumn.Items)
            {
                if (!listBoxAvailableColumn.Items.Contains(item))
                {
                    columnRemove[i++] = item;
                }
            }
            int removeCount = i;
            for (i = 0; i < removeCount; i++)
            {
                listBoxSelectedColumn.Items.Remove(columnRemove[i]);
            }
        }

        /// <summary>
        /// Appends each selected item of fromListBox to toListBox unless already present; the
        /// source list is left as it is.
        /// </summary>
        internal static void CopyItems(ListBox fromListBox, ListBox toListBox)
        {
            ListBox.SelectedObjectCollection selectedObj = fromListBox.SelectedItems;
            foreach (object obj in selectedObj)
            {
                if (!toListBox.Items.Contains(obj))
                {
                    toListBox.Items.Add(obj);
                }
            }
        }

        /// <summary>
        /// Returns Pervasive whatever providerName is.
        /// </summary>
        internal static ProviderType GetProviderType(string providerName)
        {
            return ProviderType.Pervasive;
        }

        /// <summary>
        /// Returns false for every input.
        /// </summary>
        internal static bool CheckIsDB2v7ORv8(string providerName, DataConnection dataConnection)
        {
            return false;
        }

        /// <summary>
        /// Hex digit text indexed by nibble value 0–15, read by GetHexString.
        /// </summary>
        internal static string[] Digits =
        { "0","1","2","3","4",
                                   "5","6","7","8","9",
                                   "A","B","C","D","E","F"
        };

        #endregion
    }
    #endregion

}
