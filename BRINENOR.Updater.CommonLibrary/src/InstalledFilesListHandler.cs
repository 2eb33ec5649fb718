/*
 * Keeps two persisted records of what the updater has installed, holding files and registry
 * values: one record for the current user and one for all users. Both are loaded from their XML
 * paths when the handler is built. Add and Remove pick a record, update its in-memory
 * FileListWrapper and rewrite that record's file at once. Files are routed by whether their source
 * path is a user-hive path, and registry values by whether their base key is HKEY_CURRENT_USER.
 * Queries work on the in-memory lists, and every write of the all-users file also adds Everyone to
 * that file's permissions.
 */
using Microsoft.Win32;
using BRINENOR.Updater.CommonLibrary.DestinationTranslator;
using BRINENOR.Updater.CommonLibrary.FileTransferObjects;
using BRINENOR.Updater.CommonLibrary.Logging;
using BRINENOR.Updater.CommonLibrary.Profile;
using BRINENOR.Updater.CommonLibrary.Profile.Connection;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace BRINENOR.Updater.CommonLibrary
{
    public class InstalledFilesListHandler
    {
        enum SettingsProfile { CurrentUser, AllUsers }
        private FileListWrapper currentUserFileList;
        private FileListWrapper allUsersFileList;

        /// <summary>
        /// Both records are loaded here before any other member is used; a record whose file throws
        /// while loading starts out empty (see LoadXml).
        /// </summary>
        public InstalledFilesListHandler(bool applySourceToFile, ConnectionSettings connection = null)
        {
            this.LoadXmlFileAndFillList(applySourceToFile, connection);
        }

        public List<RegistryValue> RegistryEntries
        {
            get
            {
                // Union drops entries equal under RegistryValue's own equality and lists all-users
                // entries first; a new list is built on every read, so changing it does not change
                // either record.
                return this.allUsersFileList.RegistryEntries.Union(this.currentUserFileList.RegistryEntries).ToList();
            }
        }

        /// <summary>
        /// The record is chosen from SourceRawPath. Within that record, any entry with the same
        /// FullDestinationPath (case-insensitive) is replaced, so a destination appears once per
        /// record. An entry for the same destination in the other record is not touched.
        /// </summary>
        public void Add(UpdaterFile addedFile)
        {
            // if the destination is in the userhive we put it in the currenttUser file otherwise, in the default file
            if (((IUserHiveCheck)DestinationFolderTranslator.Instance).PathIsUserHivePath(addedFile.SourceRawPath))
            {
                this.currentUserFileList.FileList.RemoveAll((c => string.Equals(c.FullDestinationPath, addedFile.FullDestinationPath, StringComparison.InvariantCultureIgnoreCase)));
                this.currentUserFileList.FileList.Add(addedFile);
                SaveListToXmlFile(SettingsProfile.CurrentUser);
            }
            else
            {
                this.allUsersFileList.FileList.RemoveAll((c => string.Equals(c.FullDestinationPath, addedFile.FullDestinationPath, StringComparison.InvariantCultureIgnoreCase)));
                this.allUsersFileList.FileList.Add(addedFile);
                SaveListToXmlFile(SettingsProfile.AllUsers);
            }
        }

        public void Remove(UpdaterFile removedFile)
        {
            // The file may have been recorded in either record, so both are searched; each record
            // is saved only if something was removed from it.
            this.RemoveFileFromAllUsers(removedFile);
            this.RemoveFileFromCurrentUser(removedFile);
        }

        private void RemoveFileFromCurrentUser(UpdaterFile removedFile)
        {
            var removeItems = this.currentUserFileList.FileList.Where(c => string.Equals(c.FullDestinationPath, removedFile.FullDestinationPath, StringComparison.InvariantCultureIgnoreCase));
            // The matches are copied first, because removing items while the lazy Where still
            // enumerates the same list would throw. Each removal saves, so two matches mean two
            // writes.
            foreach (UpdaterFile file in removeItems.ToList())
            {
                this.currentUserFileList.FileList.Remove(file);
                SaveListToXmlFile(SettingsProfile.CurrentUser);
            }
        }

        private void RemoveFileFromAllUsers(UpdaterFile removedFile)
        {
            var removeItems = this.allUsersFileList.FileList.Where(c => string.Equals(c.FullDestinationPath, removedFile.FullDestinationPath, StringComparison.InvariantCultureIgnoreCase));
            foreach (UpdaterFile file in removeItems.ToList())
            {
                this.allUsersFileList.FileList.Remove(file);
                SaveListToXmlFile(SettingsProfile.AllUsers);
            }
        }

        public void Add(RegistryValue registry)
        {
            // RegistryKey has no == overload, so this is a reference check against the static
            // Registry.CurrentUser; any other base key, such as LocalMachine, goes to the
            // all-users record.
            if (registry.BaseKey == Registry.CurrentUser)
            {
                this.Add(registry, currentUserFileList);
                SaveListToXmlFile(SettingsProfile.CurrentUser);
            }
            else
            {
                this.Add(registry, allUsersFileList);
                SaveListToXmlFile(SettingsProfile.AllUsers);
            }
        }

        private void Add(RegistryValue registry, FileListWrapper wrapper)
        {
            // Entries are matched with KeyValueRegistryComparer rather than RegistryValue's own
            // equality. The new entry is appended to the end of the list, so a replaced entry
            // changes position.
            KeyValueRegistryComparer keyValueComparer = new KeyValueRegistryComparer();
            RegistryValue existingEntry = wrapper.RegistryEntries.FirstOrDefault(d => keyValueComparer.Equals(d, registry));
            if (existingEntry == null)
            {
                wrapper.RegistryEntries.Add(registry);
            }
            else
            {
                // we remove and re add,
                // such that the instanced entry is always the most recent
                // and not overwritte. (IEquality comparer is being used)
                wrapper.RegistryEntries.Remove(existingEntry);
                wrapper.RegistryEntries.Add(registry);
            }
        }

        public void Remove(RegistryValue registry)
        {
            if (registry.BaseKey == Registry.CurrentUser)
            {
                // Unlike Add, this saves only when a matching entry was found and removed.
                if (this.Remove(registry, currentUserFileList))
                    SaveListToXmlFile(SettingsProfile.CurrentUser);
            }
            else
            {
                if (this.Remove(registry, allUsersFileList))
                    SaveListToXmlFile(SettingsProfile.AllUsers);
            }
        }

        private bool Remove(RegistryValue registry, FileListWrapper wrapper)
        {
            KeyValueRegistryComparer keyValueComparer = new KeyValueRegistryComparer();
            RegistryValue existingEntry = wrapper.RegistryEntries.FirstOrDefault(d => keyValueComparer.Equals(d, registry));
            if (existingEntry != null)
            {
                wrapper.RegistryEntries.Remove(existingEntry);
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Except, by destination, keeps recorded files whose destination is not in the new install
        /// list, and Union merges both records by destination, with the all-users entry kept first.
        /// For example, with A and B for all users, C for the current user and an install list of A
        /// and C, the result is B. Evaluation is deferred until enumeration.
        /// </summary>
        public IEnumerable<UpdaterFile> FilesToDelete(List<UpdaterFile> currentInstallFileList)
        {
            var currentUserFiles = this.currentUserFileList.FileList.Except(currentInstallFileList, new UpdaterDestinationComparer());
            var allUsersFiles = this.allUsersFileList.FileList.Except(currentInstallFileList, new UpdaterDestinationComparer());
            return allUsersFiles.Union(currentUserFiles, new UpdaterDestinationComparer());
        }

        public IEnumerable<UpdaterFile> InstalledConnectionFiles(Func<UpdaterFile, ConnectionLocations, bool> IsClientConnection, ConnectionLocations connectionLocations)
        {
            // Only the all-users record is searched. The method returns null when that record or
            // its list is missing, so callers must check for null. The predicate runs lazily
            // during enumeration.
            if (this.allUsersFileList != null && this.allUsersFileList.FileList != null)
                return this.allUsersFileList.FileList.Where(item => IsClientConnection(item, connectionLocations));
            else
                return null;
        }

        public IEnumerable<RegistryValue> InstalledConnectionRegistries(Func<RegistryValue, ConnectionLocations, bool> IsClientConnection, ConnectionLocations connectionLocations)
        {
            // Searches both records. The RegistryEntries property builds the merged list once for
            // the null check and again for the query.
            if (this.RegistryEntries != null)
                return this.RegistryEntries.Where(item => IsClientConnection(item, connectionLocations));
            else
                return null;
        }

        #region XML ReadWrite Functions

        private void LoadXmlFileAndFillList(bool applySourceToFiles, ConnectionSettings connection)
        {
            // The current-user record loads first; each path comes from ApplicationSettings.
            this.currentUserFileList = LoadXml(applySourceToFiles, ApplicationSettings.CurrentUserInstalledFilesPath, connection);
            this.allUsersFileList = LoadXml(applySourceToFiles, ApplicationSettings.AllUsersInstalledFilesPath, connection);
        }

        private FileListWrapper LoadXml(bool applySourceToFiles, string path, ConnectionSettings connection)
        {
            FileListWrapper result = null;
            try
            {
                // If loading throws, the error is logged, the bad file is deleted and an empty
                // wrapper is used, so the next save of that record rewrites the file from scratch.
                result = FileListWrapper.LoadFromFile(applySourceToFiles, path, connection);
            }
            catch (Exception ex)
            {
                SharedLogger.Instance.WriteError(ex);
                if (File.Exists(path))
                    File.Delete(path);
                return new FileListWrapper();
            }
            return result;
        }

        private void SaveListToXmlFile(SettingsProfile profile)
        {
            FileListWrapper wrapper = null;
            // Only the all-users file gets Everyone added to its permissions after saving; the
            // current-user file keeps the permissions it was created with.
            bool setEveryoneFileAcl = false;
            string savePath = null;
            switch (profile)
            {
                case SettingsProfile.AllUsers:
                    wrapper = this.allUsersFileList;
                    savePath = ApplicationSettings.AllUsersInstalledFilesPath;
                    setEveryoneFileAcl = true;
                    break;
                case SettingsProfile.CurrentUser:
                    wrapper = this.currentUserFileList;
                    savePath = ApplicationSettings.CurrentUserInstalledFilesPath;
                    break;
            }
            FileListWrapper.SaveToFile(wrapper, savePath);
            if (setEveryoneFileAcl)
            {
                PermissionHelper.AddEveryoneToFile(savePath);
            }
        }

        #endregion
    }
}
