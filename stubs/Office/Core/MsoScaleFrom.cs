// Stand-in for Office's scale origin enum.
namespace Microsoft.Office.Core
{
    public enum MsoScaleFrom
    {
        msoScaleFromTopLeft = 0,
        msoScaleFromMiddle = 1,
        msoScaleFromBottomRight = 2
    }
}
