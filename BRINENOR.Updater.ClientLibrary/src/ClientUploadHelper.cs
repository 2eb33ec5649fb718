/*
 * Builds an UpdaterFile for one settings file at a source URL: it is set to overwrite, and its
 * cache destination is the common settings subfolder inside the cache folder.
 */
using BRINENOR.Updater.CommonLibrary;
using BRINENOR.Updater.CommonLibrary.Util;

namespace BRINENOR.Updater.ClientLibrary
{
    public static class ClientUploadHelper
    {
        public static UpdaterFile CreateSettingsUpdaterFile(string sourceRawPath, string fileName, string sourceUrl)
        {
            UpdaterFile file = new UpdaterFile { Filename = fileName };
            file.SourceBasePath = sourceUrl;
            file.SourceRawPath = sourceRawPath;
            file.DestinationFolder = ApplicationSettings.CacheFolder;
            file.CacheDestinationFolder = SDHelper.PathCombine(ApplicationSettings.CacheFolder, ApplicationSettings.CommonSettingsFolder);
            file.Option = UpdateOption.Overwrite;

            return file;
        }
    }
}
