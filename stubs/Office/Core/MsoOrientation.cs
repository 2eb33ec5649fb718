// Stand-in for Office's orientation enum.
namespace Microsoft.Office.Core
{
    public enum MsoOrientation
    {
        msoOrientationMixed = -2,
        msoOrientationHorizontal = 1,
        msoOrientationVertical = 2
    }
}
