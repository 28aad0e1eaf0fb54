// Stand-in for Visual Studio's automation model (EnvDTE, EnvDTE80) and its project template wizard
// interface (Microsoft.VisualStudio.TemplateWizard), as far as the data tools package names them.
using System.Collections.Generic;

namespace EnvDTE
{
    public interface DTE
    {
        string Version { get; }
    }

    public interface Project
    {
    }

    public interface ProjectItem
    {
    }
}

namespace EnvDTE80
{
    public interface DTE2 : EnvDTE.DTE
    {
    }
}

namespace Microsoft.VisualStudio.TemplateWizard
{
    public enum WizardRunKind
    {
        AsNewItem,
        AsNewProject,
        AsMultiProject
    }

    public interface IWizard
    {
        void BeforeOpeningFile(EnvDTE.ProjectItem projectItem);

        void ProjectFinishedGenerating(EnvDTE.Project project);

        void ProjectItemFinishedGenerating(EnvDTE.ProjectItem projectItem);

        void RunFinished();

        void RunStarted(object automationObject, Dictionary<string, string> replacementsDictionary, WizardRunKind runKind, object[] customParams);

        bool ShouldAddProjectItem(string filePath);
    }
}
