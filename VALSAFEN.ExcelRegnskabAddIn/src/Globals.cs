using Microsoft.Office.Tools;

namespace VALSAFEN.ExcelRegnskabAddIn
{
    /// <summary>
    /// What VSTO generates for an add-in: the running add-in and its factory, for the code to reach.
    /// </summary>
    internal sealed partial class Globals
    {
        private Globals()
        {
        }

        internal static ThisAddIn ThisAddIn { get; set; }

        internal static Factory Factory { get; set; }
    }
}
