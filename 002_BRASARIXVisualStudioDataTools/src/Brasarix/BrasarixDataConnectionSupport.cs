/*
 * Connection support for the Pervasive provider. Besides opening the provider's connection, it is
 * where the host gets the services that the registration declares without a type name: data
 * source information, identifier resolution, item comparison, object support and view support.
 */
using System;
using Microsoft.VisualStudio.Data;
using Microsoft.VisualStudio.Data.AdoDotNet;

namespace BRASARIX.VisualStudio.DataTools.Brasarix
{
    internal class BrasarixDataConnectionSupport : AdoDotNetConnectionSupport
    {
        public BrasarixDataConnectionSupport()
            : base("Pervasive.Data.SqlClient")
        {
        }

        protected override object GetServiceImpl(Type serviceType)
        {
            if (serviceType == typeof(DataSourceInformation))
            {
                return new BrasarixDataSourceInformation(Site);
            }

            if (serviceType == typeof(DataObjectIdentifierResolver))
            {
                return new BrasarixDataObjectIdentifierResolver(Site);
            }

            if (serviceType == typeof(DataObjectItemComparer))
            {
                return new BrasarixDataObjectItemComparer(Site);
            }

            if (serviceType == typeof(DataObjectSupport))
            {
                return new BrasarixDataObjectSupport();
            }

            if (serviceType == typeof(DataViewSupport))
            {
                return new BrasarixDataViewSupport();
            }

            return base.GetServiceImpl(serviceType);
        }
    }
}
