/*
 * Signature of the handler called when a favourite is removed.
 */
namespace BRINENOR.EngineComponents.Configurations.Delegates
{
    public delegate void FavoriteRemovedHandler(object sender, FavoriteEventArgs e);
}
