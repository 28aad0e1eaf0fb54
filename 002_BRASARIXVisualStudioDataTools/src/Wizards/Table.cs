/*
 * The wizards' model: the table a table wizard builds or edits, with its columns and keys, and the
 * view the view wizard builds. The wizard steps share one instance through the TableName and
 * ViewName steps; the review steps turn it into SQL.
 */
using System.Collections.Generic;

namespace BRASARIX.VisualStudio.DataTools.Wizards
{
    /// <summary>
    /// What a table wizard was started for. AddNew and Add are further names for Create.
    /// </summary>
    internal enum WizardState
    {
        Create,
        AddNew = Create,
        Add = Create,
        Edit,
        Open,
        Copy
    }

    /// <summary>
    /// Whether a column or key was read from the database or added in the wizard.
    /// </summary>
    internal enum StateOfObject
    {
        New,
        Existing
    }

    /// <summary>
    /// The providers, in the order of the rows of Constants' per-provider tables.
    /// </summary>
    internal enum ProviderType
    {
        SqlServer,
        DB2,
        Oracle,
        Sybase,
        Shadow,
        Pervasive
    }

    internal class Table
    {
        private WizardState wizState;
        private List<Column> columnList = new List<Column>();
        private PrimaryKey primaryKey = new PrimaryKey();
        private List<UniqueKey> uniqueKeys = new List<UniqueKey>();
        private List<ForeignKey> foreignKeys = new List<ForeignKey>();
        private Table loadedCopy;

        internal Table(WizardState state)
        {
            wizState = state;
        }

        internal string TableName;
        internal string TableSchema;

        internal WizardState State
        {
            get { return wizState; }
        }

        internal List<Column> ColumnList
        {
            get { return columnList; }
        }

        internal PrimaryKey PrimaryKeyDetail
        {
            get { return primaryKey; }
        }

        internal List<UniqueKey> UniqueKeys
        {
            get { return uniqueKeys; }
        }

        internal List<ForeignKey> ForeignKeys
        {
            get { return foreignKeys; }
        }

        /// <summary>
        /// The table as it was when MaintainCopy was called; null before then.
        /// </summary>
        internal Table LoadedCopy
        {
            get { return loadedCopy; }
        }

        internal void AddColumn(Column column)
        {
            columnList.Add(column);
        }

        /// <summary>
        /// Removes the column and drops it from every key that uses it.
        /// </summary>
        internal void RemoveColumn(Column column)
        {
            columnList.Remove(column);
            primaryKey.ColumnNames.Remove(column);
            foreach (UniqueKey uniqueKey in uniqueKeys)
            {
                uniqueKey.ColumnNames.Remove(column);
            }

            foreach (ForeignKey foreignKey in foreignKeys)
            {
                foreignKey.KeyMaps.RemoveAll(keyMap => keyMap.ForeignColumn == column);
            }
        }

        internal void AddPrimaryKey(PrimaryKey key)
        {
            primaryKey = key;
        }

        internal void AddUniqueKey(UniqueKey key)
        {
            uniqueKeys.Add(key);
        }

        internal void RemoveUniqueKey(UniqueKey key)
        {
            uniqueKeys.Remove(key);
        }

        internal void AddForeignKey(ForeignKey key)
        {
            foreignKeys.Add(key);
        }

        internal void RemoveForeignKey(ForeignKey key)
        {
            foreignKeys.Remove(key);
        }

