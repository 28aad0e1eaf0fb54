namespace BRASARIX.VisualStudio.DataTools.Wizards
{
	using System;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Collections;
	using System.Drawing;
	using Microsoft.VisualStudio.Data;

	internal class PerformanceTuningWizard : BRASARIX.VisualStudio.DataTools.WizardFramework.BaseWizard
	{
		private const string footprint = "$Revision:   1.5  $";
        
		Hashtable				connectionStringOptions;
    
		internal PerformanceTuningWizard(string providerName, DataViewHierarchyAccessor dataViewHierarchyAccessor)
			: base(providerName, dataViewHierarchyAccessor)
		{
			FirstStepName = "Welcome";
			connectionStringOptions = new Hashtable();
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			this.Text = Resources.Caldevan_Performance_Wizard_Title;
		}

		internal void AddKey(string key, object value)
		{
			if(!connectionStringOptions.ContainsKey(key))
			{
				connectionStringOptions.Add(key,value);
			}
			else
			{
				connectionStringOptions[key] = value;
			}
		}
		
		/// <summary>
		/// Removes a key from the connectionstring options.
		/// </summary>
		internal void RemoveKey(string key)
		{
			if(connectionStringOptions.ContainsKey(key))
			{
				connectionStringOptions.Remove(key);
			}
		}

		internal IDictionaryEnumerator GetEnumerator()
		{
			return connectionStringOptions.GetEnumerator();
		}
		
		/// <summary>
		/// Checks to see if the options contain a key.
		/// </summary>
		internal Boolean ContainsKey(string key)
		{
			return connectionStringOptions.ContainsKey(key);
		}

		internal object GetValue(string key)
		{
			return connectionStringOptions[key];
		}

		private void panelStep_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
		
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();

			// Size the wizard top area to match calling wizard
			this.wizardTop.Size = new System.Drawing.Size(660, 64);
			// Set button locations to calling wizard locations
			this.cancel.Location = new System.Drawing.Point(6, 8);
			this.back.Location = new System.Drawing.Point(408, 8);
			this.next.Location = new System.Drawing.Point(528, 8);
			// Match the background of all steps
			panelStep.BackColor = System.Drawing.SystemColors.Control;
			// Size the main area to match calling wizard
			this.panelStep.Size = new System.Drawing.Size(660, 398);
			// Main panel Paint event handler
			this.panelStep.Paint += new System.Windows.Forms.PaintEventHandler(this.panelStep_Paint);

			this.AccessibleName = "PerformanceTuningWizard";
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.AutoValidate = System.Windows.Forms.AutoValidate.EnableAllowFocusChange;
			this.CancelVisible = true;
			this.ClientSize = new System.Drawing.Size(660, 504);
			this.Name = "PerformanceTuningWizard";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;

			this.NextVisible = true;
			this.BackVisible = true;

			// Load the wizard steps when the LoadSteps event is raised
			this.LoadSteps += new EventHandler(PerformanceTuningWizard_LoadSteps);

			this.ResumeLayout(false);
		}

		/// <summary>
		/// This method is wired into the LoadSteps event
		/// </summary>
		/// <param name="sender">this</param>
		/// <param name="e">EventArgs</param>
		private void PerformanceTuningWizard_LoadSteps(object sender, EventArgs e)
		{
			AddStep("Welcome",new BRASARIX.VisualStudio.DataTools.Wizards.Welcome());
			AddStep("PerformaceTuningWizardFramework", new PerformaceTuningWizardFramework(this.ProviderName));
			AddStep("ShowResult", new ShowResult());
		}
		#endregion

		private System.ComponentModel.IContainer components;
		
	}
}
