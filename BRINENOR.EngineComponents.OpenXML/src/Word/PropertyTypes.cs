/*
 * Value kinds SetXMLCustomProperty can store; each selects the variant type written for the
 * property.
 */
namespace BRINENOR.EngineComponents.OpenXML.Word
{
    public enum PropertyTypes
    {
        YesNo,
        Text,
        DateTime,
        NumberInteger,
        NumberDouble
    }
}
