// Stand-in for Office's legend position enumeration (the interop type of the same name).
namespace Microsoft.Office.Core
{
    public enum XlLegendPosition
    {
        xlLegendPositionBottom = -4107,
        xlLegendPositionLeft = -4131,
        xlLegendPositionRight = -4152,
        xlLegendPositionTop = -4160
    }
}
