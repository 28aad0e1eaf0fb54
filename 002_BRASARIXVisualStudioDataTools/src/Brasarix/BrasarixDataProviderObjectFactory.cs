/*
 * Gives the data designer this provider's own connection objects when it asks for one of four
 * ADO.NET-dependent service types, and leaves every other type to the base factory. Each request
 * is traced with the full name of the requested type.
 */
using System;
using System.Diagnostics;
using System.ComponentModel.Design;
using System.Globalization;
using Microsoft.VisualStudio.Data;
using Microsoft.VisualStudio.Data.AdoDotNet;
using BRASARIX.VisualStudio.DataTools.Common;

namespace BRASARIX.VisualStudio.DataTools.Brasarix
{
    // Provider object factory.
    [System.Runtime.InteropServices.Guid("D11E5986-E781-4926-9368-E11C08C9EB88")]
    internal class BrasarixDataProviderObjectFactory : AdoDotNetProviderObjectFactory
    {
        public BrasarixDataProviderObjectFactory()
        {
            Trace.WriteLine("BrasarixDataProviderObjectFactory()");
        }

        /// <summary>
        /// The match is by exact type identity, so a request for a subclass of a listed type falls
        /// through to the base factory. A new object is created on every call and nothing is
        /// cached. A null objectType fails in the trace call before any matching is done.
        /// </summary>
        public override object CreateObject(Type objectType)
        {
            Trace.WriteLine(string.Format(CultureInfo.InvariantCulture,
                "PervasiveDataProviderObjectFactory::CreateObject({0})", objectType.FullName));

            // Provide all our supported objects which are ADO.NET dependent.
            if (objectType == typeof(DataConnectionSupport))
            {
                return new BrasarixDataConnectionSupport();
            }

            if (objectType == typeof(DataConnectionUIControl))
            {
                return new BrasarixDataConnectionUIControl();
            }

            if (objectType == typeof(DataConnectionProperties))
            {
                return new BrasarixConnectionProperties();
            }

            if (objectType == typeof(DataConnectionPromptDialog))
            {
                return new BrasarixDataConnectionPromptDialog();
            }
            
            // The base class will provide the rest.
            return base.CreateObject(objectType);
        }

    }
}
