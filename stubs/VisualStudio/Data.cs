// Stand-in for Visual Studio's data designer extensibility (Microsoft.VisualStudio.Data): the base
// classes a data provider derives from, and the host's DataConnection, DataCommand and Server
// Explorer node accessor, written from the calls the data tools package makes.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.VisualStudio.Shell.Interop;

namespace Microsoft.VisualStudio.Data
{
    public abstract class DataConnectionProperties
    {
        public abstract object this[string propertyName] { get; set; }

        public virtual bool IsComplete
        {
            get { return true; }
        }

        public virtual bool EquivalentTo(DataConnectionProperties other)
        {
            return other != null && ToFullString() == other.ToFullString();
        }

        public virtual string[] GetBasicProperties()
        {
            return new string[0];
        }

        public abstract void Parse(string connectionString);

        public abstract string ToFullString();

        public abstract bool Contains(string propertyName);

        public abstract void Reset(string propertyName);
    }

    public enum DataConnectionState
    {
        Closed,
        Open,
        Broken
    }

    public abstract class DataConnectionSupport : IServiceProvider, IDisposable
    {
        // The host's connection, set by the DataConnection made over this support.
        public DataConnection Site { get; set; }

        public abstract string ConnectionString { get; set; }

        public abstract object ProviderObject { get; }

        public abstract DataConnectionState State { get; }

        public abstract bool Open(bool doPromptCheck);

        public abstract void Close();

        public object GetService(Type serviceType)
        {
            return GetServiceImpl(serviceType);
        }

        protected virtual object GetServiceImpl(Type serviceType)
        {
            return null;
        }

        public virtual void Dispose()
        {
            Close();
        }
    }

    public class DataConnectionUIControl : UserControl
    {
        public DataConnectionProperties ConnectionProperties { get; private set; }

        public virtual void Initialize(object connectionProperties)
        {
            ConnectionProperties = connectionProperties as DataConnectionProperties;
        }

        public virtual void LoadProperties()
        {
        }

        public virtual void SaveProperties()
        {
        }
    }

    public class DataConnectionPromptDialog : Form
    {
        public DataConnectionSupport ConnectionSupport { get; set; }

        public virtual DialogResult ShowDialog(DataConnectionSupport connectionSupport)
        {
            ConnectionSupport = connectionSupport;
            return ShowDialog();
        }
    }

    // The host's connection object, made over the provider's connection support.
    public class DataConnection
    {
        private DataSourceInformation sourceInformation;
        private DataObjectItemComparer objectItemComparer;
        private DataObjectIdentifierResolver objectIdentifierResolver;

        public DataConnection(DataConnectionSupport connectionSupport)
        {
            ConnectionSupport = connectionSupport;
            connectionSupport.Site = this;
        }

        public DataConnectionSupport ConnectionSupport { get; private set; }

        public DataConnectionState State
        {
            get { return ConnectionSupport.State; }
        }

        public bool Open()
        {
            return ConnectionSupport.Open(true);
        }

        public void Close()
        {
            ConnectionSupport.Close();
        }

        public DataSourceInformation SourceInformation
        {
            get
            {
                if (sourceInformation == null)
                {
                    sourceInformation = (DataSourceInformation)ConnectionSupport.GetService(typeof(DataSourceInformation));
                }
                return sourceInformation;
            }
        }

        public DataObjectItemComparer ObjectItemComparer
        {
            get
            {
                if (objectItemComparer == null)
                {
                    objectItemComparer = (DataObjectItemComparer)ConnectionSupport.GetService(typeof(DataObjectItemComparer));
                }
                return objectItemComparer;
            }
        }

        public DataObjectIdentifierResolver ObjectIdentifierResolver
        {
            get
            {
                if (objectIdentifierResolver == null)
                {
                    objectIdentifierResolver = (DataObjectIdentifierResolver)ConnectionSupport.GetService(typeof(DataObjectIdentifierResolver));
                }
                return objectIdentifierResolver;
            }
        }

        public DataCommand Command
        {
            get { return new DataCommand(this); }
        }
    }

    public class DataCommand
    {
        private readonly DataConnection connection;

        public DataCommand(DataConnection connection)
        {
            this.connection = connection;
        }

