/*
 * First data page of the table wizard: it names the table and prepares the Table object that later
 * steps read through TableDetail. In Create mode it makes a new Table. In Create and Copy modes, on
 * Next it asks the connection's schema for a table with that name, staying on the page if one
 * exists. In the other modes it reuses the wizard's TableObject or loads the table from the
 * database. It shows the name read-only except when copying, and has the Table keep a copy of its
 * unedited state. Next is enabled only while the trimmed name is non-empty.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.Drawing;
using System.Windows.Forms;
using BRASARIX.VisualStudio.DataTools.WizardFramework;
using System.Globalization;


namespace BRASARIX.VisualStudio.DataTools.Wizards
{
    internal class TableName : BaseStep
    {
        
        #region member variable
        /// <summary>
        /// Create, Edit, Open or Copy, fixed by the constructor; it decides how the Table is
        /// obtained and whether the name is checked on Next.
        /// </summary>
        private WizardState wizState;
        Table tableObject = null;
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label labelTableSchema;
        private System.Windows.Forms.Label labelTableName;
        private System.Windows.Forms.Label labelTableSpace;
        private System.Windows.Forms.ComboBox comboBoxTableSchema;
        private System.Windows.Forms.ComboBox comboBoxTableSpace;
        private System.Windows.Forms.TextBox textBoxTableName;
        private System.Windows.Forms.TextBox textBoxSchema;
        #endregion

        #region Constructor
        public TableName(WizardState state)
            : base()
        {
            wizState = state;
            Name = "TableName";
            NextStep = "AddColumn";
            PreviousStep = "WelcomeStep";
            InitializeComponent();
            // Must follow InitializeComponent, which is where the label is created.
            labelTableSpace.Visible = false;
        }
        #endregion

        #region Overrides
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (WizardState.Create == wizState)
            {
                StepTitle = Resources.TableNameStepTitle_Text;
                StepDescription = Resources.TableNameStepDescription_Text_Pervasive; 
                tableObject = new Table(wizState);
            }
            else
            {
                // Every mode but Create needs the host to be an AddTableWizard; any other host
                // makes this cast throw.
                AddTableWizard wizClass = (AddTableWizard)this.Wizard;
                // if loading from Server Explorer or Copying
                if (wizClass.TableObject == null)
                {
                    // copy or open
                    tableObject = Utilities.PopulateTable(Wizard.ProviderName, Wizard.DataViewHierarchyAccessor, wizClass.ItemId, false, wizState);

                }
                else
                {   // add or edit
                    tableObject = wizClass.TableObject;
                }
                // The shown name comes from the existing table; only Copy makes it editable below.
                textBoxTableName.Text = tableObject.TableName;
                textBoxTableName.ReadOnly = true; // No renaming allowed
                if (WizardState.Edit == wizState)
                {
                    StepDescription = Resources.PervasiveEditTableNameStepDescription_Text;
                    StepTitle = string.Format(CultureInfo.InvariantCulture, Resources.EditTableNameStepTitle_Text, tableObject.TableName);
                }
                else if (WizardState.Copy == wizState)
                {
                    StepDescription = Resources.OpenTableNameStepDescription_Text_Pervasive;
                    StepTitle = string.Format(CultureInfo.InvariantCulture, Resources.CopyTableNameStepTitle_Text, tableObject.TableName);
                    textBoxTableName.ReadOnly = false;
                }
                else
                {
                    StepDescription = Resources.OpenTableNameStepDescription_Text_Pervasive;
                    StepTitle = string.Format(CultureInfo.InvariantCulture, Resources.OpenTableNameStepTitle_Text, tableObject.TableName);
                }
                // Keep a copy of the unedited table
                tableObject.MaintainCopy();
            }
        }

        protected override void OnShowStep(ShowStepEventArgs e)
        {
            base.OnShowStep(e);
            EnableDisableNextButton();
        }

        protected override void OnNext()
        {
            // Stored as typed, without the trim that EnableDisableNextButton applies.
            tableObject.TableName = textBoxTableName.Text;
            tableObject.TableSchema = "";
            if (WizardState.Create == wizState || WizardState.Copy == wizState)
            {
                // make sure we don't add a table that already exists
                string[] restrictions = new string[3];
                restrictions[0] = tableObject.TableSchema;
                restrictions[1] = tableObject.TableName;
                // The provider object must be a DbConnection, or the cast on the next line throws.
                DbConnection conn = (DbConnection)Wizard.DataViewHierarchyAccessor.Connection.ConnectionSupport.ProviderObject;
                // GetSchema filters the Tables collection by the restrictions, here the schema and
                // table name in the first two slots; slots left null do not filter.
                DataTable dt = conn.GetSchema("Tables", restrictions);

                // Any returned row means the name is taken; entering Orders when Orders exists
                // shows the error and keeps the user on this page with focus on the name box.
                bool found = dt.Rows.Count > 0;
                if (found)
                {    
                    MessageBox.Show(String.Format(CultureInfo.InvariantCulture, Resources.TableNameExists_Text ,tableObject.TableName), Resources.Error_title, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    textBoxTableName.Focus();
                }
                else
                {
                    base.OnNext();
                }
            }
            else
            {
                // Previously checked so can move forward as long as we're not renaming
                // which is taken care of automatically
                base.OnNext();
            }
        }


        private void PopulateValues()
        {
            // Adds the first column of each schema row as a combo item, and does nothing when
            // there is no wizard, no connection or no result.
            if (Wizard != null && Wizard.DataViewHierarchyAccessor.Connection != null)
            {
                DataTable dt = Utilities.GetSchema(Wizard.DataViewHierarchyAccessor);
                if (dt != null)
                {
                    foreach (DataRow row in dt.Rows)
                    {
                        comboBoxTableSchema.Items.Add(row[0].ToString());
                    }
                }
            }
        }

        private void textBoxTableName_TextChanged(object sender, EventArgs e)
        {
            EnableDisableNextButton();
        }

        private void comboBoxTableSchema_SelectedIndexChanged(object sender, EventArgs e)
        {
            EnableDisableNextButton();
        }

        private void EnableDisableNextButton()
        {
            // Trimmed, so a name made only of spaces keeps Next disabled.
            string tableName = textBoxTableName.Text.Trim();
            if (tableName.Length != 0)
            {
                Wizard.NextEnabled = true;
            }
            else
            {
                Wizard.NextEnabled = false;
            }
        }
        #endregion
        #region Properties
        /// <summary>
        /// The Table that OnLoad built or loaded; null before then.
        /// </summary>
        internal Table TableDetail
        {
            get { return tableObject; }
        }
        #endregion

        #region Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.labelTableSchema = new System.Windows.Forms.Label();
            this.labelTableName = new System.Windows.Forms.Label();
            this.labelTableSpace = new System.Windows.Forms.Label();
            this.textBoxTableName = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // Description
            // 
            this.Description.Size = new System.Drawing.Size(589, 72);
            // 
            // labelTableName
            // 
            this.labelTableName.AccessibleName = "labelTableName";
            this.labelTableName.AutoSize = true;
            this.labelTableName.Location = new System.Drawing.Point(29, 47);
            this.labelTableName.Name = "labelTableName";
            this.labelTableName.Size = new System.Drawing.Size(65, 13);
            this.labelTableName.TabIndex = 2;
            this.labelTableName.Text = Resources.TableName_Text;
            // 
            // labelTableSpace
            // 
            this.labelTableSpace.AccessibleName = "labelTableSpace";
            this.labelTableSpace.AutoSize = true;
            this.labelTableSpace.Location = new System.Drawing.Point(29, 79);
            this.labelTableSpace.Name = "labelTableSpace";
            this.labelTableSpace.Size = new System.Drawing.Size(68, 13);
            this.labelTableSpace.TabIndex = 3;
            this.labelTableSpace.Text = Resources.TableSpace_Text;
            // 
            // textBoxTableName
            // 
            this.textBoxTableName.AccessibleName = "textBoxTableName";
            this.textBoxTableName.Location = new System.Drawing.Point(134, 47);
            this.textBoxTableName.Name = "textBoxTableName";
            this.textBoxTableName.Size = new System.Drawing.Size(463, 20);
            this.textBoxTableName.TabIndex = 5;
            this.textBoxTableName.TextChanged += new System.EventHandler(this.textBoxTableName_TextChanged);
            // 
            // TableName
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.textBoxTableName);
            this.Controls.Add(this.labelTableSpace);
            this.Controls.Add(this.labelTableName);
            this.Controls.SetChildIndex(this.labelTableName, 0);
            this.Controls.SetChildIndex(this.labelTableSpace, 0);
            this.Controls.SetChildIndex(this.textBoxTableName, 0);
            this.Controls.SetChildIndex(this.Description, 0);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        
    }
}
