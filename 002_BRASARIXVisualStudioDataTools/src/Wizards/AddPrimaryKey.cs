/*
 * Primary key page of the table wizard: the key's name, the columns that may take part (those
 * that do not allow null values) and the columns chosen, moved between the two lists with the
 * arrow buttons. The chosen columns go straight into the Table's PrimaryKeyDetail; no chosen
 * column means no primary key. In Open and Copy the page is read-only.
 */
using System;
using System.Windows.Forms;
using BRASARIX.VisualStudio.DataTools.WizardFramework;

namespace BRASARIX.VisualStudio.DataTools.Wizards
{
    /// <summary>
    /// Wizard page that edits the primary key of the shared table. OnLoad takes the Table from the
    /// TableName step, and OnShowStep and the handlers use it, so the page must be loaded before it
    /// is shown. Every edit is written into the Table at once, with no copy held on the page.
    /// </summary>
    internal class AddPrimaryKey : BaseStep
    {
        #region member variable
        /// <summary>
        /// Fixed at construction. Only Open and Copy set it; Create and Edit leave the page
        /// editable.
        /// </summary>
        private bool readOnly;
        /// <summary>
        /// The Table owned by the TableName step. Its PrimaryKeyDetail is changed in place, so the
        /// other pages see the edits.
        /// </summary>
        private Table tableInstance;
        private System.Windows.Forms.Label labelPrimaryKeyName;
        private System.Windows.Forms.TextBox textBoxPrimaryKeyName;
        private System.Windows.Forms.Label labelAvailableColumns;
        private System.Windows.Forms.ListBox listBoxAvailableColumns;
        private System.Windows.Forms.Button buttonSelect;
        private System.Windows.Forms.Button buttonDeselect;
        private System.Windows.Forms.Label labelSelectedColumns;
        private System.Windows.Forms.ListBox listBoxSelectedColumns;
        #endregion

        #region Constructor
        public AddPrimaryKey(WizardState state)
            : base()
        {
            readOnly = state == WizardState.Open || state == WizardState.Copy;
            Name = "AddPrimaryKey";
            NextStep = "AddUniqueKey";
            PreviousStep = "AddColumn";
            InitializeComponent();
            textBoxPrimaryKeyName.ReadOnly = readOnly;
            buttonSelect.Visible = !readOnly;
            buttonDeselect.Visible = !readOnly;
        }
        #endregion

        #region Overrides
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            StepTitle = Resources.PrimaryKeyStepTitle_Text;
            StepDescription = readOnly ? Resources.OpenPrimaryKeyStepDescription_Text : Resources.PrimaryKeyStepDescription_Text;
            // The step is fetched by its registered name and cast. If that step were not a
            // TableName, the cast would throw InvalidCastException.
            tableInstance = ((TableName)Wizard.GetStep("TableName")).TableDetail;
            // A default name is set only when the key has none and the page is editable. For
            // example, table "Orders" gets "Orders_PK". In Open and Copy a missing name stays null
            // and the box shows empty.
            if (tableInstance.PrimaryKeyDetail.PrimaryKeyName == null && !readOnly)
            {
                tableInstance.PrimaryKeyDetail.PrimaryKeyName = tableInstance.TableName + "_PK";
            }
        }

