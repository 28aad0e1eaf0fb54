/*
 * Unique key page of the table wizard, laid out like the foreign key page: a combo of the table's
 * unique keys with Add and Remove, and for the chosen key its name and its columns, picked from
 * all the table's columns with the arrow buttons. Changes go straight into the Table. In Edit an
 * existing key may only be removed; in Open and Copy the page is read-only. Next stays on the
 * page while a key has no column or two keys share a name.
 */
using System;
using System.Globalization;
using System.Windows.Forms;
using BRASARIX.VisualStudio.DataTools.WizardFramework;

namespace BRASARIX.VisualStudio.DataTools.Wizards
{
    /// <summary>
    /// Wizard page that edits the Table's unique keys. The combo holds the same UniqueKey objects
    /// as the Table, so changes to the selected key reach the Table directly. ShowKey fills the
    /// details for the selected key. Each column or name change is written straight back.
    /// </summary>
    internal class AddUniqueKey : BaseStep
    {
        #region member variable
        /// <summary>
        /// Kept alongside readOnly for two reasons: Edit picks its own description, and ShowKey
        /// needs it to lock keys that already exist.
        /// </summary>
        private WizardState wizState;
        private bool readOnly;
        private Table tableInstance;
        /// <summary>
        /// Suffix for generated key names. It starts at 1 and only grows for the life of the page,
        /// so a removed key's number is not reused. For example, "Orders_UK_1" then "Orders_UK_2".
        /// A generated name can match an existing key's name, which OnNext then reports.
        /// </summary>
        private int count = 1;
        /// <summary>
        /// Set while the controls are filled from a key, so that their change events do not write
        /// back into it.
        /// </summary>
        private bool loading;
        private System.Windows.Forms.Label labelUniqueKeys;
        private System.Windows.Forms.ComboBox comboBoxUniqueKeys;
        private System.Windows.Forms.GroupBox groupBoxUniqueKeyDetails;
        private System.Windows.Forms.Label labelUniqueKeyName;
        private System.Windows.Forms.TextBox textBoxUniqueKeyName;
        private System.Windows.Forms.Label labelAvailableColumns;
        private System.Windows.Forms.ListBox listBoxAvailableColumns;
        private System.Windows.Forms.Button buttonSelect;
        private System.Windows.Forms.Button buttonDeselect;
        private System.Windows.Forms.Label labelSelectedColumns;
        private System.Windows.Forms.ListBox listBoxSelectedColumns;
        private System.Windows.Forms.Button buttonAddUK;
        private System.Windows.Forms.Button buttonRemoveUK;
        #endregion

        #region Constructor
        public AddUniqueKey(WizardState state)
            : base()
        {
            wizState = state;
            readOnly = state == WizardState.Open || state == WizardState.Copy;
            Name = "AddUniqueKey";
            NextStep = "AddForeignKey";
            PreviousStep = "AddPrimaryKey";
            InitializeComponent();
            buttonAddUK.Visible = !readOnly;
            buttonRemoveUK.Visible = !readOnly;
            buttonSelect.Visible = !readOnly;
            buttonDeselect.Visible = !readOnly;
        }
        #endregion

        #region Overrides
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            StepTitle = Resources.UniqueKeyStepTitle_Text;
            // Open and Copy both fall to the last branch and get the Open description.
            if (wizState == WizardState.Create)
            {
                StepDescription = Resources.UniqueKeyStepDescription_Text;
            }
            else if (wizState == WizardState.Edit)
            {
                StepDescription = Resources.EditUniqueKeyStepDescription_Text;
            }
            else
            {
                StepDescription = Resources.OpenUniqueKeyStepDescription_Text;
            }

            tableInstance = ((TableName)Wizard.GetStep("TableName")).TableDetail;
        }

        protected override void OnShowStep(ShowStepEventArgs e)
        {
            base.OnShowStep(e);
            // The last argument is true here but false on the primary key page, so the two pages
            // fill the left list differently.
            Utilities.PopulateAvailableColumnList(listBoxAvailableColumns, tableInstance, true);
            // The combo is rebuilt from the Table on every show, then the last key is selected.
            comboBoxUniqueKeys.Items.Clear();
            foreach (UniqueKey uniqueKey in tableInstance.UniqueKeys)
            {
                comboBoxUniqueKeys.Items.Add(uniqueKey);
            }

            SelectLastKey();
        }

