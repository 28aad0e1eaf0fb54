/*
 * Last page of the Create and Copy table wizards: shows the CREATE TABLE statement built from the
 * Table, and on Finish runs it and refreshes the Server Explorer node. The statement's identifier
 * quotes and keywords come from the provider's row of Constants.InfoTable: 0 and 1 the quotes,
 * 2 DROP COLUMN, 3 ALTER COLUMN, 4 the text before a changed type, 5 the allow-null keyword,
 * 6 DEFAULT. The helpers that build column and key clauses are shared with ReviewSqlEdit.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using BRASARIX.VisualStudio.DataTools.Common;
using BRASARIX.VisualStudio.DataTools.WizardFramework;

namespace BRASARIX.VisualStudio.DataTools.Wizards
{
    /// <summary>
    /// Builds its statement only from the Table and a provider index, so OnShowStep rebuilds it
    /// each time the page is shown and OnNext runs whatever text the box then holds. CreateTableSql
    /// collects one clause per column, then the primary key, the unique keys and the foreign keys
    /// in that order, and joins them with a comma, a line break and a tab. Every identifier goes
    /// through Quote, and the clause helpers are internal static so ReviewSqlEdit can build ALTER
    /// TABLE pieces from them.
    /// </summary>
    internal class ReviewSql : BaseStep
    {
        #region member variable
        private System.Windows.Forms.TextBox textBoxSql;
        #endregion

        #region Constructor
        public ReviewSql()
            : base()
        {
            Name = "ReviewSql";
            NextStep = FinishStep;
            PreviousStep = "AddForeignKey";
            InitializeComponent();
        }
        #endregion

        #region Overrides
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            StepTitle = Resources.ReviewSqlStepTitle_Text;
            StepDescription = Resources.ReviewSqlStepDescription_Text;
        }

        protected override void OnShowStep(ShowStepEventArgs e)
        {
            base.OnShowStep(e);
            Table table = ((TableName)Wizard.GetStep("TableName")).TableDetail;
            // The provider type is cast to int to index the provider's row of Constants.InfoTable.
            textBoxSql.Text = CreateTableSql(table, (int)Utilities.GetProviderType(Wizard.ProviderName));
        }

        protected override void OnNext()
        {
            // The wizard is cast to AddTableWizard to get the node id, so this page needs that
            // wizard type.
            Utilities.ExecuteSQLCommand(Wizard.DataViewHierarchyAccessor, ((AddTableWizard)Wizard).ItemId, textBoxSql.Text);
            base.OnNext();
        }
        #endregion

        #region SQL
        internal static string CreateTableSql(Table table, int provider)
        {
            List<string> items = new List<string>();
            foreach (Column column in table.ColumnList)
            {
                items.Add(ColumnSql(column, provider));
            }

            // A primary key clause is written only when the key has columns; a key with a name but
            // no columns produces nothing.
            if (table.PrimaryKeyDetail.ColumnNames.Count > 0)
            {
                items.Add(KeySql(table.PrimaryKeyDetail.PrimaryKeyName, "PRIMARY KEY", table.PrimaryKeyDetail.ColumnNames, provider));
            }

            foreach (UniqueKey uniqueKey in table.UniqueKeys)
            {
                items.Add(KeySql(uniqueKey.UniqueKeyName, "UNIQUE", uniqueKey.ColumnNames, provider));
            }

            foreach (ForeignKey foreignKey in table.ForeignKeys)
            {
                items.Add(ForeignKeySql(foreignKey, provider));
            }

            // For two columns the result is "CREATE TABLE name (", a line break and tab, the first
            // clause, a comma, a line break and tab, the second clause, then a line break and ")".
            string separator = Constants.Comma + Constants.CarriageReturnLineFeed + Constants.Tab;
            return "CREATE TABLE " + Quote(table.TableName, provider) + " (" + Constants.CarriageReturnLineFeed + Constants.Tab
                + String.Join(separator, items.ToArray()) + Constants.CarriageReturnLineFeed + ")";
        }

        internal static string Quote(string name, int provider)
        {
            string close = Constants.InfoTable[provider, 1];
            // Each closing quote inside the name is doubled so it cannot end the identifier early;
            // for example, with quotes [ and ] the name x]y becomes [x]]y]. When the provider's
            // closing quote is empty, the name is left as it is.
            return Constants.InfoTable[provider, 0] + (close.Length == 0 ? name : name.Replace(close, close + close)) + close;
        }

        /// <summary>
        /// Name, data type, default value and null-ability of a column, as CREATE TABLE and
        /// ALTER TABLE ADD take it.
        /// </summary>
        internal static string ColumnSql(Column column, int provider)
        {
            DataType type = column.ColumnDataType;
            StringBuilder sql = new StringBuilder(Quote(column.ColumnName, provider));
            sql.Append(" ").Append(TypeSql(column));
            // A default is written only when the type accepts one and the value is non-empty;
            // QuotesNotRequired types take it raw, and others take it as a string literal with
            // single quotes doubled, so it's becomes 'it''s'.
            if (!type.DefaultNotRequired && !String.IsNullOrEmpty(column.DefaultValue))
            {
                sql.Append(" ").Append(Constants.InfoTable[provider, 6]).Append(" ");
                sql.Append(type.QuotesNotRequired ? column.DefaultValue : "'" + column.DefaultValue.Replace("'", "''") + "'");
            }

            // NullSql's result already starts with a space when it is not empty, so nothing is
            // added before it.
            return sql.Append(NullSql(column, provider)).ToString();
        }

        internal static string TypeSql(Column column)
        {
            // Passes the column's IsLengthField and IsPrecisionField flags, along with its length,
            // precision and scale, to the data type, which produces the type text.
            return column.ColumnDataType.GetSqlString(column.IsLengthField, column.IsPrecisionField, column.Length, column.Precision, column.Scale);
        }

        internal static string NullSql(Column column, int provider)
        {
            // Types flagged NotNullNotAllowed get no null clause at all.
            if (column.ColumnDataType.NotNullNotAllowed)
            {
                return String.Empty;
            }

            string allowNull = Constants.InfoTable[provider, 5];
            // Returns " NOT NULL" for a column that disallows nulls; otherwise it returns the
            // provider's allow-null keyword after a space, or nothing when that keyword is empty.
            return column.IsAllowNull ? (allowNull.Length == 0 ? String.Empty : " " + allowNull) : " NOT NULL";
        }

        internal static string KeySql(string name, string kind, List<Column> columns, int provider)
        {
            List<string> names = new List<string>();
            foreach (Column column in columns)
            {
                names.Add(column.ColumnName);
            }

            // For example, name PK1, kind PRIMARY KEY and columns a and b give CONSTRAINT PK1
            // PRIMARY KEY (a, b), with each name in the provider's quotes.
            return ConstraintSql(name, provider) + kind + " (" + NamesSql(names, provider) + ")";
        }

        internal static string ForeignKeySql(ForeignKey foreignKey, int provider)
        {
            List<string> columns = new List<string>();
            List<string> parentColumns = new List<string>();
            foreach (KeyMap keyMap in foreignKey.KeyMaps)
            {
                // A key map bound to a column object uses that column's current name; otherwise
                // the stored foreign key column name is used.
                columns.Add(keyMap.ForeignColumn != null ? keyMap.ForeignColumn.ColumnName : keyMap.ForeignKeyColumnName);
                parentColumns.Add(keyMap.ParentKeyColumnName);
            }

            return ConstraintSql(foreignKey.ForeignKeyName, provider) + "FOREIGN KEY (" + NamesSql(columns, provider) + ") REFERENCES "
                + Quote(foreignKey.ReferencedTableName, provider) + " (" + NamesSql(parentColumns, provider) + ")";
        }

        private static string ConstraintSql(string name, int provider)
        {
            // An unnamed key gets no CONSTRAINT prefix, and the trailing space keeps the name
            // apart from the key kind that follows it.
            return String.IsNullOrEmpty(name) ? String.Empty : "CONSTRAINT " + Quote(name, provider) + " ";
        }

        private static string NamesSql(List<string> names, int provider)
        {
            List<string> quoted = new List<string>();
            foreach (string name in names)
            {
                quoted.Add(Quote(name, provider));
            }

            return String.Join(", ", quoted.ToArray());
        }
        #endregion

        #region Designer generated code
        private void InitializeComponent()
        {
            this.textBoxSql = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            this.textBoxSql.BackColor = System.Drawing.Color.White;
            this.textBoxSql.Bounds = new System.Drawing.Rectangle(29, 15, 573, 360);
            this.textBoxSql.Font = new System.Drawing.Font(System.Drawing.FontFamily.GenericMonospace, 9F);
            this.textBoxSql.Multiline = true;
            this.textBoxSql.Name = "textBoxSql";
            this.textBoxSql.ReadOnly = true;
            this.textBoxSql.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.textBoxSql.WordWrap = false;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.textBoxSql);
            this.Size = new System.Drawing.Size(605, 387);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
