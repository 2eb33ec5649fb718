using BRINENOR.EngineComponents.Common.Tags;
using System.Collections.Generic;
using System.Linq;

namespace BRINENOR.EngineComponents.ObjectShopper.Tags.Managers
{
    /// <summary>
    /// Tag parser
    /// </summary>
    public class TagParser
    {
        /// <summary>
        /// Parse string for array of <see cref="BRINENOR.EngineComponents.Configurations.Models.Tag"/>
        /// </summary>
        /// <param name="text">Text</param>
        /// <returns>Items</returns>
        public static IEnumerable<Configurations.Models.Tag> Parse(string text)
        {
            // Each item must be a Match, or the cast throws during enumeration.
            var items = Common.Tags.TagParser.GetMetaTags(text);
            // This is deferred. Tags are built from each match's value only when the result is
            // enumerated.
            return items.Cast<System.Text.RegularExpressions.Match>()
                        .Select(item => new Configurations.Models.Tag(item.Value));
        }

        /// <summary>
        /// Remove symbols from all tags
        /// </summary>
        /// <param name="text">Text</param>
        /// <returns>string with removed symbols from all tags</returns>
        public static string RemoveSymbols(string text)
        {
            return Common.Tags.TagParser.RemoveSymbols(text);
        }
    }
}
