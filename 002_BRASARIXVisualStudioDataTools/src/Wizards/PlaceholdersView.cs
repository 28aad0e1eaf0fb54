// TEMPORARY placeholders so the project compiles while the real classes are written; delete when replaced.
using Microsoft.VisualStudio.Data;
using BRASARIX.VisualStudio.DataTools.WizardFramework;
namespace BRASARIX.VisualStudio.DataTools.Wizards
{
    internal class AddViewWizard : BaseWizard
    {
        internal AddViewWizard(string p, DataViewHierarchyAccessor a, int itemId) : base(p, a) { }
    }
    internal class Welcome : BaseStep { }
    internal class PerformaceTuningWizardFramework : BaseStep { internal PerformaceTuningWizardFramework(string p) { } }
    internal class ShowResult : BaseStep { }
}
