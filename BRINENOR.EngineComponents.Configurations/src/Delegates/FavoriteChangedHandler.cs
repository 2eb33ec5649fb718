/*
 * Signature of a handler receiving FavoriteEventArgs about a changed favourite.
 */
namespace BRINENOR.EngineComponents.Configurations.Delegates
{
    public delegate void FavoriteChangedHandler(object sender, FavoriteEventArgs e);
}
