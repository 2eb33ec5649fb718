// Stand-in for Office's data-label position enumeration (the interop type of the same name).
namespace Microsoft.Office.Core
{
    public enum XlDataLabelPosition
    {
        xlLabelPositionCenter = -4108,
        xlLabelPositionOutsideEnd = 2,
        xlLabelPositionInsideEnd = 3,
        xlLabelPositionInsideBase = 4
    }
}
