/*
 * Checks the base wizard's step navigation with three minimal steps, and checks the Table model's
 * loaded copy. Step adds its name to a shared log each time it is shown, so the log records the
 * order in which steps were visited. Wizard registers the three steps in its LoadSteps handler and
 * starts at one. A null next step means finish.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using BRASARIX.VisualStudio.DataTools.WizardFramework;
using BRASARIX.VisualStudio.DataTools.Wizards;
using Xunit;

namespace DataTools.Tests
{
    public class WizardFrameworkTests
    {
        private class Step : BaseStep
        {
            internal readonly List<string> Log;

            internal Step(List<string> log, string previous, string next)
            {
                Log = log;
                PreviousStep = previous;
                // A null next step becomes FinishStep, which makes three the last step.
                NextStep = next ?? FinishStep;
            }

            protected override void OnLoad(System.EventArgs e)
            {
                base.OnLoad(e);
                // The title is set from Name on load, so the title label shows which step is
                // current.
                StepTitle = Name;
            }

            protected override void OnShowStep(ShowStepEventArgs e)
            {
                base.OnShowStep(e);
                Log.Add(Name);
            }
        }

        private static BaseWizard Wizard(List<string> log)
        {
            BaseWizard wizard = new BaseWizard("Pervasive", null);
            wizard.FirstStepName = "one";
            wizard.LoadSteps += (s, e) =>
            {
                wizard.AddStep("one", new Step(log, null, "two") { Name = "one" });
                wizard.AddStep("two", new Step(log, "one", "three") { Name = "two" });
                wizard.AddStep("three", new Step(log, "two", null) { Name = "three" });
            };
            return wizard;
        }

        [Fact]
        public void NextBackAndFinishWalkTheSteps()
        {
            List<string> log = new List<string>();
            BaseWizard wizard = Wizard(log);
            DialogResult result = DialogResult.None;
            Ui.Run(() => result = wizard.ShowDialog(), form =>
            {
                // Back is disabled on the first step.
                Assert.False(Ui.Find<Button>(form, "back").Enabled);
                Ui.Click(form, "Next >");
                Ui.Click(form, "< Back");
                Ui.Click(form, "Next >");
                Assert.Equal("two", Ui.Find<Label>(form, "labelTitle").Text);
                Ui.Click(form, "Next >");
                Ui.Click(form, "Finish");
            });
            Assert.Equal(DialogResult.OK, result);
            // Going back to one and forward again shows each step a second time, so one and two
            // each appear twice in the log.
            Assert.Equal(new[] { "one", "two", "one", "two", "three" }, log);
        }

        [Fact]
        public void CancelClosesTheWizard()
        {
            List<string> log = new List<string>();
            DialogResult result = DialogResult.None;
            Ui.Run(() => result = Wizard(log).ShowDialog(), form => Ui.Click(form, "Cancel"));
            Assert.Equal(DialogResult.Cancel, result);
            // Cancelling on the first step shows no other step.
            Assert.Equal(new[] { "one" }, log);
        }

        [Fact]
        public void TableCopyKeepsTheLoadedState()
        {
            Table table = new Table(WizardState.Edit);
            Column id = new Column { ColumnName = "Id", IsAllowNull = false, State = StateOfObject.Existing };
            Column name = new Column { ColumnName = "Name", State = StateOfObject.Existing };
            table.AddColumn(id);
            table.AddColumn(name);
            table.PrimaryKeyDetail.PrimaryKeyName = "PK";
            table.PrimaryKeyDetail.ColumnNames.Add(id);
            // MaintainCopy snapshots the table at this point. The removal, nullability change and
            // added column that follow must not reach LoadedCopy.
            table.MaintainCopy();

            table.RemoveColumn(id);
            name.IsAllowNull = false;
            table.AddColumn(new Column { ColumnName = "Total" });

            Table copy = table.LoadedCopy;
            Assert.Equal(new[] { "Id", "Name" }, copy.ColumnList.ConvertAll(c => c.ColumnName));
            Assert.True(copy.ColumnList[1].IsAllowNull);
            // The copy's primary key refers to the copy's own Id column object, not the live one.
            Assert.Same(copy.ColumnList[0], copy.PrimaryKeyDetail.ColumnNames[0]);
            // Removing Id from the live table also removed it from the live primary key.
            Assert.Empty(table.PrimaryKeyDetail.ColumnNames);
        }
    }
}