        /// <summary>
        /// Keeps a copy of the table as it stands, so that the edit review can compare the edited
        /// table with it. The copy's keys refer to the copy's own columns.
        /// </summary>
        internal void MaintainCopy()
        {
            Table copy = new Table(wizState);
            copy.TableName = TableName;
            copy.TableSchema = TableSchema;
            foreach (Column column in columnList)
            {
                copy.AddColumn(column.Clone());
            }

            copy.primaryKey.PrimaryKeyName = primaryKey.PrimaryKeyName;
            copy.primaryKey.State = primaryKey.State;
            copy.primaryKey.ColumnNames.AddRange(copy.Columns(primaryKey.ColumnNames));
            foreach (UniqueKey uniqueKey in uniqueKeys)
            {
                UniqueKey uniqueCopy = new UniqueKey();
                uniqueCopy.UniqueKeyName = uniqueKey.UniqueKeyName;
                uniqueCopy.State = uniqueKey.State;
                uniqueCopy.ColumnNames.AddRange(copy.Columns(uniqueKey.ColumnNames));
                copy.AddUniqueKey(uniqueCopy);
            }

            foreach (ForeignKey foreignKey in foreignKeys)
            {
                ForeignKey foreignCopy = new ForeignKey();
                foreignCopy.ForeignKeyName = foreignKey.ForeignKeyName;
                foreignCopy.State = foreignKey.State;
                foreignCopy.ReferencedTableName = foreignKey.ReferencedTableName;
                foreignCopy.TableSchemaName = foreignKey.TableSchemaName;
                foreach (KeyMap keyMap in foreignKey.KeyMaps)
                {
                    KeyMap mapCopy = new KeyMap();
                    mapCopy.ParentKeyColumnName = keyMap.ParentKeyColumnName;
                    mapCopy.ForeignKeyColumnName = keyMap.ForeignKeyColumnName;
                    int index = columnList.IndexOf(keyMap.ForeignColumn);
                    mapCopy.ForeignColumn = index == -1 ? null : copy.columnList[index];
                    foreignCopy.KeyMaps.Add(mapCopy);
                }

                copy.AddForeignKey(foreignCopy);
            }

            loadedCopy = copy;
        }

        private List<Column> Columns(List<Column> originals)
        {
            List<Column> columns = new List<Column>();
            foreach (Column column in originals)
            {
                int index = Utilities.GetColumnIndexInColumnList(columnList, column.ColumnName);
                if (index != -1)
                {
                    columns.Add(columnList[index]);
                }
            }

            return columns;
        }
    }

    internal class Column
    {
        internal string ColumnName;
        internal DataType ColumnDataType;
        internal bool IsAllowNull = true;
        /// <summary>
        /// The null-ability read from the database, kept beside the editable IsAllowNull.
        /// </summary>
        internal bool ExistingIsAllowNull;
        internal uint Length;
        internal uint Precision;
        internal uint Scale;
        internal bool IsLengthField;
        internal bool IsPrecisionField;
        internal bool IsScaleField;
        internal string DefaultValue;
        internal StateOfObject State;

        internal Column Clone()
        {
            return (Column)MemberwiseClone();
        }

        public override string ToString()
        {
            return ColumnName;
        }
    }

    internal class PrimaryKey
    {
        internal string PrimaryKeyName;
        internal StateOfObject State;
        internal List<Column> ColumnNames = new List<Column>();
    }

    internal class UniqueKey
    {
        internal string UniqueKeyName;
        internal StateOfObject State;
        internal List<Column> ColumnNames = new List<Column>();

        public override string ToString()
        {
            return UniqueKeyName;
        }
    }

    internal class ForeignKey
    {
        internal string ForeignKeyName;
        internal StateOfObject State;
        internal string ReferencedTableName;
        internal string TableSchemaName;
        internal List<KeyMap> KeyMaps = new List<KeyMap>();

        public override string ToString()
        {
            return ForeignKeyName;
        }
    }

    /// <summary>
    /// One column pair of a foreign key: ForeignKeyColumnName (with its Column) in this table,
    /// ParentKeyColumnName in the referenced table.
    /// </summary>
    internal class KeyMap
    {
        internal string ParentKeyColumnName;
        internal string ForeignKeyColumnName;
        internal Column ForeignColumn;
    }

    internal class View
    {
        internal string ViewName;
        internal string ViewSchema;
        internal List<TableForView> SelectedTables;
    }

    internal class TableForView
    {
        internal string TableName;
        private List<string> selectedColumns = new List<string>();

        internal List<string> SelectedColumns
        {
            get { return selectedColumns; }
        }

        internal void AddColumn(string columnName)
        {
            selectedColumns.Add(columnName);
        }
    }
}
