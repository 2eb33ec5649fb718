/*
 * Integer codes for the host application, matched in RibbonBuilder's per-application show filter.
 */
namespace CommonLib.Enum
{
    public class AppEnum
    {
        public const int EXCEL = 0;
        public const int POWERPOINT = 1;
        public const int WORD = 2;
    }
}
