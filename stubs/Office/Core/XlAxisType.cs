// Stand-in for Office's axis-type enumeration (the interop type of the same name).
namespace Microsoft.Office.Core
{
    public enum XlAxisType
    {
        xlCategory = 1,
        xlValue = 2,
        xlSeriesAxis = 3
    }
}
