/*
 * Asks for the name of a new view and stores it, with the schema set to an empty string, in a View
 * object that this step creates on load. The SelectTables step later reads that same object
 * through ViewDetail. Next is enabled only while the trimmed name is non-empty.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Data.Common;
using System.Windows.Forms;
using BRASARIX.VisualStudio.DataTools.WizardFramework;

namespace BRASARIX.VisualStudio.DataTools.Wizards
{
    internal class ViewName : BaseStep
    {
        #region member variable
        View viewObject = null;
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label labelViewSchema;
        private System.Windows.Forms.ComboBox comboBoxViewSchema;
        private System.Windows.Forms.Label labelViewName;
        private System.Windows.Forms.TextBox textBoxViewName;
        #endregion

        #region Constructor
        public ViewName()
            : base()
        {
            Name = "ViewName";
            NextStep = "SelectTables";
            PreviousStep = "WelcomeStepView";
            InitializeComponent();
        }
        #endregion

        #region Methods

        internal View ViewDetail
        {
            get { return viewObject; }
        }

        #endregion


         #region Event and overrides
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            StepTitle = Resources.ViewNameStepTitle_Text;
            // Created on load, so ViewDetail is null until this step has loaded; SelectTables
            // edits this same instance.
            viewObject = new View();
        }

        protected override void OnShowStep(ShowStepEventArgs e)
        {
            base.OnShowStep(e);
            EnableDisableNextButton();
        }

        protected override void OnNext()
        {
            // Stored trimmed, which matches the check that enables Next.
            viewObject.ViewName = textBoxViewName.Text.Trim();
            viewObject.ViewSchema = "";
            base.OnNext();
        }

        private void PopulateValues()
        {
            // Reads schemas only when a wizard, its hierarchy accessor and a connection all exist,
            // and adds the first column of each row as a combo item.
            if (Wizard != null && Wizard.DataViewHierarchyAccessor != null && Wizard.DataViewHierarchyAccessor.Connection != null)
            {
                DataTable dt = Utilities.GetSchema(Wizard.DataViewHierarchyAccessor);
                foreach (DataRow row in dt.Rows)
                {
                    comboBoxViewSchema.Items.Add(row[0].ToString());
                }
            }
        }

        private void EnableDisableNextButton()
        {
            // Trimmed, so a name made only of spaces keeps Next disabled, while "  v1 " enables
            // it.
            string tableName = textBoxViewName.Text.Trim();
            if (tableName.Length != 0)
            {
                Wizard.NextEnabled = true;
            }
            else
            {
                Wizard.NextEnabled = false;
            }
        }



        private void comboBoxViewSchema_SelectedIndexChanged(object sender, EventArgs e)
        {
            EnableDisableNextButton();
        }

        private void textBoxViewName_TextChanged(object sender, EventArgs e)
        {
            EnableDisableNextButton();
        }

         #endregion


         #region Designer generated code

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
            this.labelViewName = new System.Windows.Forms.Label();
            this.textBoxViewName = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // Description
            // 
            this.Description.Size = new System.Drawing.Size(589, 72);
            this.Description.Text = Resources.ViewNameStepDescription_Text_Pervasive;
            // 
            // labelViewName
            // 
            this.labelViewName.AccessibleName = "labelViewName";
            this.labelViewName.AutoSize = true;
            this.labelViewName.Location = new System.Drawing.Point(27, 50);
            this.labelViewName.Name = "labelViewName";
            this.labelViewName.Size = new System.Drawing.Size(61, 13);
            this.labelViewName.TabIndex = 3;
            this.labelViewName.Text = Resources.ViewName_Text;
            // 
            // textBoxViewName
            // 
            this.textBoxViewName.AccessibleName = "textBoxViewName";
            this.textBoxViewName.Location = new System.Drawing.Point(134, 50);
            this.textBoxViewName.Name = "textBoxViewName";
            this.textBoxViewName.Size = new System.Drawing.Size(465, 20);
            this.textBoxViewName.TabIndex = 4;
            this.textBoxViewName.TextChanged += new System.EventHandler(this.textBoxViewName_TextChanged);
            // 
            // ViewName
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.labelViewName);
            this.Controls.Add(this.textBoxViewName);
            this.Size = new System.Drawing.Size(605, 387);
            this.StepDescription = Resources.ViewNameStepDescription_Text_Pervasive;
            this.Controls.SetChildIndex(this.textBoxViewName, 0);
            this.Controls.SetChildIndex(this.labelViewName, 0);
            this.Controls.SetChildIndex(this.Description, 0);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
