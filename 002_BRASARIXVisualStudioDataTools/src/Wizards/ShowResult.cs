/*
 * Last page of the performance tuning wizard: shows the options set on the tuning page as
 * connection-string text, and on Finish hands them to IWizardImplementation for the project
 * templates, together with the connection's own string when the wizard has a connection.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.Common;
using System.Text;
using System.Windows.Forms;
using BRASARIX.VisualStudio.DataTools.WizardFramework;

namespace BRASARIX.VisualStudio.DataTools.Wizards
{
    /// <summary>
    /// Reads the option keys from the PerformanceTuningWizard each time the page is shown and sorts
    /// them, so the text does not depend on the order in which they are stored. It formats them
    /// with DbConnectionStringBuilder.AppendKeyValuePair, which puts separators between the pairs.
    /// Finish sets three static members of IWizardImplementation: the options text, the connection
    /// string, and the two joined.
    /// </summary>
    internal class ShowResult : BaseStep
    {
        private TextBox textBoxOptions;

        public ShowResult()
        {
            Name = "ShowResult";
            NextStep = FinishStep;
            PreviousStep = "PerformaceTuningWizardFramework";
            InitializeComponent();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            StepTitle = Resources.ShowResultStepTitle_Text;
        }

        protected override void OnShowStep(ShowStepEventArgs e)
        {
            base.OnShowStep(e);
            List<string> keys = new List<string>();
            IDictionaryEnumerator options = ((PerformanceTuningWizard)Wizard).GetEnumerator();
            while (options.MoveNext())
            {
                keys.Add((string)options.Key);
            }
            // The ordinal sort compares character codes, so an uppercase name such as Zeta comes
            // before alpha.
            keys.Sort(StringComparer.Ordinal);
            StringBuilder builder = new StringBuilder();
            foreach (string key in keys)
            {
                DbConnectionStringBuilder.AppendKeyValuePair(builder, key, Convert.ToString(((PerformanceTuningWizard)Wizard).GetValue(key)));
            }
            textBoxOptions.Text = builder.ToString();
        }

        protected override void OnNext()
        {
            string connectionString = string.Empty;
            if (Wizard.DataViewHierarchyAccessor != null && Wizard.DataViewHierarchyAccessor.Connection != null)
            {
                // Trailing semicolons and spaces are cut so that the join below adds exactly one
                // separator.
                connectionString = Wizard.DataViewHierarchyAccessor.Connection.ConnectionSupport.ConnectionString.TrimEnd(';', ' ');
            }
            IWizardImplementation.GeneratedPerfWizardOptions = textBoxOptions.Text;
            IWizardImplementation.ConnectionString = connectionString;
            // A semicolon is added only when both parts are non-empty; for example, A=1 and B=2
            // give A=1;B=2, while an empty part leaves the other unchanged.
            IWizardImplementation.Concatenate = connectionString.Length == 0 || textBoxOptions.Text.Length == 0
                ? connectionString + textBoxOptions.Text
                : connectionString + ";" + textBoxOptions.Text;
            base.OnNext();
        }

        private void InitializeComponent()
        {
            this.textBoxOptions = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            this.textBoxOptions.AccessibleName = "textBoxOptions";
            this.textBoxOptions.Location = new System.Drawing.Point(27, 20);
            this.textBoxOptions.Multiline = true;
            this.textBoxOptions.Name = "textBoxOptions";
            this.textBoxOptions.ReadOnly = true;
            this.textBoxOptions.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.textBoxOptions.Size = new System.Drawing.Size(572, 350);
            this.textBoxOptions.TabIndex = 1;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.textBoxOptions);
            this.Size = new System.Drawing.Size(605, 387);
            this.StepDescription = Resources.ShowResultStepDescription_Text;
            this.Controls.SetChildIndex(this.textBoxOptions, 0);
            this.Controls.SetChildIndex(this.Description, 0);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
