/*
 * For a published profile, both filelists are read from files already on disk. The online list
 * comes from the cached copy of the source filelist, and the local list comes from the profile's
 * FileListPath.
 */
using System;


namespace BRINENOR.Updater.CommonLibrary.Profile.ProfileConfiguration
{
    /// <summary>
    /// Provides helper methods for detecting filelist changes
    /// in the case of a published profile
    /// </summary>
    public class PublishedProfileConfig : IProfileConfig
    {
        public FileListWrapper GetFileListToUpload(FileListWrapper filesFromLocal, FileListWrapper oldFilesFromOnline)
        {
            return FileListWrapper.Extract(filesFromLocal, oldFilesFromOnline);
        }

        public FileListWrapper GetFileListToDelete(FileListWrapper filesFromLocal, FileListWrapper oldFilesFromOnline)
        {
            // Same helper as the upload list, with the two lists swapped.
            return FileListWrapper.Extract(oldFilesFromOnline, filesFromLocal);
        }

        public FileListWrapper GetFileListOnline(
            ProfileFolder profileInfo,
            UpdaterFile filelistXMLfromSource,
            bool filter = true)
        {
            return FileListWrapper.LoadFromFile(filelistXMLfromSource.FullCacheDestinationPath);
        }

        public FileListWrapper GetFileListLocal(ProfileFolder profileInfo, Func<string, UpdaterFile> generateFileListFunc)
        {
            // Loaded without connection settings, unlike the unpublished configuration.
            return FileListWrapper.LoadFromFile(profileInfo.FileListPath);
        }
    }
}
