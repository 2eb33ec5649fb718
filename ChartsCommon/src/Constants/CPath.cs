/*
 * File names expected inside a chart's working folder.
 */
namespace ChartsCommon.Constants
{
    public static class CPath
    {
        public const string Data = "data.xml";
        public const string AltText = "alt.xml";
        public const string Config = "config.xml";
    }
}
