// Stand-in for Office's axis-group enumeration (the interop type of the same name).
namespace Microsoft.Office.Core
{
    public enum XlAxisGroup
    {
        xlPrimary = 1,
        xlSecondary = 2
    }
}
