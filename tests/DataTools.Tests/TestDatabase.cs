/*
 * Gives each test a fresh database file opened through the package's connection support. The
 * constructor opens the DataConnection and runs the given statements in order. Only then does it
 * load the hierarchy accessor, so the nodes reflect those statements. Node, Execute and Schema all
 * work through this one connection and accessor. Dispose closes the connection before deleting the
 * file.
 */
using System;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Linq;
using BRASARIX.VisualStudio.DataTools.Brasarix;
using BRASARIX.VisualStudio.DataTools.Common;
using Microsoft.VisualStudio.Data;

namespace DataTools.Tests
{
    /// <summary>
    /// A fresh SQLite file behind the Pervasive stand-in, opened through the package's connection
    /// support as Server Explorer opens it, with its tables and views as nodes.
    /// </summary>
    internal sealed class TestDatabase : IDisposable
    {
        /// <summary>
        /// A new GUID per instance keeps the files of separate instances apart in the temp folder.
        /// </summary>
        internal readonly string File = Path.Combine(Path.GetTempPath(), "datatools-" + Guid.NewGuid().ToString("N") + ".db");
        internal readonly DataConnection Connection;
        internal readonly DataViewHierarchyAccessor Accessor;

        internal TestDatabase(params string[] statements)
        {
            BrasarixDataConnectionSupport support = new BrasarixDataConnectionSupport();
            support.ConnectionString = "Host=localhost;Database Name=" + File;
            Connection = new DataConnection(support);
            Connection.Open();
            foreach (string statement in statements)
            {
                Connection.Command.ExecuteWithoutResults(statement, (int)CommandType.Text, null, 0);
            }

            Accessor = new DataViewHierarchyAccessor(Connection);
            // Reload runs after the seeding statements so that their tables and views appear among
            // ItemIds.
            Accessor.Reload();
        }

        internal int Node(string name)
        {
            // Each item's name is taken from element 1 of its object identifier. First throws when
            // no item matches.
            return Accessor.ItemIds.First(id => name.Equals(Accessor.GetObjectIdentifier(id)[1]));
        }

        internal object Execute(int commandId, int itemId)
        {
            CommonDataViewCommandHandler handler = new CommonDataViewCommandHandler();
            handler.DataViewHierarchyAccessor = Accessor;
            // Runs the command the way the data view would, with default execution options, on the
            // given item.
            return handler.ExecuteCommand(itemId, new OleCommand(CommonDataViewCommands.guidVSPackageBasedProviderCmdSet, commandId), OleCommandExecutionOption.DoDefault, null);
        }

        internal DataTable Schema(string collection, params string[] restrictions)
        {
            return ((DbConnection)Connection.ConnectionSupport.ProviderObject).GetSchema(collection, restrictions);
        }

        public void Dispose()
        {
            // The connection is closed first so that the file can be deleted.
            Connection.Close();
            System.IO.File.Delete(File);
        }
    }
}
