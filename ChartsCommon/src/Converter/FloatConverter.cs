using System.Globalization;

namespace ChartsCommon.Converter
{
    /// <summary>
    /// Reads numbers written with either a '.' or a ',' decimal point, whatever the user's locale.
    /// </summary>
    public static class FloatConverter
    {
        public static bool TryParse(string s, out float result)
        {
            result = 0;
            if (s == null) return false;
            return float.TryParse(s.Trim().Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out result);
        }
    }
}
