using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace BRINENOR.Updater.CommonLibrary.Profile.ProfileConfiguration
{
    /// <summary>
    /// Limits the online side to items whose source path contains the selected path. Deletions
    /// therefore only consider those items, while uploads are computed as usual.
    /// </summary>
    public class PartialProfileConfig : IProfileConfig
    {
        private string partialRepositoryPath = null;

        public PartialProfileConfig(string selectedPath)
        {
            // A null path becomes empty. Every string contains the empty string, so the filter
            // then keeps all items.
            partialRepositoryPath = selectedPath == null? string.Empty : selectedPath;
        }

        public FileListWrapper GetFileListToUpload(FileListWrapper filesFromLocal, FileListWrapper oldFilesFromOnline)
        {
            //Upload normal
            return FileListWrapper.Extract(filesFromLocal, oldFilesFromOnline);
        }

        public FileListWrapper GetFileListToDelete(FileListWrapper filesFromLocal, FileListWrapper oldFilesFromOnline)
        {
            //Delete filelist items of the partial path that were online, 
            // minus the ones found locally
            var fileListOnlineFiltered = this.FilterByPartialPath(oldFilesFromOnline);

            return FileListWrapper.Extract(
                fileListOnlineFiltered, 
                filesFromLocal);
        }
        
        public FileListWrapper GetFileListOnline(
            ProfileFolder profileInfo,
            UpdaterFile filelistXMLfromSource,
            bool filter = true)
        {
            // Gets the filelist from the cached copy of the source filelist.
            var fileList = FileListWrapper.LoadFromFile(
                false,
                filelistXMLfromSource.FullCacheDestinationPath,
                profileInfo.Connection.UploadConnectionSettings);

            //Filters filelist items that are to be uploaded by this client
            // and not from other sources.
            if (filter)
            {
                fileList = this.FilterByPartialPath(fileList);
            }

            return fileList;
        }

        /// <summary>
        /// Ignores generateFileListFunc and reads the previously uploaded filelist from
        /// FileListPath.
        /// </summary>
        public FileListWrapper GetFileListLocal(ProfileFolder profileInfo, Func<string, UpdaterFile> generateFileListFunc)
        {
            // Do the same as the normal
            return GetFileListLocal(profileInfo);
        }

        private FileListWrapper GetFileListLocal(ProfileFolder profileInfo)
        {
            // Loads the previous uploaded filelist from the local filelist location.
            return FileListWrapper.LoadFromFile(true, profileInfo.FileListPath, profileInfo.Connection.UploadConnectionSettings);
        }

        /// <summary>
        /// Matches when SourceRawPath contains the path anywhere: Docs also matches
        /// Archive\Docs\a.txt. Only FileList items are carried into the result.
        /// </summary>
        private FileListWrapper FilterByPartialPath(FileListWrapper oldFilesFromOnline)
        {
            var filteredItems = oldFilesFromOnline.FileList.FindAll(updaterFile =>
            {
                return updaterFile.SourceRawPath.Contains(this.partialRepositoryPath);
            });
            return new FileListWrapper(filteredItems, null);
        }

        private string GetPartialRepositoryPath(string filesFolder)
        {
            var folders = Directory.GetDirectories(filesFolder);
            var partialRepositoryPath = folders.Max();
            var sourceFolder = partialRepositoryPath.Replace(filesFolder, string.Empty);

            if (sourceFolder.StartsWith(@"\"))
            {
                sourceFolder = sourceFolder.Remove(0, 1);
            }

            return sourceFolder;
        }
    }
}
