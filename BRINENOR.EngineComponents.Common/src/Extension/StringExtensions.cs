using System;
using System.Linq;
using System.Text.RegularExpressions;
using BRINENOR.EngineComponents.Common.Tags;

namespace BRINENOR.EngineComponents.Common.Extension
{
    public static class StringExtensions
    {
        /// <summary>
        /// Splits a raw note into its trimmed text without tags and the bare tag words joined by
        /// delimiter. For example, "Hit song #[pop] #[rock]" gives "Hit song" and "pop; rock".
        /// </summary>
        public static NoteContent SplitNotesTags(this string rawDescription, string delimiter = "; ")
        {
            NoteContent noteContent = new NoteContent()
            {
                Description = TagParser.RemoveMetaTags(rawDescription)
            };

            MatchCollection metaTags = TagParser.GetMetaTags(rawDescription);

            // With the default "; ", CreateRawDescription splits this back on ";" and AsTag trims
            // the space, so the tags round-trip.
            noteContent.Tag = string.Join(delimiter, metaTags.Cast<Match>().Select(item => TagParser.RemoveSymbols(item.Value)).ToArray());
            return noteContent;
        }

        ///  <summary>
        ///  Retrieves a string of the specified length, starting at the index position specified, 
        ///  in the input string. Saves on length checking reduces having to use Substring.
        ///  </summary>
        ///  <param name="text"> The input string to retrieve the substring from. </param>
        ///  <param name="first"> The position in the input string where the substring should start (zero based). </param>
        ///  <param name="length"> The number of characters to return. </param>
        ///  <returns> A string that is equivalent to the substring of length that begins at first
        ///  in this string (shortened to the end of the string if needed), or null if any parameter is invalid. </returns>
        public static string GetSubstring(this string text, int first, int length)
        {
            // Bounds checking
            if (string.IsNullOrWhiteSpace(text) || first < 0 || length <= 0 || first > text.Length)
                return null;

            // We want to allow returning the whole string as a substring
            // even if we're on a boundry condition.  Substring also handles
            // a length within range, but past array
            if (first + length > text.Length)
                length = text.Length - first;

            // When first equals text.Length, length is clamped to 0 and an empty string is
            // returned. "abcdef" with first 4 and length 10 gives "ef".
            return text.Substring(first, length);
        }

        public static string TagsRemoveSymbols(string text)
        {
            if (string.IsNullOrEmpty(text) || string.IsNullOrWhiteSpace(text))
            {
                return string.Empty;
            }

            return Regex.Replace(text.Trim(), TagParser.Pattern, TagParser.ReplacementPattern, RegexOptions.CultureInvariant);
        }

        /// <summary>
        /// Null and whitespace values are dropped, so no doubled delimiter appears. ("; ", "a", "",
        /// "b") gives "a; b".
        /// </summary>
        public static string JoinFormated(string delimiter, params string[] values)
        {
            if (null == values)
            {
                return string.Empty;
            }

            var result = string.Join(delimiter, values.Where(s => !string.IsNullOrWhiteSpace(s)));
            return result;
        }
    }
}
