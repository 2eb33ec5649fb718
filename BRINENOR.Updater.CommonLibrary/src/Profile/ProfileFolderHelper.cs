/*
 * Subclass of ProfileFolder that declares no members of its own; its constructor only calls the
 * base constructor.
 */
namespace BRINENOR.Updater.CommonLibrary.Profile
{
    using BRINENOR.Updater.CommonLibrary.Logging;
    using BRINENOR.Updater.CommonLibrary.Encryption;
    using BRINENOR.Updater.CommonLibrary.Profile.Manager;

    public class ProfileFolderHelper : ProfileFolder
    {
        public ProfileFolderHelper()
            : base()
        { }
    }
}
