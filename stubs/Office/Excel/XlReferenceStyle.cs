// Stand-in for Excel's XlReferenceStyle (values as in Excel).
namespace Microsoft.Office.Interop.Excel
{
    public enum XlReferenceStyle
    {
        xlA1 = 1,
        xlR1C1 = -4150
    }
}
