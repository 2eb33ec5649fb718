using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BRINENOR.Updater.CommonLibrary;
using BRINENOR.Updater.CommonLibrary.Encryption;
using BRINENOR.Updater.CommonLibrary.FileTransferObjects;
using BRINENOR.Updater.CommonLibrary.Logging;
using BRINENOR.Updater.CommonLibrary.Profile;
using BRINENOR.Updater.CommonLibrary.Profile.Connection;
using BRINENOR.Updater.CommonLibrary.Profile.Manager;
using BRINENOR.Updater.CommonLibrary.Util;

namespace BRINENOR.Updater.ClientLibrary
{
    public static class ClientSyncHelper
    {
        /// <summary>
        /// Compiles a local folder into a filelist and saves it as filelist.xml in the temp folder.
        /// It returns a descriptor pointing there, so it can be read like a server filelist. The
        /// fixed name means every call overwrites the previous file.
        /// </summary>
        public static UpdaterFile GenerateFileList(string sourceFolder)
        {
            var profileCompiler = new ProfileCompiler();
            var profileFolder = new ProfileFolder("TempProfile");
            // sourceFolder must be an absolute path or URI; a relative one makes the Uri
            // constructor throw UriFormatException.
            var folderUri = new Uri(sourceFolder);

            // LocalPath turns a file URI back into a plain Windows path.
            profileFolder.RootPath = folderUri.LocalPath;
            // just assing a temporary connection, not needed since were looking local.
            profileFolder.Connection = new ClientConnection(
                    new List<ConnectionSettings>
                        {
                            new ConnectionSettings
                                {
                                    Source = new Uri(sourceFolder)
                                }
                        });

            var fileListWrapper = profileCompiler.Compile(false, profileFolder);

            // define where the file is beeing generated
            var path = SDHelper.PathCombine(Path.GetTempPath(), "filelist.xml"); // trick the source base path to the temp folder.
            FileListWrapper.SaveToFile(fileListWrapper, path);

            var filelistXMLfromSource = new UpdaterFile
            {
                Filename = path,
                SourceBasePath = Path.GetTempPath(),
                SourceRawPath = Path.GetFileName(path),
                DestinationFolder = ApplicationSettings.CacheFolder,
                CacheDestinationFolder = SDHelper.PathCombine(ApplicationSettings.CacheFolder, ApplicationSettings.SourceFilelistName.Replace("/", "\\")),
            };

            return filelistXMLfromSource;
        }

        /// <summary>
        /// Takes the items in the transfer list to unzip the zipped files and clean up
        /// the zipped files.
        /// </summary>
        /// <param name="filesToUpdate"></param>
        /// <param name="succesFullTransferFilesToCache"></param>
        public static void UnzipCachedZipFiles(FileListWrapper filesToUpdate, List<TransferResult> succesFullTransferFilesToCache)
        {
            // The extension test is case-sensitive and exact, so a ".ZIP" file is not unpacked.
            ICollection<TransferResult> filesToUnzip = GetFilesWithExtension(succesFullTransferFilesToCache, ".zip");

            foreach (var item in filesToUnzip)
            {
                try
                {
                    // Each zip is unpacked beside itself. The first failure is logged and
                    // rethrown, and later zips stay packed.
                    DotNetZip.DeCompressAndDeleteRecursively(item.File, Path.GetDirectoryName(item.File));
                }
                catch (Exception ex)
                {
                    SharedLogger.Instance.WriteError(ex.Message);
                    throw;
                }
            }

            // clean up the zipped files afterwards so there is nothing of that left.
            List<UpdaterFile> result = filesToUpdate.FileList;
            // RemoveZipFromFileList changes the list it is given in place.
            RemoveZipFromFileList(result);
        }

        /// <summary>
        /// Constructs the updaterfile type object out of source
        /// </summary>
        /// <param name="sourceUrl">Path in url format. e.g. http://SiteName/path/</param>
        /// <returns></returns>
        public static UpdaterFile GetOFilelistXMLfromSource(string sourceUrl)
        {
            // The raw path and file name are both the configured filelist name.
            UpdaterFile file = new UpdaterFile { Filename = ApplicationSettings.SourceFilelistName };
            file.SourceBasePath = sourceUrl;
            file.SourceRawPath = ApplicationSettings.SourceFilelistName;
            file.DestinationFolder = ApplicationSettings.CacheFolder;
            // Slashes become backslashes so the cache path is a valid Windows path.
            file.CacheDestinationFolder = SDHelper.PathCombine(ApplicationSettings.CacheFolder, ApplicationSettings.SourceFilelistName.Replace("/", "\\"));
            file.Option = UpdateOption.Overwrite;

            return file;
        }

        /// <summary>
        /// This recursively collects a leaf list of the inner files of zip files.
        /// >> Feature: Excludes duplicates... only files that are only in a zip file are added to the file list.
        /// Then removes all zip entries from the list.
        /// </summary>
        /// <param name="fileList"></param>
        private static void RemoveZipFromFileList(List<UpdaterFile> fileList)
        {
            // Nested zips are flattened into one list of non-zip files.
            var leafList = new List<UpdaterFile>();

            foreach (var file in fileList)
            {
                GetLeafList(file, leafList);
            }

            foreach (UpdaterFile leafItem in leafList)
            {
                // A file listed both directly and inside a zip keeps its direct entry; leaves are
                // matched by FullDestinationPath.
                if (!fileList.Exists(@file => string.Equals(@file.FullDestinationPath, leafItem.FullDestinationPath)))
                {
                    fileList.Add(leafItem);
                }
            }

            // clean the filelist from the zip items.
            fileList.RemoveAll(file => string.Equals(Path.GetExtension(file.FullCacheDestinationPath), ".zip"));
        }

        private static void GetLeafList(UpdaterFile file, List<UpdaterFile> result)
        {
            // A zip's inner files come from its own FileList, searched recursively.
            if (string.Equals(Path.GetExtension(file.FullCacheDestinationPath), ".zip"))
            {
                foreach (var innerFile in file.FileList)
                {
                    GetLeafList(innerFile, result);
                }
            }
            else
            {
                // add if not exists.
                if (!result.Exists(f => string.Equals(f.FullDestinationPath, file.FullDestinationPath)))
                {
                    result.Add(file);
                }
            }
        }

        private static ICollection<TransferResult> GetFilesWithExtension(ICollection<TransferResult> list, string extension)
        {
            return list.Where(item => Path.GetExtension(item.File) == extension).ToList();
        }
    }
}
