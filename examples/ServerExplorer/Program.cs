// Plays Visual Studio's part for the data tools package, over the Visual Studio stand-in and the
// SQLite stand-in of the Pervasive provider: registers the package, loads it, asks its provider
// object factory for the connection objects, reads its XML resources and sends Server Explorer's
// commands to the command handler they name. The package's own types are reached only as the host
// reaches them: by the GUIDs and type names that its registration and resources give.
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Data.Common;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Design;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml.Linq;
using Microsoft.VisualStudio.Data;
using Microsoft.VisualStudio.Data.AdoDotNet;
using Microsoft.VisualStudio.Shell;
using Microsoft.VisualStudio.Shell.Host;
using Microsoft.VisualStudio.Shell.Interop;
using Microsoft.VisualStudio.TemplateWizard;

namespace ServerExplorer
{
    /// <summary>
    /// The package and the accessor are built on first use and kept for the whole run, so a list
    /// such as connect,DropTable,status loads the package and opens the connection only once.
    /// </summary>
    internal static class Program
    {
        private const string Usage =
            "ServerExplorer.exe <command>[,<command>...] [connection string] [table or view] [--no-provider]\n" +
            "commands: register unregister about menu toolbox toolbox-upgrade connect status CreateTable OpenDefinition\n" +
            "          UpdateDefinition CopyDefinition DropTable AddNewView DropView PerformanceTuning template";

        // The package's GUID, and the menu command that its command table places in the Tools menu.
        private static readonly Guid PackageGuid = new Guid("3CC034B4-C158-41f3-9912-C958D51502C4");
        /// <summary>
        /// The menu command calls GlobalInvoke on this command group GUID and id, and reports
        /// whether the package's menu service ran it.
        /// </summary>
        private static readonly CommandID PerfTuningToolsCommand = new CommandID(new Guid("413E43A5-EC5E-4930-BA97-2A27DCB49EEA"), 290);
        /// <summary>
        /// FillToolbox prints only the items under this tab name, so the package has to add its
        /// toolbox items under exactly this name for them to be listed.
        /// </summary>
        private const string ToolboxTab = "Pervasive ADO.NET Provider";
        /// <summary>
        /// At the end of Main, only Application log entries with this source are echoed.
        /// </summary>
        private const string EventLogSource = "BRASARIX.VisualStudio.DataTools";

        /// <summary>
        /// The package is loaded by path from the executable's directory and reached only by
        /// reflection. If the DLL is missing, the type initializer fails before Main runs.
        /// </summary>
        private static readonly Assembly PackageAssembly =
            Assembly.LoadFrom(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "BRASARIX.VisualStudio.DataTools.dll"));
        /// <summary>
        /// There is one instance, given to the package's site so the package can add items to it,
        /// and read back by FillToolbox.
        /// </summary>
        private static readonly HostToolboxService Toolbox = new HostToolboxService();
        private static Package package;
        /// <summary>
        /// This is set only by a successful Connect. DataViews, PrintNodes, Node and Handler all
        /// read it, so they need Connect to have succeeded first.
        /// </summary>
        private static DataViewHierarchyAccessor accessor;

