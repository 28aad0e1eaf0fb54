namespace BRASARIX.VisualStudio.DataTools.Common
{
    using System;
    using System.Data;
    using System.Data.Common;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Text;
    using System.Windows.Forms;
    using Microsoft.VisualStudio.Data;
    using BRASARIX.VisualStudio.DataTools.Wizards;

    /// <summary>
    /// CommonDataViewCommandHandler class
    /// </summary>
    internal class CommonDataViewCommandHandler : DataViewCommandHandler
    {
        #region Fields

        private string dataSourceProduct;

        #endregion

        /////////////////////////////////////////////////////////////////////////////
        // Override the DataViewCommandHandler methods so we can handle the commands
        // (and call the base class for those commands we don't handle)
        /////////////////////////////////////////////////////////////////////////////
        #region Public Methods

        /// <summary>
        /// GetCommandStatus.
        /// </summary>
        /// <param name="itemIds">
        /// An Array of itemId's representing the selected nodes in the server explorer.
        /// </param>
        /// <param name="command">
        /// An OleCommand that describes the command to execute.
        /// </param>
        /// <param name="textType">
        /// Whether or not text is to be set.
        /// </param>
        /// <param name="status">
        /// Command status (unused).
        /// </param>
        /// <returns>
        /// OleCommandStatus value.
        /// </returns>
        public override OleCommandStatus GetCommandStatus(int[] itemIds, OleCommand command, OleCommandTextType textType, OleCommandStatus status)
        {
            // Handle Status Request for BRASARIX Specific Commands
            if (command.GroupGuid == CommonDataViewCommands.guidVSPackageBasedProviderCmdSet)
            {
                switch (command.CommandId)
                {
                    case CommonDataViewCommands.cmdidCreateTable:
                    case CommonDataViewCommands.cmdidOpenDefinition:
                    case CommonDataViewCommands.cmdidDropTable:
                    case CommonDataViewCommands.cmdidAddNewView:
                    case CommonDataViewCommands.cmdidOpenViewDefinition:
                    case CommonDataViewCommands.cmdidDropView:
                    case CommonDataViewCommands.cmdidUpdateDefinition:    
                    case CommonDataViewCommands.cmdidCopyDefinition:
                    case CommonDataViewCommands.cmdidCopyViewDefinition:
                    case CommonDataViewCommands.cmdidUpdateViewDefinition:
                    case CommonDataViewCommands.cmdidPerformanceTuning:
                        status.Supported = true;
                        status.Visible = true;
                        status.Enabled = true;
                        break;
                    default:
                        base.GetCommandStatus(itemIds, command, textType, status);
                        break;
                }
            }
            else 
            {
                base.GetCommandStatus(itemIds, command, textType, status);
            }

            return status;
        }

        /// <summary>
        /// ExecuteCommand.
        /// </summary>
        /// <param name="itemId">
        /// The index of the target node in the server explorer.
        /// </param>
        /// <param name="command">
        /// An OleCommand that describes the command to execute.
        /// </param>
        /// <param name="executionOption">
        /// How to execute the command.
        /// </param>
        /// <param name="arguments">
        /// Command arguments.
        /// </param>
        /// <returns>
        /// Core rest of IDE.
        /// </returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Need to catch general exception to show dialog to the user")]
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "status", Justification = "Kept for debugging")]
        public override object ExecuteCommand(int itemId, OleCommand command, OleCommandExecutionOption executionOption, object arguments)
        {
            object objectOut = null;

            try
            {
                if (command.GroupGuid == CommonDataViewCommands.guidVSPackageBasedProviderCmdSet)
                {
                    DataConnection dataConn = this.DataViewHierarchyAccessor.Connection;
                    DataSourceInformation dataSourceInformation = dataConn.SourceInformation;
                    this.dataSourceProduct = dataSourceInformation ["DataSourceProduct"].ToString();

                    if (this.DataViewHierarchyAccessor.Connection.State != DataConnectionState.Open)
                    {
                        MessageBox.Show(Resources.ClosedConnection_Error, Resources.Error_title, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return objectOut;
                    }

                    switch (command.CommandId)
                    {
                        case CommonDataViewCommands.cmdidCreateTable:
                            this.CreateTable(this.DataViewHierarchyAccessor, itemId);
                            break;
                        case CommonDataViewCommands.cmdidPerformanceTuning:
                            this.PerformanceTuningWizard();
                            break;
                        case CommonDataViewCommands.cmdidOpenDefinition:
                            this.OpenTableDefinition(this.DataViewHierarchyAccessor, itemId);
                            break;
                        case CommonDataViewCommands.cmdidDropTable:
                            this.DropTable(itemId);
                            break;
                        case CommonDataViewCommands.cmdidUpdateDefinition:
                            this.UpdateTableDefinition(this.DataViewHierarchyAccessor, itemId);
                            break;
                        case CommonDataViewCommands.cmdidCopyDefinition:
                            this.CopyTableDefinition(this.DataViewHierarchyAccessor, itemId);
                            break;
                        case CommonDataViewCommands.cmdidAddNewView:
                            this.AddNewView(this.DataViewHierarchyAccessor, itemId);
                            break;
                        case CommonDataViewCommands.cmdidOpenViewDefinition:
                        case CommonDataViewCommands.cmdidUpdateViewDefinition:
                        case CommonDataViewCommands.cmdidCopyViewDefinition:
                            break;
                        case CommonDataViewCommands.cmdidDropView:
                            this.DropView(itemId);
                            break;
                        default:
                            objectOut = base.ExecuteCommand(itemId, command, executionOption, arguments);
                            break;
                    }
                }
                else
                {
                    objectOut = base.ExecuteCommand(itemId, command, executionOption, arguments);
                }
            }
            catch (Exception exception)
            {
                MessageBox.Show(Resources.InternalError, Resources.Error_title, MessageBoxButtons.OK, MessageBoxIcon.Error);
                objectOut = CommonUtility.LogErrorInEventLog(exception);
            }

            return objectOut;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Doubles the closing delimiter inside an identifier part so it can be quoted safely.
        /// </summary>
        /// <param name="part">
        /// The identifier part.
        /// </param>
        /// <param name="closingDelimiter">
        /// The closing quote character of the identifier.
        /// </param>
        /// <returns>
        /// The escaped identifier part.
        /// </returns>
        private static string EscapeIdentifier(object part, string closingDelimiter)
        {
            return part.ToString().Replace(closingDelimiter, closingDelimiter + closingDelimiter);
        }

        /// <summary>
        /// CreateTable.
        /// </summary>
        /// <param name="dataViewHierarchy">
        /// accessor object.
        /// </param>
        /// <param name="itemid">
        /// id of the selected object.
        /// </param>
        private void CreateTable(DataViewHierarchyAccessor dataViewHierarchy, int itemid)
        {
            AddTableWizard addTableWizard = new AddTableWizard(this.dataSourceProduct, dataViewHierarchy, itemid, WizardState.Create);
            addTableWizard.ShowDialog();
            addTableWizard.Dispose();
        }

        /// <summary>
        /// PerformanceTuningWizard.
        /// </summary>
        private void PerformanceTuningWizard()
        {
            PerformanceTuningWizard performanceTuningWizard = new PerformanceTuningWizard(this.dataSourceProduct, this.DataViewHierarchyAccessor);
            performanceTuningWizard.ShowDialog();
            performanceTuningWizard.Dispose();
        }

        /// <summary>
        /// OpenTableDefinition.
        /// </summary>
        /// <param name="dataViewHierarchy">
        /// accessor object.
        /// </param>
        /// <param name="itemid">
        /// id of the selected object.
        /// </param>
        private void OpenTableDefinition(DataViewHierarchyAccessor dataViewHierarchy, int itemid)
        {
            AddTableWizard addTableWizard = new AddTableWizard(this.dataSourceProduct, dataViewHierarchy, itemid, WizardState.Open);
            addTableWizard.ShowDialog();
            addTableWizard.Dispose();
        }

        /// <summary>
        /// DropView.
        /// </summary>
        /// <param name="itemId">
        /// Item identifier.
        /// </param>
        private void DropView(int itemId)
        {
            DialogResult result;
            object[] objectIdentifier = this.DataViewHierarchyAccessor.GetObjectIdentifier(itemId);
            string viewName = string.Empty;
            switch (this.dataSourceProduct)
            {
                case "Pervasive":
                    viewName = "\"" + EscapeIdentifier(objectIdentifier[1], "\"") + "\"";
                    break;
                case "Oracle":
                case "Shadow Server":
                case "DB2":
                    viewName = "\"" + EscapeIdentifier(objectIdentifier[0], "\"") + "\".\"" + EscapeIdentifier(objectIdentifier[1], "\"") + "\"";
                    break;
                case "Microsoft SQL Server":
                    viewName = "\"" + EscapeIdentifier(objectIdentifier[1], "\"") + "\"" + ".\"" + EscapeIdentifier(objectIdentifier[2], "\"") + "\"";
                    break;
                case "Sybase SQL Server":
                    viewName = "[" + EscapeIdentifier(objectIdentifier[1], "]") + "]" + ".[" + EscapeIdentifier(objectIdentifier[2], "]") + "]";
                    break;
            }

            result = MessageBox.Show(Resources.DropView_WarningMessage, Resources.Warning_Title, MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1, 0);
            if (result == DialogResult.Yes)
            {
                DataConnection connection = this.DataViewHierarchyAccessor.Connection;
                DataCommand command = connection.Command;
                
                try
                {
                    command.ExecuteWithoutResults("DROP VIEW " + viewName, (int)CommandType.Text, null, 1000);
                    this.DataViewHierarchyAccessor.DropObjectNode(itemId);
                }
                catch (DbException ex)
                {
                    MessageBox.Show(ex.Message, Resources.Error_title, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, 0);
                }
            }
        }

        /// <summary>
        /// DropTable.
        /// </summary>
        /// <param name="itemId">
        /// Item identifier.
        /// </param>
        private void DropTable(int itemId)
        {
            object[] objectIdentifier = this.DataViewHierarchyAccessor.GetObjectIdentifier(itemId);
            StringBuilder builder = new StringBuilder();
            bool useBrackets = false;
            int i;
            if (this.dataSourceProduct.Equals("Sybase SQL Server", StringComparison.InvariantCultureIgnoreCase))
            {
                useBrackets = true;
            }

            for (i = 0; i < objectIdentifier.Length; i++)
            {
                if (!useBrackets)
                {
                    builder.Append("\"");
                }
                else
                {
                    builder.Append("[");
                }

                builder.Append(EscapeIdentifier(objectIdentifier[i], useBrackets ? "]" : "\""));
                if (!useBrackets)
                {
                    builder.Append("\"");
                }
                else
                {
                    builder.Append("]");
                }

                if (i != objectIdentifier.Length - 1)
                {
                    builder.Append(".");
                }
            }

            DialogResult result = MessageBox.Show(Resources.DropTable_WarningMessage, Resources.Warning_Title, MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1, 0);
            if (result == DialogResult.Yes)
            {
                DataConnection connection = this.DataViewHierarchyAccessor.Connection;
                DataCommand command = connection.Command;
                string cmdText = string.Format(CultureInfo.InvariantCulture, "{0}{1}", "DROP TABLE ", builder);
                try
                {
                    command.ExecuteWithoutResults(cmdText, (int)CommandType.Text, null, 1000);
                    this.DataViewHierarchyAccessor.DropObjectNode(itemId);
                }
                catch (DbException ex)
                {
                    MessageBox.Show(ex.Message, Resources.Error_title, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, 0);
                }
            }
        }

        /// <summary>
        /// UpdateTableDefinition.
        /// </summary>
        /// <param name="dataViewHierarchy">
        /// accessor object.
        /// </param>
        /// <param name="itemid">
        /// id of the selected object.
        /// </param>
        private void UpdateTableDefinition(DataViewHierarchyAccessor dataViewHierarchy, int itemid)
        {
            AddTableWizard addTableWizard = new AddTableWizard(this.dataSourceProduct, dataViewHierarchy, itemid, WizardState.Edit);
            addTableWizard.ShowDialog();
            addTableWizard.Dispose();
        }

        /// <summary>
        /// CopyTableDefinition.
        /// </summary>
        /// <param name="dataViewHierarchy">
        /// accessor object.
        /// </param>
        /// <param name="itemid">
        /// id of the selected object.
        /// </param>
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "addTableWizard", Justification = "Kept for debugging")]
        private void CopyTableDefinition(DataViewHierarchyAccessor dataViewHierarchy, int itemid)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;

                Table table = Utilities.PopulateTable(
                    this.dataSourceProduct,
                    dataViewHierarchy,
                    itemid,
                    true,
                    WizardState.Create);

                AddTableWizard addTableWizard = new AddTableWizard(ProviderType.Pervasive.ToString(), dataViewHierarchy, itemid, table, WizardState.Copy);

                addTableWizard.ShowDialog();
                addTableWizard.Dispose();

                Utilities.Refresh(dataViewHierarchy, 1);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// AddNewView.
        /// </summary>
        /// <param name="dataViewHierarchy">
        /// accessor object.
        /// </param>
        /// <param name="itemid">
        /// id of the selected object.
        /// </param>
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "addViewWizard", Justification = "Kept for debugging")]
        private void AddNewView(DataViewHierarchyAccessor dataViewHierarchy, int itemid)
        {
            AddViewWizard addViewWizard = new AddViewWizard(this.dataSourceProduct, dataViewHierarchy, itemid);
            addViewWizard.ShowDialog();
            addViewWizard.Dispose();
        }

        #endregion
    }

    /// <summary>
    /// CommonDataViewCommands.
    /// </summary>
    internal static class CommonDataViewCommands
    {
        #region Constants and Fields

        /// <summary>
        /// Command to Create a new table.
        /// </summary>
        public const int cmdidCreateTable = 256;

        /// <summary>
        /// Command to tune the queries on a Database.
        /// </summary>
        public const int cmdidPerformanceTuning = 261;

        /// <summary>
        /// Command for "Open Table Definition".
        /// </summary>
        public const int cmdidOpenDefinition = 263;

        /// <summary>
        /// Command to Drop a table.
        /// </summary>
        public const int cmdidDropTable = 264;

        /// <summary>
        /// Command for "Update Table Definition".
        /// </summary>
        public const int cmdidUpdateDefinition = 265;

        /// <summary>
        /// Command for "Copy Table Definition".
        /// </summary>
        public const int cmdidCopyDefinition = 266;

        /// <summary>
        ///  Command for "Add New View".
        /// </summary>
        public const int cmdidAddNewView = 272;

        /// <summary>
        /// Command for "Open View Definition".
        /// </summary>
        public const int cmdidOpenViewDefinition = 273;

        /// <summary>
        /// Command for "Drop View".
        /// </summary>
        public const int cmdidDropView = 274;

        /// <summary>
        /// Command for "Update View Definition".
        /// </summary>
        public const int cmdidUpdateViewDefinition = 275;

        /// <summary>
        /// Command for "copy view definition".
        /// </summary>
        public const int cmdidCopyViewDefinition = 276;

        /// <summary>
        /// Command for the application menu item "TalraRa Performance Tuning tools".
        /// </summary>
        public const int cmdidTalraRaPerfTuningTools = 290;

        /// <summary>
        ///  Define the guidVSPackageBasedProviderCmdSet command set used above.
        /// </summary>
        public static readonly Guid guidVSPackageBasedProviderCmdSet = new Guid("413E43A5-EC5E-4930-BA97-2A27DCB49EEA");

        #endregion
    }
}
