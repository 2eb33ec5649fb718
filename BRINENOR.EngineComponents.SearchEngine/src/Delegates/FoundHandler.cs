/*
 * Delegate for found-item events: a sender and an ItemEventArgs hit.
 */
namespace BRINENOR.EngineComponents.SearchEngine.Delegates
{
    public delegate void FoundHandler(object sender, ItemEventArgs eventArgs);
}
