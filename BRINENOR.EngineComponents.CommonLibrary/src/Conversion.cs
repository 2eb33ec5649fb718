using System;

namespace BRINENOR.EngineComponents.CommonLibrary
{
    /// <summary>
    ///     Contains helper methods used in the conversion of one type into another
    /// </summary>
    public static class Conversion
    {
        /// <summary>
        ///     Converts a datetime string into a datetime
        /// </summary>
        /// <param name="sDate">datetime in string</param>
        /// <returns></returns>
        public static DateTime ConvertDate(string sDate)
        {
            // Text that is null or cannot be parsed yields DateTime.MinValue rather than an
            // exception. Parsing uses the current culture.
            DateTime convertedDate;
            DateTime.TryParse(sDate, out convertedDate);
            return convertedDate;
        }
    }
}
