/*
 * Supplies the designer's object support from the definitions resource named in the base
 * constructor, loaded from this assembly, and adds no behavior of its own.
 */
using System.ComponentModel.Design;
using Microsoft.VisualStudio.Data;
using Microsoft.VisualStudio.Data.AdoDotNet;


namespace BRASARIX.VisualStudio.DataTools.Brasarix
{
    internal class BrasarixDataObjectSupport : DataObjectSupport
    {
        public BrasarixDataObjectSupport() :
            base("BRASARIX.VisualStudio.DataTools.Pervasive.PervasiveDataObjectSupport", typeof(BrasarixDataObjectSupport).Assembly)
        {
        }
    }
}