        /// <summary>
        /// Main returns 1 with the usage text when no command is given. It returns 2 at the first
        /// unknown command, which skips the remaining commands and the event log echo. Otherwise it
        /// returns 0.
        /// </summary>
        [STAThread]
        private static int Main(string[] args)
        {
            // The flag may appear in any position. It is removed before the positional arguments
            // are read, so the connection string and object name stay at indexes 1 and 2.
            bool noProvider = args.Contains("--no-provider");
            args = args.Where(a => a != "--no-provider").ToArray();
            if (args.Length == 0)
            {
                Console.WriteLine(Usage);
                return 1;
            }

            // The existing entries are counted so that only entries written during this run are
            // printed at the end.
            int logged = EventLogEntries().Count;
            // When no connection string is given, Connect shows the Add Connection dialog built
            // from the provider's own UI control.
            string connectionString = args.Length > 1 ? args[1] : null;
            string objectName = args.Length > 2 ? args[2] : null;
            // The commands run in the order given. For example, "register,connect" prints the
            // registration record and then the connection tree.
            foreach (string command in args[0].Split(','))
            {
                switch (command)
                {
                    case "register":
                        Console.WriteLine(Register());
                        break;
                    case "unregister":
                        Unregister();
                        break;
                    case "about":
                        About();
                        break;
                    case "menu":
                        // The cast assumes that the sited package serves its menu commands through
                        // an OleMenuCommandService.
                        OleMenuCommandService menus = (OleMenuCommandService)LoadPackage().GetService(typeof(IMenuCommandService));
                        Console.WriteLine("Performance Tuning tools: " + (menus.GlobalInvoke(PerfTuningToolsCommand) ? "invoked" : "not found"));
                        break;
                    case "toolbox":
                    case "toolbox-upgrade":
                        // "toolbox" raises the package's toolbox-initialized event and
                        // "toolbox-upgrade" raises its toolbox-upgraded event.
                        FillToolbox(command == "toolbox", noProvider);
                        break;
                    case "template":
                        Template();
                        break;
                    case "connect":
                        if (Connect(connectionString) != null)
                        {
                            PrintNodes();
                        }
                        break;
                    case "status":
                        if (Connect(connectionString) != null)
                        {
                            Status(objectName);
                        }
                        break;
                    // Any other name is looked up among the CommandBinding elements of the
                    // provider's data view XML, so the accepted command names are the ones that
                    // XML defines. If the connection fails, the command is skipped and the rest
                    // still run.
                    default:
                        if (Connect(connectionString) == null)
                        {
                            break;
                        }
                        XElement binding = Elements(DataViews(), "CommandBinding").FirstOrDefault(b => (string)b.Attribute("name") == command);
                        if (binding == null)
                        {
                            Console.WriteLine("unknown command: " + command + "\n" + Usage);
                            return 2;
                        }
                        Send(binding, objectName);
                        // The tree is printed again after the command so that its effect, such as
                        // a created or dropped table, shows up.
                        PrintNodes();
                        break;
                }
            }

            // Only entries beyond the starting count that carry the package's source are printed,
            // and only the first line of each message.
            foreach (EventLogEntry entry in EventLogEntries().Skip(logged).Where(e => e.Source == EventLogSource))
            {
                Console.WriteLine("event log: " + entry.EntryType + ": " + entry.Message.Split('\n')[0]);
            }
            return 0;
        }

        // Runs every registration attribute of the package against a recording context.
        private static RecordingRegistrationContext Register()
        {
            // Each registration attribute writes its keys and values into the recording context.
            // Connect later reads the FactoryService line from a fresh record made the same way.
            RecordingRegistrationContext context = new RecordingRegistrationContext();
            foreach (RegistrationAttribute attribute in PackageType().GetCustomAttributes(typeof(RegistrationAttribute), true))
            {
                attribute.Register(context);
            }
            return context;
        }

        /// <summary>
        /// The package is registered first so the context holds its keys, then each attribute
        /// unregisters against that same context. Key lines (starting with "[") present before and
        /// gone after are reported as removed, and whatever remains is printed.
        /// </summary>
        private static void Unregister()
        {
            RecordingRegistrationContext context = Register();
            List<string> keys = context.Lines.Where(l => l.StartsWith("[")).ToList();
            foreach (RegistrationAttribute attribute in PackageType().GetCustomAttributes(typeof(RegistrationAttribute), true))
            {
                attribute.Unregister(context);
            }
            foreach (string key in keys.Except(context.Lines))
            {
                Console.WriteLine("removed " + key);
            }
            Console.WriteLine("left: " + (context.Lines.Any() ? context.ToString() : "no keys"));
        }

        private static Type PackageType()
        {
            // The package type is found by its Guid, not by its name. First throws if no type
            // carries PackageGuid.
            return PackageAssembly.GetTypes().First(t => t.GUID == PackageGuid);
        }

        // Creates the package and sites it, which runs its Initialize.
        private static Package LoadPackage()
        {
            // Only the first call builds the site. The services are added before SetSite because
            // SetSite runs the package's Initialize, which can ask for them.
            if (package == null)
            {
                HostServiceProvider site = new HostServiceProvider();
                site.AddService(typeof(SVsResourceManager), new HostResourceManager(PackageAssembly));
                site.AddService(typeof(EnvDTE.DTE), new HostDte("8.0"));
                site.AddService(typeof(IToolboxService), Toolbox);
                package = (Package)Activator.CreateInstance(PackageType());
                package.SetSite(site);
            }
            return package;
        }

