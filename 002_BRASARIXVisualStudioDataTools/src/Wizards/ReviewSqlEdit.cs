/*
 * Last page of the Update Table Definition wizard: shows the ALTER TABLE statements that turn the
 * table as loaded (the copy Table.MaintainCopy kept) into the edited one, and on Finish runs them
 * one by one, each refreshing the Server Explorer node; a statement the database refuses shows its
 * error and the rest still run. Keys and columns that go are dropped before those that come are
 * added, so a name may be reused.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using BRASARIX.VisualStudio.DataTools.Common;
using BRASARIX.VisualStudio.DataTools.WizardFramework;

namespace BRASARIX.VisualStudio.DataTools.Wizards
{
    /// <summary>
    /// Keeps the statements from the last showing of the page in a field, so Finish runs exactly
    /// the list the box displayed. AlterTableSql compares the edited Table with its LoadedCopy by
    /// name and State. An old object with no Existing match of the same name is dropped, an object
    /// in state New is added, and an Existing column whose null setting changed is altered. Drops
    /// run in the order foreign keys, unique keys, primary key, columns; then columns are added or
    /// altered, followed by the primary key, unique keys and foreign keys, so keys come off before
    /// the columns they use and go back on after.
    /// </summary>
    internal class ReviewSqlEdit : BaseStep
    {
        #region member variable
        /// <summary>
        /// Starts empty, so OnNext runs nothing if the page was never shown.
        /// </summary>
        private List<string> statements = new List<string>();
        private System.Windows.Forms.TextBox textBoxSql;
        #endregion

        #region Constructor
        public ReviewSqlEdit()
            : base()
        {
            Name = "ReviewSqlEdit";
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
            StepDescription = Resources.ReviewSqlEditStepDescription_Text;
        }

        protected override void OnShowStep(ShowStepEventArgs e)
        {
            base.OnShowStep(e);
            Table table = ((TableName)Wizard.GetStep("TableName")).TableDetail;
            statements = AlterTableSql(table, (int)Utilities.GetProviderType(Wizard.ProviderName));
            // The statements are shown joined by semicolons and line breaks, but they are run one
            // at a time without them.
            textBoxSql.Text = statements.Count == 0
                ? Resources.NoChanges_Text
                : String.Join(Constants.Semicolon + Constants.CarriageReturnLineFeed, statements.ToArray()) + Constants.Semicolon;
        }

        protected override void OnNext()
        {
            foreach (string statement in statements)
            {
                Utilities.ExecuteSQLCommand(Wizard.DataViewHierarchyAccessor, ((AddTableWizard)Wizard).ItemId, statement);
            }

            base.OnNext();
        }
        #endregion

        #region SQL
        internal static List<string> AlterTableSql(Table table, int provider)
        {
            Table loaded = table.LoadedCopy;
            string alter = "ALTER TABLE " + ReviewSql.Quote(table.TableName, provider) + " ";
            List<string> sql = new List<string>();
            PrimaryKey oldKey = loaded.PrimaryKeyDetail;
            PrimaryKey newKey = table.PrimaryKeyDetail;
            // Names joins the column names in order, so the same columns in another order count as
            // a change, as does renaming the key.
            bool primaryKeyChanged = oldKey.PrimaryKeyName != newKey.PrimaryKeyName || Names(oldKey.ColumnNames) != Names(newKey.ColumnNames);

            foreach (ForeignKey foreignKey in loaded.ForeignKeys)
            {
                // A key with the same name counts as kept only while it is still Existing; a key
                // removed and re-added under that name is New, so the old one is dropped here and
                // the new one is added later.
                if (!table.ForeignKeys.Exists(key => key.State == StateOfObject.Existing && key.ForeignKeyName == foreignKey.ForeignKeyName))
                {
                    sql.Add(alter + "DROP CONSTRAINT " + ReviewSql.Quote(foreignKey.ForeignKeyName, provider));
                }
            }

            foreach (UniqueKey uniqueKey in loaded.UniqueKeys)
            {
                if (!table.UniqueKeys.Exists(key => key.State == StateOfObject.Existing && key.UniqueKeyName == uniqueKey.UniqueKeyName))
                {
                    sql.Add(alter + "DROP CONSTRAINT " + ReviewSql.Quote(uniqueKey.UniqueKeyName, provider));
                }
            }

            // The old primary key is dropped only if it had columns, since a loaded table with an
            // empty key has nothing to drop.
            if (primaryKeyChanged && oldKey.ColumnNames.Count > 0)
            {
                sql.Add(alter + "DROP CONSTRAINT " + ReviewSql.Quote(oldKey.PrimaryKeyName, provider));
            }

            foreach (Column column in loaded.ColumnList)
            {
                if (!table.ColumnList.Exists(kept => kept.State == StateOfObject.Existing && kept.ColumnName == column.ColumnName))
                {
                    // The same kept test applies to columns, so a column deleted and added again
                    // under its name is dropped here and re-added below with its new definition.
                    sql.Add(alter + Constants.InfoTable[provider, 2] + " " + ReviewSql.Quote(column.ColumnName, provider));
                }
            }

            foreach (Column column in table.ColumnList)
            {
                if (column.State == StateOfObject.New)
                {
                    sql.Add(alter + "ADD " + ReviewSql.ColumnSql(column, provider));
                }
                else if (column.IsAllowNull != column.ExistingIsAllowNull && !column.ColumnDataType.NotNullNotAllowed)
                {
                    sql.Add(alter + Constants.InfoTable[provider, 3] + " " + ReviewSql.Quote(column.ColumnName, provider) + " "
                        + Constants.InfoTable[provider, 4] + ReviewSql.TypeSql(column) + ReviewSql.NullSql(column, provider));
                }
            }

            // The primary key is added after the columns, so it can use a column added in this
            // same run.
            if (primaryKeyChanged && newKey.ColumnNames.Count > 0)
            {
                sql.Add(alter + "ADD " + ReviewSql.KeySql(newKey.PrimaryKeyName, "PRIMARY KEY", newKey.ColumnNames, provider));
            }

            foreach (UniqueKey uniqueKey in table.UniqueKeys)
            {
                if (uniqueKey.State == StateOfObject.New)
                {
                    sql.Add(alter + "ADD " + ReviewSql.KeySql(uniqueKey.UniqueKeyName, "UNIQUE", uniqueKey.ColumnNames, provider));
                }
            }

            foreach (ForeignKey foreignKey in table.ForeignKeys)
            {
                if (foreignKey.State == StateOfObject.New)
                {
                    sql.Add(alter + "ADD " + ReviewSql.ForeignKeySql(foreignKey, provider));
                }
            }

            return sql;
        }

        private static string Names(List<Column> columns)
        {
            // For example, columns a and b give a and b joined by Constants.Comma, and a key with
            // no columns gives an empty string.
            return String.Join(Constants.Comma, columns.ConvertAll(column => column.ColumnName).ToArray());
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
