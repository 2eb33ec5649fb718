// Stand-in for Excel's XlInsertShiftDirection (values as in Excel).
namespace Microsoft.Office.Interop.Excel
{
    public enum XlInsertShiftDirection
    {
        xlShiftDown = -4121,
        xlShiftToRight = -4161
    }
}
