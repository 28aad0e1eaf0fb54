namespace BRASARIX.VisualStudio.DataTools.Common
{
    using System;
    using System.Collections;
    using System.ComponentModel.Design;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using System.Drawing.Design;
    using System.Globalization;
    using System.IO;
    using System.Reflection;
    using System.Runtime.InteropServices;
    using System.Text;
    using Microsoft.VisualStudio;
    using Microsoft.VisualStudio.Shell;
    using Microsoft.VisualStudio.Shell.Interop;
    using BRASARIX.VisualStudio.DataTools.Brasarix;
    using BRASARIX.VisualStudio.DataTools.Wizards;

    /// <summary>
    ///  Here's the magic.  First we expliictly set this package to use only managed resources,
    /// so we don't have to puzzle through a separate resource-only DLL.  Then we provide all
    /// the magic strings -- Load Key, Registry Root, Menu items, and Resource IDs -- that
    /// make data detection and the provider selection menu items work.  Then, we subclass a
    /// pile of interfaces so we can register the magic.
    /// 
    /// See Appendix 1 in the Windows Data Provider documentation for details of each of these
    /// elements.
    /// </summary>
    [ProviderRegistration]
    [PackageRegistration(UseManagedResourcesOnly = true)]
    [InstalledProductRegistration(true /* use IVsInstalledProduct */,
                                   null /* product name */,
                                   null /* product details */,
                                   null /* product id */)]
    [ProvideMenuResource(1000, 1)]
    [ProvideLoadKey("Standard", 
                    "4.2", 
                    "Pervasive ADO.NET", 
                    "Pervasive", 
                    106)]
    [Guid("3CC034B4-C158-41f3-9912-C958D51502C4")]
    [ProvideServiceAttribute(typeof(BrasarixDataProviderObjectFactory),
                             ServiceName = "Pervasive Provider Object Factory")]
    [DefaultRegistryRoot("SOFTWARE\\Microsoft\\VisualStudio\\8.0")]
    [ProvideToolboxItems(1)]
    internal sealed class DataPackage : Package, IVsInstalledProduct
    {
        #region Constants and Fields

        private const string footprint = "$Revision:   1.0  $"; 

        #endregion

        /////////////////////////////////////////////////////////////////////////////
        // DataPackage Constructor
        //
        // Provide all of the initialization for this package.
        //
        /////////////////////////////////////////////////////////////////////////////
        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="DataPackage"/> class.
        /// </summary>
        public DataPackage()
        {
            Trace.WriteLine(string.Format(CultureInfo.CurrentCulture, "Entering constructor for: {0}", this.ToString()));

            // Register event handler to satisfy toolbox registration.
            base.ToolboxInitialized += new EventHandler(this.PackageToolbox_ToolboxInitialized);
            base.ToolboxUpgraded += new EventHandler(this.PackageToolbox_ToolboxUpgraded);
        }

        #endregion

        #region Properties

        /////////////////////////////////////////////////////////////////////////////
        // IVsInstalledProduct
        //
        // Provide the installed product information for the Visual Studio Help->About box
        // Including the splash screen, the product name and the product details for a package
        //
        /////////////////////////////////////////////////////////////////////////////
        /// <summary>
        /// Gets the id icon for about box.
        /// </summary>
        /// <param name="pIdIco">
        /// The id for the About Box icon.
        /// </param>
        /// <returns>
        /// The operation status.
        /// </returns>
        public int IdIcoLogoForAboutbox(out uint pIdIco)
        {
            pIdIco = 400;
            return VSConstants.S_OK;
        }

        /// <summary>
        /// Gets the id bitmap splash.
        /// </summary>
        /// <param name="pIdBmp">
        /// Out param representing the id for the splash bitmap.
        /// </param>
        /// <returns>
        /// The operation status.
        /// </returns>
        public int IdBmpSplash(out uint pIdBmp)
        {
            pIdBmp = 200;
            return VSConstants.S_OK;
        }

        /// <summary>
        /// Get the "official" name of the product.
        /// </summary>
        /// <param name="pbstrName">
        /// The BSTR to recieve the product name.
        /// </param>
        /// <returns>
        /// The operation status.
        /// </returns>
        public int OfficialName(out string pbstrName)
        {
            pbstrName = this.GetResourceString("@133");
            return VSConstants.S_OK;
        }

        /// <summary>
        /// Get the product details.
        /// </summary>
        /// <param name="pbstrProductDetails">
        /// The BSTR to receive the product description. 
        /// </param>
        /// <returns>
        /// The operation status.
        /// </returns>
        public int ProductDetails(out string pbstrProductDetails)
        {
            pbstrProductDetails = this.GetResourceString("@134");
            return VSConstants.S_OK;
        }

        /// <summary>
        /// Get the product id.
        /// </summary>
        /// <param name="pbstrPID">
        /// The BSTR used to return the PID of the component. 
        /// </param>
        /// <returns>
        /// The operation status.
        /// </returns>
        public int ProductID(out string pbstrPID)
        {
            pbstrPID = this.GetResourceString("@133");
            return VSConstants.S_OK;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Creates the service.
        /// </summary>
        /// <param name="container">The container.</param>
        /// <param name="serviceType">Type of the service.</param>
        /// <returns>object</returns>
        private object CreateService(IServiceContainer container, Type serviceType)
        {
            Trace.WriteLine(string.Format(CultureInfo.InvariantCulture, "DataPackage::CreateService({0})", serviceType.FullName));

            if (serviceType == typeof(BrasarixDataProviderObjectFactory))
            {
                return new BrasarixDataProviderObjectFactory();
            }

            return null;
        }

        /// <summary>
        /// Callback for the application menu item.
        /// </summary>
        /// <param name="sender">Sending item.</param>
        /// <param name="e">Event arguments.</param>
        private void MenuItemCallback(object sender, EventArgs e)
        {
            PerformanceTuningWizard performanceTuningWizard = new PerformanceTuningWizard("Pervasive.Data.SqlClient", null);
            performanceTuningWizard.ShowDialog();
            performanceTuningWizard.Dispose();
        }

        /// <summary>
        ///  Event received after the toolbox has been upgraded.
        /// </summary>
        /// <param name="sender">
        /// Unused parameter. Required for callback.
        /// </param>
        /// <param name="e">
        /// Unused parameter. Required for callback.
        /// </param>
        private void PackageToolbox_ToolboxUpgraded(object sender, EventArgs e)
        {
            this.RemoveToolboxItems("Pervasive.Data.SqlClient");
            this.InstallToolboxItems("Pervasive.Data.SqlClient", "Pervasive ADO.NET Provider");
        }

        /// <summary>
        ///  Event received after the toolbox has been initialized
        /// </summary>
        /// <param name="sender">
        /// Unused parameter. Required for callback.
        /// </param>
        /// <param name="e">
        /// Unused parameter. Required for callback.
        /// </param>
        private void PackageToolbox_ToolboxInitialized(object sender, EventArgs e)
        {
            this.InstallToolboxItems("Pervasive.Data.SqlClient", "Pervasive ADO.NET Provider");
        }

        /// <summary>
        ///  Removes the ToolboxItems from the toolbox.
        /// </summary>
        /// <param name="partialName">
        /// The name of the assembly containing the tools.
        /// </param>
        private void RemoveToolboxItems(string partialName)
        {
            try
            {
                // Load the assembly that holds the toolbox items.
                Assembly assembly = this.LoadAssembly(partialName);

                // Remove the items.
                IToolboxService ts = (IToolboxService)this.GetService(typeof(IToolboxService));
                ICollection items = ToolboxService.GetToolboxItems(assembly, null);
                foreach (ToolboxItem item in items)
                {
                    ts.RemoveToolboxItem(item);
                }
            }
            catch (FileNotFoundException fnfex)
            {
                CommonUtility.LogErrorInEventLog(fnfex);
            }
        }

        /// <summary>
        ///  Installs the toolbox component
        /// </summary>
        /// <param name="partialName">Name of the partial.</param>
        /// <param name="tabName">Name of the tab.</param>
        [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", Justification = "Will be broken in the next release when the M* libraries are removed.")]
        private void InstallToolboxItems(string partialName, string tabName)
        {
            try
            {
                Assembly dtc = this.LoadAssembly(partialName);

                IToolboxService ts = (IToolboxService)this.GetService(typeof(IToolboxService));
                ICollection items = ToolboxService.GetToolboxItems(dtc, null);
                foreach (ToolboxItem item in items)
                {
                    ts.AddToolboxItem(item, tabName);
                }
            }
            catch (FileNotFoundException fnfex)
            {
                CommonUtility.LogErrorInEventLog(fnfex);
            }
        }

        /// <summary>
        ///  Load an assembly.
        /// </summary>
        /// <param name="partialName">The name of the assembly to load.</param>
        /// <returns>The loaded assembly.</returns>
        private Assembly LoadAssembly(string partialName)
        {
            StringBuilder assemblyFullName = new StringBuilder(partialName);
            assemblyFullName.AppendFormat(Constants.StringFormatForFullName, Constants.ToolBoxAssemblyVersion, Constants.ToolBoxAssemblyCulture, Constants.ToolBoxAssemblyPublicKeyToken);

            AssemblyName an = new AssemblyName(assemblyFullName.ToString());
            return System.Reflection.Assembly.Load(an);
        }

        /// <summary>
        ///  We need to replace @nnn with the actual resource string.
        /// </summary>
        /// <param name="resourceName">
        /// Name of the requested resource.
        /// </param>
        /// <returns>
        /// The resource as a String.
        /// </returns>
        internal string GetResourceString(string resourceName)
        {
            string bstrOut;
            IVsResourceManager resourceManager = (IVsResourceManager)this.GetService(typeof(SVsResourceManager));
            Guid resourcePackage = this.GetType().GUID;
            int hr = resourceManager.LoadResourceString(ref resourcePackage, -1, resourceName, out bstrOut);
            ErrorHandler.ThrowOnFailure(hr);

            return bstrOut;
        }

        /// <summary>
        ///  Registers the provider object factory service and the application menu command.
        /// </summary>
        protected override void Initialize()
        {
            Trace.WriteLine(string.Format(CultureInfo.CurrentCulture, "Entering Initialize() of: {0}", this.ToString()));
            ((IServiceContainer)this).AddService(typeof(BrasarixDataProviderObjectFactory), this.CreateService, true);

            base.Initialize();

            // Add our command handlers for menu (commands must exist in the .vsct file)
            OleMenuCommandService mcs = this.GetService(typeof(IMenuCommandService)) as OleMenuCommandService;
            if (null != mcs)
            {
                // Create the command for the application menu item.
                CommandID menuCommandID = new CommandID(CommonDataViewCommands.guidVSPackageBasedProviderCmdSet, CommonDataViewCommands.cmdidTalraRaPerfTuningTools);
                MenuCommand menuItem = new MenuCommand(this.MenuItemCallback, menuCommandID);
                mcs.AddCommand(menuItem);
            }
        }

        #endregion
    }
}
