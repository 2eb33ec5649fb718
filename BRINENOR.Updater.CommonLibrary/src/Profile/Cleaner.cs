/*
 * Removes the files and registry values recorded in installed-content lists, reporting progress
 * and results through three events. CleanAll takes a cross-process mutex and loads every content
 * file listed in InstalledFilesPath into installedFiles. It then counts the total entries for
 * progress and cleans each list in turn. Within each list, files go first and then registry
 * values. Whatever could not be removed is written back over the content file, a fully cleaned
 * list has its content file deleted, and a shared cleanUpFailed flag chooses the final result
 * message.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using Microsoft.Win32;
using BRINENOR.Updater.CommonLibrary.Encryption;
using BRINENOR.Updater.CommonLibrary.FileTransferObjects;
using BRINENOR.Updater.CommonLibrary.Logging;
using BRINENOR.Updater.CommonLibrary.Profile.Manager;
using BRINENOR.Updater.CommonLibrary.RegistryManager;
using System.Linq;
using BRINENOR.Updater.CommonLibrary.Util;

namespace BRINENOR.Updater.CommonLibrary.Profile
{
    using Resources = BRINENOR.Updater.CommonLibrary.Resources.SDResourceProvider;
    public class Cleaner
    {
        /// <summary>
        /// Raised for status lines; Update is set on lines that report the outcome of a step, such
        /// as Done, Failed or the missing content file notice.
        /// </summary>
        public event EventHandler<CleanupEventArgs> CleanupChanged;
        public event System.ComponentModel.ProgressChangedEventHandler ProgressChanged;
        public event EventHandler<CleanupEventArgs> ResultReceived;

        /// <summary>
        /// Once set it stays true for the object's lifetime, since nothing resets it.
        /// </summary>
        private bool cleanUpFailed = false;
        private int totalNoOfFiles;
        /// <summary>
        /// Maps each content-file path to the message shown while that list is cleaned; subclasses
        /// add entries before CleanAll runs.
        /// </summary>
        private readonly Dictionary<string, string> installedFilesPath;

        protected class InstalledFile
        {
            public FileListWrapper InstalledFilesWrapper;
            public string Path;
            public string Message;
        }
        /// <summary>
        /// Filled by InitClean with only the lists that exist and hold at least one entry.
        /// </summary>
        private List<InstalledFile> installedFiles;

        protected Dictionary<string, string> InstalledFilesPath
        {
            get { return this.installedFilesPath; }
        }

        public Cleaner()
        {
            this.installedFilesPath = new Dictionary<string, string>() {
                { ApplicationSettings.CurrentUserInstalledFilesPath, Resources.Instance.CleanUpResourceText.DeletingUsersContent },
                { ApplicationSettings.AllUsersInstalledFilesPath, Resources.Instance.CleanUpResourceText.DeletingLocalMachineContent }
            };

            this.installedFiles = new List<InstalledFile>();
        }

        /// <summary>
        /// Clean the files and registry keys installed an be returned what fails to remove including a backup if for any reason the user want to recover
        /// </summary>
        /// <returns></returns>
        public FileListWrapper CleanAll()
        {
            SDMutexHelper mutex = null;
            try{
                mutex = new SDMutexHelper();
                // Waits at most one second for the mutex; if it is not acquired, the result event
                // reports that and null is returned without touching anything.
                if (!mutex.WaitToAcquireMutex(1000))
                {
                    OnResultReceived(Resources.Instance.CommonResourceText.FuIsAlreadyRunning);
                    return null;
                }
                // InitClean must run first because it fills installedFiles and totalNoOfFiles,
                // which the cleaning loop and the progress reports read.
                InitClean();
                return CleanInstalledFiles();
            }finally{
                if (mutex != null)
                    mutex.ReleaseMutex();
            }
        }

        private FileListWrapper CleanInstalledFiles()
        {
            // Progress starts at 0 out of the total counted in InitClean.
            OnProgressChanged(0, this.totalNoOfFiles);
            FileListWrapper resultNotRemoved = null;

            OnCleanupChanged(Resources.Instance.CleanUpResourceText.DeletingInProcess, Updater.CommonLibrary.FileTransferObjects.TransferProgressLevel.ProgressMessage);

            foreach (var installedFile in installedFiles) {
                OnCleanupChanged(installedFile.Message, TransferProgressLevel.Main);

                var fileNotRemoved = Clean(installedFile.InstalledFilesWrapper, installedFile.Path);

                if (fileNotRemoved != null) {
                    if(fileNotRemoved.FileList.Count > 0 || fileNotRemoved.RegistryEntries.Count > 0) {
                            if(resultNotRemoved == null) {
                                resultNotRemoved = fileNotRemoved;
                            }
                        }
                }
                OnCleanupChanged(Resources.Instance.CommonResourceText.Done, TransferProgressLevel.Main, true);

            }

            // Sent once after all lists, so the final message reflects every list.
            DispatchCleanResult();
                
            return resultNotRemoved;
        }

        private void DispatchCleanResult()
        {
            if (cleanUpFailed)
            {
                OnResultReceived(Resources.Instance.CleanUpResourceText.CleanupFailed);

            }
            else
            {
                // With nothing counted, progress is reported as 1 of 1 instead of 0 of 0 before
                // the nothing-to-clean message.
                if (totalNoOfFiles == 0)
                {
                    OnProgressChanged(1, 1);
                    OnResultReceived(Resources.Instance.CleanUpResourceText.NothingToClean);
                }
                else
                {
                    OnProgressChanged(totalNoOfFiles, totalNoOfFiles);
                    OnResultReceived(Resources.Instance.CleanUpResourceText.CleanupSucceeded);
                }
            }
        }

        private void InitClean()
        {
            foreach (var path in this.installedFilesPath)
            {
                InitFilesToClean(path.Key, path.Value);
            }

            // The total counts files plus registry values across all lists. For example, one list
            // with 3 files and 1 value and another with 2 files and no values give 6.
            this.totalNoOfFiles = this.installedFiles.Sum(installedFile => installedFile.InstalledFilesWrapper.FileList.Count + installedFile.InstalledFilesWrapper.RegistryEntries.Count);
        }

        private void InitFilesToClean(string path, string message)
        {
            var fileInfo = new FileInfo(path);
            // A missing content file is reported to listeners but does not count as a failure.
            if (!fileInfo.Exists)
            {
                OnCleanupChanged(message, TransferProgressLevel.Main);
                OnCleanupChanged(Resources.Instance.CleanUpResourceText.CannotFindContentFile, TransferProgressLevel.Main, true);
                return;
            }

            var currenContent = FileListWrapper.LoadFromFile(path);
            // Unreadable or empty lists are skipped without a message, so they never reach Clean.
            if (currenContent == null || currenContent.FileList.Count + currenContent.RegistryEntries.Count <= 0)
            {
                return;
            }

            installedFiles.Add(new InstalledFile() { InstalledFilesWrapper = currenContent, Message = message, Path = path });
        }
        /// <summary>
        /// Clean the files and registry keys installed an be returned what fails to remove including a backup if for any reason the user want to recover
        /// </summary>
        /// <returns></returns>
        protected virtual FileListWrapper Clean(FileListWrapper installedProfile, String installedProfilePath)
        {
            FileListWrapper deletedProfile = null;
            try
            {
                #region clean files
                int fileIndex;

                // CleanFiles creates deletedProfile, which collects failed files; it is then
                // passed on so that failed registry values join the same list.
                CleanFiles(installedProfile, out fileIndex, out deletedProfile);

                #endregion
                #region clean registry
                int regCount = 0;

                regCount = CleanRegistryEntries(installedProfile, fileIndex, deletedProfile, regCount, installedProfilePath);
                #endregion

                //if something could not be deleted it will be saved to the file.
                if (deletedProfile.FileList.Count > 0 || deletedProfile.RegistryEntries.Count > 0)
                {
                    cleanUpFailed = true;
                    FileListWrapper.SaveToFile(deletedProfile, installedProfilePath);
                }
                else
                {
                    FileManager.DeleteFile(installedProfilePath, true, Path.GetFileName(installedProfilePath));
                }

            	// fileIndex also counts files that were already gone, so this reports entries
            	// handled out of the total.
            	OnCleanupChanged(String.Format(Resources.Instance.CleanUpResourceText.SuccessFilesDeletedWithParam, fileIndex, installedProfile.FileList.Count), Updater.CommonLibrary.FileTransferObjects.TransferProgressLevel.Detail);
                OnCleanupChanged(String.Format(Resources.Instance.CleanUpResourceText.SuccessRegistriesDeletedWithParam, regCount, installedProfile.RegistryEntries.Count), Updater.CommonLibrary.FileTransferObjects.TransferProgressLevel.Detail);
                
            }
            catch (Exception ex)
            {
                // Any failure here, including one while saving or deleting the content file, is
                // logged and marks the whole cleanup as failed; deletedProfile is returned as far
                // as it got.
                SharedLogger.Instance.WriteError(ex);
                OnCleanupChanged(Resources.Instance.CommonResourceText.Failed + Environment.NewLine + ex.Message, Updater.CommonLibrary.FileTransferObjects.TransferProgressLevel.Main, true);
                if (!cleanUpFailed)
                    cleanUpFailed = true;
            }
    
            return deletedProfile;
        }

        protected virtual int CleanRegistryEntries(FileListWrapper installedProfile, int fileIndex, FileListWrapper deletedProfile, int regCount, String installedProfilePath)
        {
            foreach (var reg in installedProfile.RegistryEntries)
            {
                try
                {
                    // Opens the subkey for writing; a subkey that no longer exists is treated as
                    // already cleaned and is still counted.
                    using (RegistryKey regKey = reg.BaseKey.OpenSubKey(reg.SubKey, true))
                    {
                        if (regKey != null)
                        {
                            OnCleanupChanged(String.Format(Resources.Instance.DeleteResourceText.DeleteingRegistryKeyNameWithParam, reg.Key, reg.Name), Updater.CommonLibrary.FileTransferObjects.TransferProgressLevel.Detail);
                            // Passing false means a value that is already absent does not throw.
                            regKey.DeleteValue(reg.Name,false);
                            reg.CleanupKey();
                            OnCleanupChanged(Resources.Instance.DeleteResourceText.RegistryDeleted, Updater.CommonLibrary.FileTransferObjects.TransferProgressLevel.Detail);
                        }
                        regCount++;
                        // Registry progress continues after the files of the same list, so the
                        // position is fileIndex plus regCount.
                        OnProgressChanged(fileIndex + regCount, totalNoOfFiles);
                    }
                }
                catch (Exception ex)
                {
                    // Failed entries are kept so that Clean writes them back into the content
                    // file.
                    deletedProfile.RegistryEntries.Add(reg);
                    if (reg != null)
                    {
                        SharedLogger.Instance.WriteInfo("Cannot delete key " + reg.Key + " " + reg.Name + Environment.NewLine + ex.Message);
                    }
                }
            }

            return regCount;
        }

        private void CleanFiles(FileListWrapper installedProfile, out int fileIndex, out FileListWrapper deletedProfile)
        {
            fileIndex = 0;
            deletedProfile = new FileListWrapper();

            foreach (var file in installedProfile.FileList)
            {
                string path = string.Empty;
                try
                {
                    path = file.FullDestinationPath;
                    // A file that is already absent is skipped but still advances the count.
                    var fullFileName = new FileInfo(path);
                    if (fullFileName.Exists)
                    {
                        OnCleanupChanged(String.Format(Resources.Instance.DeleteResourceText.DeletingWithParam, fullFileName.FullName), Updater.CommonLibrary.FileTransferObjects.TransferProgressLevel.Detail);
                        fullFileName.Delete();
                        // After the delete, the parent folder is removed if it holds no files or
                        // subfolders; only that one level is checked.
                        if (fullFileName.Directory.EnumerateFiles().Count() == 0 && fullFileName.Directory.EnumerateDirectories().Count() == 0)
                        {
                            fullFileName.Directory.Delete();
                        }
                        OnCleanupChanged(Resources.Instance.DeleteResourceText.FileDeleted, Updater.CommonLibrary.FileTransferObjects.TransferProgressLevel.Detail);
                    }
                    OnProgressChanged(++fileIndex, this.totalNoOfFiles);
                }
                catch (Exception exFile)
                {
                    // The failed file is kept so that Clean writes it back into the content file,
                    // and the error text is sent to listeners as results.
                    deletedProfile.FileList.Add(file);
                    OnCleanupChanged(Resources.Instance.CommonResourceText.Failed, Updater.CommonLibrary.FileTransferObjects.TransferProgressLevel.Detail, true);
                    OnResultReceived(Resources.Instance.CleanUpResourceText.FileCannotBeDeleted);
                    OnResultReceived(exFile.Message);
                    SharedLogger.Instance.WriteInfo("Cannot delete file: " + (path != null ? path : string.Empty));
                    SharedLogger.Instance.WriteError(exFile);
                }
            }
            OnCleanupChanged(String.Format(Resources.Instance.DeleteResourceText.DeletingFolderWithParam, ApplicationSettings.CacheFolder), Updater.CommonLibrary.FileTransferObjects.TransferProgressLevel.Detail);
            // The cache folder is removed after the files of every list, whether or not any file
            // failed.
            FileManager.DeleteDirectory(ApplicationSettings.CacheFolder, false);
            OnCleanupChanged(Resources.Instance.DeleteResourceText.FolderDeleted, Updater.CommonLibrary.FileTransferObjects.TransferProgressLevel.Detail);
        }

        /// <summary>
        /// Events are raised synchronously, so handlers run inside the cleaning loop and delay it.
        /// </summary>
        protected void OnCleanupChanged(string message, TransferProgressLevel level, bool update = false)
        {
            if (CleanupChanged != null)
            {
                CleanupChanged(this, new CleanupEventArgs(message, level, update));
            }
        }

        protected void OnProgressChanged(int currentValue, int maxValue)
        {
            if (ProgressChanged != null)
            {
                ProgressChanged(this, new ProgressChangedEventArgs(currentValue, maxValue));
            }
        }

        protected void OnResultReceived(string result)
        {
            if (ResultReceived != null)
            {
                // Results always carry the Main level.
                ResultReceived(this, new CleanupEventArgs(result, TransferProgressLevel.Main));
            }
        }
    }
}
