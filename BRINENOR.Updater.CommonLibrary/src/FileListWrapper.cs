/*
 * Holds an update's files and registry values as an XML "Filelist" document. Around it sit XML
 * load and save, merging and diffing of two lists, filling in per-file values the XML doesn't
 * hold, and a checksum. One LoadFromFile overload expands each file into a copy per mapped
 * destination folder and fills paths recursively; the other only sets option and cache folder on
 * top-level files. GetLocalChecksum blanks those filled values on a deep clone, so the checksum
 * covers only stored data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using System.IO;

using BRINENOR.Updater.CommonLibrary.Profile.Connection;
using BRINENOR.Updater.CommonLibrary.Profile;
using BRINENOR.Updater.CommonLibrary.Logging;
using BRINENOR.Updater.CommonLibrary.Util;

namespace BRINENOR.Updater.CommonLibrary {
    [Serializable]
    [XmlType("Filelist")]
    public class FileListWrapper {
        /// <summary>
        /// Both backing lists are created once and never replaced; the setters copy into them. A
        /// reference taken from a getter therefore stays current across later assignments.
        /// </summary>
        private List<UpdaterFile> fileList = new List<UpdaterFile>();
        private List<RegistryValue> registryEntriesList = new List<RegistryValue>();

        public FileListWrapper() {}

        public FileListWrapper(List<UpdaterFile> fileList, List<RegistryValue> registryEntries) {
            this.FileList = fileList;
            this.RegistryEntries = registryEntries;
        }

        [XmlElement(ElementName = "File")]
        public List<UpdaterFile> FileList { 
            get {
                return fileList;
            }
            // Clears and then copies, so assigning the getter's own result (FileList = FileList)
            // leaves it empty. Assigning null gives an empty list, never null.
            set {
                fileList.Clear();
                if (value != null) {
                    fileList.AddRange(value);
                }
            } 
        }

        public List<RegistryValue> RegistryEntries {
            get { 
                return registryEntriesList; 
            }
            set {
                registryEntriesList.Clear();
                if (value != null) {
                    registryEntriesList.AddRange(value);
                }
            }
        }

        #region Merging

        /// <summary>
        /// Appends without any duplicate check, so entries present in both lists appear twice.
        /// </summary>
        public void Merge(FileListWrapper otherFileList) {
            if (otherFileList != null) {
                FileList.AddRange(otherFileList.FileList);
                RegistryEntries.AddRange(otherFileList.RegistryEntries);
            }
        }

        /// <summary>
        /// Union yields this list's items first, then the other list's items that the comparer
        /// doesn't treat as equal. On a clash, this list's entry wins, and duplicates within this
        /// list are dropped as well.
        /// </summary>
        public void MergeUnique(FileListWrapper otherFileList) {
            if (otherFileList != null) {
                if (otherFileList.FileList != null) {
                    FileList = FileList.Union(otherFileList.FileList, new UpdaterDestinationComparer()).ToList();
                }

                if (otherFileList.RegistryEntries != null) {
                    RegistryEntries = registryEntriesList.Union(otherFileList.RegistryEntries, new KeyValueRegistryComparer()).ToList();
                }
            }
        }

        #endregion Merging

        
        /// <summary>
        /// Very basic implementation, does not take entire hierarchi into consideration
        /// </summary>
        public static FileListWrapper Extract(FileListWrapper first, FileListWrapper second) {
            // Set difference under the comparers, with duplicates collapsed. For example, first
            // {A,B,B} and second {A} give {B}.
            return new FileListWrapper() { 
                FileList = first.FileList.Except(second.FileList, new UpdaterComparer()).ToList(),
                RegistryEntries = first.RegistryEntries.Except(second.RegistryEntries, new KeyValueRegistryComparer()).ToList()
            };
        }

        /// <summary>
        /// Returns an empty wrapper when the file doesn't exist rather than throwing. Each
        /// deserialized file is replaced by one deep clone per destination path returned for its
        /// SourceRawPath. For example, a file mapped to two folders yields two entries that differ
        /// in DestinationFolder and FullDestinationPath. A missing mapping, or a first match with
        /// an empty Path, throws ApplicationException and stops the load.
        /// </summary>
        public static FileListWrapper LoadFromFile(bool applySourceToFiles, string filePath, ConnectionSettings connection) {

            if (!File.Exists(filePath)) {
                return new FileListWrapper();
            }

            var ser = new XmlSerializer(typeof(FileListWrapper));

            StreamReader reader = null;
            FileListWrapper wrapper = null;
            try {
                reader = new StreamReader(filePath);
                wrapper = (FileListWrapper)ser.Deserialize(reader);

                if(wrapper.FileList == null) {
                    return new FileListWrapper();
                }

                //Re-Build list when mapping has components or folders.
                var list = new List<UpdaterFile>();
                foreach(var item in wrapper.FileList) {
                    
                    //1 match to many
                    var matchedDestinationPaths = DestinationFolderTranslator.Instance.TranslateBasePathToDestinationPath(item.SourceRawPath);

                    if (matchedDestinationPaths == null || matchedDestinationPaths.Count == 0) {
                        throw new ApplicationException(
                            string.Format(
                                Resources.SDResourceProvider.Instance.PublishResourceText.NoMappingWasFoundForWithParam,
                                item.SourceRawPath));
                    }

                    // Only the first match is tested; its ErrorMessage becomes the exception text.
                    if (string.IsNullOrEmpty(matchedDestinationPaths.First().Path)) {
                        throw new ApplicationException(matchedDestinationPaths.First().ErrorMessage);
                    } 

                    foreach(var destinationFolder in matchedDestinationPaths) {
                        // Cloning is needed because UpdateMissingValues writes folder-specific
                        // values into the item. Sharing one instance would leave every copy with
                        // the last folder's values.
                        var clonedItem = item.DeepClone();
                        
                        //Update settings for items matching current file pattern
                        UpdateMissingValues(applySourceToFiles, clonedItem, destinationFolder.Path, connection);
                        list.Add(clonedItem);
                    }
                }
            
                // Goes through the copying setter, so wrapper keeps its original list object, now
                // holding the expanded entries.
                wrapper.FileList = list;
            } finally {
                if (reader != null) {
                    reader.Close();
                }
            }
            
            return wrapper;
        }

        /// <summary>
        /// Sets SourceBasePath from connection on every file and nested file. A null connection
        /// throws only if the list has at least one file.
        /// </summary>
        public static void UpdateMissingValuesForUpload(FileListWrapper wrapper, ConnectionSettings connection) {
            if (wrapper.FileList == null) {
                return;
            }
            
            foreach (var wrapperFile in wrapper.FileList) {
                UpdateMissingValuesForUpload(wrapperFile, connection);
            }
        }

        private static void UpdateMissingValuesForUpload(UpdaterFile updaterFile, ConnectionSettings connection) {
            if (connection == null) {
                throw  new Exception("Connection value must be provided");
            }    
            updaterFile.SourceBasePath = connection.SourceBasePath;

            if (updaterFile.FileList != null && updaterFile.FileList.Count > 0) {
                foreach (UpdaterFile updaterFileNode in updaterFile.FileList) {
                    UpdateMissingValuesForUpload(updaterFileNode, connection);
                }
            }
        }

        /// <summary>
        /// Recursive: nested files inherit the parent's destinationFolder, but each builds
        /// FullDestinationPath from its own DestinationRawPath. SourceBasePath is overwritten, and
        /// a connection required, only when applySourceToFiles is true.
        /// </summary>
        private static void UpdateMissingValues(bool applySourceToFiles, UpdaterFile updaterFile, string destinationFolder, ConnectionSettings connection) {
            
            //Find UpdateOption
            updaterFile.Option = DestinationFolderTranslator.Instance.GetUpdateOption(updaterFile.SourceRawPath);

            updaterFile.DestinationFolder = destinationFolder;
            updaterFile.FullDestinationPath = SDHelper.PathCombine(updaterFile.DestinationFolder, updaterFile.DestinationRawPath);
        
            if (applySourceToFiles) {
                if (connection == null) {
                    throw new Exception("Connection value must be provided");
                }
                updaterFile.SourceBasePath = connection.SourceBasePath;
            }

            // Cache path is CacheFolder plus the source path, with the extension removed for
            // archives. For example, an archive pkg\data.zip gets CacheFolder\pkg\data.
            updaterFile.CacheDestinationFolder = 
                Path.Combine(
                    ApplicationSettings.CacheFolder, 
                    updaterFile.IsArchive 
                        ? Path.ChangeExtension(updaterFile.SourceRawPath, null) 
                        : updaterFile.SourceRawPath
            ); 

            if (updaterFile.FileList != null && updaterFile.FileList.Count > 0) {
                foreach (UpdaterFile updaterFileNode in updaterFile.FileList) {
                    UpdateMissingValues(applySourceToFiles, updaterFileNode, destinationFolder, connection);
                }
            }
        }

        /// <summary>
        /// A lighter load than the overload above: no destination expansion and no exception for
        /// unmapped paths. Only top-level files get Option and CacheDestinationFolder; nested files
        /// keep what the XML held.
        /// </summary>
        public static FileListWrapper LoadFromFile(string filePath) {

            if (!File.Exists(filePath)) {
                SharedLogger.Instance.WriteInfo("File not found at path: " + filePath);
                return new FileListWrapper();
            }

            var ser = new XmlSerializer(typeof(FileListWrapper));

            StreamReader reader = null;
            FileListWrapper wrapper = null;
            try {
                reader = new StreamReader(filePath);
                wrapper = (FileListWrapper)ser.Deserialize(reader);

                if(wrapper.FileList == null) {
                    SharedLogger.Instance.WriteInfo("(wrapper.FileList is null");
                    return new FileListWrapper();
                }

                foreach (var item in wrapper.FileList) {
                    //Find UpdateOption
                    item.Option = DestinationFolderTranslator.Instance.GetUpdateOption(item.SourceRawPath);
                    item.CacheDestinationFolder = Path.Combine(ApplicationSettings.CacheFolder,
                                                               item.IsArchive ? Path.ChangeExtension(item.SourceRawPath, null) : item.SourceRawPath);                    
                }
                
            } finally {
                if (reader != null) {
                    reader.Close();
                }
            }

            return wrapper;
        }

        /// <summary>
        /// Opening a StreamWriter on a path overwrites any existing file.
        /// </summary>
        public static void SaveToFile(FileListWrapper wrapper, string filePath) {
            var ser = new XmlSerializer(typeof(FileListWrapper));

            StreamWriter writer = null;
            try {
                writer = new StreamWriter(filePath);

                ser.Serialize(writer, wrapper);
            } finally {
                if (writer != null) {
                    writer.Close();
                }
            }
        }

        public static void SaveToStream(FileListWrapper wrapper, Stream outStream) {
            HelperFunctions.SaveToStream(wrapper, outStream);
        }

        /// <summary>
        /// Checksums a normalized copy. The list is deep-cloned so that blanking filled-in fields
        /// leaves this instance untouched. The clone is then serialized to memory together with the
        /// unchanged registry entries. Lists that differ only in values set by the load methods
        /// therefore give the same checksum.
        /// </summary>
        public string GetLocalChecksum() {
            var newList = new List<UpdaterFile>();

            var cloneOfFileList = FileList.DeepClone();
            foreach (var file in cloneOfFileList) {
                CleanUnusedPropertiesForLocalcheckSum(file);
                newList.Add(file);
            }

            var updaterFile = new FileListWrapper(newList, this.RegistryEntries);
            using (var checkSumStream = new MemoryStream(4096)) {
                SaveToStream(updaterFile, checkSumStream);
                return HelperFunctions.CheckSum(checkSumStream);
            }
        }

        /// <summary>
        /// Resets every field the load methods fill in to a fixed value, so those fields can't
        /// change the checksum. An empty child list becomes null so that empty and missing lists
        /// are treated alike.
        /// </summary>
        private void CleanUnusedPropertiesForLocalcheckSumItem(UpdaterFile updaterFile) {
            updaterFile.DestinationFolder = null;

            updaterFile.SourceBasePath = string.Empty;
            updaterFile.CacheDestinationFolder = null;
            updaterFile.FullDestinationPath = null;

            updaterFile.Option = (UpdateOption.None);

            if (updaterFile.FileList != null && updaterFile.FileList.Count == 0) {
                updaterFile.FileList = null;
            }            
        }

        /// <summary>
        /// Cleans the file first and then each descendant, depth first; null nodes are skipped.
        /// </summary>
        private void CleanUnusedPropertiesForLocalcheckSum(UpdaterFile targetFile) {
            if(targetFile == null) {
                return;
            }

            CleanUnusedPropertiesForLocalcheckSumItem(targetFile);

            if (targetFile.FileList != null) {
                foreach (var childNode in targetFile.FileList) {
                    CleanUnusedPropertiesForLocalcheckSum(childNode);
                }
            }
        }
    }
}
