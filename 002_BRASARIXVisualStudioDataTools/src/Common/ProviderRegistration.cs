/*
 * Registers a data provider and its data source with Visual Studio through the Shell registration
 * context, and removes them again on unregister. Register first writes a DataProviders key with
 * descriptive values and a SupportedObjects subkey that maps object names to implementation type
 * names. It then writes a DataSources key that names the provider as its default and lists it
 * under SupportingProviders. Both top-level key paths are built from the two GUID constants, so
 * Unregister can delete exactly what Register created.
 */
namespace BRASARIX.VisualStudio.DataTools.Common
{
    using Microsoft.VisualStudio.Shell;

    internal class ProviderRegistration : RegistrationAttribute
    {
        /// <summary>
        /// Identifies the DataSources entry; Unregister rebuilds the same path from this constant,
        /// so changing it leaves earlier entries behind.
        /// </summary>
        private const string DataSourceGuid = "6B976E87-6829-4f6b-AB95-ABEE8D61575A";

        /// <summary>
        /// Used three times: in the DataProviders key, in the DefaultProvider value and in the
        /// SupportingProviders subkey, and all three must match for the source to point at this
        /// provider.
        /// </summary>
        private const string ProviderGuid = "7E5434A6-1D48-4ad0-9AA8-B006316EB3B3";

        /// <summary>
        /// Holds a resource reference in name, base name and assembly form rather than literal
        /// display text.
        /// </summary>
        private const string DescriptionResource = "Brasarix_Description, BRASARIX.VisualStudio.DataTools.Resources, BRASARIX.VisualStudio.DataTools";

        private const string DisplayNameResource = "Brasarix_DisplayName, BRASARIX.VisualStudio.DataTools.Resources, BRASARIX.VisualStudio.DataTools";

        private const string ShortDisplayNameResource = "Brasarix_ShortDisplayName, BRASARIX.VisualStudio.DataTools.Resources, BRASARIX.VisualStudio.DataTools";

        public override void Register(RegistrationContext context)
        {
            // Declared outside the try block so that finally can close it even when a later
            // SetValue or CreateKey throws.
            Key dataProviderKey = null;
            try
            {
                // create the DataProviders key and set its values
                dataProviderKey = context.CreateKey("DataProviders\\{" + ProviderGuid + "}");
                dataProviderKey.SetValue(null, "Bradenex Zen ADO.NET Data Provider");
                dataProviderKey.SetValue("Description", DescriptionResource);
                dataProviderKey.SetValue("DisplayName", DisplayNameResource);
                dataProviderKey.SetValue("FactoryService", "{D11E5986-E781-4926-9368-E11C08C9EB88}");
                dataProviderKey.SetValue("InvariantName", "Pervasive.Data.SqlClient");
                dataProviderKey.SetValue("ShortDisplayName", ShortDisplayNameResource);
                dataProviderKey.SetValue("Technology", "{77AB9A9D-78B9-4ba7-91AC-873F5338F1D2}");
                // $PackageFolder$ is a token that is replaced with the package install folder when
                // registration is written out.
                dataProviderKey.SetValue("CodeBase", "$PackageFolder$\\BRASARIX.VisualStudio.DataTools.dll");

                // create the SupportedObjects subkey that maps object names to implementation types
                Key supportedObjectsKey = dataProviderKey.CreateSubkey("SupportedObjects");
                supportedObjectsKey.CreateSubkey("DataConnectionPromptDialog")
                    .SetValue(null, "BRASARIX.VisualStudio.DataTools.Brasarix.BrasarixDataConnectionPromptDialog");
                supportedObjectsKey.CreateSubkey("DataConnectionProperties")
                    .SetValue(null, "BRASARIX.VisualStudio.DataTools.Brasarix.BrasarixConnectionProperties");
                supportedObjectsKey.CreateSubkey("DataConnectionSupport")
                    .SetValue(null, "BRASARIX.VisualStudio.DataTools.Brasarix.BrasarixDataConnectionSupport");
                supportedObjectsKey.CreateSubkey("DataConnectionUIControl")
                    .SetValue(null, "BRASARIX.VisualStudio.DataTools.Brasarix.BrasarixDataConnectionUIControl");
                // These object entries are created without a default value, unlike the four above,
                // which name a type.
                supportedObjectsKey.CreateSubkey("DataObjectIdentifierResolver");
                supportedObjectsKey.CreateSubkey("DataObjectIdentifierConverter");
                supportedObjectsKey.CreateSubkey("DataObjectItemComparer");
                supportedObjectsKey.CreateSubkey("DataObjectSupport");
                supportedObjectsKey.CreateSubkey("DataSourceInformation");
                supportedObjectsKey.CreateSubkey("DataViewSupport");

                // create the DataSources key and set its values
                Key dataSourceKey = context.CreateKey(@"DataSources\{" + DataSourceGuid + "}");
                dataSourceKey.SetValue(null, "Bradenex Zen Database");
                // Braces are added here because the constant holds a bare GUID.
                dataSourceKey.SetValue("DefaultProvider", "{" + ProviderGuid + "}");

                // set up a subkey identifying .NET provider
                Key supportingProvidersKey =
                    dataSourceKey.CreateSubkey("SupportingProviders").CreateSubkey("{" + ProviderGuid + "}");
                // Sets the default value to an empty string rather than leaving it unset.
                supportingProvidersKey.SetValue(null, string.Empty);
                supportingProvidersKey.SetValue("Description", DescriptionResource);
                supportingProvidersKey.SetValue("DisplayName", DisplayNameResource);
            }
            finally
            {
                // Null when the first CreateKey threw, so there is nothing to close.
                if (dataProviderKey != null)
                {
                    dataProviderKey.Close();
                }
            }
        }

        public override void Unregister(RegistrationContext context)
        {
            // Key paths are assembled the same way as in Register, so the same keys are removed.
            context.RemoveKey("DataProviders\\{" + ProviderGuid + "}");
            context.RemoveKey(@"DataSources\{" + DataSourceGuid + "}");
        }
    }
}
