/*
 * Lets the user add, edit or view the foreign keys of a table being designed in a wizard step,
 * writing changes into the Table object held by the "TableName" step. OnLoad fetches that Table
 * and the database's table names. OnShowStep resets the form, lists the table's keys and selects
 * the last one, which makes comboBoxForeignKeys_SelectedIndexChanged load that key's name,
 * referenced table and column pairs. Edits flow back through event handlers: the name box renames
 * the key, the table picker sets the referenced table, and grid combo commits reach the key's
 * KeyMaps through AddColumnToKeyMap. OnNext validates every key before the wizard may advance, and
 * the WizardState passed to the constructor picks the next step and whether editing is allowed.
 */
namespace BRASARIX.VisualStudio.DataTools.Wizards {
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Drawing;
    using System.Globalization;
    using System.Windows.Forms;
    using BRASARIX.VisualStudio.DataTools.WizardFramework;

    /// <summary>
    /// Foreign Key Step in Table Designer Control.
    /// </summary>
    internal partial class AddForeignKey : BaseStep {
        #region Private variables.
        /// <summary>
        /// Numbers default key names. It is static, so all instances of this step share it; OnLoad
        /// resets it to 1, and so does removing the last key.
        /// </summary>
        private static int count = 1;
        /// <summary>
        /// Fixed at construction; it picks the next step, the titles shown and which controls stay
        /// editable.
        /// </summary>
        private WizardState wizState;
        /// <summary>
        /// Set in OnLoad from the "TableName" step. Its ForeignKeys collection is what
        /// comboBoxForeignKeys mirrors, and the add and remove buttons update both together.
        /// </summary>
        private Table tableInstance;
        #endregion Private variables.

        #region Constructor.
        /// <summary>
        /// Foreign Key Step Control Constructor
        /// </summary>
        public AddForeignKey(WizardState state) {
            this.wizState = state;
            this.Name = "AddForeignKey";
            this.PreviousStep = "AddUniqueKey";
            // Must run before DisableControls below, which sets properties on the controls this
            // creates.
            this.InitializeComponent();
            // AddNew and Copy lead to "ReviewSql" and Edit leads to "ReviewSqlEdit". Open and Copy
            // are view-only, so their editing controls are hidden here.
            if (this.wizState == WizardState.AddNew) {
                this.NextStep = "ReviewSql";
            }
            else if (this.wizState == WizardState.Edit) {
                this.NextStep = "ReviewSqlEdit";
            }
            else if (this.wizState == WizardState.Open) {
                // Open has nothing to generate, so Next ends the wizard; OnShowStep relabels the
                // button Close.
                this.NextStep = this.FinishStep;
                this.DisableControls();
            }
            else if (this.wizState == WizardState.Copy) {
                this.NextStep = "ReviewSql";
                this.DisableControls();
            }
        }
        #endregion Constructor.

        #region Overrides
        /// <summary>
        /// This function is called when the step gets activated.
        /// </summary>
        protected override void OnLoad(EventArgs e) {
            
            this.dataGridViewForeignKeyMapping.BackgroundColor = Color.White;
            if (this.wizState == WizardState.AddNew) {
                this.StepTitle = Resources.ForeignStepTitle_Text;
                this.StepDescription = Resources.ForeignKey_StepDescription;
            }
            else if (this.wizState == WizardState.Edit) {
                this.StepTitle = Resources.ForeignStepTitle_Text;
                this.StepDescription = Resources.AddDeleteForeignKey_StepDescription;
            }
            else {
                this.StepTitle = Resources.OpenForeignKeyStepTitle_Text;
                this.StepDescription = Resources.OpenForeignKey_StepDescription;
            }

            base.OnLoad(e);
            // Restarts default names at "_FK_1" each time the step loads.
            count = 1;
            // Requires a step named "TableName" of type TableName; otherwise the cast yields null
            // and the next line fails.
            TableName tableNameInstance = Wizard.GetStep("TableName") as TableName;
            this.tableInstance = tableNameInstance.TableDetail;

            this.FillTableNames();

            // DisableControls hid every detail control in these states. With no keys, the enlarged
            // group box shows the no-foreign-key label; otherwise the read-only viewing controls
            // are shown again, with textBoxTableName sitting where the hidden table picker would
            // be.
            if (this.wizState == WizardState.Open || this.wizState == WizardState.Copy) {
                if (this.tableInstance.ForeignKeys.Count == 0) {
                    this.groupBoxForeignKeyDetails.Location = new Point(30, 15);
                    this.groupBoxForeignKeyDetails.Size = new Size(570, 395);
                    this.labelNoForeignKey.Visible = true;
                }
                else {
                    this.labelForeignKeys.Visible = true;
                    this.comboBoxForeignKeys.Visible = true;
                    this.labelTableNameFK.Visible = true;
                    this.textBoxTableName.Visible = true;
                    this.dataGridViewForeignKeyMapping.Visible = true;
                    this.textBoxForeignKeyName.Visible = true;
                    this.labelForeignKeyName.Visible = true;
                }
            }
        }

