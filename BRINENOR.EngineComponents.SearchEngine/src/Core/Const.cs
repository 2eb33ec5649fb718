/*
 * Holds constant property names used within the search engine core.
 */
namespace BRINENOR.EngineComponents.SearchEngine.Core
{
    internal class Const
    {
        public const string InputProperty = "Input";
        public const string SearchConfigtProperty = "SearchConfig";
    }
}
