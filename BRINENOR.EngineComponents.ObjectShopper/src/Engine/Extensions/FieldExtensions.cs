/*
 * Reads and rewrites the field code of Word MACROBUTTON fields so that tag text can be stored in
 * it and then hidden. AddTags rebuilds the code from the part matched by Pattern, or from a
 * default prefix when nothing matches, appends the tags, and hides everything from a computed
 * position to the end. IsImageField reports whether the code carries the img or image suffix that
 * PatternImage requires. Both ignore fields of any other type.
 */
namespace BRINENOR.EngineComponents.ObjectShopper.Engine.Extensions
{
    using System;
    using System.Text;
    using System.Text.RegularExpressions;
    using Microsoft.Office.Interop.Word;
    using BRINENOR.EngineComponents.VSTOContrib.Extensions;

    /// <summary>
    /// Extends the <see cref="Field"/> with different extensions.
    /// </summary>
    public static class FieldExtensions
    {
        #region Fields

        private const string Space = " ";
        /// <summary>
        /// Matches macrobutton, a macro name word, and display text that is either one word or
        /// words and spaces inside brackets or quotes, followed by optional img or image suffixes.
        /// The match is not anchored, so it is found anywhere in the code text.
        /// </summary>
        private const string Pattern = @"macrobutton{1}\s+\w+\s+((\[|\"")[\w\s]+(\]|\"")|\w+)\s*(im(g|age))*";
        /// <summary>
        /// Same as Pattern except that the img or image suffix is required.
        /// </summary>
        private const string PatternImage = @"macrobutton{1}\s+\w+\s+((\[|\"")[\w\s]+(\]|\"")|\w+)\s*im(g|age)";

        #endregion Fields

        #region Public Methods

        public static void AddTags(this Field field, string tags, Selection selection)
        {
            if (field.Type != WdFieldType.wdFieldMacroButton) return;

            var newText = new StringBuilder();
            newText.Append(Space);
            
            using (var curRange = field.Code.WithComCleanup())
            {
                var start = curRange.Resource.Start;
                // Anything in the code after the match, such as previously added tags, is dropped
                // when the text is replaced below.
                var match = Regex.Match(curRange.Resource.Text, Pattern, RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);

                if (match.Success)
                {
                    newText.Append(match.Value.Trim());
                    // start becomes an absolute document position: the start of the suffix when
                    // the match ends in image or img, and otherwise a point past the end of the
                    // match. Example: the match "macrobutton NN Go img" gives newText "
                    // macrobutton NN Go img" of length 22, so start moves by 19, the index of
                    // "img", and the suffix is hidden along with the tags.
                    start += match.Value.EndsWith("image", StringComparison.OrdinalIgnoreCase) ? (newText.ToString().Length - 5) : match.Value.EndsWith("img", StringComparison.OrdinalIgnoreCase) ? (newText.ToString().Length - 3) : newText.ToString().Length + 1;
                    newText.Append(Space);
                }
                else
                {
                    newText.Append("macrobutton ");
                    newText.Append("NN ");
                    newText.Append("[Display text] ");
                    start += newText.ToString().Length + 1;
                }

                if (!string.IsNullOrEmpty(tags))
                {
                    newText.Append(tags);
                }
                curRange.Resource.Text = newText.ToString();
                curRange.Resource.Select();
                // The code range is selected first; moving the selection's start leaves the span
                // from start to the end of the code selected, and that span is what gets hidden.
                selection.Start = start;
                selection.Font.Hidden = 1;
            }
        }

        public static bool IsImageField(this Field field)
        {
            if (field.Type != WdFieldType.wdFieldMacroButton) return false;

            using (var curRange = field.Code.WithComCleanup())
            {
                return Regex.IsMatch(curRange.Resource.Text, PatternImage, RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
            }
        }
        #endregion Public Methods
    }
}
