/*
 * Signature of the handler called when a favourite is added.
 */
namespace BRINENOR.EngineComponents.Configurations.Delegates
{
    public delegate void FavoriteAddedHandler(object sender, FavoriteEventArgs e);
}
