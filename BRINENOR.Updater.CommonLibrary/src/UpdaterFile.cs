using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace BRINENOR.Updater.CommonLibrary
{
    /// <summary>
    /// Represents a file transfer from a source to a destination
    /// but also the file contents if it has been updated (IsArchive == false)
    /// </summary>
    [Serializable]
    [XmlType("File")]
    public class UpdaterFile
    {

        /// <summary>
        /// The parameterless constructor is required by XmlSerializer.
        /// </summary>
        public UpdaterFile()
        {
        }

        /// <summary>
        /// Strings are copied, but FileList is the same list instance, so entries added or removed
        /// through either object show in both. Option is [XmlIgnore], so copying is the only way it
        /// is carried over.
        /// </summary>
        public UpdaterFile(UpdaterFile file)
        {
            this.CacheDestinationFolder = file.CacheDestinationFolder;
            this.CheckSum = file.CheckSum;
            this.DestinationFolder = file.DestinationFolder;
            this.DestinationRawPath = file.DestinationRawPath;
            this.Filename = file.Filename;
            this.FullDestinationPath = file.FullDestinationPath;
            this.IsArchive = file.IsArchive;
            this.Option = file.Option;
            this.SourceBasePath = file.SourceBasePath;
            this.SourceRawPath = file.SourceRawPath;
            this.ZippedCheckSum = file.ZippedCheckSum;
            this.FileList = file.FileList;
        }

        /// <summary>
        /// Run time property
        /// </summary>
        [XmlIgnore]
        public string FullSourcePath
        {
            get
            {
                // Path.Combine throws when either part is null. A rooted SourceRawPath makes the
                // base ignored. For example, "C:\Src" and "a\b.dotx" give "C:\Src\a\b.dotx".
                return System.IO.Path.Combine(SourceBasePath, SourceRawPath);
            }
        }

        /// <summary>
        /// Raw source path, from <File path=""/>
        /// </summary>
        private string sourceRawPath;
        public string SourceRawPath
        {
            get
            {
                return sourceRawPath;
            }
            set { sourceRawPath = value; }
        }

        /// <summary>
        /// Source base path
        /// </summary>
        public string SourceBasePath { get; set; }

        /// <summary>
        /// Each file has a zipped md5 but only archived files have an unzipped md5 (see <CheckSum/>)
        /// </summary>
        [XmlAttribute("zippedCheckedSum")]
        public string ZippedCheckSum { get; set; }

        /// <summary>
        /// If the file is archived, when it is unzipped we can no longer calc md5 for the download file 
        /// so the archived flag ensures that we check the unpacked file md5 instead of the zipped
        /// </summary>
        [XmlAttribute("isArchive")]
        public bool IsArchive { get; set; }

        /// <summary>
        /// Name of file, no matter source or destination
        /// </summary>
        public string Filename { get; set; }

        /// <summary>
        /// FullCacheDestinationPath has no setter, so XmlSerializer saves this value only through
        /// this property.
        /// </summary>
        public string CacheDestinationFolder { get; set; }

        /// <summary>
        /// Run time property (same as CacheDestinationFolder)
        /// </summary>
        public string FullCacheDestinationPath
        {
            get
            {
                return CacheDestinationFolder;
            }
        }

        /// <summary>
        /// Destination relative path, without base destination path (must be set in config file)
        /// </summary>
        public string DestinationRawPath { get; set; }

        /// <summary>
        /// Destination base path
        /// </summary>
        public string DestinationFolder { get; set; }

        /// <summary>
        /// Full destination path including base path
        /// </summary>
        public string FullDestinationPath { get; set; }

        /// <summary>
        /// MD5 checksum: if an updated archive then the md5 represents the downloaded file!
        /// Once the archive is unzipped, the md5 is calculated from the source file and the file itself.
        /// </summary>
        private string checkSum;
        /// <summary>
        /// This is the value UpdaterComparer compares for non-archive files; archives use
        /// ZippedCheckSum instead.
        /// </summary>
        public string CheckSum
        {
            get
            {
                return checkSum;
            }
            set { checkSum = value; }
        }

        private List<UpdaterFile> fileList;

        /// <summary>
        /// Nested entries serialize as File elements inside FileList. A null list is left out of
        /// the XML.
        /// </summary>
        public List<UpdaterFile> FileList
        {
            get { return fileList; }
            set { fileList = value; }
        }

        /// <summary>
        /// Update option for file
        /// </summary>
        [XmlIgnore]
        public UpdateOption Option { get; set; }
    }
}
