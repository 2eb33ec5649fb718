/*
 * Reads and updates lists of profile content view configurations stored in the XML files that the
 * locations helper finds. Loading checks each file's checksums and drops the whole file if any
 * entry mismatches. It then applies DecryptUserData to each entry's repository connection and
 * merges all the files into one list. Deleting sub-items rewrites only the files that were
 * affected, recomputing the checksums of the changed entries. Errors are logged per file instead
 * of being thrown.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BRINENOR.Updater.CommonLibrary.Util;
using BRINENOR.Updater.CommonLibrary.Logging;
using BRINENOR.Updater.CommonLibrary.Resources;
using BRINENOR.Updater.CommonLibrary.Profile.Connection;
using BRINENOR.Updater.CommonLibrary.Profile.Base;

namespace BRINENOR.Updater.CommonLibrary.Profile.ProfileContentManager
{
    public class ProfileContentViewConfigurationProvider
    {
        #region Fields
        private ProfileContentViewConfigurationLocations profileContentViewLocations;
        #endregion

        #region Constructors
        public ProfileContentViewConfigurationProvider()
        {
            profileContentViewLocations = new ProfileContentViewConfigurationLocations();
        }
        #endregion

        #region Public methods
        /// <summary>
        /// Null or empty paths are skipped. A file that fails to load, or whose checksums fail,
        /// adds nothing, but later files still load, so the result may be empty and the method does
        /// not throw for such files.
        /// </summary>
        public List<ProfileContentViewConfiguration> GetProfileContentViewConfiguration()
        {
            var result = new List<ProfileContentViewConfiguration>();
            var localPathes = profileContentViewLocations.CommonLocationsFileList;
            foreach (var path in localPathes)
            {
                if (!String.IsNullOrEmpty(path))
                {
                    try
                    {
                        var profileContentViewConfig = XmlUtil.LoadXmlFile<List<ProfileContentViewConfiguration>>(path);
                        // The checksum is checked on the entries as loaded, before DecryptUserData
                        // is applied to their connections.
                        if (ProfileContentViewConfigurationHelper.InvalidCheckSum(profileContentViewConfig))
                        {
                            SharedLogger.Instance.WriteInfo(SDResourceProvider.Instance.PublishResourceText.ProfileContentWasTemparedWith);
                            continue;
                        }
                        profileContentViewConfig.ForEach(item =>
                        {
                            ClientConnectionHelper.DecryptUserData(item.RepositoryConnection);
                        });

                        result.AddRange(profileContentViewConfig);
                    }
                    catch (Exception ex)
                    {
                        SharedLogger.Instance.WriteError(ex);
                    }
                }
            } 
            return result;
        }

        /// <summary>
        /// Removes every alternate-path sub-item whose Name matches, by ordinal case-sensitive
        /// comparison, any name in the delete list, and saves each affected file. Given names A, B,
        /// A and a delete list with A, two items are removed and B stays. The method returns false
        /// at the first file that throws, leaving earlier saves in place and later files untouched.
        /// With no paths it returns true.
        /// </summary>
        public bool DeleteRepositorySubItems(List<ProfileContentViewConfiguration.RepositorySubItem> subItemListToDelete)
        {
            var localPathes = profileContentViewLocations.CommonLocationsFileList;

            foreach (var path in localPathes)
            {
                if (!String.IsNullOrEmpty(path))
                {
                    try
                    {
                        var profileContentViewConfig = XmlUtil.LoadXmlFile<List<ProfileContentViewConfiguration>>(path);
                        // A file is written back only when at least one of its entries lost a
                        // sub-item. Otherwise it is left unchanged on disk.
                        bool needSaving = false;
                        foreach (ProfileContentViewConfiguration item in profileContentViewConfig)
                        {
                            List<ProfileContentViewConfiguration.RepositorySubItem> repositoryLocationAlternatePath =
                                item.RepositoryLocationAlternatePath;

                            int affectedSubItemsCount =
                                repositoryLocationAlternatePath.RemoveAll(
                                    repoSubItem =>
                                    subItemListToDelete.Exists(
                                        subItem => String.Equals(subItem.Name, repoSubItem.Name)));

                            if (!needSaving && affectedSubItemsCount > 0)
                                needSaving = true;

                            // A changed entry gets its checksum taken again, as when the file was
                            // made, so the next load does not take it as tampered with.
                            if (affectedSubItemsCount > 0)
                            {
                                using (var stream = new MemoryStream())
                                {
                                    HelperFunctions.SaveToStreamDataContractSerializer<ProfileContentViewConfiguration>(item, stream);
                                    item.CheckSum = HelperFunctions.CheckSum(stream);
                                }
                            }
                        }

                        if (needSaving)
                            XmlUtil.SaveXmlFile(path, profileContentViewConfig);
                    }
                    catch (Exception ex)
                    {
                        SharedLogger.Instance.WriteError(ex);
                        return false;
                    }
                }
            }
            return true;
        }

        [Obsolete("This procedure is used only to create the initial configuration files. Don't use it for anything else!")]
        public void SaveProfileContentViewConfiguration(List<ProfileContentViewConfiguration> profileContentViewConfiguration)
        {
            // The whole list is written to the first common location, combining its key and value
            // into one path. Entries are saved as given, so their CheckSum values must already
            // match their content, or GetProfileContentViewConfiguration will later skip the file.
            KeyValuePair<string, string> location = profileContentViewLocations.CommonLocations.FirstOrDefault();
            string path = SDHelper.PathCombine(location.Key, location.Value);
            if (!String.IsNullOrEmpty(path))
                XmlUtil.SaveXmlFile(path, profileContentViewConfiguration);
        }
        #endregion
    }
}
