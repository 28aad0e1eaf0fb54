/*
 * Columns page of the table wizard: the table's columns in a list with Add and Remove, and the
 * chosen column's name, data type, length, precision and scale (where the type takes them),
 * null-ability and default value. Every change goes straight into the shared Table. In Edit an
 * existing column may only be removed or change its null-ability; in Open and Copy the page is
 * read-only. Next stays on the page while there is no column, two columns share a name, or a type
 * that needs a length has none.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;
using BRASARIX.VisualStudio.DataTools.Common;
using BRASARIX.VisualStudio.DataTools.WizardFramework;

namespace BRASARIX.VisualStudio.DataTools.Wizards
{
    internal class AddColumn : BaseStep
    {
        #region member variable
        private WizardState wizState;
        private bool readOnly;
        private Table tableInstance;
        private List<DataType> dataTypes;
        /// <summary>
        /// Set while the controls are filled from a column, so that their change events do not
        /// write back into it.
        /// </summary>
        private bool loading;
        private System.Windows.Forms.Label labelColumns;
        private System.Windows.Forms.ListBox listBoxColumns;
        private System.Windows.Forms.Button buttonAdd;
        private System.Windows.Forms.Button buttonRemove;
        private System.Windows.Forms.GroupBox groupBoxColumnDetails;
        private System.Windows.Forms.Label labelColumnName;
        private System.Windows.Forms.TextBox textBoxColumnName;
        private System.Windows.Forms.Label labelDataType;
        private System.Windows.Forms.ComboBox comboBoxDataType;
        private System.Windows.Forms.Label labelLength;
        private System.Windows.Forms.TextBox textBoxLength;
        private System.Windows.Forms.Label labelPrecision;
        private System.Windows.Forms.TextBox textBoxPrecision;
        private System.Windows.Forms.Label labelScale;
        private System.Windows.Forms.TextBox textBoxScale;
        private System.Windows.Forms.CheckBox checkBoxAllowNull;
        private System.Windows.Forms.Label labelDefaultValue;
        private System.Windows.Forms.TextBox textBoxDefaultValue;
        #endregion

        #region Constructor
        public AddColumn(WizardState state)
            : base()
        {
            wizState = state;
            readOnly = state == WizardState.Open || state == WizardState.Copy;
            Name = "AddColumn";
            NextStep = "AddPrimaryKey";
            PreviousStep = "TableName";
            InitializeComponent();
            buttonAdd.Visible = !readOnly;
            buttonRemove.Visible = !readOnly;
        }
        #endregion

        #region Overrides
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            StepTitle = Resources.ColumnStepTitle_Text;
            if (wizState == WizardState.Create)
            {
                StepDescription = Resources.ColumnStepDescription_Text;
            }
            else if (wizState == WizardState.Edit)
            {
                StepDescription = Resources.EditColumnStepDescription_Text;
            }
            else
            {
                StepDescription = Resources.OpenColumnStepDescription_Text;
            }

            tableInstance = ((TableName)Wizard.GetStep("TableName")).TableDetail;
            dataTypes = DataTypes.GetDataTypes(Wizard.ProviderName, wizState);
            comboBoxDataType.Items.AddRange(dataTypes.ToArray());
        }

        protected override void OnShowStep(ShowStepEventArgs e)
        {
            base.OnShowStep(e);
            listBoxColumns.Items.Clear();
            foreach (Column column in tableInstance.ColumnList)
            {
                listBoxColumns.Items.Add(column);
            }

            SelectColumn(0);
        }

        protected override void OnNext()
        {
            if (!readOnly)
            {
                if (listBoxColumns.Items.Count == 0)
                {
                    MessageBox.Show(Resources.NoColumnError_Text, Resources.Error_title, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                for (int i = 0; i < listBoxColumns.Items.Count; i++)
                {
                    Column column = (Column)listBoxColumns.Items[i];
                    string error = null;
                    if (Utilities.CheckColumnNameInListbox(listBoxColumns, i))
                    {
                        error = Resources.SameColumnNameError_Text;
                    }
                    else if (column.ColumnDataType.LengthMandatoryField && !column.IsLengthField)
                    {
                        error = Resources.LengthRequiredError_Text;
                    }

                    if (error != null)
                    {
                        MessageBox.Show(String.Format(CultureInfo.InvariantCulture, error, column.ColumnName), Resources.Error_title, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        listBoxColumns.SelectedIndex = i;
                        return;
                    }
                }
            }

            base.OnNext();
        }
        #endregion

        #region Private Methods
        private Column SelectedColumn
        {
            get { return listBoxColumns.SelectedItem as Column; }
        }

        private void SelectColumn(int index)
        {
            if (index < listBoxColumns.Items.Count)
            {
                listBoxColumns.SelectedIndex = index;
            }
            else if (listBoxColumns.Items.Count > 0)
            {
                listBoxColumns.SelectedIndex = listBoxColumns.Items.Count - 1;
            }

            ShowColumn();
        }

        /// <summary>
        /// Fills the detail controls from the chosen column and enables those that may change.
        /// </summary>
        private void ShowColumn()
        {
            Column column = SelectedColumn;
            loading = true;
            textBoxColumnName.Text = column == null ? String.Empty : column.ColumnName;
            comboBoxDataType.SelectedItem = column == null ? null : column.ColumnDataType;
            textBoxLength.Text = column != null && column.IsLengthField ? column.Length.ToString(CultureInfo.InvariantCulture) : String.Empty;
            textBoxPrecision.Text = column != null && column.IsPrecisionField ? column.Precision.ToString(CultureInfo.InvariantCulture) : String.Empty;
            textBoxScale.Text = column != null && column.IsScaleField ? column.Scale.ToString(CultureInfo.InvariantCulture) : String.Empty;
            checkBoxAllowNull.Checked = column != null && column.IsAllowNull;
            textBoxDefaultValue.Text = column == null ? String.Empty : column.DefaultValue;
            loading = false;
            EnableControls();
        }

        private void EnableControls()
        {
            Column column = SelectedColumn;
            DataType type = column == null ? null : column.ColumnDataType;
            bool editable = type != null && !readOnly && !(wizState == WizardState.Edit && column.State == StateOfObject.Existing);
            textBoxColumnName.Enabled = editable;
            comboBoxDataType.Enabled = editable;
            textBoxLength.Enabled = editable && type.IsLengthFieldPresent;
            textBoxPrecision.Enabled = editable && type.IsPrecisionFieldPresent;
            textBoxScale.Enabled = editable && type.IsPrecisionFieldPresent && type.IsScaleFieldPresent;
            textBoxDefaultValue.Enabled = editable && !type.DefaultNotRequired;
            checkBoxAllowNull.Enabled = type != null && !readOnly && !type.NotNullNotAllowed;
            buttonRemove.Enabled = column != null;
        }

        private void listBoxColumns_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!loading)
            {
                ShowColumn();
            }
        }

        private void textBoxColumnName_TextChanged(object sender, EventArgs e)
        {
            string name = textBoxColumnName.Text.Trim();
            Column column = SelectedColumn;
            if (!loading && column != null && name.Length > 0)
            {
                column.ColumnName = name;
                loading = true;
                listBoxColumns.Items[listBoxColumns.SelectedIndex] = column;
                loading = false;
            }
        }

        private void comboBoxDataType_SelectedIndexChanged(object sender, EventArgs e)
        {
            DataType type = comboBoxDataType.SelectedItem as DataType;
            Column column = SelectedColumn;
            if (loading || column == null || type == null)
            {
                return;
            }

            // A new type starts from its own default sizes; the text boxes write them back.
            column.ColumnDataType = type;
            textBoxLength.Text = type.IsLengthFieldPresent && type.Length > 0 ? type.Length.ToString(CultureInfo.InvariantCulture) : String.Empty;
            textBoxPrecision.Text = type.IsPrecisionFieldPresent ? type.Precision.ToString(CultureInfo.InvariantCulture) : String.Empty;
            textBoxScale.Text = type.IsPrecisionFieldPresent && type.IsScaleFieldPresent ? type.Scale.ToString(CultureInfo.InvariantCulture) : String.Empty;
            if (type.DefaultNotRequired)
            {
                textBoxDefaultValue.Text = String.Empty;
            }

            EnableControls();
        }

        private void textBoxSize_TextChanged(object sender, EventArgs e)
        {
            Column column = SelectedColumn;
            if (loading || column == null)
            {
                return;
            }

            uint value;
            column.IsLengthField = UInt32.TryParse(textBoxLength.Text, NumberStyles.None, CultureInfo.InvariantCulture, out value);
            column.Length = value;
            column.IsPrecisionField = UInt32.TryParse(textBoxPrecision.Text, NumberStyles.None, CultureInfo.InvariantCulture, out value);
            column.Precision = value;
            column.IsScaleField = UInt32.TryParse(textBoxScale.Text, NumberStyles.None, CultureInfo.InvariantCulture, out value);
            column.Scale = value;
        }

        private void textBoxSize_KeyPress(object sender, KeyPressEventArgs e)
        {
            e.Handled = !Char.IsDigit(e.KeyChar) && !Char.IsControl(e.KeyChar);
        }

        private void checkBoxAllowNull_CheckedChanged(object sender, EventArgs e)
        {
            if (!loading && SelectedColumn != null)
            {
                SelectedColumn.IsAllowNull = checkBoxAllowNull.Checked;
            }
        }

        private void textBoxDefaultValue_TextChanged(object sender, EventArgs e)
        {
            if (!loading && SelectedColumn != null)
            {
                SelectedColumn.DefaultValue = textBoxDefaultValue.Text;
            }
        }

        private void buttonAdd_Click(object sender, EventArgs e)
        {
            int number = tableInstance.ColumnList.Count + 1;
            while (Utilities.GetColumnIndexInColumnList(tableInstance.ColumnList, Constants.ColumnSuffix + number) != -1)
            {
                number++;
            }

            Column column = new Column();
            column.ColumnName = Constants.ColumnSuffix + number.ToString(CultureInfo.InvariantCulture);
            column.ColumnDataType = dataTypes[0];
            tableInstance.AddColumn(column);
            listBoxColumns.Items.Add(column);
            SelectColumn(listBoxColumns.Items.Count - 1);
            textBoxColumnName.Focus();
        }

        private void buttonRemove_Click(object sender, EventArgs e)
        {
            int index = listBoxColumns.SelectedIndex;
            if (index != -1)
            {
                tableInstance.RemoveColumn(SelectedColumn);
                listBoxColumns.Items.RemoveAt(index);
                SelectColumn(index);
            }
        }
        #endregion

        #region Designer generated code
        private void InitializeComponent()
        {
            this.labelColumns = new System.Windows.Forms.Label();
            this.listBoxColumns = new System.Windows.Forms.ListBox();
            this.buttonAdd = new System.Windows.Forms.Button();
            this.buttonRemove = new System.Windows.Forms.Button();
            this.groupBoxColumnDetails = new System.Windows.Forms.GroupBox();
            this.labelColumnName = new System.Windows.Forms.Label();
            this.textBoxColumnName = new System.Windows.Forms.TextBox();
            this.labelDataType = new System.Windows.Forms.Label();
            this.comboBoxDataType = new System.Windows.Forms.ComboBox();
            this.labelLength = new System.Windows.Forms.Label();
            this.textBoxLength = new System.Windows.Forms.TextBox();
            this.labelPrecision = new System.Windows.Forms.Label();
            this.textBoxPrecision = new System.Windows.Forms.TextBox();
            this.labelScale = new System.Windows.Forms.Label();
            this.textBoxScale = new System.Windows.Forms.TextBox();
            this.checkBoxAllowNull = new System.Windows.Forms.CheckBox();
            this.labelDefaultValue = new System.Windows.Forms.Label();
            this.textBoxDefaultValue = new System.Windows.Forms.TextBox();
            this.groupBoxColumnDetails.SuspendLayout();
            this.SuspendLayout();
            // 
            // column list and its buttons
            // 
            this.labelColumns.AutoSize = true;
            this.labelColumns.Location = new System.Drawing.Point(29, 15);
            this.labelColumns.Name = "labelColumns";
            this.labelColumns.Text = Resources.Columns_Text;
            this.listBoxColumns.Bounds = new System.Drawing.Rectangle(29, 34, 180, 316);
            this.listBoxColumns.IntegralHeight = false;
            this.listBoxColumns.Name = "listBoxColumns";
            this.listBoxColumns.SelectedIndexChanged += new System.EventHandler(this.listBoxColumns_SelectedIndexChanged);
            this.buttonAdd.Bounds = new System.Drawing.Rectangle(29, 359, 88, 23);
            this.buttonAdd.Name = "buttonAdd";
            this.buttonAdd.Text = BRASARIX.VisualStudio.DataTools.Resources.Add_Text;
            this.buttonAdd.UseVisualStyleBackColor = true;
            this.buttonAdd.Click += new System.EventHandler(this.buttonAdd_Click);
            this.buttonRemove.Bounds = new System.Drawing.Rectangle(121, 359, 88, 23);
            this.buttonRemove.Name = "buttonRemove";
            this.buttonRemove.Text = BRASARIX.VisualStudio.DataTools.Resources.Remove_Text;
            this.buttonRemove.UseVisualStyleBackColor = true;
            this.buttonRemove.Click += new System.EventHandler(this.buttonRemove_Click);
            // 
            // groupBoxColumnDetails
            // 
            this.groupBoxColumnDetails.Bounds = new System.Drawing.Rectangle(230, 15, 372, 335);
            this.groupBoxColumnDetails.Name = "groupBoxColumnDetails";
            this.groupBoxColumnDetails.Text = Resources.ColumnDetails_Text;
            this.groupBoxColumnDetails.Controls.AddRange(new System.Windows.Forms.Control[] {
                this.labelColumnName, this.textBoxColumnName, this.labelDataType, this.comboBoxDataType,
                this.labelLength, this.textBoxLength, this.labelPrecision, this.textBoxPrecision,
                this.labelScale, this.textBoxScale, this.checkBoxAllowNull, this.labelDefaultValue, this.textBoxDefaultValue });
            this.labelColumnName.AutoSize = true;
            this.labelColumnName.Location = new System.Drawing.Point(12, 28);
            this.labelColumnName.Text = Resources.ColumnName_Text;
            this.textBoxColumnName.Bounds = new System.Drawing.Rectangle(120, 25, 236, 20);
            this.textBoxColumnName.Name = "textBoxColumnName";
            this.textBoxColumnName.TextChanged += new System.EventHandler(this.textBoxColumnName_TextChanged);
            this.labelDataType.AutoSize = true;
            this.labelDataType.Location = new System.Drawing.Point(12, 62);
            this.labelDataType.Text = Resources.DataType_Text;
            this.comboBoxDataType.Bounds = new System.Drawing.Rectangle(120, 59, 236, 21);
            this.comboBoxDataType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxDataType.Name = "comboBoxDataType";
            this.comboBoxDataType.SelectedIndexChanged += new System.EventHandler(this.comboBoxDataType_SelectedIndexChanged);
            this.labelLength.AutoSize = true;
            this.labelLength.Location = new System.Drawing.Point(12, 96);
            this.labelLength.Text = Resources.Length_Text;
            this.textBoxLength.Bounds = new System.Drawing.Rectangle(120, 93, 80, 20);
            this.textBoxLength.Name = "textBoxLength";
            this.labelPrecision.AutoSize = true;
            this.labelPrecision.Location = new System.Drawing.Point(12, 130);
            this.labelPrecision.Text = Resources.Precision_Text;
            this.textBoxPrecision.Bounds = new System.Drawing.Rectangle(120, 127, 80, 20);
            this.textBoxPrecision.Name = "textBoxPrecision";
            this.labelScale.AutoSize = true;
            this.labelScale.Location = new System.Drawing.Point(12, 164);
            this.labelScale.Text = Resources.Scale_Text;
            this.textBoxScale.Bounds = new System.Drawing.Rectangle(120, 161, 80, 20);
            this.textBoxScale.Name = "textBoxScale";
            foreach (System.Windows.Forms.TextBox textBoxSize in new System.Windows.Forms.TextBox[] { this.textBoxLength, this.textBoxPrecision, this.textBoxScale })
            {
                textBoxSize.TextChanged += new System.EventHandler(this.textBoxSize_TextChanged);
                textBoxSize.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxSize_KeyPress);
            }
            this.checkBoxAllowNull.Bounds = new System.Drawing.Rectangle(120, 195, 236, 20);
            this.checkBoxAllowNull.Name = "checkBoxAllowNull";
            this.checkBoxAllowNull.Text = Resources.AllowNull_Text;
            this.checkBoxAllowNull.CheckedChanged += new System.EventHandler(this.checkBoxAllowNull_CheckedChanged);
            this.labelDefaultValue.AutoSize = true;
            this.labelDefaultValue.Location = new System.Drawing.Point(12, 232);
            this.labelDefaultValue.Text = Resources.DefaultValue_Text;
            this.textBoxDefaultValue.Bounds = new System.Drawing.Rectangle(120, 229, 236, 20);
            this.textBoxDefaultValue.Name = "textBoxDefaultValue";
            this.textBoxDefaultValue.TextChanged += new System.EventHandler(this.textBoxDefaultValue_TextChanged);
            // 
            // AddColumn
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.labelColumns);
            this.Controls.Add(this.listBoxColumns);
            this.Controls.Add(this.buttonAdd);
            this.Controls.Add(this.buttonRemove);
            this.Controls.Add(this.groupBoxColumnDetails);
            this.Size = new System.Drawing.Size(605, 387);
            this.groupBoxColumnDetails.ResumeLayout(false);
            this.groupBoxColumnDetails.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
