/*
 * Index modes, with SearchQuery defaulting to Tokenized.
 */
namespace BRINENOR.EngineComponents.SearchEngine.Enums
{
	public enum Index
	{
		Tokenized = 0,
		Single = 1,
		None = 2
	}
}
