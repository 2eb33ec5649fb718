/*
 * Enumerations and constants shared across the chart functions. In FuncPriority, the unnumbered
 * members Legend to AxisSecYTitle take the values 1 to 5.
 */
namespace ChartsCommon.Enum
{
    public enum FuncPriority
    {
        CopyFill = -2, // Applied ASAP
        FontSize = -1, // Applied ASAP
        Title = 0, 
        Legend,
        AxisPrimXTitle,
        AxisPrimYTitle,
        AxisSecXTitle,
        AxisSecYTitle,
        DataLabels = 99 // Applied last
    }

    public enum FontItem
    {
        All,
        Title,
    }

    /// <summary>
    /// PostLaunch uses this value: Big makes it run once more, and None is raised to Small before
    /// replaying.
    /// </summary>
    public enum RefreshType
    {
        None,
        Small,
        Big
    }

    public enum AppDefinition
    {
        Excel, PowerPoint, Word
    }

    /// <summary>
    /// Each size mode has both a string form and an integer code.
    /// </summary>
    public static class SizeType
    {
        public const string OverWriteST = "overwrite";
        public const string KeepExistST = "keepexist";
        public const int OverWrite = 0;
        public const int KeepExist = 1;
    }
}