        protected override void OnShowStep(ShowStepEventArgs e)
        {
            base.OnShowStep(e);
            // Setting Text raises TextChanged, and when editable that handler writes the trimmed
            // text back into the key.
            textBoxPrimaryKeyName.Text = tableInstance.PrimaryKeyDetail.PrimaryKeyName;
            // The left list is rebuilt from the Table on every show, so changes made on the
            // columns page appear here.
            Utilities.PopulateAvailableColumnList(listBoxAvailableColumns, tableInstance, false);
            // The right list is rebuilt from the stored key, not kept from an earlier visit, so
            // the Table stays the source of truth.
            listBoxSelectedColumns.Items.Clear();
            foreach (Column column in tableInstance.PrimaryKeyDetail.ColumnNames)
            {
                listBoxSelectedColumns.Items.Add(column);
            }

            if (!readOnly)
            {
                // Columns removed, or changed to allow null values, on the columns page drop out.
                Utilities.CheckSelectedColumns(listBoxAvailableColumns, listBoxSelectedColumns);
                // Writes the pruned list back. Without it the Table would still hold the columns
                // that dropped out of the list box.
                StoreColumns();
            }
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Replaces the key's columns with the right list, in list order, so the key's column order
        /// follows the list. An empty list leaves the key with no columns.
        /// </summary>
        private void StoreColumns()
        {
            tableInstance.PrimaryKeyDetail.ColumnNames.Clear();
            foreach (Column column in listBoxSelectedColumns.Items)
            {
                tableInstance.PrimaryKeyDetail.ColumnNames.Add(column);
            }
        }

        private void buttonSelect_Click(object sender, EventArgs e)
        {
            // The right list is written back into the key after the copy, the same as after a
            // deselect.
            Utilities.CopyItems(listBoxAvailableColumns, listBoxSelectedColumns);
            StoreColumns();
        }

        private void buttonDeselect_Click(object sender, EventArgs e)
        {
            // Removing items changes SelectedItems. Its contents are therefore copied to an array
            // first, so the loop does not walk a collection it is changing.
            object[] selected = new object[listBoxSelectedColumns.SelectedItems.Count];
            listBoxSelectedColumns.SelectedItems.CopyTo(selected, 0);
            foreach (object column in selected)
            {
                listBoxSelectedColumns.Items.Remove(column);
            }

            StoreColumns();
        }

        private void textBoxPrimaryKeyName_TextChanged(object sender, EventArgs e)
        {
            // A blank or all-space entry is not stored, so clearing the box keeps the last
            // non-empty name. For example, "  PK1 " is stored as "PK1".
            string name = textBoxPrimaryKeyName.Text.Trim();
            if (name.Length > 0 && !readOnly)
            {
                tableInstance.PrimaryKeyDetail.PrimaryKeyName = name;
            }
        }
        #endregion

        #region Designer generated code
        /// <summary>
        /// Both lists use MultiExtended selection, so one arrow click moves several columns. The
        /// constructor applies the read-only settings after this runs.
        /// </summary>
        private void InitializeComponent()
        {
            this.labelPrimaryKeyName = new System.Windows.Forms.Label();
            this.textBoxPrimaryKeyName = new System.Windows.Forms.TextBox();
            this.labelAvailableColumns = new System.Windows.Forms.Label();
            this.listBoxAvailableColumns = new System.Windows.Forms.ListBox();
            this.buttonSelect = new System.Windows.Forms.Button();
            this.buttonDeselect = new System.Windows.Forms.Button();
            this.labelSelectedColumns = new System.Windows.Forms.Label();
            this.listBoxSelectedColumns = new System.Windows.Forms.ListBox();
            this.SuspendLayout();
            this.labelPrimaryKeyName.AutoSize = true;
            this.labelPrimaryKeyName.Location = new System.Drawing.Point(29, 18);
            this.labelPrimaryKeyName.Text = Resources.PrimaryKeyName_Text;
            this.textBoxPrimaryKeyName.Bounds = new System.Drawing.Rectangle(150, 15, 452, 20);
            this.textBoxPrimaryKeyName.Name = "textBoxPrimaryKeyName";
            this.textBoxPrimaryKeyName.TextChanged += new System.EventHandler(this.textBoxPrimaryKeyName_TextChanged);
            this.labelAvailableColumns.AutoSize = true;
            this.labelAvailableColumns.Location = new System.Drawing.Point(29, 52);
            this.labelAvailableColumns.Text = Resources.AvailableColumns_Text;
            this.listBoxAvailableColumns.Bounds = new System.Drawing.Rectangle(29, 72, 230, 300);
            this.listBoxAvailableColumns.IntegralHeight = false;
            this.listBoxAvailableColumns.Name = "listBoxAvailableColumns";
            this.listBoxAvailableColumns.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.buttonSelect.BackgroundImage = Resources.Rightarrow;
            this.buttonSelect.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.buttonSelect.Bounds = new System.Drawing.Rectangle(272, 160, 60, 23);
            this.buttonSelect.Name = "buttonSelect";
            this.buttonSelect.UseVisualStyleBackColor = true;
            this.buttonSelect.Click += new System.EventHandler(this.buttonSelect_Click);
            this.buttonDeselect.BackgroundImage = Resources.Leftarrow;
            this.buttonDeselect.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.buttonDeselect.Bounds = new System.Drawing.Rectangle(272, 220, 60, 23);
            this.buttonDeselect.Name = "buttonDeselect";
            this.buttonDeselect.UseVisualStyleBackColor = true;
            this.buttonDeselect.Click += new System.EventHandler(this.buttonDeselect_Click);
            this.labelSelectedColumns.AutoSize = true;
            this.labelSelectedColumns.Location = new System.Drawing.Point(345, 52);
            this.labelSelectedColumns.Text = Resources.SelectedColumns_Text;
            this.listBoxSelectedColumns.Bounds = new System.Drawing.Rectangle(345, 72, 257, 300);
            this.listBoxSelectedColumns.IntegralHeight = false;
            this.listBoxSelectedColumns.Name = "listBoxSelectedColumns";
            this.listBoxSelectedColumns.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
                this.labelPrimaryKeyName, this.textBoxPrimaryKeyName, this.labelAvailableColumns, this.listBoxAvailableColumns,
                this.buttonSelect, this.buttonDeselect, this.labelSelectedColumns, this.listBoxSelectedColumns });
            this.Size = new System.Drawing.Size(605, 387);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
