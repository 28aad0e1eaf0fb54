/*
 * The frame of every wizard: a banner with the current step's title, description and the logo, the
 * page where the steps are shown one at a time, and the Cancel, Back and Next buttons. When the
 * form loads it raises LoadSteps, so that the wizard adds its steps, then shows FirstStepName. A
 * step's control joins the page the first time it is shown, so each step loads after the steps
 * before it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using BRASARIX.VisualStudio.DataTools.Common;
using BRASARIX.VisualStudio.DataTools.Wizards;
using JalroNia.VisualStudio.DataTools.WizardFramework.Controls;
using Microsoft.VisualStudio.Data;

namespace BRASARIX.VisualStudio.DataTools.WizardFramework
{
    internal class BaseWizard : Form
    {
        private readonly Dictionary<string, BaseStep> steps = new Dictionary<string, BaseStep>();
        private BaseStep currentStep;
        private Image sideBarImage;

        protected Panel wizardTop;
        protected Panel panelStep;
        protected Button cancel;
        protected Button back;
        protected Button next;
        private Panel panelButtons;
        private Label labelTitle;
        private Label labelDescription;
        private PictureBox pictureBoxLogo;
        private EtchedLine lineTop;
        private EtchedLine lineBottom;

        internal BaseWizard(string providerName, DataViewHierarchyAccessor dataViewHierarchyAccessor)
        {
            ProviderName = providerName;
            DataViewHierarchyAccessor = dataViewHierarchyAccessor;
            InitializeComponent();
        }

        internal event EventHandler LoadSteps;

        internal string ProviderName { get; private set; }

        internal DataViewHierarchyAccessor DataViewHierarchyAccessor { get; private set; }

        internal string FirstStepName { get; set; }

        internal bool NextEnabled
        {
            get { return next.Enabled; }
            set { next.Enabled = value; }
        }

        internal string NextText
        {
            get { return next.Text; }
            set { next.Text = value; }
        }

        internal bool CancelVisible
        {
            get { return cancel.Visible; }
            set { cancel.Visible = value; }
        }

        internal bool NextVisible
        {
            get { return next.Visible; }
            set { next.Visible = value; }
        }

        internal bool BackVisible
        {
            get { return back.Visible; }
            set { back.Visible = value; }
        }

        internal Image SideBarImage
        {
            get
            {
                if (sideBarImage == null)
                {
                    sideBarImage = LoadImage(Constants.BackgroundImageFullPath);
                }

                return sideBarImage;
            }
        }

        internal void AddStep(string name, BaseStep step)
        {
            step.Wizard = this;
            step.Dock = DockStyle.Fill;
            steps[name] = step;
        }

        internal BaseStep GetStep(string name)
        {
            BaseStep step;
            steps.TryGetValue(name, out step);
            return step;
        }

        internal void ShowStep(string name)
        {
            BaseStep step = steps[name];
            if (currentStep != null)
            {
                currentStep.Visible = false;
            }

            currentStep = step;
            bool exterior = step.PageLayout == PageLayout.ExteriorPage;
            wizardTop.Visible = !exterior;
            lineTop.Visible = !exterior;
            if (!panelStep.Controls.Contains(step))
            {
                panelStep.Controls.Add(step);
            }

            step.Visible = true;
            UpdateBanner(step);
            back.Enabled = !string.IsNullOrEmpty(step.PreviousStep);
            next.Text = step.NextStep == step.FinishStep ? Wizards.Resources.Finish_Text : Wizards.Resources.Next_Text;
            next.Enabled = true;
            step.PerformShowStep(new ShowStepEventArgs());
        }

        internal void UpdateBanner(BaseStep step)
        {
            if (step == currentStep)
            {
                labelTitle.Text = step.StepTitle;
                labelDescription.Text = step.StepDescription;
            }
        }

        internal void Finish()
        {
            DialogResult = DialogResult.OK;
            Close();
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            LoadSteps?.Invoke(this, EventArgs.Empty);
            ShowStep(FirstStepName);
        }

        private static Image LoadImage(string resourceName)
        {
            return Image.FromStream(typeof(BaseWizard).Assembly.GetManifestResourceStream(resourceName));
        }

        private void next_Click(object sender, EventArgs e)
        {
            currentStep.PerformNext();
        }

        private void back_Click(object sender, EventArgs e)
        {
            currentStep.PerformBack();
        }

        private void cancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void InitializeComponent()
        {
            this.wizardTop = new Panel();
            this.labelTitle = new Label();
            this.labelDescription = new Label();
            this.pictureBoxLogo = new PictureBox();
            this.lineTop = new EtchedLine();
            this.panelStep = new Panel();
            this.lineBottom = new EtchedLine();
            this.panelButtons = new Panel();
            this.cancel = new Button();
            this.back = new Button();
            this.next = new Button();
            this.SuspendLayout();
            // 
            // wizardTop
            // 
            this.wizardTop.BackColor = Color.White;
            this.wizardTop.Dock = DockStyle.Top;
            this.wizardTop.Height = 64;
            this.wizardTop.Controls.Add(this.labelTitle);
            this.wizardTop.Controls.Add(this.labelDescription);
            this.wizardTop.Controls.Add(this.pictureBoxLogo);
            this.wizardTop.Name = "wizardTop";
            this.labelTitle.Bounds = new Rectangle(12, 8, 560, 18);
            this.labelTitle.Font = new Font(this.Font, FontStyle.Bold);
            this.labelTitle.Name = "labelTitle";
            this.labelDescription.Bounds = new Rectangle(24, 28, 548, 34);
            this.labelDescription.Name = "labelDescription";
            this.pictureBoxLogo.Bounds = new Rectangle(600, 8, 48, 48);
            this.pictureBoxLogo.Image = LoadImage(Constants.LogoFullPath);
            this.pictureBoxLogo.Name = "pictureBoxLogo";
            // 
            // lineTop, panelStep, lineBottom
            // 
            this.lineTop.Dock = DockStyle.Top;
            this.panelStep.Dock = DockStyle.Fill;
            this.panelStep.Name = "panelStep";
            this.lineBottom.Dock = DockStyle.Bottom;
            // 
            // buttons
            // 
            this.panelButtons.Dock = DockStyle.Bottom;
            this.panelButtons.Height = 38;
            this.panelButtons.Controls.Add(this.cancel);
            this.panelButtons.Controls.Add(this.back);
            this.panelButtons.Controls.Add(this.next);
            this.cancel.Bounds = new Rectangle(6, 8, 88, 23);
            this.cancel.Name = "cancel";
            this.cancel.Text = Wizards.Resources.Cancel_Text;
            this.cancel.Click += new EventHandler(this.cancel_Click);
            this.back.Bounds = new Rectangle(408, 8, 110, 23);
            this.back.Name = "back";
            this.back.Text = Wizards.Resources.Back_Text;
            this.back.Click += new EventHandler(this.back_Click);
            this.next.Bounds = new Rectangle(528, 8, 110, 23);
            this.next.Name = "next";
            this.next.Text = Wizards.Resources.Next_Text;
            this.next.Click += new EventHandler(this.next_Click);
            // 
            // BaseWizard
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(660, 504);
            this.Controls.Add(this.panelStep);
            this.Controls.Add(this.lineBottom);
            this.Controls.Add(this.panelButtons);
            this.Controls.Add(this.lineTop);
            this.Controls.Add(this.wizardTop);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.ResumeLayout(false);
        }
    }
}
