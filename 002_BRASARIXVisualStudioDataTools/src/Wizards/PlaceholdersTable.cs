// TEMPORARY placeholders so the project compiles while the real classes are written; delete when replaced.
using Microsoft.VisualStudio.Data;
using BRASARIX.VisualStudio.DataTools.WizardFramework;
namespace BRASARIX.VisualStudio.DataTools.Wizards
{
    internal class AddTableWizard : BaseWizard
    {
        internal AddTableWizard(string p, DataViewHierarchyAccessor a, int itemId, WizardState s) : base(p, a) { ItemId = itemId; }
        internal AddTableWizard(string p, DataViewHierarchyAccessor a, int itemId, Table t, WizardState s) : base(p, a) { ItemId = itemId; TableObject = t; }
        internal Table TableObject { get; }
        internal int ItemId { get; }
    }
}
