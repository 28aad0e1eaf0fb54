/*
 * First page of the performance tuning wizard: an exterior page on the side-bar image that says
 * what the wizard does. Next is always enabled.
 */
using System.Windows.Forms;
using BRASARIX.VisualStudio.DataTools.WizardFramework;

namespace BRASARIX.VisualStudio.DataTools.Wizards
{
    internal class Welcome : BaseStep
    {
        private Label labelWelcome;
        private Label labelClickNext;

        public Welcome()
        {
            this.Name = "Welcome";
            // Next leads to the step whose Name is this string, so it has to match that step's
            // Name exactly as written here.
            this.NextStep = "PerformaceTuningWizardFramework";
            this.InitializeComponent();
        }

        protected override void OnShowStep(ShowStepEventArgs e)
        {
            base.OnShowStep(e);
            // The stretched side-bar image is set each time the step is shown, not in
            // InitializeComponent, because it comes from the Wizard hosting the step.
            this.BackgroundImage = Wizard.SideBarImage;
            this.BackgroundImageLayout = ImageLayout.Stretch;
            this.Wizard.NextEnabled = true;
        }

        /// <summary>
        /// The three SetChildIndex(…, 0) calls leave labelClickNext in front, then labelWelcome,
        /// then Description.
        /// </summary>
        private void InitializeComponent()
        {
            this.labelWelcome = new System.Windows.Forms.Label();
            this.labelClickNext = new System.Windows.Forms.Label();
            this.SuspendLayout();
            this.Description.BackColor = System.Drawing.Color.Transparent;
            this.Description.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Description.Location = new System.Drawing.Point(257, 37);
            this.Description.Size = new System.Drawing.Size(344, 35);
            this.labelWelcome.AccessibleName = "labelWelcome";
            this.labelWelcome.Location = new System.Drawing.Point(261, 95);
            this.labelWelcome.Name = "labelWelcome";
            this.labelWelcome.Size = new System.Drawing.Size(330, 180);
            this.labelWelcome.TabIndex = 4;
            this.labelWelcome.Text = Resources.PerformanceWelcome_StepDescription;
            this.labelClickNext.AccessibleName = "labelClickNext";
            this.labelClickNext.Location = new System.Drawing.Point(267, 360);
            this.labelClickNext.Name = "labelClickNext";
            this.labelClickNext.Size = new System.Drawing.Size(192, 24);
            this.labelClickNext.TabIndex = 5;
            this.labelClickNext.Text = Resources.WelcomeNext_Text;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.labelClickNext);
            this.Controls.Add(this.labelWelcome);
            this.PageLayout = PageLayout.ExteriorPage;
            this.Size = new System.Drawing.Size(640, 412);
            this.StepDescription = Resources.PerformanceWelcome_Text;
            this.Controls.SetChildIndex(this.Description, 0);
            this.Controls.SetChildIndex(this.labelWelcome, 0);
            this.Controls.SetChildIndex(this.labelClickNext, 0);
            this.ResumeLayout(false);
        }
    }
}
