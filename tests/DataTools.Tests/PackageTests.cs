/*
 * Loads the package into a hand-built service provider and checks its registration keys and about
 * strings. It also checks its object factory, its tuning menu item and how it fills the toolbox.
 * Further facts cover the data view command bindings, and how commands react to a confirmation, a
 * closed connection and an internal failure. Message boxes are answered by reading their text
 * through reflection and clicking a button, and the recorded texts are compared with the resource
 * strings. Log checks read the Application event log, whose location the static constructor sets
 * before any fact runs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Diagnostics;
using System.Drawing.Design;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Linq;
using BRASARIX.VisualStudio.DataTools.Brasarix;
using BRASARIX.VisualStudio.DataTools.Common;
using BRASARIX.VisualStudio.DataTools.Wizards;
using Microsoft.VisualStudio.Data;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Host;
using Microsoft.VisualStudio.Shell.Interop;
using Xunit;

namespace DataTools.Tests
{
    /// <summary>
    /// The package hosted as the Server Explorer example hosts it: registered, sited, asked for its
    /// toolbox items, and sent its commands on the SQLite stand-in.
    /// </summary>
    public class PackageTests
    {
        /// <summary>
        /// A static constructor runs once, before the first fact in this class, so the log location
        /// is fixed before the package can write an entry.
        /// </summary>
        static PackageTests()
        {
            // Mono's event log writes nowhere unless told where; it reads this on each use.
            Environment.SetEnvironmentVariable("MONO_EVENTLOG_TYPE", "local:" + Path.Combine(Path.GetTempPath(), "datatools-eventlog"));
        }

        /// <summary>
        /// Registers the resource manager, the DTE object and the given toolbox on a fresh provider
        /// before SetSite, so the services are present when the sited package looks them up.
        /// </summary>
        private static DataPackage Load(HostToolboxService toolbox)
        {
            HostServiceProvider site = new HostServiceProvider();
            site.AddService(typeof(SVsResourceManager), new HostResourceManager(typeof(DataPackage).Assembly));
            site.AddService(typeof(EnvDTE.DTE), new HostDte("8.0"));
            site.AddService(typeof(IToolboxService), toolbox);
            DataPackage package = new DataPackage();
            package.SetSite(site);
            return package;
        }

        // Mono's message box draws its text instead of holding it in a control.
        private static void Answer(Form box, string button, List<string> texts)
        {
            // The text is recorded before the button is clicked, while the box is still open.
            texts.Add((string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box));
            Ui.Click(box, button);
        }

        /// <summary>
        /// Reads the whole Application log on each call and keeps entries from the package's source
        /// whose message contains the text. Callers compare counts taken before and after, because
        /// entries from earlier runs may already be there.
        /// </summary>
        private static IEnumerable<EventLogEntry> Logged(string text)
        {
            return new EventLog("Application").Entries.Cast<EventLogEntry>()
                .Where(e => e.Source == CommonUtility.EventLogSource && e.Message.Contains(text));
        }

        [Fact]
        public void RegistrationWritesTheProviderAndDataSourceKeysAndUnregisterRemovesThem()
        {
            RecordingRegistrationContext context = new RecordingRegistrationContext();
            // Passing true also collects registration attributes declared on base classes.
            RegistrationAttribute[] attributes = (RegistrationAttribute[])typeof(DataPackage).GetCustomAttributes(typeof(RegistrationAttribute), true);
            foreach (RegistrationAttribute attribute in attributes)
            {
                attribute.Register(context);
            }

            // Looks for the provider key, its factory service and the data source key as exact
            // recorded lines.
            Assert.Contains(@"[DataProviders\{7E5434A6-1D48-4ad0-9AA8-B006316EB3B3}]", context.Lines);
            Assert.Contains("FactoryService = {D11E5986-E781-4926-9368-E11C08C9EB88}", context.Lines);
            Assert.Contains(@"[DataSources\{6B976E87-6829-4f6b-AB95-ABEE8D61575A}]", context.Lines);
            foreach (RegistrationAttribute attribute in attributes)
            {
                attribute.Unregister(context);
            }
            // An empty list afterwards means each Unregister removed every line its Register
            // wrote.
            Assert.Empty(context.Lines);
        }

        [Fact]
        public void LoadedPackageOffersTheFactoryItsAboutStringsAndTheTuningMenuItem()
        {
            DataPackage package = Load(new HostToolboxService());
            string name, details, id;
            package.OfficialName(out name);
            package.ProductDetails(out details);
            package.ProductID(out id);

            Assert.Equal("Pervasive ADO.NET Data Tools", name);
            Assert.StartsWith("Visual Studio data tools for the Pervasive ADO.NET provider", details);
            // The product ID is the same string as the official name.
            Assert.Equal(name, id);
            // The factory is offered as a service under its own concrete type. Each abstract base
            // requested from it yields the matching provider subclass.
            BrasarixDataProviderObjectFactory factory = (BrasarixDataProviderObjectFactory)package.GetService(typeof(BrasarixDataProviderObjectFactory));
            Assert.IsType<BrasarixDataConnectionSupport>(factory.CreateObject(typeof(DataConnectionSupport)));
            Assert.IsType<BrasarixDataConnectionUIControl>(factory.CreateObject(typeof(DataConnectionUIControl)));
            Assert.IsType<BrasarixConnectionProperties>(factory.CreateObject(typeof(DataConnectionProperties)));
            Assert.IsType<BrasarixDataConnectionPromptDialog>(factory.CreateObject(typeof(DataConnectionPromptDialog)));

            // The menu item opens the tuning wizard with no connection; its options alone reach the template.
            OleMenuCommandService menus = (OleMenuCommandService)package.GetService(typeof(IMenuCommandService));
            // The first Next leaves the start page. The option is then set in the grid, the second
            // Next reaches the summary, and Finish closes the wizard.
            List<string> seen = Ui.Run(() => menus.GlobalInvoke(new CommandID(CommonDataViewCommands.guidVSPackageBasedProviderCmdSet, CommonDataViewCommands.cmdidTalraRaPerfTuningTools)), form =>
            {
                Ui.Click(form, "Next >");
                PerformanceTuningTests.SetOption(Ui.Find<DataGridView>(form, "gridOptions"), Constants.MaxPoolSize, "20");
                Ui.Click(form, "Next >");
                Ui.Click(form, "Finish");
            });
            Assert.Single(seen);
            // With no connection, the stored connection string is empty and Concatenate holds only
            // the options, with no leading separator.
            Assert.Equal(string.Empty, IWizardImplementation.ConnectionString);
            Assert.Equal("Max Pool Size=20", IWizardImplementation.Concatenate);
        }

        [Fact]
        public void ToolboxLogsAMissingProviderAndIsFilledFromTheResolvedOne()
        {
            HostToolboxService toolbox = new HostToolboxService();
            DataPackage package = Load(toolbox);
            // Counting first makes the check independent of entries left by earlier runs.
            // Initializing while the provider assembly can't be loaded must leave the tab empty
            // and add exactly one entry naming that assembly.
            int logged = Logged("Pervasive.Data.SqlClient").Count();
            package.RaiseToolboxInitialized();
            Assert.Empty(toolbox.GetToolboxItems("Pervasive ADO.NET Provider"));
            Assert.Equal(logged + 1, Logged("Pervasive.Data.SqlClient").Count());

            // Maps the provider's assembly name to the test assembly that holds the two component
            // types. The handler is removed in finally so later facts can't resolve the name.
            ResolveEventHandler resolve = (sender, e) =>
                new AssemblyName(e.Name).Name == "Pervasive.Data.SqlClient" ? typeof(PervasiveProvider.StandInConnection).Assembly : null;
            AppDomain.CurrentDomain.AssemblyResolve += resolve;
            try
            {
                package.RaiseToolboxUpgraded();
            }
            finally
            {
                AppDomain.CurrentDomain.AssemblyResolve -= resolve;
            }
            // After the upgrade, the tab holds those two types. They are compared sorted by type
            // name because the order they are added in isn't fixed.
            Assert.Equal(new[] { "PervasiveProvider.StandInCommand", "PervasiveProvider.StandInConnection" },
                toolbox.GetToolboxItems("Pervasive ADO.NET Provider").Cast<ToolboxItem>().Select(i => i.TypeName).OrderBy(n => n));
        }

        [Fact]
        public void CommandsBoundInTheDataViewsAreSupportedVisibleAndEnabled()
        {
            Load(new HostToolboxService());
            using (TestDatabase db = new TestDatabase("CREATE TABLE t (a INT)"))
            {
                // Both descriptions are parsed as XML; the objects description must name the root
                // enumerator as an implementation type.
                XDocument views = XDocument.Load(((DataViewSupport)db.Connection.ConnectionSupport.GetService(typeof(DataViewSupport))).GetDataViews());
                XDocument objects = XDocument.Load(((DataObjectSupport)db.Connection.ConnectionSupport.GetService(typeof(DataObjectSupport))).GetDataObjects());
                Assert.Contains(objects.Descendants(), e => (string)e.Attribute("implementationType") == typeof(BrasarixRootObjectEnumerator).FullName);

                // Only bindings handled by the common handler are checked. There must be eleven,
                // and each is reported by its name if it isn't supported, visible and enabled for
                // table t.
                List<XElement> bindings = views.Descendants("CommandBinding").Where(b => (string)b.Attribute("handler") == typeof(CommonDataViewCommandHandler).FullName).ToList();
                Assert.Equal(11, bindings.Count);
                foreach (XElement binding in bindings)
                {
                    // A fresh handler for each binding keeps one status query from affecting the
                    // next.
                    CommonDataViewCommandHandler handler = new CommonDataViewCommandHandler { DataViewHierarchyAccessor = db.Accessor };
                    OleCommand command = new OleCommand(new Guid((string)binding.Attribute("guid")), (int)binding.Attribute("cmdid"));
                    OleCommandStatus status = handler.GetCommandStatus(new[] { db.Node("t") }, command, OleCommandTextType.None, new OleCommandStatus());
                    Assert.True(status.Supported && status.Visible && status.Enabled, (string)binding.Attribute("name"));
                }
            }
        }

        [Fact]
        public void DropTableAndDropViewConfirmedDropTheObjectAndItsNode()
        {
            using (TestDatabase db = new TestDatabase("CREATE TABLE t (a INT)", "CREATE VIEW v AS SELECT a FROM t"))
            {
                // Both node ids are taken before anything is dropped. The view, which reads from
                // t, is dropped before the table.
                int view = db.Node("v");
                int table = db.Node("t");
                List<string> texts = new List<string>();
                // Each drop first shows a confirmation answered with Yes, so texts holds the view
                // warning and then the table warning.
                Ui.Run(() => db.Execute(CommonDataViewCommands.cmdidDropView, view), f => Answer(f, "Yes", texts));
                Ui.Run(() => db.Execute(CommonDataViewCommands.cmdidDropTable, table), f => Answer(f, "Yes", texts));

                Assert.Equal(new[] { Resources.DropView_WarningMessage, Resources.DropTable_WarningMessage }, texts);
                // Both the hierarchy nodes and the table itself must be gone, and the schema query
                // finds no tables left.
                Assert.DoesNotContain(view, db.Accessor.ItemIds);
                Assert.DoesNotContain(table, db.Accessor.ItemIds);
                Assert.Equal(0, db.Schema("Tables").Rows.Count);
            }
        }

        [Fact]
        public void ACommandOnAClosedConnectionShowsTheClosedConnectionError()
        {
            using (TestDatabase db = new TestDatabase("CREATE TABLE t (a INT)"))
            {
                int table = db.Node("t");
                // The node id is taken while the connection is still open; closing afterwards
                // leaves the node in the hierarchy.
                db.Connection.Close();
                List<string> texts = new List<string>();
                object result = null;
                Ui.Run(() => result = db.Execute(CommonDataViewCommands.cmdidDropTable, table), f => Answer(f, "OK", texts));

                // Only the closed-connection message appears. The command returns null and the
                // node stays, since nothing was dropped.
                Assert.Equal(Resources.ClosedConnection_Error, Assert.Single(texts));
                Assert.Null(result);
                Assert.Contains(table, db.Accessor.ItemIds);
            }
        }

        [Fact]
        public void AFailureInsideACommandShowsTheInternalErrorAndIsLogged()
        {
            using (TestDatabase db = new TestDatabase())
            {
                List<string> texts = new List<string>();
                object result = null;
                // No node was looked up for id 999, and the command fails inside with a
                // NullReferenceException. It shows the internal error, and the text it returns
                // names the exception.
                Ui.Run(() => result = db.Execute(CommonDataViewCommands.cmdidDropTable, 999), f => Answer(f, "OK", texts));

                Assert.Equal(Resources.InternalError, Assert.Single(texts));
                Assert.Contains("NullReferenceException", (string)result);
                // That returned text is also the message of an Error entry in the event log.
                Assert.Contains(Logged((string)result), e => e.EntryType == EventLogEntryType.Error);
            }
        }
    }
}
