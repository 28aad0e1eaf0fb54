/*
 * Last page of the view wizard: shows the CREATE VIEW statement built from the View that the
 * ViewName and SelectTables steps filled, and on Finish runs it on the wizard's connection.
 * Identifiers are quoted with double quotes, each column qualified by its table, and every chosen
 * table is listed in FROM.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using BRASARIX.VisualStudio.DataTools.WizardFramework;

namespace BRASARIX.VisualStudio.DataTools.Wizards
{
    /// <summary>
    /// Rebuilds the statement from the View each time the page is shown, and Finish runs whatever
    /// the read-only box holds against the AddViewWizard's node id. GetCreateViewSql walks the
    /// chosen tables in order, adding each one to FROM and each of its chosen columns to SELECT.
    /// The tables are listed with commas and no join or WHERE condition.
    /// </summary>
    internal class ReviewSqlView : BaseStep
    {
        private TextBox textBoxSql;

        public ReviewSqlView()
            : base()
        {
            Name = "ReviewSqlView";
            NextStep = FinishStep;
            PreviousStep = "SelectTables";
            InitializeComponent();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            StepTitle = Resources.ReviewSqlViewStepTitle_Text;
        }

        protected override void OnShowStep(ShowStepEventArgs e)
        {
            base.OnShowStep(e);
            textBoxSql.Text = GetCreateViewSql(((ViewName)Wizard.GetStep("ViewName")).ViewDetail);
        }

        protected override void OnNext()
        {
            Utilities.ExecuteSQLCommand(Wizard.DataViewHierarchyAccessor, ((AddViewWizard)Wizard).ItemId, textBoxSql.Text);
            base.OnNext();
        }

        internal static string GetCreateViewSql(View view)
        {
            List<string> columns = new List<string>();
            List<string> tables = new List<string>();
            foreach (TableForView table in view.SelectedTables)
            {
                tables.Add(Quote(table.TableName));
                foreach (string column in table.SelectedColumns)
                {
                    // For example, table Orders with chosen columns Id and Total adds
                    // "Orders"."Id" and "Orders"."Total"; a table with no chosen columns appears
                    // only in FROM.
                    columns.Add(Quote(table.TableName) + "." + Quote(column));
                }
            }
            return "CREATE VIEW " + Quote(view.ViewName) + " AS" + Environment.NewLine
                + "SELECT " + string.Join(", ", columns.ToArray()) + Environment.NewLine
                + "FROM " + string.Join(", ", tables.ToArray());
        }

        private static string Quote(string identifier)
        {
            // An embedded double quote is doubled, so a"b becomes "a""b".
            return "\"" + identifier.Replace("\"", "\"\"") + "\"";
        }

        private void InitializeComponent()
        {
            this.textBoxSql = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            this.Description.Size = new System.Drawing.Size(589, 72);
            this.textBoxSql.AccessibleName = "textBoxSql";
            this.textBoxSql.Location = new System.Drawing.Point(27, 20);
            this.textBoxSql.Multiline = true;
            this.textBoxSql.Name = "textBoxSql";
            this.textBoxSql.ReadOnly = true;
            this.textBoxSql.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.textBoxSql.Size = new System.Drawing.Size(572, 350);
            this.textBoxSql.TabIndex = 1;
            this.textBoxSql.WordWrap = false;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.textBoxSql);
            this.Size = new System.Drawing.Size(605, 387);
            this.StepDescription = Resources.ReviewSqlViewStepDescription_Text;
            this.Controls.SetChildIndex(this.textBoxSql, 0);
            this.Controls.SetChildIndex(this.Description, 0);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
