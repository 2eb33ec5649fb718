// Stand-in for Office's shape type enum (values as Office numbers them).
namespace Microsoft.Office.Core
{
    /// <summary>
    /// Lacks some of Office's values, such as msoCanvas (20) and msoDiagram (21).
    /// </summary>
    public enum MsoShapeType
    {
        msoShapeTypeMixed = -2,
        msoAutoShape = 1,
        msoCallout = 2,
        msoChart = 3,
        msoComment = 4,
        msoFreeform = 5,
        msoGroup = 6,
        msoEmbeddedOLEObject = 7,
        msoFormControl = 8,
        msoLine = 9,
        msoLinkedOLEObject = 10,
        msoLinkedPicture = 11,
        msoOLEControlObject = 12,
        msoPicture = 13,
        msoPlaceholder = 14,
        msoTextEffect = 15,
        msoMedia = 16,
        msoTextBox = 17,
        msoTable = 19,
        msoSmartArt = 24
    }
}
