/*
 * Tests the view wizard both through its UI and through its SQL builder. Database seeds two tables
 * with one row each. ToSelectTables fills in the name step and moves to table selection. Pick
 * chooses a whole table, or one of its columns, in a tree and presses a button. Handlers must call
 * ToSelectTables before Pick, since the selection tree's buttons act on the table-selection step.
 */
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Windows.Forms;
using BRASARIX.VisualStudio.DataTools.Common;
using BRASARIX.VisualStudio.DataTools.Wizards;
using Microsoft.VisualStudio.Data;
using Xunit;
using View = BRASARIX.VisualStudio.DataTools.Wizards.View;

namespace DataTools.Tests
{
    public class ViewWizardTests
    {
        private static TestDatabase Database()
        {
            return new TestDatabase(
                "CREATE TABLE A (x INTEGER, y TEXT)", "CREATE TABLE B (z INTEGER, w TEXT)",
                "INSERT INTO A VALUES (1, 'a')", "INSERT INTO B VALUES (2, 'b')");
        }

        private static void Pick(Form form, string treeName, string buttonName, string table, string column)
        {
            TreeNode node = Ui.Find<TreeView>(form, treeName).Nodes.Cast<TreeNode>().First(n => n.Text == table);
            if (column != null)
            {
                // The table node is expanded before its column node is looked up.
                node.Expand();
                node = node.Nodes.Cast<TreeNode>().First(n => n.Text == column);
            }
            // Selecting through the node's own TreeView lets the same helper act on any tree.
            node.TreeView.SelectedNode = node;
            Ui.Find<Button>(form, buttonName).PerformClick();
        }

        private static void ToSelectTables(Form form)
        {
            Ui.Click(form, "Next >");
            Ui.Find<TextBox>(form, "textBoxViewName").Text = "V";
            Ui.Click(form, "Next >");
        }

        [Fact]
        public void AddNewViewCreatesTheView()
        {
            using (TestDatabase db = Database())
            {
                List<string> seen = Ui.Run(() => db.Execute(CommonDataViewCommands.cmdidAddNewView, DataViewHierarchyAccessor.RootItemId), form =>
                {
                    // Any other form that shows up is closed so the run can go on.
                    if (!(form is AddViewWizard)) { form.Close(); return; }
                    ToSelectTables(form);
                    Pick(form, "treeViewTableColumns", "buttonSelectTables", "A", null);
                    Pick(form, "treeViewTableColumns", "buttonSelectTables", "B", "w");
                    Ui.Click(form, "Next >");
                    // Finish is queued with BeginInvoke so that it runs after the handler returns
                    // and the timer resumes, ready for any form Finish raises.
                    form.BeginInvoke((MethodInvoker)(() => Ui.Click(form, "Finish")));
                });
                // Only the wizard itself appeared, meaning no message box was raised.
                Assert.Single(seen);
                db.Node("V");
                DbCommand command = ((DbConnection)db.Connection.ConnectionSupport.ProviderObject).CreateCommand();
                command.CommandText = "SELECT * FROM V";
                using (DbDataReader reader = command.ExecuteReader())
                {
                    Assert.True(reader.Read());
                    // Picking all of A gives x and y, and picking only w from B adds one column.
                    // The integer comes back as a long.
                    Assert.Equal(new object[] { 1L, "a", "b" }, new object[] { reader[0], reader[1], reader[2] });
                    Assert.False(reader.Read());
                }
            }
        }

        [Fact]
        public void TheStatementQualifiesEachColumnAndListsEachTable()
        {
            TableForView a = new TableForView { TableName = "A" };
            a.AddColumn("x");
            a.AddColumn("y");
            TableForView b = new TableForView { TableName = "B\"2" };
            b.AddColumn("w");
            View view = new View { ViewName = "V", SelectedTables = new List<TableForView> { a } };
            // Every identifier is double-quoted, with an embedded quote doubled (B"2 becomes
            // "B""2"). Newlines are normalized so the comparison does not depend on the platform.
            Assert.Equal("CREATE VIEW \"V\" AS\nSELECT \"A\".\"x\", \"A\".\"y\"\nFROM \"A\"", ReviewSqlView.GetCreateViewSql(view).Replace(System.Environment.NewLine, "\n"));
            view.SelectedTables.Add(b);
            Assert.Equal("CREATE VIEW \"V\" AS\nSELECT \"A\".\"x\", \"A\".\"y\", \"B\"\"2\".\"w\"\nFROM \"A\", \"B\"\"2\"", ReviewSqlView.GetCreateViewSql(view).Replace(System.Environment.NewLine, "\n"));
        }

        [Fact]
        public void SelectTablesNeedsAChoiceAndDropsATableWithItsLastColumn()
        {
            using (TestDatabase db = Database())
            {
                Ui.Run(() => new AddViewWizard("Pervasive", db.Accessor, DataViewHierarchyAccessor.RootItemId).ShowDialog(), form =>
                {
                    ToSelectTables(form);
                    Button next = Ui.Find<Button>(form, "next");
                    TreeView chosen = Ui.Find<TreeView>(form, "treeViewSelectedColumns");
                    // With nothing chosen, Next stays disabled.
                    Assert.False(next.Enabled);
                    Pick(form, "treeViewTableColumns", "buttonSelectTables", "B", "z");
                    Pick(form, "treeViewTableColumns", "buttonSelectTables", "B", "w");
                    Assert.True(next.Enabled);
                    chosen.Nodes[0].Expand();
                    // Index 1 under B is w, so removing it should leave only z.
                    chosen.SelectedNode = chosen.Nodes[0].Nodes[1];
                    Ui.Find<Button>(form, "buttonRemoveSelection").PerformClick();
                    Assert.Equal(new[] { "z" }, chosen.Nodes[0].Nodes.Cast<TreeNode>().Select(n => n.Text));
                    chosen.SelectedNode = chosen.Nodes[0].Nodes[0];
                    Ui.Find<Button>(form, "buttonRemoveSelection").PerformClick();
                    // Removing the table's last column also removes the table node, which disables
                    // Next again.
                    Assert.Empty(chosen.Nodes);
                    Assert.False(next.Enabled);
                    Ui.Click(form, "Cancel");
                });
            }
        }
    }
}
