// Stand-in for Office's Interop.Word enum WdFieldType (values as Office numbers them).
namespace Microsoft.Office.Interop.Word
{
    public enum WdFieldType
    {
        wdFieldEmpty = -1,
        wdFieldRef = 3,
        wdFieldMacroButton = 51,
        wdFieldDocProperty = 85
    }
}
