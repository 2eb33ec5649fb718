/*
 * Attribute key plus the integer values it takes.
 */
namespace ChartsCommon.Constants
{
    public static class SaveDelete
    {
        public const string DeleteOnSave = "DlSv";
        public const int True = 1;
        public const int False = 0;
    }
}
