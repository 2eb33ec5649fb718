using System;
using System.IO;

namespace BRINENOR.Updater.CommonLibrary.Profile.ProfileConfiguration
{
    public enum ProfileType
    {
        None,
        UnPublished,
        Published,
        Partial,
        PartialFolder
    }

    /// <summary>
    /// How a publish compares the local and the online file lists.
    /// </summary>
    public interface IProfileConfig
    {
        FileListWrapper GetFileListToUpload(FileListWrapper filesFromLocal, FileListWrapper oldFilesFromOnline);
        FileListWrapper GetFileListToDelete(FileListWrapper filesFromLocal, FileListWrapper oldFilesFromOnline);
        FileListWrapper GetFileListOnline(ProfileFolder profileInfo, UpdaterFile filelistXMLfromSource, bool filter = true);
        FileListWrapper GetFileListLocal(ProfileFolder profileInfo, Func<string, UpdaterFile> generateFileListFunc);
    }

    /// <summary>
    /// Picks the configuration for a profile: a partial profile limits the publish to its
    /// selected path; a profile whose file list was already generated publishes that list;
    /// any other generates it afresh.
    /// </summary>
    public class ProfileConfigFactory
    {
        private readonly ProfileFolder profile;

        public ProfileConfigFactory(ProfileFolder profile)
        {
            this.profile = profile;
        }

        public IProfileConfig CreateProfileConfig(string partialProfileSelectedPath)
        {
            switch (profile.ProfileFolderType)
            {
                case ProfileType.Partial:
                case ProfileType.PartialFolder:
                    return new PartialProfileConfig(partialProfileSelectedPath);
                default:
                    return File.Exists(profile.FileListPath) ? (IProfileConfig)new PublishedProfileConfig() : new UnPublishedProfileConfig();
            }
        }
    }
}
