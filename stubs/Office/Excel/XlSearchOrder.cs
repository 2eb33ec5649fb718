// Stand-in for Excel's XlSearchOrder (values as in Excel).
namespace Microsoft.Office.Interop.Excel
{
    public enum XlSearchOrder
    {
        xlByRows = 1,
        xlByColumns = 2
    }
}
