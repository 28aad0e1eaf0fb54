/*
 * The tuning page of the performance tuning wizard: one grid row per connection-string keyword,
 * with a value column that is a list for the keywords with fixed values and free text for the
 * rest. A value set is added to the wizard's options, a value cleared is removed from them. It
 * needs no connection.
 */
using System;
using System.Windows.Forms;
using BRASARIX.VisualStudio.DataTools.Common;
using BRASARIX.VisualStudio.DataTools.WizardFramework;

namespace BRASARIX.VisualStudio.DataTools.Wizards
{
    /// <summary>
    /// Builds the grid once in the constructor from Options, then keeps the wizard's option set in
    /// step with each committed value cell through CellValueChanged, and ShowResult later reads
    /// that set. An Options entry with a second element gets a list cell filled from that array,
    /// and any other entry keeps the column's text cell. A text edit reaches the handler when the
    /// cell is left or when OnNext ends the edit, while a list choice reaches it as soon as it is
    /// picked, through the dirty-state handler.
    /// </summary>
    internal class PerformaceTuningWizardFramework : BaseStep
    {
        /// <summary>
        /// The leading empty string lets a list cell go back to no value, which the change handler
        /// turns into removing the keyword.
        /// </summary>
        private static readonly string[] BooleanValues = new string[] { "", "true", "false" };

        /// <summary>
        /// Each entry is a keyword, optionally followed by a string array of the values its list
        /// cell offers; the grid rows follow this order.
        /// </summary>
        private static readonly object[][] Options = new object[][]
        {
            new object[] { Constants.ConnectionReset, BooleanValues },
            new object[] { Constants.CursorDescriptionCache },
            new object[] { Constants.CursorsWithHold },
            new object[] { Constants.DeferPrepare },
            new object[] { Constants.Enlist, BooleanValues },
            new object[] { Constants.LoadBalanceTimeout },
            new object[] { Constants.MaxPoolSize },
            new object[] { Constants.MinPoolSize },
            new object[] { Constants.MaxStatementCacheSize },
            new object[] { Constants.StatementCacheMode },
            new object[] { Constants.PersistSecurityInfo, BooleanValues },
            new object[] { Constants.PacketSize },
            new object[] { Constants.Pooling, BooleanValues },
            new object[] { Constants.CacheColumnInfo },
            new object[] { Constants.Encryption },
            new object[] { Constants.UpdateBatchSize },
            new object[] { Constants.TextSize },
            new object[] { Constants.CloneConnectionIfNeeded },
            new object[] { Constants.SelectMethod },
            new object[] { Constants.FetchBufferSize },
            new object[] { Constants.FetchArraySize },
            new object[] { Constants.ServerType },
            new object[] { Constants.ServerSideResultSetCache },
            new object[] { Constants.BatchUpdateBehavior, new string[] { "", Constants.NoOptimizations, Constants.ArrayBindWhenPossible, Constants.ArrayBindOnlyInserts } },
            new object[] { Constants.WireProtocolMode, new string[] { "", Constants.Dedicated, Constants.Cursor, Constants.Direct } },
            new object[] { Constants.SchemaOptions },
        };

        private DataGridView gridOptions;
        private DataGridViewTextBoxColumn columnKeyword;
        private DataGridViewTextBoxColumn columnValue;

        internal PerformaceTuningWizardFramework(string providerName)
        {
            Name = "PerformaceTuningWizardFramework";
            NextStep = "ShowResult";
            PreviousStep = "Welcome";
            InitializeComponent();
            foreach (object[] option in Options)
            {
                // The value cell starts empty, so no keyword is among the wizard's options until
                // the user sets one.
                int row = gridOptions.Rows.Add(option[0], null);
                if (option.Length > 1)
                {
                    DataGridViewComboBoxCell cell = new DataGridViewComboBoxCell();
                    cell.Items.AddRange((object[])option[1]);
                    // Only this row's cell is swapped for a list, and the column stays a text
                    // column for every other row.
                    gridOptions.Rows[row].Cells[1] = cell;
                }
            }
            // The handler is attached only after the rows are filled, so building the grid cannot
            // reach AddKey or RemoveKey.
            gridOptions.CellValueChanged += new DataGridViewCellEventHandler(gridOptions_CellValueChanged);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            StepTitle = Resources.PerformanceTuningStepTitle_Text;
        }

        protected override void OnNext()
        {
            // Commits a text cell that is still being edited, so its value reaches the options
            // before the next page reads them.
            gridOptions.EndEdit();
            base.OnNext();
        }

        private void gridOptions_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // Header rows (index -1) and the read-only keyword column are ignored, because only
            // the value column maps to an option.
            if (e.RowIndex < 0 || e.ColumnIndex != 1)
            {
                return;
            }
            PerformanceTuningWizard wizard = (PerformanceTuningWizard)Wizard;
            string keyword = (string)gridOptions.Rows[e.RowIndex].Cells[0].Value;
            // Convert.ToString turns a null value into an empty string, so a cleared cell, a cell
            // holding only spaces and the list's empty entry all remove the keyword.
            string value = Convert.ToString(gridOptions.Rows[e.RowIndex].Cells[1].Value).Trim();
            if (value.Length == 0)
            {
                wizard.RemoveKey(keyword);
            }
            else
            {
                // The stored value is the trimmed one; for example, typing " 20 " stores "20".
                wizard.AddKey(keyword, value);
            }
        }

        private void gridOptions_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            // A list commits its choice at once rather than when the cell is left.
            if (gridOptions.IsCurrentCellDirty && gridOptions.CurrentCell is DataGridViewComboBoxCell)
            {
                // CommitEdit raises CellValueChanged at once, so a list choice updates the options
                // without the user leaving the cell.
                gridOptions.CommitEdit(DataGridViewDataErrorContexts.Commit);
            }
        }

        private void InitializeComponent()
        {
            this.gridOptions = new System.Windows.Forms.DataGridView();
            this.columnKeyword = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.columnValue = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.SuspendLayout();
            this.columnKeyword.HeaderText = Resources.Keyword_Text;
            this.columnKeyword.Name = "columnKeyword";
            this.columnKeyword.ReadOnly = true;
            this.columnKeyword.Width = 250;
            this.columnValue.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.columnValue.HeaderText = Resources.Value_Text;
            this.columnValue.Name = "columnValue";
            this.gridOptions.AccessibleName = "gridOptions";
            this.gridOptions.AllowUserToAddRows = false;
            this.gridOptions.AllowUserToDeleteRows = false;
            this.gridOptions.AllowUserToResizeRows = false;
            this.gridOptions.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] { this.columnKeyword, this.columnValue });
            this.gridOptions.Location = new System.Drawing.Point(27, 12);
            this.gridOptions.Name = "gridOptions";
            this.gridOptions.RowHeadersVisible = false;
            this.gridOptions.Size = new System.Drawing.Size(572, 365);
            this.gridOptions.TabIndex = 1;
            this.gridOptions.CurrentCellDirtyStateChanged += new System.EventHandler(this.gridOptions_CurrentCellDirtyStateChanged);
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gridOptions);
            this.Size = new System.Drawing.Size(605, 387);
            this.StepDescription = Resources.PerformanceTuningStepDescription_Text;
            this.Controls.SetChildIndex(this.gridOptions, 0);
            this.Controls.SetChildIndex(this.Description, 0);
            this.ResumeLayout(false);
        }
    }
}
