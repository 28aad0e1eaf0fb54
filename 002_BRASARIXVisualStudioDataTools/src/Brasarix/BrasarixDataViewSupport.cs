/*
 * Supplies the designer's explorer views from an XML resource embedded in this assembly. One
 * command handler reference is rewritten, depending on the host environment's version, before the
 * text is handed back as a new stream.
 */
using System;
using System.Reflection;
using System.ComponentModel.Design;
using System.IO;
using Microsoft.VisualStudio.Data;
using Microsoft.VisualStudio.Data.AdoDotNet;
using Microsoft.VisualStudio.Shell;
using EnvDTE;
using EnvDTE80;

namespace BRASARIX.VisualStudio.DataTools.Brasarix
{
    internal class BrasarixDataViewSupport : DataViewSupport
    {
        public BrasarixDataViewSupport() : 
            base("BRASARIX.VisualStudio.DataTools.Pervasive.PervasiveDataViewSupport", typeof(BrasarixDataObjectSupport).Assembly)
        {

        }

        public override Stream GetDataViews()
        {
            string resourceName = "BRASARIX.VisualStudio.DataTools.Pervasive.PervasiveDataViewSupport.xml";
            Assembly currentAssembly = Assembly.GetExecutingAssembly();
            Stream inputStream = currentAssembly.GetManifestResourceStream(resourceName);

            StreamReader reader = new StreamReader(inputStream);
            String buffer = reader.ReadToEnd();

            reader.Close();

            // Replace GUID's that did not port from 2005 to 2008
            DTE dte = Package.GetGlobalService(typeof(DTE)) as DTE;

            // The version string comes from the DTE service. When it does not start with "8",
            // every occurrence of the named table-tools command handler in the XML is replaced
            // with the GUID text.
            if (!dte.Version.StartsWith("8"))
            {
                buffer = buffer.Replace("Microsoft.VisualStudio.DataTools.DBPackage.VDT_OLEDB_CommandHandler_TableTools", "884DD964-5327-461f-9F06-6484DD540F8F");
            }

            MemoryStream outputStream = new MemoryStream(buffer.Length);
            StreamWriter writer = new StreamWriter(outputStream);

            writer.Write(buffer);
            writer.Flush();
            // Rewinding lets the caller read from the start. The caller owns the returned stream.
            outputStream.Position = 0;

            return outputStream;
        }
    
    }
}
