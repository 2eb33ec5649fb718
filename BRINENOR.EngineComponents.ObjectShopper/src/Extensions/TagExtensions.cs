using BRINENOR.EngineComponents.Common.Tags;

namespace BRINENOR.EngineComponents.ObjectShopper.Extensions
{
    public static class TagExtensions
    {
        /// <summary>The text with each meta tag "#[word]" replaced by its word, e.g. for an item's title.</summary>
        public static string RemoveSymbols(this string text)
        {
            return TagParser.RemoveSymbols(text);
        }
    }
}