        protected override void OnBack() {
            // OnShowStep set Next to Close in Open state; this restores the label before going
            // back to earlier steps.
            if (this.wizState == WizardState.Open) {
                this.Wizard.NextText = Resources.Next_Text;
            }

            base.OnBack();
        }

        /// <summary>
        /// This function is called by the wizard, when this step should be shown.
        /// </summary>
        protected override void OnShowStep(ShowStepEventArgs e) {
            // The order matters. The form is cleared and locked, the grid's column choices and the
            // key list are rebuilt, and then controls unlock only if keys exist.
            base.OnShowStep(e);
            this.SetInitialState();
            this.SetControls(false);
            this.CreateComboBoxItems();
            this.PopulateForeignKeys();
            this.buttonAddFK.Enabled = true;
            if (this.tableInstance.ForeignKeys.Count > 0) {
                this.SetControls(true);
            }

            // Selecting the last key fires comboBoxForeignKeys_SelectedIndexChanged, which loads
            // that key into the form.
            if (this.comboBoxForeignKeys.Items.Count != 0) {
                this.comboBoxForeignKeys.SelectedItem = this.comboBoxForeignKeys.Items[this.comboBoxForeignKeys.Items.Count - 1];
            }

            if (this.wizState == WizardState.Open) {
                this.Wizard.NextEnabled = true;
                this.Wizard.NextText = Resources.Close_Text;
            }
        }

        /// <summary>
        /// Acts only in Open and Copy. It hides the add/remove buttons and every detail control and
        /// makes the name box and grid read-only; OnLoad then decides which controls to show again.
        /// </summary>
        private void DisableControls() {
            if (this.wizState == WizardState.Open || this.wizState == WizardState.Copy) {
                this.SuspendLayout();
                this.groupBoxForeignKeyDetails.Size = new System.Drawing.Size(573, 325);
                this.dataGridViewForeignKeyMapping.Size = new System.Drawing.Size(547, 195);
                this.groupBoxForeignKeyDetails.Enabled = true;
                this.buttonAddFK.Visible = false;
                this.buttonRemoveFK.Visible = false;
                this.textBoxForeignKeyName.ReadOnly = true;
                this.comboBoxTableNameFK.Visible = false;
                this.labelForeignKeys.Visible = false;
                this.comboBoxForeignKeys.Visible = false;
                this.labelTableNameFK.Visible = false;
                this.textBoxTableName.Visible = false;
                this.dataGridViewForeignKeyMapping.Visible = false;
                this.textBoxForeignKeyName.Visible = false;
                this.labelForeignKeyName.Visible = false;
                this.dataGridViewForeignKeyMapping.ReadOnly = true;
                this.ResumeLayout(false);
            }
        }

        /// <summary>
        /// The empty text does not rename any key, because textBoxForeignKeyName_TextChanged
        /// ignores blank text. Clearing the table selection and grid rows leaves the form blank
        /// until a key is selected.
        /// </summary>
        private void SetInitialState() {
            this.textBoxForeignKeyName.Text = String.Empty;
            this.comboBoxTableNameFK.Items.Clear();
            this.FillTableNames();
            this.comboBoxTableNameFK.SelectedItem = null;
            this.ClearDataSource();
        }

