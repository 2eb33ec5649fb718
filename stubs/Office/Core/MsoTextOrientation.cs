// Stand-in for Office's Core enum MsoTextOrientation (values as Office numbers them).
namespace Microsoft.Office.Core
{
    public enum MsoTextOrientation
    {
        msoTextOrientationMixed = -2,
        msoTextOrientationHorizontal = 1,
        msoTextOrientationUpward = 2,
        msoTextOrientationDownward = 3
    }
}
