/*
 * Signature of a handler receiving SettingsEventArgs for a settings sync.
 */
namespace BRINENOR.EngineComponents.Configurations.Delegates
{
    public delegate void SyncSettingsHandler(object sender, SettingsEventArgs eventArgs);
}