        /// <summary>
        /// Parameters here are bare values added in order with no name, type or direction, where
        /// Visual Studio's data command takes parameter objects that carry those; commandType is
        /// cast straight to CommandType.
        /// </summary>
        public void ExecuteWithoutResults(string command, int commandType, object[] parameters, int commandTimeout)
        {
            DbConnection dbConnection = (DbConnection)connection.ConnectionSupport.ProviderObject;
            using (DbCommand dbCommand = dbConnection.CreateCommand())
            {
                dbCommand.CommandText = command;
                dbCommand.CommandType = (CommandType)commandType;
                dbCommand.CommandTimeout = commandTimeout;
                if (parameters != null)
                {
                    foreach (object value in parameters)
                    {
                        DbParameter parameter = dbCommand.CreateParameter();
                        parameter.Value = value;
                        dbCommand.Parameters.Add(parameter);
                    }
                }
                dbCommand.ExecuteNonQuery();
            }
        }
    }

    public abstract class DataSourceInformation
    {
        private readonly HashSet<string> names = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, object> values = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        protected DataSourceInformation(DataConnection connection)
        {
            Connection = connection;
        }

        public DataConnection Connection { get; private set; }

        // A property added with a value answers that value; any other is retrieved on each read.
        public object this[string propertyName]
        {
            get
            {
                object value;
                if (values.TryGetValue(propertyName, out value))
                {
                    return value;
                }
                return RetrieveValue(propertyName);
            }
        }

        protected void AddProperty(string name)
        {
            names.Add(name);
        }

        protected void AddProperty(string name, object value)
        {
            names.Add(name);
            values[name] = value;
        }

        public bool Contains(string name)
        {
            return names.Contains(name);
        }

        protected virtual object RetrieveValue(string propertyName)
        {
            return null;
        }
    }

    public abstract class DataObjectIdentifierResolver
    {
        public object[] ExpandIdentifier(string typeName, object[] partialIdentifier)
        {
            return QuickExpandIdentifier(typeName, partialIdentifier);
        }

        public object[] ContractIdentifier(string typeName, object[] fullIdentifier)
        {
            return QuickContractIdentifier(typeName, fullIdentifier);
        }

        protected virtual object[] QuickExpandIdentifier(string typeName, object[] partialIdentifier)
        {
            return partialIdentifier;
        }

        protected virtual object[] QuickContractIdentifier(string typeName, object[] fullIdentifier)
        {
            return fullIdentifier;
        }
    }

    public abstract class DataObjectItemComparer
    {
        public abstract int Compare(string typeName, object[] identifier, int identifierPart, object value);
    }

    public class DataObjectSupport
    {
        private readonly string resourceName;
        private readonly Assembly assembly;

        public DataObjectSupport(string resourceName, Assembly assembly)
        {
            this.resourceName = resourceName;
            this.assembly = assembly;
        }

        public virtual Stream GetDataObjects()
        {
            return assembly.GetManifestResourceStream(resourceName + ".xml");
        }
    }

    public class DataViewSupport
    {
        private readonly string resourceName;
        private readonly Assembly assembly;

        public DataViewSupport(string resourceName, Assembly assembly)
        {
            this.resourceName = resourceName;
            this.assembly = assembly;
        }

        public virtual Stream GetDataViews()
        {
            return assembly.GetManifestResourceStream(resourceName + ".xml");
        }
    }

    public abstract class DataObjectEnumerator
    {
        public DataConnection Connection { get; set; }

        public abstract DataReader EnumerateObjects(string typeName, object[] items, object[] restrictions, string sort, object[] parameters);
    }

    public abstract class DataReader : IDisposable
    {
        public abstract bool Read();

        public abstract object GetItem(int index);

        public abstract object GetItem(string name);

        public abstract int ItemCount { get; }

        public virtual void Close()
        {
        }

        public void Dispose()
        {
            Close();
        }
    }

    public class DataViewCommandHandler
    {
        public DataViewHierarchyAccessor DataViewHierarchyAccessor { get; set; }

        public virtual OleCommandStatus GetCommandStatus(int[] itemIds, OleCommand command, OleCommandTextType textType, OleCommandStatus status)
        {
            return status;
        }

