// Stand-in for Excel's XlPivotTableSourceType (values as in Excel).
namespace Microsoft.Office.Interop.Excel
{
    public enum XlPivotTableSourceType
    {
        xlDatabase = 1,
        xlExternal = 2,
        xlConsolidation = 3,
        xlScenario = 4,
        xlPivotTable = -4148
    }
}
