// Stand-in for Office's chart-element position enumeration (the interop type of the same name).
namespace Microsoft.Office.Core
{
    public enum XlChartElementPosition
    {
        xlChartElementPositionAutomatic = -4105,
        xlChartElementPositionCustom = -4114
    }
}
