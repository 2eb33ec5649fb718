// Stand-in for VSTO's ribbon control id kind.
namespace Microsoft.Office.Tools.Ribbon
{
    public enum RibbonControlIdType
    {
        Custom,
        Office
    }
}
