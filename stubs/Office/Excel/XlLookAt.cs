// Stand-in for Excel's XlLookAt (values as in Excel).
namespace Microsoft.Office.Interop.Excel
{
    public enum XlLookAt
    {
        xlWhole = 1,
        xlPart = 2
    }
}
