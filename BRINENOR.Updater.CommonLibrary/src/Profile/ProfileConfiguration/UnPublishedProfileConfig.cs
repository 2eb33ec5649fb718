/*
 * For an unpublished profile, every local file is uploaded, nothing is deleted and the online list
 * is null, so callers must accept null from both GetFileListToDelete and GetFileListOnline.
 */
using System;

namespace BRINENOR.Updater.CommonLibrary.Profile.ProfileConfiguration
{
    /// <summary>
    /// Provides helper methods for detecting filelist changes
    /// in the case of an unpublished profile
    /// </summary>
    public class UnPublishedProfileConfig : IProfileConfig
    {
        public FileListWrapper GetFileListToUpload(FileListWrapper filesFromLocal, FileListWrapper oldFilesFromOnline)
        {
            return filesFromLocal;
        }

        public FileListWrapper GetFileListToDelete(FileListWrapper filesFromLocal, FileListWrapper oldFilesFromOnline)
        {
            return null;
        }

        public FileListWrapper GetFileListOnline(
            ProfileFolder profileInfo,
            UpdaterFile filelistXMLfromSource,
            bool filter = true)
        {
            return null;
        }

        public FileListWrapper GetFileListLocal(ProfileFolder profileInfo, Func<string, UpdaterFile> generateFileListFunc)
        {
            // Asks the caller's generator for an entry at the profile root, then loads the
            // filelist file it names using the upload connection settings.
            var index = generateFileListFunc.Invoke(profileInfo.RootPath);
            return FileListWrapper.LoadFromFile(
                false,
                index.Filename,
                profileInfo.Connection.UploadConnectionSettings);
        }
    }
}
