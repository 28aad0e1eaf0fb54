namespace BRASARIX.VisualStudio.DataTools.Wizards {
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    
    /// <summary> 
    /// Summary description for AddForeignKey.
    /// </summary>
    partial class AddForeignKey {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;
        private System.Windows.Forms.Label labelForeignKeys;
        private System.Windows.Forms.ComboBox comboBoxForeignKeys;
        private System.Windows.Forms.GroupBox groupBoxForeignKeyDetails;
        private System.Windows.Forms.Button buttonAddFK;
        private System.Windows.Forms.Button buttonRemoveFK;
        private System.Windows.Forms.Label labelForeignKeyName;
        private System.Windows.Forms.DataGridView dataGridViewForeignKeyMapping;
        private System.Windows.Forms.ComboBox comboBoxTableNameFK;
        private System.Windows.Forms.Label labelTableNameFK;
        private System.Windows.Forms.ComboBox comboBoxTableSchemaFK;
        private System.Windows.Forms.Label labelTableSchemaNameFK;
        private System.Windows.Forms.TextBox textBoxForeignKeyName;
        private System.Windows.Forms.DataGridViewTextBoxColumn ForeignKeyColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn ParentTableColumns;
        private System.Windows.Forms.TextBox textBoxSchema;
        private System.Windows.Forms.TextBox textBoxTableName;
        private System.Windows.Forms.Label labelNoForeignKey;
        private System.Windows.Forms.DataGridViewComboBoxColumn parentTable;
        private System.Windows.Forms.DataGridViewComboBoxColumn foreignTable;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.labelNoForeignKey = new Label();
            this.labelForeignKeys = new System.Windows.Forms.Label();
            this.comboBoxForeignKeys = new System.Windows.Forms.ComboBox();
            this.groupBoxForeignKeyDetails = new System.Windows.Forms.GroupBox();
            this.dataGridViewForeignKeyMapping = new System.Windows.Forms.DataGridView();
            this.foreignTable = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.parentTable = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.comboBoxTableNameFK = new System.Windows.Forms.ComboBox();
            this.labelTableNameFK = new System.Windows.Forms.Label();
            this.textBoxForeignKeyName = new System.Windows.Forms.TextBox();
            this.labelForeignKeyName = new System.Windows.Forms.Label();
            this.textBoxTableName = new System.Windows.Forms.TextBox();
            this.ForeignKeyColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ParentTableColumns = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.buttonAddFK = new System.Windows.Forms.Button();
            this.buttonRemoveFK = new System.Windows.Forms.Button();
            this.groupBoxForeignKeyDetails.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewForeignKeyMapping)).BeginInit();
            this.SuspendLayout();
            // 
            // Description
            // 
            this.Description.Size = new System.Drawing.Size(589, 72);
            // 
            // labelNoForeignKey
            //
            this.labelNoForeignKey.AccessibleName = "labelNoForeignKey";
            this.labelNoForeignKey.Location = new Point(32, 27);
            this.labelNoForeignKey.Name = "labelNoForeignKey";
            this.labelNoForeignKey.Size = new Size(550, 350);
            this.labelNoForeignKey.TabIndex = 2;
            this.labelNoForeignKey.Text = BRASARIX.VisualStudio.DataTools.Resources.NoForeignKeyDefined_Text;
            this.labelNoForeignKey.TextAlign = ContentAlignment.MiddleCenter;
            this.labelNoForeignKey.Visible = false;
            // 
            // labelForeignKeys
            // 
            this.labelForeignKeys.AccessibleName = "labelForeignKeys";
            this.labelForeignKeys.AutoSize = true;
            this.labelForeignKeys.Location = new System.Drawing.Point(30, 15);
            this.labelForeignKeys.Name = "labelForeignKeys";
            this.labelForeignKeys.Size = new System.Drawing.Size(68, 13);
            this.labelForeignKeys.TabIndex = 1;
            this.labelForeignKeys.Text = BRASARIX.VisualStudio.DataTools.Resources.ForeignKeys_Text;
            // 
            // comboBoxForeignKeys
            // 
            this.comboBoxForeignKeys.AccessibleName = "comboBoxForeignKeys";
            this.comboBoxForeignKeys.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxForeignKeys.FormattingEnabled = true;
            this.comboBoxForeignKeys.Location = new System.Drawing.Point(157, 12);
            this.comboBoxForeignKeys.Name = "comboBoxForeignKeys";
            this.comboBoxForeignKeys.Size = new System.Drawing.Size(445, 21);
            this.comboBoxForeignKeys.TabIndex = 2;
            this.comboBoxForeignKeys.SelectedIndexChanged += new System.EventHandler(this.comboBoxForeignKeys_SelectedIndexChanged);
            // 
            // groupBoxForeignKeyDetails
            // 
            this.groupBoxForeignKeyDetails.AccessibleName = "groupBoxForeignKeyDetails";
            this.groupBoxForeignKeyDetails.Controls.Add(this.dataGridViewForeignKeyMapping);
            this.groupBoxForeignKeyDetails.Controls.Add(this.comboBoxTableNameFK);
            this.groupBoxForeignKeyDetails.Controls.Add(this.labelTableNameFK);
            this.groupBoxForeignKeyDetails.Controls.Add(this.textBoxForeignKeyName);
            this.groupBoxForeignKeyDetails.Controls.Add(this.labelForeignKeyName);
            this.groupBoxForeignKeyDetails.Controls.Add(this.textBoxTableName);
            this.groupBoxForeignKeyDetails.Location = new System.Drawing.Point(29, 54);
            this.groupBoxForeignKeyDetails.Name = "groupBoxForeignKeyDetails";
            this.groupBoxForeignKeyDetails.Size = new System.Drawing.Size(573, 292);
            this.groupBoxForeignKeyDetails.TabIndex = 3;
            this.groupBoxForeignKeyDetails.TabStop = false;
            this.groupBoxForeignKeyDetails.Text =  BRASARIX.VisualStudio.DataTools.Resources.ForeignKeyDetails_Text;
            // 
            // dataGridViewForeignKeyMapping
            // 
            this.dataGridViewForeignKeyMapping.AccessibleName = "dataGridViewForeignKeyMapping";
            this.dataGridViewForeignKeyMapping.AllowUserToDeleteRows = false;
            this.dataGridViewForeignKeyMapping.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.foreignTable,
            this.parentTable});
            this.dataGridViewForeignKeyMapping.Location = new System.Drawing.Point(13, 117);
            this.dataGridViewForeignKeyMapping.MultiSelect = false;
            this.dataGridViewForeignKeyMapping.Name = "dataGridViewForeignKeyMapping";
            this.dataGridViewForeignKeyMapping.Size = new System.Drawing.Size(547, 159);
            this.dataGridViewForeignKeyMapping.TabIndex = 6;
            this.dataGridViewForeignKeyMapping.EditingControlShowing += new DataGridViewEditingControlShowingEventHandler(this.datagrid_EditingControlShowing);
            // 
            // foreignTable
            // 
            this.foreignTable.HeaderText = "Foreign Table Column";
            this.foreignTable.Name = "foreignTable";
            this.foreignTable.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.foreignTable.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            this.foreignTable.Width = 250;
            // 
            // parentTable
            // 
            this.parentTable.HeaderText = "Parent Table Column";
            this.parentTable.Name = "parentTable";
            this.parentTable.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.parentTable.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            this.parentTable.Width = 250;
            // 
            // comboBoxTableNameFK
            // 
            this.comboBoxTableNameFK.AccessibleName = "comboBoxTableNameFK";
            this.comboBoxTableNameFK.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxTableNameFK.FormattingEnabled = true;
            this.comboBoxTableNameFK.Location = new System.Drawing.Point(131, 79);
            this.comboBoxTableNameFK.Name = "comboBoxTableNameFK";
            this.comboBoxTableNameFK.Size = new System.Drawing.Size(429, 21);
            this.comboBoxTableNameFK.TabIndex = 5;
            this.comboBoxTableNameFK.SelectedIndexChanged += new System.EventHandler(this.comboBoxTableNameFK_SelectedIndexChanged);
            // 
            // labelTableNameFK
            // 
            this.labelTableNameFK.AccessibleName = "labelTableNameFK";
            this.labelTableNameFK.AutoSize = true;
            this.labelTableNameFK.Location = new System.Drawing.Point(12, 81);
            this.labelTableNameFK.Name = "labelTableNameFK";
            this.labelTableNameFK.Size = new System.Drawing.Size(65, 13);
            this.labelTableNameFK.TabIndex = 4;
            this.labelTableNameFK.Text = BRASARIX.VisualStudio.DataTools.Resources.TableName_Text;
            // 
            // textBoxForeignKeyName
            // 
            this.textBoxForeignKeyName.AccessibleName = "textBoxForeignKeyName";
            this.textBoxForeignKeyName.Location = new System.Drawing.Point(131, 22);
            this.textBoxForeignKeyName.Name = "textBoxForeignKeyName";
            this.textBoxForeignKeyName.Size = new System.Drawing.Size(429, 20);
            this.textBoxForeignKeyName.TabIndex = 1;
            this.textBoxForeignKeyName.TextChanged += new System.EventHandler(this.textBoxForeignKeyName_TextChanged);
            // 
            // labelForeignKeyName
            // 
            this.labelForeignKeyName.AccessibleName = "labelForeignKeyName";
            this.labelForeignKeyName.AutoSize = true;
            this.labelForeignKeyName.Location = new System.Drawing.Point(12, 25);
            this.labelForeignKeyName.Name = "labelForeignKeyName";
            this.labelForeignKeyName.Size = new System.Drawing.Size(94, 13);
            this.labelForeignKeyName.TabIndex = 0;
            this.labelForeignKeyName.Text =  BRASARIX.VisualStudio.DataTools.Resources.ForeignKeyName_Text;
            // 
            // textBoxTableName
            // 
            this.textBoxTableName.AccessibleName = "textBoxTableNameFK";
            this.textBoxTableName.Location = new System.Drawing.Point(131, 79);
            this.textBoxTableName.Name = "textBoxTableName";
            this.textBoxTableName.ReadOnly = true;
            this.textBoxTableName.Size = new System.Drawing.Size(429, 20);
            this.textBoxTableName.TabIndex = 5;
            this.textBoxTableName.Visible = false;
            // 
            // ForeignKeyColumn
            // 
            this.ForeignKeyColumn.HeaderText = "Foreign Key Column";
            this.ForeignKeyColumn.Name = "ForeignKeyColumn";
            // 
            // ParentTableColumns
            // 
            this.ParentTableColumns.HeaderText = "Parent Table Column";
            this.ParentTableColumns.Name = "ParentTableColumns";
             // 
            // buttonAddFK
            // 
            this.buttonAddFK.AccessibleName = "buttonAddFK";
            this.buttonAddFK.Location = new System.Drawing.Point(29, 359);
            this.buttonAddFK.Name = "buttonAddFK";
            this.buttonAddFK.Size = new System.Drawing.Size(88, 23);
            this.buttonAddFK.TabIndex = 4;
            this.buttonAddFK.Text =  BRASARIX.VisualStudio.DataTools.Resources.Add_Text;
            this.buttonAddFK.UseVisualStyleBackColor = true;
            this.buttonAddFK.Click += new System.EventHandler(this.buttonAddFK_Click);
            // 
            // buttonRemoveFK
            // 
            this.buttonRemoveFK.AccessibleName = "buttonRemoveFK";
            this.buttonRemoveFK.Location = new System.Drawing.Point(514, 359);
            this.buttonRemoveFK.Name = "buttonRemoveFK";
            this.buttonRemoveFK.Size = new System.Drawing.Size(88, 23);
            this.buttonRemoveFK.TabIndex = 5;
            this.buttonRemoveFK.Text = BRASARIX.VisualStudio.DataTools.Resources.Remove_Text;
            this.buttonRemoveFK.UseVisualStyleBackColor = true;
            this.buttonRemoveFK.Click += new System.EventHandler(this.buttonRemoveFK_Click);
            // 
            // AddForeignKey
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.labelNoForeignKey);
            this.Controls.Add(this.groupBoxForeignKeyDetails);
            this.Controls.Add(this.comboBoxForeignKeys);
            this.Controls.Add(this.labelForeignKeys);
            this.Controls.Add(this.buttonRemoveFK);
            this.Controls.Add(this.buttonAddFK);
            this.Size = new System.Drawing.Size(605, 387);
            this.Controls.SetChildIndex(this.buttonAddFK, 0);
            this.Controls.SetChildIndex(this.buttonRemoveFK, 0);
            this.Controls.SetChildIndex(this.labelForeignKeys, 0);
            this.Controls.SetChildIndex(this.comboBoxForeignKeys, 0);
            this.Controls.SetChildIndex(this.groupBoxForeignKeyDetails, 0);
            this.Controls.SetChildIndex(this.labelNoForeignKey, 0);
            this.Controls.SetChildIndex(this.Description, 0);
            this.groupBoxForeignKeyDetails.ResumeLayout(false);
            this.groupBoxForeignKeyDetails.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewForeignKeyMapping)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