        protected override void OnNext()
        {
            // In Open and Copy nothing is checked and Next always proceeds.
            if (!readOnly)
            {
                foreach (UniqueKey uniqueKey in comboBoxUniqueKeys.Items)
                {
                    string error = null;
                    // Keys are checked in combo order. The first failing key stops the loop, so
                    // only one error is shown per click.
                    if (uniqueKey.ColumnNames.Count == 0)
                    {
                        error = Resources.NoUniqueKeyColumnError_Text;
                    }
                    else if (Utilities.CheckNameCollision(comboBoxUniqueKeys.Items, uniqueKey))
                    {
                        error = Resources.SameKeyNameError_Text;
                    }

                    if (error != null)
                    {
                        // The key's name fills the error text's format placeholder. The bad key is
                        // then selected so its details are on screen.
                        MessageBox.Show(String.Format(CultureInfo.InvariantCulture, error, uniqueKey.UniqueKeyName), Resources.Error_title, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        comboBoxUniqueKeys.SelectedItem = uniqueKey;
                        return;
                    }
                }
            }

            // Reached only when no key failed a check, or when the page is read-only.
            base.OnNext();
        }
        #endregion

        #region Private Methods
        private UniqueKey SelectedKey
        {
            // Yields null when nothing is selected, for example after the last key is removed.
            // ShowKey and the handlers test for that.
            get { return comboBoxUniqueKeys.SelectedItem as UniqueKey; }
        }

        private void SelectLastKey()
        {
            // Selects the last key, for example index 2 of 3. SelectedIndexChanged may already
            // call ShowKey, but the explicit call also covers an unchanged index and an empty
            // combo.
            if (comboBoxUniqueKeys.Items.Count > 0)
            {
                comboBoxUniqueKeys.SelectedIndex = comboBoxUniqueKeys.Items.Count - 1;
            }

            ShowKey();
        }

        /// <summary>
        /// Fills the name and the chosen columns from the selected key and enables what may change.
        /// </summary>
        private void ShowKey()
        {
            UniqueKey uniqueKey = SelectedKey;
            // Set so that the TextChanged raised by the next assignment does not rename the key.
            loading = true;
            textBoxUniqueKeyName.Text = uniqueKey == null ? String.Empty : uniqueKey.UniqueKeyName;
            listBoxSelectedColumns.Items.Clear();
            if (uniqueKey != null)
            {
                listBoxSelectedColumns.Items.AddRange(uniqueKey.ColumnNames.ToArray());
            }

            loading = false;
            // Edit with an Existing key gives false, so that key is locked but can still be
            // removed. A new key in Create or Edit gives true. Open and Copy always give false.
            bool editable = uniqueKey != null && !readOnly && !(wizState == WizardState.Edit && uniqueKey.State == StateOfObject.Existing);
            textBoxUniqueKeyName.ReadOnly = !editable;
            buttonSelect.Enabled = editable;
            buttonDeselect.Enabled = editable;
            // Remove depends only on a key being selected. In Open and Copy the button is hidden
            // anyway.
            buttonRemoveUK.Enabled = uniqueKey != null;
        }

        private void StoreColumns()
        {
            // Expects a selected key. The arrow buttons are disabled by ShowKey when none is
            // selected, so the handlers reach this only with a key.
            SelectedKey.ColumnNames.Clear();
            foreach (Column column in listBoxSelectedColumns.Items)
            {
                SelectedKey.ColumnNames.Add(column);
            }
        }

        private void comboBoxUniqueKeys_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!loading)
            {
                ShowKey();
            }
        }

        private void textBoxUniqueKeyName_TextChanged(object sender, EventArgs e)
        {
            string name = textBoxUniqueKeyName.Text.Trim();
            UniqueKey uniqueKey = SelectedKey;
            // Skipped while ShowKey fills the box, with no key selected, or for a blank name, so
            // clearing the box keeps the last name.
            if (!loading && uniqueKey != null && name.Length > 0)
            {
                uniqueKey.UniqueKeyName = name;
                loading = true;
                // Putting the same object back at its index makes the combo refresh its shown
                // text. The loading flag makes the combo's SelectedIndexChanged handler skip
                // ShowKey, which would otherwise reset the box during typing.
                comboBoxUniqueKeys.Items[comboBoxUniqueKeys.SelectedIndex] = uniqueKey;
                loading = false;
            }
        }

        private void buttonSelect_Click(object sender, EventArgs e)
        {
            Utilities.CopyItems(listBoxAvailableColumns, listBoxSelectedColumns);
            StoreColumns();
        }

        private void buttonDeselect_Click(object sender, EventArgs e)
        {
            // SelectedItems changes as items are removed, so it is copied to an array before the
            // loop.
            object[] selected = new object[listBoxSelectedColumns.SelectedItems.Count];
            listBoxSelectedColumns.SelectedItems.CopyTo(selected, 0);
            foreach (object column in selected)
            {
                listBoxSelectedColumns.Items.Remove(column);
            }

            StoreColumns();
        }

        private void buttonAddUK_Click(object sender, EventArgs e)
        {
            // The new key goes into both the Table and the combo. It then becomes the last item,
            // and SelectLastKey shows it.
            UniqueKey uniqueKey = new UniqueKey();
            uniqueKey.UniqueKeyName = tableInstance.TableName + "_UK_" + count.ToString(CultureInfo.InvariantCulture);
            ++count;
            tableInstance.AddUniqueKey(uniqueKey);
            comboBoxUniqueKeys.Items.Add(uniqueKey);
            SelectLastKey();
        }

        private void buttonRemoveUK_Click(object sender, EventArgs e)
        {
            if (SelectedKey != null)
            {
                // Removed from the Table before the combo. SelectLastKey then shows the last
                // remaining key, or clears the details when none is left.
                tableInstance.RemoveUniqueKey(SelectedKey);
                comboBoxUniqueKeys.Items.Remove(SelectedKey);
                SelectLastKey();
            }
        }
        #endregion

        #region Designer generated code
        /// <summary>
        /// DropDownList style lets keys only be picked, not typed. The detail controls sit inside
        /// the group box, while Add and Remove sit below it.
        /// </summary>
        private void InitializeComponent()
        {
            this.labelUniqueKeys = new System.Windows.Forms.Label();
            this.comboBoxUniqueKeys = new System.Windows.Forms.ComboBox();
            this.groupBoxUniqueKeyDetails = new System.Windows.Forms.GroupBox();
            this.labelUniqueKeyName = new System.Windows.Forms.Label();
            this.textBoxUniqueKeyName = new System.Windows.Forms.TextBox();
            this.labelAvailableColumns = new System.Windows.Forms.Label();
            this.listBoxAvailableColumns = new System.Windows.Forms.ListBox();
            this.buttonSelect = new System.Windows.Forms.Button();
            this.buttonDeselect = new System.Windows.Forms.Button();
            this.labelSelectedColumns = new System.Windows.Forms.Label();
            this.listBoxSelectedColumns = new System.Windows.Forms.ListBox();
            this.buttonAddUK = new System.Windows.Forms.Button();
            this.buttonRemoveUK = new System.Windows.Forms.Button();
            this.groupBoxUniqueKeyDetails.SuspendLayout();
            this.SuspendLayout();
            this.labelUniqueKeys.AutoSize = true;
            this.labelUniqueKeys.Location = new System.Drawing.Point(30, 15);
            this.labelUniqueKeys.Text = Resources.UniqueKeys_Text;
            this.comboBoxUniqueKeys.Bounds = new System.Drawing.Rectangle(157, 12, 445, 21);
            this.comboBoxUniqueKeys.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxUniqueKeys.Name = "comboBoxUniqueKeys";
            this.comboBoxUniqueKeys.SelectedIndexChanged += new System.EventHandler(this.comboBoxUniqueKeys_SelectedIndexChanged);
            // 
            // groupBoxUniqueKeyDetails
            // 
            this.groupBoxUniqueKeyDetails.Bounds = new System.Drawing.Rectangle(29, 45, 573, 300);
            this.groupBoxUniqueKeyDetails.Name = "groupBoxUniqueKeyDetails";
            this.groupBoxUniqueKeyDetails.Text = Resources.UniqueKeyDetails_Text;
            this.groupBoxUniqueKeyDetails.Controls.AddRange(new System.Windows.Forms.Control[] {
                this.labelUniqueKeyName, this.textBoxUniqueKeyName, this.labelAvailableColumns, this.listBoxAvailableColumns,
                this.buttonSelect, this.buttonDeselect, this.labelSelectedColumns, this.listBoxSelectedColumns });
            this.labelUniqueKeyName.AutoSize = true;
            this.labelUniqueKeyName.Location = new System.Drawing.Point(12, 25);
            this.labelUniqueKeyName.Text = Resources.UniqueKeyName_Text;
            this.textBoxUniqueKeyName.Bounds = new System.Drawing.Rectangle(131, 22, 429, 20);
            this.textBoxUniqueKeyName.Name = "textBoxUniqueKeyName";
            this.textBoxUniqueKeyName.TextChanged += new System.EventHandler(this.textBoxUniqueKeyName_TextChanged);
            this.labelAvailableColumns.AutoSize = true;
            this.labelAvailableColumns.Location = new System.Drawing.Point(12, 55);
            this.labelAvailableColumns.Text = Resources.AvailableColumns_Text;
            this.listBoxAvailableColumns.Bounds = new System.Drawing.Rectangle(12, 74, 222, 212);
            this.listBoxAvailableColumns.IntegralHeight = false;
            this.listBoxAvailableColumns.Name = "listBoxAvailableColumns";
            this.listBoxAvailableColumns.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.buttonSelect.BackgroundImage = Resources.Rightarrow;
            this.buttonSelect.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.buttonSelect.Bounds = new System.Drawing.Rectangle(256, 140, 60, 23);
            this.buttonSelect.Name = "buttonSelect";
            this.buttonSelect.UseVisualStyleBackColor = true;
            this.buttonSelect.Click += new System.EventHandler(this.buttonSelect_Click);
            this.buttonDeselect.BackgroundImage = Resources.Leftarrow;
            this.buttonDeselect.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.buttonDeselect.Bounds = new System.Drawing.Rectangle(256, 190, 60, 23);
            this.buttonDeselect.Name = "buttonDeselect";
            this.buttonDeselect.UseVisualStyleBackColor = true;
            this.buttonDeselect.Click += new System.EventHandler(this.buttonDeselect_Click);
            this.labelSelectedColumns.AutoSize = true;
            this.labelSelectedColumns.Location = new System.Drawing.Point(338, 55);
            this.labelSelectedColumns.Text = Resources.SelectedColumns_Text;
            this.listBoxSelectedColumns.Bounds = new System.Drawing.Rectangle(338, 74, 222, 212);
            this.listBoxSelectedColumns.IntegralHeight = false;
            this.listBoxSelectedColumns.Name = "listBoxSelectedColumns";
            this.listBoxSelectedColumns.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            // 
            // buttons
            // 
            this.buttonAddUK.Bounds = new System.Drawing.Rectangle(29, 359, 88, 23);
            this.buttonAddUK.Name = "buttonAddUK";
            this.buttonAddUK.Text = BRASARIX.VisualStudio.DataTools.Resources.Add_Text;
            this.buttonAddUK.UseVisualStyleBackColor = true;
            this.buttonAddUK.Click += new System.EventHandler(this.buttonAddUK_Click);
            this.buttonRemoveUK.Bounds = new System.Drawing.Rectangle(514, 359, 88, 23);
            this.buttonRemoveUK.Name = "buttonRemoveUK";
            this.buttonRemoveUK.Text = BRASARIX.VisualStudio.DataTools.Resources.Remove_Text;
            this.buttonRemoveUK.UseVisualStyleBackColor = true;
            this.buttonRemoveUK.Click += new System.EventHandler(this.buttonRemoveUK_Click);
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
                this.labelUniqueKeys, this.comboBoxUniqueKeys, this.groupBoxUniqueKeyDetails, this.buttonAddUK, this.buttonRemoveUK });
            this.Size = new System.Drawing.Size(605, 387);
            this.groupBoxUniqueKeyDetails.ResumeLayout(false);
            this.groupBoxUniqueKeyDetails.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
