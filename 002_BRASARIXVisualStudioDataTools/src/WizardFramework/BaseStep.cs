/*
 * One page of a BaseWizard. A step names the steps before and after it; the base OnNext moves to
 * NextStep, or ends the wizard when NextStep is FinishStep, and the base OnBack moves to
 * PreviousStep. StepTitle and StepDescription fill the wizard's banner; on an exterior page, which
 * has no banner, the Description label shows the description on the page itself.
 */
using System;
using System.Windows.Forms;
using BRASARIX.VisualStudio.DataTools.Common;

namespace BRASARIX.VisualStudio.DataTools.WizardFramework
{
    internal enum PageLayout
    {
        InteriorPage,
        ExteriorPage
    }

    internal class ShowStepEventArgs : EventArgs
    {
    }

    internal class BaseStep : UserControl
    {
        private PageLayout pageLayout = PageLayout.InteriorPage;
        private string stepTitle = string.Empty;

        protected Label Description;

        public BaseStep()
        {
            Description = new Label();
            Description.Name = "Description";
            Description.Visible = false;
            Controls.Add(Description);
        }

        internal BaseWizard Wizard { get; set; }

        internal string NextStep { get; set; }

        internal string PreviousStep { get; set; }

        internal string FinishStep
        {
            get { return Constants.Finished; }
        }

        internal string StepTitle
        {
            get { return stepTitle; }
            set { stepTitle = value; Wizard?.UpdateBanner(this); }
        }

        internal string StepDescription
        {
            get { return Description.Text; }
            set { Description.Text = value; Wizard?.UpdateBanner(this); }
        }

        internal PageLayout PageLayout
        {
            get { return pageLayout; }
            set
            {
                pageLayout = value;
                Description.Visible = value == PageLayout.ExteriorPage;
            }
        }

        protected virtual void OnShowStep(ShowStepEventArgs e)
        {
        }

        protected virtual void OnNext()
        {
            if (NextStep == FinishStep)
            {
                Wizard.Finish();
            }
            else
            {
                Wizard.ShowStep(NextStep);
            }
        }

        protected virtual void OnBack()
        {
            Wizard.ShowStep(PreviousStep);
        }

        internal void PerformShowStep(ShowStepEventArgs e)
        {
            OnShowStep(e);
        }

        internal void PerformNext()
        {
            OnNext();
        }

        internal void PerformBack()
        {
            OnBack();
        }
    }
}
