/*
 * The table wizard behind Create, Open, Update and Copy Table Definition: a welcome page, the
 * table's name, columns, primary key, unique keys and foreign keys, then the review of the SQL
 * that creates the table (Create, Copy) or alters it (Edit). Open shows the steps read-only and
 * closes on the foreign-key page.
 */
using System;
using Microsoft.VisualStudio.Data;
using BRASARIX.VisualStudio.DataTools.WizardFramework;

namespace BRASARIX.VisualStudio.DataTools.Wizards
{
    internal class AddTableWizard : BaseWizard
    {
        private WizardState wizState;

        internal AddTableWizard(string providerName, DataViewHierarchyAccessor dataViewHierarchyAccessor, int itemId, WizardState state)
            : this(providerName, dataViewHierarchyAccessor, itemId, null, state)
        {
        }

        internal AddTableWizard(string providerName, DataViewHierarchyAccessor dataViewHierarchyAccessor, int itemId, Table table, WizardState state)
            : base(providerName, dataViewHierarchyAccessor)
        {
            wizState = state;
            ItemId = itemId;
            TableObject = table;
            FirstStepName = "WelcomeStep";
            Name = "AddTableWizard";
            switch (state)
            {
                case WizardState.Edit:
                    Text = Resources.EditTableWizard_Title_Pervasive;
                    break;
                case WizardState.Open:
                    Text = Resources.OpenTableWizard_Title_Pervasive;
                    break;
                case WizardState.Copy:
                    Text = Resources.CopyTableWizard_Title_Pervasive;
                    break;
                default:
                    Text = Resources.AddTableWizard_Title_Pervasive;
                    break;
            }
            LoadSteps += new EventHandler(AddTableWizard_LoadSteps);
        }

        /// <summary>
        /// The table handed in by Copy Table Definition; null when TableName loads it itself.
        /// </summary>
        internal Table TableObject { get; private set; }

        /// <summary>
        /// The Server Explorer node the command was sent to; it is refreshed after the SQL runs.
        /// </summary>
        internal int ItemId { get; private set; }

        private void AddTableWizard_LoadSteps(object sender, EventArgs e)
        {
            AddStep("WelcomeStep", new WelcomeStep(wizState));
            AddStep("TableName", new TableName(wizState));
            AddStep("AddColumn", new AddColumn(wizState));
            AddStep("AddPrimaryKey", new AddPrimaryKey(wizState));
            AddStep("AddUniqueKey", new AddUniqueKey(wizState));
            AddStep("AddForeignKey", new AddForeignKey(wizState));
            if (wizState == WizardState.Edit)
            {
                AddStep("ReviewSqlEdit", new ReviewSqlEdit());
            }
            else if (wizState != WizardState.Open)
            {
                AddStep("ReviewSql", new ReviewSql());
            }
        }
    }
}
