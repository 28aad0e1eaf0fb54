/*
 * First page of the table wizard, drawn as an exterior page with the wizard's sidebar image as its
 * background. The WizardState given to the constructor picks the page's title and welcome text on
 * load. Next is always enabled here.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace BRASARIX.VisualStudio.DataTools.Wizards
{
    internal class WelcomeStep : WizardFramework.BaseStep
    {
        

        private Label labelClickNext;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Label labelWelcomeDescription;

        #region member variable
        /// <summary>
        /// Set by the caller and fixed for the life of the page.
        /// </summary>
        private WizardState wizState;
        #endregion

        public WelcomeStep(WizardState state)
            : base()
        {
            wizState = state;
            Name = "WelcomeStep";
            NextStep = "TableName";
            StepTitle = "WelcomeStep";
            InitializeComponent();
           
        }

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

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Create and any state not listed share the add-table texts, which are also the
            // designer defaults.
            switch (wizState)
            {
                case WizardState.Edit:
                    StepDescription = Resources.EditTableWizard_Title_Pervasive;
                    labelWelcomeDescription.Text = Resources.EditTableWelcomeStepDescription_Text;
                    break;
                case WizardState.Open:
                    StepDescription = Resources.OpenTableWizard_Title_Pervasive;
                    labelWelcomeDescription.Text = Resources.OpenTableWelcomeStepDescription_Text;
                    break;
                case WizardState.Copy:
                    StepDescription = Resources.CopyTableWizard_Title_Pervasive;
                    labelWelcomeDescription.Text = Resources.CopyTableWelcome_StepDescription;
                    break;
                case WizardState.Create:
                default:
                    StepDescription = Resources.AddTableWizard_Title_Pervasive;
                    labelWelcomeDescription.Text = Resources.AddTableWelcome_StepDescription;
                    break;
            }
        }

        #region overloads

        protected override void OnShowStep(WizardFramework.ShowStepEventArgs e)
        {
            base.OnShowStep(e);
            // Taken from the hosting wizard and stretched to fill the page.
            BackgroundImage = Wizard.SideBarImage;
            BackgroundImageLayout = ImageLayout.Stretch;
            // Nothing on this page needs input, so Next is always enabled.
            Wizard.NextEnabled = true;


        }

        #endregion


        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.labelClickNext = new System.Windows.Forms.Label();
            this.labelWelcomeDescription = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // Description
            // 
            this.Description.BackColor = System.Drawing.Color.Transparent;
            this.Description.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Description.Location = new System.Drawing.Point(257, 37);
            this.Description.Size = new System.Drawing.Size(320, 36);
            // 
            // labelClickNext
            // 
            this.labelClickNext.AccessibleName = "labelClickNext";
            this.labelClickNext.Anchor = AnchorStyles.Left;
            this.labelClickNext.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelClickNext.Location = new System.Drawing.Point(261, 408);
            this.labelClickNext.Name = "labelClickNext";
            this.labelClickNext.Size = new System.Drawing.Size(192, 24);
            this.labelClickNext.TabIndex = 1;
            this.labelClickNext.Text = Resources.WelcomeNext_Text;
            // 
            // labelWelcomeDescription
            // 
            this.labelWelcomeDescription.AccessibleName = "labelWelcomeDescription";
            this.labelWelcomeDescription.BackColor = System.Drawing.Color.Transparent;
            this.labelWelcomeDescription.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelWelcomeDescription.Location = new System.Drawing.Point(261, 95);
            this.labelWelcomeDescription.Name = "labelWelcomeDescription";
            this.labelWelcomeDescription.Size = new System.Drawing.Size(280, 180);
            this.labelWelcomeDescription.TabIndex = 3;
            this.labelWelcomeDescription.Text = Resources.AddTableWelcome_StepDescription;
            // 
            // WelcomeStep
            // 
            this.AutoScroll = true;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.labelWelcomeDescription);
            this.Controls.Add(this.labelClickNext);
            this.PageLayout = WizardFramework.PageLayout.ExteriorPage;
            this.Size = new System.Drawing.Size(600, 400);
            this.StepDescription = Resources.AddTableWelcome_Text_Pervasive;
            this.Controls.SetChildIndex(this.labelClickNext, 0);
            this.Controls.SetChildIndex(this.labelWelcomeDescription, 0);
            this.Controls.SetChildIndex(this.Description, 0);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
