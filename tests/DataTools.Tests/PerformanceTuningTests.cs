/*
 * Runs the performance tuning wizard from the root node, edits options in its grid, and reads the
 * summary text. It then checks that the template wizard's RunStarted puts the same options and the
 * connection's string into the project template replacements.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using BRASARIX.VisualStudio.DataTools.Common;
using BRASARIX.VisualStudio.DataTools.Wizards;
using Microsoft.VisualStudio.Data;
using Xunit;

namespace DataTools.Tests
{
    public class PerformanceTuningTests
    {
        /// <summary>
        /// Sets the value cell of every row whose first cell equals the keyword; with no matching
        /// row the grid is left unchanged.
        /// </summary>
        internal static void SetOption(DataGridView grid, string keyword, object value)
        {
            foreach (DataGridViewRow row in grid.Rows)
            {
                if ((string)row.Cells[0].Value == keyword)
                {
                    row.Cells[1].Value = value;
                }
            }
        }

        [Fact]
        public void TunedOptionsReachTheProjectTemplate()
        {
            using (TestDatabase db = new TestDatabase())
            {
                string options = null;
                Ui.Run(() => db.Execute(CommonDataViewCommands.cmdidPerformanceTuning, DataViewHierarchyAccessor.RootItemId), form =>
                {
                    Ui.Click(form, "Next >");
                    DataGridView grid = Ui.Find<DataGridView>(form, "gridOptions");
                    // Pooling is set and then cleared, so it drops out of the result. The summary
                    // lists Max Pool Size before Wire Protocol Mode, although they were set in the
                    // other order, so its order doesn't follow the order of edits.
                    SetOption(grid, Constants.WireProtocolMode, Constants.Direct);
                    SetOption(grid, Constants.Pooling, "false");
                    SetOption(grid, Constants.MaxPoolSize, "50");
                    SetOption(grid, Constants.Pooling, "");
                    Ui.Click(form, "Next >");
                    options = Ui.Find<TextBox>(form, "textBoxOptions").Text;
                    Ui.Click(form, "Finish");
                });
                Assert.Equal("Max Pool Size=50;Wire Protocol Mode=Direct", options);

                Dictionary<string, string> replacements = new Dictionary<string, string>();
                // RunStarted gets only the dictionary, yet fills it from what the wizard stored:
                // the options alone, the connection string, and both joined with a semicolon.
                new IWizardImplementation().RunStarted(null, replacements, default(Microsoft.VisualStudio.TemplateWizard.WizardRunKind), null);
                string connectionString = db.Connection.ConnectionSupport.ConnectionString;
                Assert.Equal(options, replacements["$GeneratedPerfWizardOptions$"]);
                Assert.Equal(connectionString, replacements["$ConnectionString$"]);
                Assert.Equal(connectionString + ";" + options, replacements["$Concatenate$"]);
            }
        }
    }
}