        /// <summary>
        /// This function is called by the wizard when the "Next" button is pressed. Before the wizard changes the current
        /// step, this event gets called.
        /// </summary>
        protected override void OnNext() {
            // Validation runs only in states that allow editing; Open and Copy advance at once.
            if (this.wizState != WizardState.Open && this.wizState != WizardState.Copy) {
                Boolean nameExists = false;
                // First pass: for each key in list order, it checks for a referenced table, at
                // least one pair, complete pairs and a unique name. It stops at the first problem,
                // showing one message.
                foreach (Object foreignKeyItem in this.comboBoxForeignKeys.Items) {
                    ForeignKey foreignKey = (ForeignKey)foreignKeyItem;
                    if (foreignKey.ReferencedTableName == null) {
                        nameExists = true;
                        MessageBox.Show(
                            String.Format(
                                CultureInfo.InvariantCulture,
                                Resources.ReferencedTableNameNotSpecifiedError_Text,
                                foreignKey.ForeignKeyName),
                            Resources.Error_title,
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Error);
                        break;
                    }

                    if (foreignKey.KeyMaps.Count == 0) {
                        nameExists = true;
                        MessageBox.Show(
                            String.Format(
                                CultureInfo.InvariantCulture,
                                Resources.NoKeyMappingError_Text,
                                foreignKey.ForeignKeyName),
                            Resources.Error_title,
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Error);
                        break;
                    }

                    foreach (KeyMap keyMapForeignKey in foreignKey.KeyMaps) {
                        // A pair with exactly one side filled is an error. Pairs with both sides
                        // filled or both empty pass here; empty pairs are removed in the second
                        // pass.
                        if ((String.IsNullOrEmpty(keyMapForeignKey.ParentKeyColumnName) && !(String.IsNullOrEmpty(keyMapForeignKey.ForeignKeyColumnName))) || (!(String.IsNullOrEmpty(keyMapForeignKey.ParentKeyColumnName)) && String.IsNullOrEmpty(keyMapForeignKey.ForeignKeyColumnName))) {
                            nameExists = true;
                            MessageBox.Show(
                                String.Format(
                                    CultureInfo.InvariantCulture,
                                    Resources.MissingKeyMapError_Text,
                                    foreignKey.ForeignKeyName),
                                Resources.Error_title,
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Error);
                            // This break leaves only the inner loop, so the check below stops the
                            // outer one.
                            break;
                        }
                    }

                    if (nameExists == true) {
                        break;
                    }

                    // When this returns true, the current key's name clashes with another listed
                    // key and the loop stops.
                    nameExists = Utilities.CheckNameCollision(this.comboBoxForeignKeys.Items, foreignKeyItem);
                    if (nameExists == true) {
                        MessageBox.Show(
                            String.Format(
                                CultureInfo.InvariantCulture,
                                Resources.SameKeyNameError_Text,
                                foreignKey.ForeignKeyName),
                            Resources.Error_title,
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Error);
                        break;
                    }
                }

                // Second pass, which runs even after an error above. It drops pairs with both
                // sides empty; for example, pairs ("CustomerId","Id") and ("","") keep only the
                // first. A key left with no pairs reports an error.
                foreach (Object foreignKeyCollection in this.comboBoxForeignKeys.Items) {
                    ForeignKey foreignKey = (ForeignKey)foreignKeyCollection;
                    List<KeyMap> removeKeyMappedCollection = new List<KeyMap>();
                    foreach (KeyMap keyMap in foreignKey.KeyMaps) {
                        if (String.IsNullOrEmpty(keyMap.ForeignKeyColumnName) && String.IsNullOrEmpty(keyMap.ParentKeyColumnName)) {
                            removeKeyMappedCollection.Add(keyMap);
                        }
                    }

                    // Removal happens after the scan of KeyMaps, not inside it.
                    foreach (KeyMap keyMap in removeKeyMappedCollection) {
                        foreignKey.KeyMaps.Remove(keyMap);
                    }

                    if (foreignKey.KeyMaps.Count == 0) {
                        nameExists = true;
                        MessageBox.Show(
                            String.Format(
                                CultureInfo.InvariantCulture,
                                Resources.NoKeyMappingError_Text,
                                foreignKey.ForeignKeyName),
                            Resources.Error_title,
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Error);
                    }
                }

                // On any error the wizard stays on this step with the last key selected.
                if (nameExists == false) {
                    base.OnNext();
                }
                else {
                    this.comboBoxForeignKeys.SelectedItem = this.comboBoxForeignKeys.Items[this.comboBoxForeignKeys.Items.Count - 1];
                    return;
                }
            }
            else {
                base.OnNext();
            }
        }

