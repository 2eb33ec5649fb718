// Stand-in for Office's chart-type enumeration (the interop type of the same name): the types the
// chart add-in names and the stand-in's charts draw.
namespace Microsoft.Office.Core
{
    public enum XlChartType
    {
        xlArea = 1,
        xlLine = 4,
        xlPie = 5,
        xlColumnClustered = 51,
        xlColumnStacked = 52,
        xlColumnStacked100 = 53,
        xlBarClustered = 57,
        xlBarStacked = 58,
        xlBarStacked100 = 59,
        xl3DBarClustered = 60,
        xl3DBarStacked = 61,
        xl3DBarStacked100 = 62,
        xlLineMarkers = 65,
        xlBarOfPie = 71,
        xlCylinderBarClustered = 95,
        xlCylinderBarStacked = 96,
        xlCylinderBarStacked100 = 97,
        xlConeBarClustered = 102,
        xlConeBarStacked = 103,
        xlConeBarStacked100 = 104,
        xlPyramidBarClustered = 109,
        xlPyramidBarStacked = 110,
        xlPyramidBarStacked100 = 111,
        xlDoughnut = -4120,
        xlXYScatter = -4169
    }
}
