/*
 * The Add View wizard that Server Explorer's Add New View command opens: a welcome page, the view's
 * name, its tables and columns, and the CREATE VIEW statement, which Finish runs. ItemId is the
 * node the command was given; it is refreshed once the view exists.
 */
using System;
using BRASARIX.VisualStudio.DataTools.WizardFramework;
using Microsoft.VisualStudio.Data;

namespace BRASARIX.VisualStudio.DataTools.Wizards
{
    internal class AddViewWizard : BaseWizard
    {
        internal AddViewWizard(string providerName, DataViewHierarchyAccessor dataViewHierarchyAccessor, int itemId)
            : base(providerName, dataViewHierarchyAccessor)
        {
            ItemId = itemId;
            FirstStepName = "WelcomeStepView";
            Name = "AddViewWizard";
            Text = Resources.AddViewWizard_Title_Pervasive;
            LoadSteps += new EventHandler(AddViewWizard_LoadSteps);
        }

        internal int ItemId { get; private set; }

        private void AddViewWizard_LoadSteps(object sender, EventArgs e)
        {
            AddStep("WelcomeStepView", new WelcomeStepView());
            AddStep("ViewName", new ViewName());
            AddStep("SelectTables", new SelectTables());
            AddStep("ReviewSqlView", new ReviewSqlView());
        }
    }
}
