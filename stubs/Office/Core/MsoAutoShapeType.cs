// Stand-in for Office's auto shape type enum: the members the add-ins use.
namespace Microsoft.Office.Core
{
    public enum MsoAutoShapeType
    {
        msoShapeMixed = -2,
        msoShapeNotPrimitive = 138,
        msoShapeRectangle = 1,
        msoShapeRoundedRectangle = 5,
        msoShapeOval = 9
    }
}