        /// <summary>
        /// The grid reuses its editing control across cells, so the handler is removed before being
        /// added to keep exactly one subscription. The cast relies on both grid columns being
        /// combo-box columns.
        /// </summary>
        private void datagrid_EditingControlShowing(Object sender, DataGridViewEditingControlShowingEventArgs e) {
            ((ComboBox)e.Control).SelectionChangeCommitted -= new EventHandler(this.AddColumnToKeyMap);
            ((ComboBox)e.Control).SelectionChangeCommitted += new EventHandler(this.AddColumnToKeyMap);
        }

        #endregion Overrides

        #region Private Methods
        private void SetControls(Boolean isEnable) {
            this.SuspendLayout();
            // false makes the name read-only and disables Remove, the table picker and the grid;
            // the Add button is left alone.
            this.textBoxForeignKeyName.ReadOnly = isEnable ? false : true;
            this.buttonRemoveFK.Enabled = isEnable;
            this.comboBoxTableNameFK.Enabled = isEnable;
            this.dataGridViewForeignKeyMapping.Enabled = isEnable;
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private void PopulateForeignKeys() {
            // Items are the ForeignKey objects themselves, so selections map straight back to keys
            // in tableInstance.
            this.comboBoxForeignKeys.Items.Clear();
            foreach (ForeignKey foreignKey in this.tableInstance.ForeignKeys) {
                this.comboBoxForeignKeys.Items.Add(foreignKey);
            }
        }

        private void PopulateTableSchemaComboBox() {
            DataTable schemaNameCollection = Utilities.GetSchema(this.Wizard.DataViewHierarchyAccessor);
            if (schemaNameCollection != null) {
                this.comboBoxTableSchemaFK.Items.Clear();
                foreach (DataRow row in schemaNameCollection.Rows) {
                    this.comboBoxTableSchemaFK.Items.Add(row[0].ToString());
                }
            }
        }

        /// <summary>
        /// Writes a committed grid combo choice into the selected key. Grid row N is taken to be
        /// KeyMaps[N], column 0 the foreign column and column 1 the parent column.
        /// </summary>
        internal void AddColumnToKeyMap(Object sender, EventArgs e) {
            if (sender != null) {
                Int32 index = this.dataGridViewForeignKeyMapping.CurrentCell.RowIndex;
                Int32 columnIndex = this.dataGridViewForeignKeyMapping.CurrentCell.ColumnIndex;
                Object foreignKeySelectedObject = this.comboBoxForeignKeys.SelectedItem;
                if (foreignKeySelectedObject != null) {
                    ForeignKey selectedFK = (ForeignKey)foreignKeySelectedObject;
                    KeyMap keyMap;
                    // A row past the existing pairs gets a new map. For example, with 2 pairs,
                    // editing row 2 creates a map that is appended below once its column is set.
                    if (index > selectedFK.KeyMaps.Count - 1) {
                        keyMap = new KeyMap();
                    }
                    else {
                        keyMap = selectedFK.KeyMaps[index];
                    }

                    if (columnIndex == 0) {
                        String foreignKeyColumnName = ((DataGridViewComboBoxEditingControl)sender).SelectedItem.ToString();
                        // -1 means the name is not a column of the designed table, for example the
                        // blank entry; then only the name is stored.
                        Int32 columnIndexValue = Utilities.GetColumnIndexInColumnList(this.tableInstance.ColumnList, foreignKeyColumnName);
                        if (columnIndexValue != -1) {
                            keyMap.ForeignColumn = this.tableInstance.ColumnList[columnIndexValue];
                        }

                        keyMap.ForeignKeyColumnName = foreignKeyColumnName;
                    }
                    else {
                        keyMap.ParentKeyColumnName = ((DataGridViewComboBoxEditingControl)sender).SelectedItem.ToString();
                    }

                    if (index > selectedFK.KeyMaps.Count - 1) {
                        selectedFK.KeyMaps.Add(keyMap);
                    }
                }
            }
        }

        private void textBoxForeignKeyName_TextChanged(Object sender, EventArgs e) {
            String keyNameText = this.textBoxForeignKeyName.Text.Trim();
            // Blank or whitespace text is ignored, so the key keeps its previous name while the
            // box is emptied.
            if (keyNameText.Length > 0) {
                Object foreignKeyObject = this.comboBoxForeignKeys.SelectedItem;
                Int32 selectedIndex = this.comboBoxForeignKeys.SelectedIndex;
                if (foreignKeyObject != null) {
                    ForeignKey selectedFK = (ForeignKey)foreignKeyObject;
                    selectedFK.ForeignKeyName = keyNameText;
                    // The entry is removed and reinserted so the list shows the new name. The
                    // selection handler is detached so the swap does not reload the form from the
                    // key mid-edit.
                    this.comboBoxForeignKeys.SelectedIndexChanged -= new EventHandler(this.comboBoxForeignKeys_SelectedIndexChanged);
                    this.comboBoxForeignKeys.SelectedItem = foreignKeyObject;
                    this.comboBoxForeignKeys.Items.RemoveAt(selectedIndex);
                    this.comboBoxForeignKeys.Items.Insert(selectedIndex, foreignKeyObject);
                    this.comboBoxForeignKeys.SelectedIndex = selectedIndex;
                    this.comboBoxForeignKeys.SelectedIndexChanged += new EventHandler(this.comboBoxForeignKeys_SelectedIndexChanged);
                }
            }
        }

        /// <summary>
        /// Lists the columns of the selected referenced table, read over the wizard's connection.
        /// The leading blank entry lets a parent cell be cleared, leaving a pair that OnNext drops
        /// or rejects.
        /// </summary>
        private void CreateParentTableColumnList() {
            if (this.comboBoxTableNameFK.SelectedItem != null) {
                DataTable parentTableColumnCollection = Utilities.GetColumnCollection(String.Empty, this.comboBoxTableNameFK.SelectedItem.ToString(), this.Wizard.DataViewHierarchyAccessor.Connection);
                DataGridViewComboBoxColumn foreignKeyParentColumnCollection = (DataGridViewComboBoxColumn)this.dataGridViewForeignKeyMapping.Columns[1];
                foreignKeyParentColumnCollection.Items.Clear();
                foreignKeyParentColumnCollection.Items.Add(String.Empty); 
                for (Int32 index = 0; index < parentTableColumnCollection.Rows.Count; index++) {
                    DataRow row = parentTableColumnCollection.Rows[index];
                    foreignKeyParentColumnCollection.Items.Add(row["Name"].ToString());
                }
            }
        }

        /// <summary>
        /// Foreign-side choices come from the table being designed, with a leading blank.
        /// Parent-side choices are refreshed only when a referenced table is selected.
        /// </summary>
        private void CreateComboBoxItems() {
            this.CreateParentTableColumnList();
            DataGridViewComboBoxColumn foreignKeyColumnCollection = (DataGridViewComboBoxColumn)this.dataGridViewForeignKeyMapping.Columns[0];
            foreignKeyColumnCollection.Items.Clear();
            foreignKeyColumnCollection.Items.Add(String.Empty);
            foreach (Column col in this.tableInstance.ColumnList) {
                foreignKeyColumnCollection.Items.Add(col.ColumnName);
            }
        }

        /// <summary>
        /// Choosing a different table clears the key's pairs; the comparison ignores case, so
        /// "Customers" and "customers" keep them.
        /// </summary>
        private void comboBoxTableNameFK_SelectedIndexChanged(Object sender, EventArgs e) {
            if (this.comboBoxTableNameFK.SelectedItem != null) {
                this.dataGridViewForeignKeyMapping.Enabled = true;

                // Grid rows are cleared here. When this runs from
                // comboBoxForeignKeys_SelectedIndexChanged, that method adds the key's rows back
                // afterwards, against the rebuilt choices.
                this.ClearDataSource();
                this.CreateComboBoxItems();

                Object foreignKeyObject = this.comboBoxForeignKeys.SelectedItem;
                if (foreignKeyObject != null) {
                    ForeignKey selectedFK = (ForeignKey)foreignKeyObject;
                    if (!String.Equals(selectedFK.ReferencedTableName, this.comboBoxTableNameFK.SelectedItem.ToString(), StringComparison.InvariantCultureIgnoreCase)) {
                        selectedFK.KeyMaps.Clear();
                    }

                    selectedFK.ReferencedTableName = this.comboBoxTableNameFK.SelectedItem.ToString();
                }
            }
        }

        /// <summary>
        /// Removes every row except the grid's uncommitted new row, which cannot be removed. The
        /// index stays 0 because each removal shifts the remaining rows up.
        /// </summary>
        private void ClearDataSource() {
            if (this.dataGridViewForeignKeyMapping != null) {
                int index = 0;
                while (index < this.dataGridViewForeignKeyMapping.Rows.Count) {
                    if (this.dataGridViewForeignKeyMapping.Rows[index].IsNewRow) {
                        break;
                    }

                    this.dataGridViewForeignKeyMapping.Rows.RemoveAt(index);
                }
            }
        }

        private void buttonAddFK_Click(Object sender, EventArgs e) {
            this.SetControls(true);
            ForeignKey newForeignKey = new ForeignKey();
            // For example, table "Orders" with count 1 gives "Orders_FK_1"; the next key gets
            // "Orders_FK_2".
            newForeignKey.ForeignKeyName = this.tableInstance.TableName + "_FK_" + count.ToString(CultureInfo.InvariantCulture);
            ++count;
            // Clearing the table selection and both choice lists starts the new key empty until a
            // table is picked.
            this.comboBoxTableNameFK.SelectedItem = null;
            this.ClearDataSource();
            DataGridViewComboBoxColumn foreignColumnCollection = (DataGridViewComboBoxColumn)this.dataGridViewForeignKeyMapping.Columns[0];
            foreignColumnCollection.Items.Clear();
            DataGridViewComboBoxColumn parentColumnCollection = (DataGridViewComboBoxColumn)this.dataGridViewForeignKeyMapping.Columns[1];
            parentColumnCollection.Items.Clear();
            this.tableInstance.AddForeignKey(newForeignKey);
            this.comboBoxForeignKeys.Items.Add(newForeignKey);
            // Fires comboBoxForeignKeys_SelectedIndexChanged. ReferencedTableName is still null,
            // so the picker stays empty and no rows load.
            this.comboBoxForeignKeys.SelectedItem = newForeignKey;
            this.buttonRemoveFK.Enabled = true;
        }

        /// <summary>
        /// Removes the key from both the table and the list, then selects the last remaining key.
        /// If none remain, numbering and the form are reset and editing is locked.
        /// </summary>
        private void buttonRemoveFK_Click(object sender, EventArgs e) {
            if (this.comboBoxForeignKeys.SelectedItem != null) {
                this.tableInstance.RemoveForeignKey((ForeignKey)this.comboBoxForeignKeys.SelectedItem);
                this.comboBoxForeignKeys.Items.Remove(this.comboBoxForeignKeys.SelectedItem);
                if (this.comboBoxForeignKeys.Items.Count != 0) {
                    this.comboBoxForeignKeys.SelectedItem = this.comboBoxForeignKeys.Items[this.comboBoxForeignKeys.Items.Count - 1];
                }
                else {
                    count = 1;
                    this.SetInitialState();
                    this.SetControls(false);
                }
            }
        }

        /// <summary>
        /// Table names come from the wizard's connection. The picker is disabled when the query
        /// returns no tables.
        /// </summary>
        private void FillTableNames() {
            DataTable tableNameCollection = Utilities.GetTableCollection(String.Empty, this.Wizard.DataViewHierarchyAccessor.Connection, true);
            this.comboBoxTableNameFK.Items.Clear();
            this.ClearDataSource();
            foreach (DataRow row in tableNameCollection.Rows) {
                this.comboBoxTableNameFK.Items.Add(row["TABLE_NAME"].ToString());
            }

            if (this.comboBoxTableNameFK.Items.Count == 0) {
                this.comboBoxTableNameFK.Enabled = false;
            }
            else {
                this.comboBoxTableNameFK.Enabled = true;
            }
        }

        private void comboBoxTableSchemaFK_SelectedIndexChanged(Object sender, EventArgs e) {
            DataTable tableNames = Utilities.GetTableCollection(String.Empty, this.Wizard.DataViewHierarchyAccessor.Connection, true);
            Object foreignKeySelectedObject = this.comboBoxForeignKeys.SelectedItem;
            if (foreignKeySelectedObject != null) {
                ForeignKey selectedFK = (ForeignKey)foreignKeySelectedObject;
                selectedFK.TableSchemaName = String.Empty;
            }

            this.comboBoxTableNameFK.Items.Clear();
            this.ClearDataSource();
            foreach (DataRow row in tableNames.Rows) {
                this.comboBoxTableNameFK.Items.Add(row["TABLE_NAME"].ToString());
            }
           
            if (this.comboBoxTableNameFK.Items.Count == 0) {
                this.comboBoxTableNameFK.Enabled = false;
            }
            else {
                this.comboBoxTableNameFK.Enabled = true;
            }
        }

        /// <summary>
        /// Loads the selected key into the form. The table picker is set first, because its handler
        /// clears the grid and rebuilds the column choices; the key's pairs are then added as rows.
        /// </summary>
        private void comboBoxForeignKeys_SelectedIndexChanged(Object sender, EventArgs e) {
            Object foreignKeySelectedObject = this.comboBoxForeignKeys.SelectedItem;
            if (foreignKeySelectedObject != null) {
                ForeignKey selectedFK = (ForeignKey)foreignKeySelectedObject;
                this.textBoxForeignKeyName.Text = selectedFK.ForeignKeyName;
                Int32 index = -1;
                if (selectedFK.ReferencedTableName != null) {
                    // FindStringExact returns -1 for a name not in the list, which clears the
                    // selection.
                    index = this.comboBoxTableNameFK.FindStringExact(selectedFK.ReferencedTableName);
                    this.comboBoxTableNameFK.SelectedIndex = index;
                }

                if (this.dataGridViewForeignKeyMapping != null) {
                    int i = 0;
                    while (i < this.dataGridViewForeignKeyMapping.Rows.Count) {
                        if (this.dataGridViewForeignKeyMapping.Rows[i].IsNewRow) {
                            break;
                        }

                        this.dataGridViewForeignKeyMapping.Rows.RemoveAt(i);
                    }

                    for (int k = 0; k < selectedFK.KeyMaps.Count; k++) {
                        DataGridViewRow dataRow = new DataGridViewRow();
                        dataRow.CreateCells(this.dataGridViewForeignKeyMapping);
                        dataRow.Cells[1].Value = selectedFK.KeyMaps[k].ParentKeyColumnName;
                        // Prefers the resolved column's name and falls back to the stored name.
                        dataRow.Cells[0].Value = selectedFK.KeyMaps[k].ForeignColumn != null ? selectedFK.KeyMaps[k].ForeignColumn.ColumnName : selectedFK.KeyMaps[k].ForeignKeyColumnName;
                        this.dataGridViewForeignKeyMapping.Rows.Add(dataRow);
                    }
                }

                // In Edit, keys already in the database are locked except for removal; new keys
                // stay editable.
                if (this.wizState == WizardState.Edit && selectedFK.State == StateOfObject.Existing) {
                    this.SetControls(false);
                    this.buttonRemoveFK.Enabled = true;
                }
                else {
                    this.SetControls(true);
                }

                // View-only states show the referenced table in the read-only text box instead of
                // the hidden picker.
                if (this.wizState == WizardState.Open || this.wizState == WizardState.Copy) {
                    this.textBoxForeignKeyName.ReadOnly = true;
                    this.textBoxTableName.Visible = true;
                    this.textBoxTableName.Text = selectedFK.ReferencedTableName;
                }
            }
        }
        #endregion Private Methods
    }
}
