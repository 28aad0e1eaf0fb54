using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using BRASARIX.VisualStudio.DataTools.WizardFramework;

namespace BRASARIX.VisualStudio.DataTools.Wizards
{
    /// <summary>
    /// Represents a UserControl that provides a description of the use of the Add View wizard.
    /// This class inherits from BaseStep.
    /// </summary>
    internal class WelcomeStepView : BaseStep
    {
        #region Fields (3)

        private Label labelWelcomeView;
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label labelClickNextView;

        #endregion Fields

        #region Constructors (1)

        /// <summary>
        /// Initializes a new instance of the WelcomeStepView class.
        /// </summary>
        public WelcomeStepView()
        {
            this.Name = "WelcomeStepView";
            this.NextStep = "ViewName";

            this.InitializeComponent();
        }

        #endregion Constructors

        #region Methods (2)

        // Protected Methods (2) 

        /// <summary>
        /// Invokes the OnShowStep delegate of the base class BaseStep. Sets the
        /// background image and Wizard.NextEnabled to true.
        /// </summary>
        protected override void OnShowStep(ShowStepEventArgs e)
        {
            base.OnShowStep(e);

            this.BackgroundImage = Wizard.SideBarImage;
            this.BackgroundImageLayout = ImageLayout.Stretch;
            this.Wizard.NextEnabled = true;
        }

        /// <summary>
        /// Disposes the Add View wizard WelcomeStepView form and its components.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion Methods

        #region Component Designer 

        /// <summary>
        /// Required function to set the Design view for the WelcomeStepView wizard
        /// form that is only used by the Design View. Do not modify this method in the code
        /// editor. Add code for additional properties or class constructor previous to this method.
        /// </summary>
        private void InitializeComponent()
        {
            this.labelWelcomeView = new System.Windows.Forms.Label();
            this.labelClickNextView = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // Description
            // 
            this.Description.BackColor = System.Drawing.Color.Transparent;
            this.Description.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Description.Location = new System.Drawing.Point(257, 37);
            this.Description.Size = new System.Drawing.Size(344, 35);
            this.Description.Text = global::BRASARIX.VisualStudio.DataTools.Wizards.Resources.AddViewWizard_Title_Pervasive;
            // 
            // labelWelcomeView
            // 
            this.labelWelcomeView.AccessibleName = "labelWelcomeView";
            this.labelWelcomeView.Location = new System.Drawing.Point(261, 95);
            this.labelWelcomeView.Name = "labelWelcomeView";
            this.labelWelcomeView.Size = new System.Drawing.Size(231, 180);
            this.labelWelcomeView.TabIndex = 4;
            this.labelWelcomeView.Text = global::BRASARIX.VisualStudio.DataTools.Wizards.Resources.AddViewWelcome_StepDescription;
            // 
            // labelClickNextView
            // 
            this.labelClickNextView.AccessibleName = "labelClickNextView";
            this.labelClickNextView.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.labelClickNextView.Location = new System.Drawing.Point(267, 392);
            this.labelClickNextView.Name = "labelClickNextView";
            this.labelClickNextView.Size = new System.Drawing.Size(192, 24);
            this.labelClickNextView.TabIndex = 5;
            this.labelClickNextView.Text = global::BRASARIX.VisualStudio.DataTools.Wizards.Resources.WelcomeNext_Text;
            // 
            // WelcomeStepView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.labelClickNextView);
            this.Controls.Add(this.labelWelcomeView);
            this.Name = "WelcomeStepView";
            this.PageLayout = BRASARIX.VisualStudio.DataTools.WizardFramework.PageLayout.ExteriorPage;
            this.Size = new System.Drawing.Size(640, 412);
            this.StepDescription = global::BRASARIX.VisualStudio.DataTools.Wizards.Resources.AddViewWizard_Title_Pervasive;
            this.Controls.SetChildIndex(this.Description, 0);
            this.Controls.SetChildIndex(this.labelWelcomeView, 0);
            this.Controls.SetChildIndex(this.labelClickNextView, 0);
            this.ResumeLayout(false);

        }

        #endregion       
    }
}