        public virtual object ExecuteCommand(int itemId, OleCommand command, OleCommandExecutionOption executionOption, object arguments)
        {
            return null;
        }
    }

    // The host's Server Explorer tree of one connection: item id 1 is the connection's root node,
    // and every table or view node maps an item id to its type name and object identifier.
    public class DataViewHierarchyAccessor
    {
        public const int RootItemId = 1;

        private readonly SortedDictionary<int, object[]> identifiers = new SortedDictionary<int, object[]>();
        private readonly Dictionary<int, string> types = new Dictionary<int, string>();
        private int nextItemId = RootItemId + 1;

        public DataViewHierarchyAccessor(DataConnection connection)
        {
            Connection = connection;
            Hierarchy = new UIHierarchy(this);
        }

        public DataConnection Connection { get; private set; }

        public IVsUIHierarchy Hierarchy { get; private set; }

        public IEnumerable<int> ItemIds
        {
            get { return identifiers.Keys; }
        }

        public int AddObjectNode(string typeName, object[] identifier)
        {
            int itemId = nextItemId++;
            identifiers[itemId] = identifier;
            types[itemId] = typeName;
            return itemId;
        }

        public object[] GetObjectIdentifier(int itemId)
        {
            if (itemId == RootItemId)
            {
                return new object[0];
            }
            object[] identifier;
            identifiers.TryGetValue(itemId, out identifier);
            return identifier;
        }

        public string GetNodeType(int itemId)
        {
            string typeName;
            types.TryGetValue(itemId, out typeName);
            return typeName;
        }

        public void DropObjectNode(int itemId)
        {
            identifiers.Remove(itemId);
            types.Remove(itemId);
        }

        // Lists the tables and views again, one node for each row of the provider's Tables schema.
        public void Reload()
        {
            // Nodes come straight from the provider's Tables schema: a VIEW row gives a View node
            // and any other row a Table node, identified by database and table name. In Visual
            // Studio the tree is built from the provider's data view definitions instead.
            identifiers.Clear();
            types.Clear();
            DbConnection dbConnection = (DbConnection)Connection.ConnectionSupport.ProviderObject;
            DataTable tables = dbConnection.GetSchema("Tables");
            foreach (DataRow row in tables.Rows)
            {
                string typeName = string.Equals(row["TABLE_TYPE"] as string, "VIEW", StringComparison.OrdinalIgnoreCase) ? "View" : "Table";
                AddObjectNode(typeName, new object[] { dbConnection.Database, row["TABLE_NAME"] });
            }
        }

        private class UIHierarchy : IVsUIHierarchy
        {
            private readonly DataViewHierarchyAccessor accessor;

            public UIHierarchy(DataViewHierarchyAccessor accessor)
            {
                this.accessor = accessor;
            }

            public int ExecCommand(uint itemid, ref Guid pguidCmdGroup, uint nCmdID, uint nCmdexecopt, IntPtr pvaIn, IntPtr pvaOut)
            {
                // Only the standard Refresh command is carried out, rebuilding the nodes through
                // Reload; every other command answers not supported, where Visual Studio's Server
                // Explorer hierarchy handles many more.
                if (pguidCmdGroup == VSConstants.GUID_VSStandardCommandSet97 && nCmdID == (uint)VSConstants.VSStd97CmdID.Refresh)
                {
                    accessor.Reload();
                    return 0;
                }
                // OLECMDERR_E_NOTSUPPORTED
                return unchecked((int)0x80040100);
            }
        }
    }

    public class OleCommand
    {
        public OleCommand(Guid groupGuid, int commandId)
        {
            GroupGuid = groupGuid;
            CommandId = commandId;
        }

        public Guid GroupGuid { get; private set; }

        public int CommandId { get; private set; }
    }

    public class OleCommandStatus
    {
        public bool Supported { get; set; }

        public bool Visible { get; set; }

        public bool Enabled { get; set; }
    }

    public enum OleCommandTextType
    {
        None,
        Name,
        Status
    }

    public enum OleCommandExecutionOption
    {
        DoDefault,
        PromptUser,
        DoNotPromptUser,
        ShowHelp
    }
}
