using System.Windows.Forms;

namespace BRASARIX.VisualStudio.DataTools.Wizards
{
    /// <summary>
    /// Supplies the text that DataGridEventColumn paints for a row.
    /// </summary>
    public delegate string DataGridEventColumnEvent(CurrencyManager rowSource, int rowNum, object rowData);
}