        private static void About()
        {
            // The cast requires the package object itself to implement IVsInstalledProduct. The
            // icon and splash ids are printed as numbers, not loaded.
            IVsInstalledProduct product = (IVsInstalledProduct)LoadPackage();
            string name, details, id;
            uint icon, splash;
            product.OfficialName(out name);
            product.ProductDetails(out details);
            product.ProductID(out id);
            product.IdIcoLogoForAboutbox(out icon);
            product.IdBmpSplash(out splash);
            Console.WriteLine("OfficialName: " + name + "\nProductDetails: " + details + "\nProductID: " + id + "\nicon: " + icon + ", splash: " + splash);
        }

        private static void FillToolbox(bool initialized, bool noProvider)
        {
            // A machine with the provider installed finds its assembly; here that is the stand-in.
            if (!noProvider)
            {
                AppDomain.CurrentDomain.AssemblyResolve += (sender, e) =>
                    new AssemblyName(e.Name).Name == "Pervasive.Data.SqlClient" ? typeof(PervasiveProvider.StandInProviderFactory).Assembly : null;
            }
            if (initialized)
            {
                LoadPackage().RaiseToolboxInitialized();
            }
            else
            {
                LoadPackage().RaiseToolboxUpgraded();
            }
            Console.WriteLine(ToolboxTab + ":");
            // The items listed are the ones the package added to the shared Toolbox service while
            // handling the event raised above.
            foreach (ToolboxItem item in Toolbox.GetToolboxItems(ToolboxTab))
            {
                Console.WriteLine("  " + item.TypeName);
            }
        }

        private static void Template()
        {
            // The template wizard is run as a new-project run with no automation object and an
            // empty replacement dictionary, and every pair the wizard adds to the dictionary is
            // printed.
            IWizard wizard = (IWizard)Activator.CreateInstance(PackageAssembly.GetType("BRASARIX.VisualStudio.DataTools.Wizards.IWizardImplementation"));
            Dictionary<string, string> replacements = new Dictionary<string, string>();
            wizard.RunStarted(null, replacements, WizardRunKind.AsNewProject, new object[0]);
            foreach (KeyValuePair<string, string> pair in replacements)
            {
                Console.WriteLine(pair.Key + " = " + pair.Value);
            }
        }

        // Gets the provider object factory as the service that the registration's FactoryService
        // names, asks it for the connection objects, and opens the connection.
        private static DataViewHierarchyAccessor Connect(string connectionString)
        {
            if (accessor != null)
            {
                return accessor;
            }
            // Register runs again only to find the FactoryService line. Its value is a GUID
            // string, and the factory type is the package type whose Guid equals it. First throws
            // if either lookup fails.
            string factoryService = Register().Lines.First(l => l.StartsWith("FactoryService = ")).Substring("FactoryService = ".Length);
            Type factoryType = PackageAssembly.GetTypes().First(t => t.GUID == new Guid(factoryService));
            // The package serves the factory with the factory's own type as the service key.
            AdoDotNetProviderObjectFactory factory = (AdoDotNetProviderObjectFactory)LoadPackage().GetService(factoryType);
            DataConnectionSupport support = (DataConnectionSupport)factory.CreateObject(typeof(DataConnectionSupport));
            if (connectionString == null)
            {
                connectionString = AddConnection(
                    (DataConnectionUIControl)factory.CreateObject(typeof(DataConnectionUIControl)),
                    (DataConnectionProperties)factory.CreateObject(typeof(DataConnectionProperties)));
                if (connectionString == null)
                {
                    Console.WriteLine("Add Connection cancelled");
                    return null;
                }
            }
            support.ConnectionString = connectionString;
            // The string is parsed only to see which keys it has. "User ID=a" brings up the
            // provider's prompt dialog; "User ID=a;Password=b", or a string without User ID, does
            // not. Cancelling the prompt returns null.
            DbConnectionStringBuilder builder = new DbConnectionStringBuilder();
            builder.ConnectionString = connectionString;
            if (builder.ContainsKey("User ID") && !builder.ContainsKey("Password"))
            {
                DataConnectionPromptDialog prompt = (DataConnectionPromptDialog)factory.CreateObject(typeof(DataConnectionPromptDialog));
                if (prompt.ShowDialog(support) != DialogResult.OK)
                {
                    Console.WriteLine("Connect cancelled");
                    return null;
                }
            }
            // If Open fails, null is returned and accessor stays null, so a later command in the
            // same run tries to connect again.
            DataConnection connection = new DataConnection(support);
            try
            {
                connection.Open();
            }
            catch (Exception e)
            {
                Console.WriteLine("Connect failed: " + e.Message);
                return null;
            }
            // Later calls return this cached accessor and ignore whatever connection string they
            // are given.
            accessor = new DataViewHierarchyAccessor(connection);
            accessor.Reload();
            return accessor;
        }

