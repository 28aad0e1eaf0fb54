/*
 * Supplies project-template placeholders during a template wizard run: RunStarted copies three
 * static strings into the replacement dictionary so $ConnectionString$, $Concatenate$ and
 * $GeneratedPerfWizardOptions$ in the template receive them. The other callbacks do nothing and
 * every item is added.
 */
using System.Collections.Generic;
using EnvDTE;
using Microsoft.VisualStudio.TemplateWizard;

namespace BRASARIX.VisualStudio.DataTools.Wizards
{
    public class IWizardImplementation : IWizard
    {
        private const string footprint = "$Revision:   1.4  $";
        /// <summary>
        /// These start empty and are substituted as they stand, so they need assigning before the
        /// template runs.
        /// </summary>
        internal static string ConnectionString = string.Empty;
        internal static string GeneratedPerfWizardOptions = string.Empty;
        internal static string Concatenate = string.Empty;
        #region IWizard Members

        public void BeforeOpeningFile(ProjectItem projectItem)
        {
        }

        public void ProjectFinishedGenerating(Project project)
        {
        }

        public void ProjectItemFinishedGenerating(ProjectItem projectItem)
        {
        }

        public void RunFinished()
        {
        }

        public void RunStarted(object automationObject, Dictionary<string, string> replacementsDictionary,
            WizardRunKind runKind, object[] customParams)
        {
            // Dictionary.Add throws ArgumentException when a key is already present; the box shows
            // it, and placeholders after the failing one are not added.
            try
            {
                replacementsDictionary.Add("$ConnectionString$", ConnectionString);
                replacementsDictionary.Add("$Concatenate$", Concatenate);
                replacementsDictionary.Add("$GeneratedPerfWizardOptions$", GeneratedPerfWizardOptions);
            }
            catch (System.ArgumentException ae)
            {
                System.Windows.Forms.MessageBox.Show(ae.ToString());
            }
        }

        public bool ShouldAddProjectItem(string filePath)
        {
            return true;
        }
        #endregion
    }
}