        // The Add Connection dialog: the provider's control, OK enabled while the properties are complete.
        private static string AddConnection(DataConnectionUIControl control, DataConnectionProperties properties)
        {
            // The control is initialized with the properties before LoadProperties, so it fills
            // its fields from those properties.
            control.Initialize(properties);
            control.LoadProperties();
            using (Form form = new Form())
            {
                Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Enabled = properties.IsComplete };
                Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
                control.Location = new Point(8, 8);
                // The buttons sit 8 pixels below the control, aligned to its right edge. For a
                // 400x300 control placed at (8,8), Right is 408 and Bottom is 308, so OK goes to
                // (248,316) and Cancel to (333,316). With the default 23-pixel button height, the
                // client size becomes 416x347.
                ok.Location = new Point(control.Right - 160, control.Bottom + 8);
                cancel.Location = new Point(control.Right - 75, control.Bottom + 8);
                foreach (Control child in control.Controls)
                {
                    // Only the control's direct children are watched. Each text change re-checks
                    // IsComplete, so OK turns on as soon as the properties are complete.
                    child.TextChanged += (sender, e) => ok.Enabled = properties.IsComplete;
                }
                form.Controls.AddRange(new Control[] { control, ok, cancel });
                form.AcceptButton = ok;
                form.CancelButton = cancel;
                form.ClientSize = new Size(control.Right + 8, ok.Bottom + 8);
                form.FormBorderStyle = FormBorderStyle.FixedDialog;
                form.StartPosition = FormStartPosition.CenterScreen;
                form.Text = "Add Connection";
                // On OK the full connection string is returned, and on Cancel or close null is
                // returned, which Connect treats as cancelled.
                return form.ShowDialog() == DialogResult.OK ? properties.ToFullString() : null;
            }
        }

        /// <summary>
        /// Elements are matched by local name at any depth, so the XML namespace makes no
        /// difference.
        /// </summary>
        private static IEnumerable<XElement> Elements(XContainer container, string localName)
        {
            return container.Descendants().Where(e => e.Name.LocalName == localName);
        }

        /// <summary>
        /// The data view XML is read afresh on every call, and the stream is disposed once it has
        /// been loaded.
        /// </summary>
        private static XDocument DataViews()
        {
            DataViewSupport views = (DataViewSupport)accessor.Connection.ConnectionSupport.GetService(typeof(DataViewSupport));
            using (Stream stream = views.GetDataViews())
            {
                return XDocument.Load(stream);
            }
        }

        // The connection node labelled from the root object, then each folder with its nodes.
        private static void PrintNodes()
        {
            DataObjectSupport objects = (DataObjectSupport)accessor.Connection.ConnectionSupport.GetService(typeof(DataObjectSupport));
            XDocument objectTypes;
            using (Stream stream = objects.GetDataObjects())
            {
                objectTypes = XDocument.Load(stream);
            }
            // The enumerator is the DataObjectEnumerator service named under RootType in the
            // provider's data object XML. Its implementationType is created from the package
            // assembly and given the open connection.
            XElement service = Elements(Elements(objectTypes, "RootType").First(), "Service").First(s => (string)s.Attribute("type") == "DataObjectEnumerator");
            DataObjectEnumerator enumerator = (DataObjectEnumerator)Activator.CreateInstance(PackageAssembly.GetType((string)service.Attribute("implementationType")));
            enumerator.Connection = accessor.Connection;
            DataReader root = enumerator.EnumerateObjects(string.Empty, null, null, null, null);
            // Only the first row is read, and it supplies the values for the connection node's
            // label.
            root.Read();

            XElement connectionNode = Elements(DataViews(), "ConnectionNode").First();
            string label = connectionNode.Elements().First(e => e.Name.LocalName == "DisplayName").Value;
            // Each {Root.Name} placeholder in the DisplayName is replaced by root.GetItem("Name")
            // converted to a string. Text outside the placeholders is kept as it is.
            Console.WriteLine(Regex.Replace(label, @"\{Root\.(\w+)\}", m => Convert.ToString(root.GetItem(m.Groups[1].Value))));
            foreach (XElement folder in Elements(connectionNode, "StaticNode"))
            {
                Console.WriteLine("  " + folder.Elements().First(e => e.Name.LocalName == "DisplayName").Value);
                // Under each static folder, the nodes listed are those whose node type equals the
                // type of the folder's Selection.
                string type = (string)Elements(folder, "Selection").First().Attribute("type");
                foreach (int itemId in accessor.ItemIds.Where(i => accessor.GetNodeType(i) == type))
                {
                    // The second identifier part is printed as the object's name, and Node matches
                    // objects by the same part.
                    Console.WriteLine("    " + accessor.GetObjectIdentifier(itemId)[1]);
                }
            }
        }

        // The node of the named table or view, else the connection node.
        private static int Node(string objectName)
        {
            // A null object name selects the connection node. Otherwise the match is a
            // case-sensitive Equals on the second identifier part, and First throws when no node
            // matches.
            return objectName == null
                ? DataViewHierarchyAccessor.RootItemId
                : accessor.ItemIds.First(i => objectName.Equals(accessor.GetObjectIdentifier(i)[1]));
        }

        private static OleCommand Command(XElement binding)
        {
            // int.Parse reads cmdid as a plain decimal integer.
            return new OleCommand(new Guid((string)binding.Attribute("guid")), int.Parse((string)binding.Attribute("cmdid")));
        }

        // The binding's handler, when it is one of the package's types.
        private static DataViewCommandHandler Handler(XElement binding)
        {
            // A handler type that the package assembly does not contain is treated as one of the
            // host's built-in handlers, so it is reported and skipped.
            Type type = PackageAssembly.GetType((string)binding.Attribute("handler"));
            if (type == null)
            {
                Console.WriteLine(binding.Attribute("name").Value + ": built-in handler " + binding.Attribute("handler").Value);
                return null;
            }
            DataViewCommandHandler handler = (DataViewCommandHandler)Activator.CreateInstance(type);
            // The handler needs the accessor before it is asked about status or execution, because
            // both work on the connection's hierarchy.
            handler.DataViewHierarchyAccessor = accessor;
            return handler;
        }

        private static void Status(string objectName)
        {
            foreach (XElement binding in Elements(DataViews(), "CommandBinding"))
            {
                DataViewCommandHandler handler = Handler(binding);
                if (handler != null)
                {
                    // Each package handler is asked about the one node given, and Supported,
                    // Visible and Enabled are printed for every binding.
                    OleCommandStatus status = handler.GetCommandStatus(new[] { Node(objectName) }, Command(binding), OleCommandTextType.None, new OleCommandStatus());
                    Console.WriteLine(binding.Attribute("name").Value + ": Supported=" + status.Supported + " Visible=" + status.Visible + " Enabled=" + status.Enabled);
                }
            }
        }

        private static void Send(XElement binding, string objectName)
        {
            DataViewCommandHandler handler = Handler(binding);
            if (handler != null)
            {
                // The command is executed with the default option and no arguments, and its result
                // is printed only when it is not null.
                object result = handler.ExecuteCommand(Node(objectName), Command(binding), OleCommandExecutionOption.DoDefault, null);
                Console.WriteLine(binding.Attribute("name").Value + " done" + (result == null ? string.Empty : ": " + result));
            }
        }

        // The Application log, as the package writes to it (with MONO_EVENTLOG_TYPE set).
        private static List<EventLogEntry> EventLogEntries()
        {
            // When no Application log exists, an empty list is returned, so Main's starting count
            // is 0 and nothing is echoed.
            return EventLog.Exists("Application") ? new EventLog("Application").Entries.Cast<EventLogEntry>().ToList() : new List<EventLogEntry>();
        }
    }
}
