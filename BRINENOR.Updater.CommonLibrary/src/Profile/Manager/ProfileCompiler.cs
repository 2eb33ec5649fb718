/*
 * Builds a FileListWrapper that describes each file of a profile folder tree for the updater: its
 * relative path, source base, destination path and MD5 checksum. GetFiles walks the tree
 * depth-first. It sends folders named Registry entries to the .reg parser, skips Prerequisite
 * folders and expands .zip files into child entries through AddFilesFromZip. When a Compressor is
 * supplied, each listed file is described as its .zip counterpart and gets an extra checksum from
 * the compressor. Prerequisite definitions are gathered separately by PrerequisiteCompile from the
 * Prerequisite folder at the profile root.
 */
namespace BRINENOR.Updater.CommonLibrary.Profile.Manager
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using BRINENOR.Updater.CommonLibrary.Logging;
    using BRINENOR.Updater.CommonLibrary.Encryption;
    using BRINENOR.Updater.CommonLibrary.Profile.Prerequisite;

    public class ProfileCompiler
    {
        private Compressor compressor;

        /// <summary>
        /// With this constructor the compressor stays null, so files are listed without the .zip
        /// suffix and with IsArchive false.
        /// </summary>
        public ProfileCompiler()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ProfileCompiler" /> class.
        /// </summary>
        /// <param name="compressor">The compressor.</param>
        public ProfileCompiler(Compressor compressor)
        {
            this.compressor = compressor;
        }

        /// <summary>
        /// Gets the compressor.
        /// </summary>
        /// <value>The compressor.</value>
        public Compressor Compressor
        {
            get
            {
                return this.compressor;
            }
        }

        /// <summary>
        /// Converts to valid source path.
        /// </summary>
        /// <param name="uri">The URI.</param>
        public static string CovertToValidSourcePath(Uri uri)
        {
            if (uri.Scheme == Uri.UriSchemeFile)
            {
                return uri.LocalPath;
            }

            return uri.ToString();
        }

        /// <summary>
        /// Compiles the specified use upload connection.
        /// </summary>
        /// <param name="useUploadConnection">if set to <c>true</c> [use upload source].</param>
        /// <param name="profile">The profile.</param>
        /// <returns>List of updater files</returns>
        public FileListWrapper Compile(bool useUploadConnection, ProfileFolder profile)
        {
            // The trailing separator makes MakeRelativeUri give paths from inside the profile
            // folder, e.g. bin\a.dll rather than the profile folder's name followed by bin\a.dll.
            string profilePath = profile.Path + Path.DirectorySeparatorChar;

            return this.GetFiles(
                                profile.Path,
                                profilePath,
                                ProfileCompiler.CovertToValidSourcePath(
                                    new Uri(
                                        useUploadConnection
                                        ? profile.Connection.UploadConnectionSettings.Source
                                        : profile.Connection.DefaultConnectionSettings.Source, "files")), "files");
        }

        public List<PrerequisiteContent> PrerequisiteCompile(ProfileFolder profile)
        {
            return this.MergePrerequisites(profile.Path);
        }

        /// <summary>
        /// Compiles the specified source folder.
        /// </summary>
        /// <param name="sourceFolder">The source folder.</param>
        /// <param name="ignoreSource">if set to <c>true</c> [ignore source].</param>
        /// <returns>List of updater files</returns>
        public FileListWrapper Compile(string sourceFolder, bool ignoreSource)
        {
            // Passes the folder as both start and root with no fileFolderName, so
            // FullDestinationPath stays null, and ignoreSource leaves SourceBasePath empty. The
            // root is used as given, so with C:\P and no trailing separator, C:\P\a.txt becomes
            // P\a.txt.
            return this.GetFiles(sourceFolder, sourceFolder, ignoreSource ? string.Empty : sourceFolder);
        }

        /// <summary>
        /// Gets the files.
        /// </summary>
        /// <param name="currentFolder">The current folder.</param>
        /// <param name="rootFolder">The root folder.</param>
        /// <param name="sourcePath">The Source location of the file.</param>
        /// <param name="fileFolderName">Name of the file folder.</param>
        /// <returns>Updater File list</returns>
        private FileListWrapper GetFiles(
            string currentFolder,
            string rootFolder,
            string sourcePath,
            string fileFolderName = null)
        {
            FileListWrapper returnFileList = new FileListWrapper();

            if (!Directory.Exists(currentFolder))
            {
                return returnFileList;
            }

            // Subfolders are handled before this folder's own files, so deeper entries come first
            // in the merged list.
            foreach (var folder in Directory.EnumerateDirectories(currentFolder))
            {
                var di = new DirectoryInfo(folder);
                // A Registry entries folder contributes only registry values; its files are never
                // listed.
                if (string.Equals(di.Name, "Registry entries", StringComparison.InvariantCultureIgnoreCase))
                {
                    returnFileList.Merge(this.GetRegistryValues(di));
                }
                else if (!string.Equals(di.Name, "Prerequisite", StringComparison.InvariantCultureIgnoreCase))
                {
                    // rootFolder, sourcePath and fileFolderName pass through unchanged, so every
                    // relative path stays relative to the starting folder.
                    returnFileList.Merge(this.GetFiles(folder, rootFolder, sourcePath, fileFolderName));
                }
            }

            Uri rootUri = new Uri(rootFolder);
            Uri fileUri = null;
            DirectoryInfo dInfo = new DirectoryInfo(currentFolder);

            // This is reached only when the starting folder itself is named Prerequisite, because
            // the loop above never recurses into one; its files are then left out as well.
            if (dInfo.Name.Equals("Prerequisite", StringComparison.InvariantCultureIgnoreCase))
            {
                return returnFileList;
            }

            var files = from s in dInfo.GetFiles()
                        where !s.Attributes.HasFlag(FileAttributes.Hidden)
                        select s.FullName;

            foreach (var file in files)
            {
                fileUri = new Uri(file);
                var relativeUri = rootUri.MakeRelativeUri(fileUri);
                // Unescaping turns %20 back into spaces and the slashes become backslashes, e.g.
                // bin/My%20App.dll becomes bin\My App.dll.
                var sourceRawPath = Uri.UnescapeDataString(relativeUri.ToString()).Replace("/", "\\");

                // .zip is added only to the source-side path and Filename; DestinationRawPath
                // below uses the plain path with default folders removed.
                var currentSourceRawPathCorrectlyFormatted = this.compressor != null ? sourceRawPath + ".zip" : sourceRawPath;
                // For example, with fileFolderName files and a compressor set, bin\a.dll gives
                // files\bin\a.dll.zip; with no fileFolderName the value is null.
                var currentFullDestinationPath = string.IsNullOrWhiteSpace(fileFolderName)
                             ? null
                             : Path.Combine(fileFolderName, currentSourceRawPathCorrectlyFormatted);

                // CheckSum is always taken from the uncompressed file; ZippedCheckSum comes from
                // the compressor and is null without one.
                UpdaterFile currentFile = new UpdaterFile
                {
                    Filename = this.compressor != null ? (Path.GetFileName(file) + ".zip") : Path.GetFileName(file),
                    SourceRawPath = currentSourceRawPathCorrectlyFormatted,
                    SourceBasePath = sourcePath,
                    FullDestinationPath = currentFullDestinationPath,
                    DestinationRawPath = this.RemoveDefaultFolders(sourceRawPath),
                    CheckSum = FileManager.CheckSum(file),
                    ZippedCheckSum = this.compressor != null ? this.compressor.GetCheckSum(file) : null,
                    IsArchive = this.compressor != null
                };

                // The comparison is case-sensitive, so only a lower-case .zip extension is
                // expanded into child entries.
                if (string.Equals(Path.GetExtension(file), ".zip"))
                {
                    this.AddFilesFromZip(
                                          currentFolder,
                                          sourcePath,
                                          file,
                                          rootUri,
                                          ref currentFile,
                                          currentFullDestinationPath);
                }

                // The entry is added after AddFilesFromZip has filled currentFile.FileList through
                // the ref parameter.
                returnFileList.FileList.Add(currentFile);
            }

            return returnFileList;
        }

        private List<PrerequisiteContent> MergePrerequisites(string sourcePath)
        {
            var prerequistites = new List<PrerequisiteContent>();

            // Only files directly inside <sourcePath>\Prerequisite are read, not its subfolders,
            // and a missing folder gives an empty list.
            var prerequistitesPath = Path.Combine(sourcePath, "Prerequisite");
            var di = new DirectoryInfo(prerequistitesPath);
            if (!di.Exists)
            {
                return prerequistites;
            }

            var files = from s in di.GetFiles()
                        where !s.Attributes.HasFlag(FileAttributes.Hidden)
                        select s.FullName;

            foreach (var file in files)
            {
                try
                {
                    var prerequisiteContent = PrerequisiteContent.LoadFromFile(file);
                    prerequistites.Add(prerequisiteContent);
                }
                catch (Exception ex)
                {
                    // A file that fails to load is logged and skipped, so the result can hold
                    // fewer entries than there are files.
                    var message = string.Format("Unable to load prerequisite file: {0}", file);
                    SharedLogger.Instance.WriteInfo(message);
                    SharedLogger.Instance.WriteError(ex);
                }
            }

            return prerequistites;
        }

        /// <summary>
        /// Lists each file inside zipFile as a child of currentUpdaterFile. Entries are extracted
        /// to a new folder in the system temp folder, hashed there and then deleted. Nested zips
        /// are expanded the same way, and every entry shares the archive's destination path.
        /// </summary>
        private void AddFilesFromZip(
            string currentFolder,
            string sourcePath,
            string zipFile,
            Uri rootUri,
            ref UpdaterFile currentUpdaterFile,
            string destinationPath)
        {
            currentUpdaterFile.FileList = new List<UpdaterFile>();
            // Every call, nested ones included, extracts into its own GUID-named temp folder, so
            // nested extractions cannot collide.
            string unzippedTempPath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(unzippedTempPath);
            List<string> unzippedFiles = DotNetZip.DeCompress(zipFile, unzippedTempPath);

            // Directory entries are set apart so that only files are hashed and listed; the
            // directories are removed after the files.
            List<string> unzippedWithoutDirectory = (from zippedFileName in unzippedFiles
                                                     where !File.GetAttributes(System.IO.Path.Combine(unzippedTempPath, zippedFileName)).HasFlag(FileAttributes.Directory)
                                                     select zippedFileName).ToList();

            foreach (var nextFile in unzippedWithoutDirectory)
            {
                string unzippedSourceFullPath = System.IO.Path.Combine(unzippedTempPath, nextFile);

                // The entry is placed under currentFolder only to work out a relative path, as if
                // the archive were unpacked beside itself, and nothing is written there; e.g. root
                // C:\P\, currentFolder C:\P\bin and entry x.dll give bin\x.dll.
                var extractedFile = System.IO.Path.Combine(currentFolder, nextFile);
                Uri fileUri = new Uri(extractedFile);
                var relativeUri = rootUri.MakeRelativeUri(fileUri);
                var sourceRawPath = Uri.UnescapeDataString(relativeUri.ToString()).Replace("/", "\\");
                UpdaterFile currentFile = new UpdaterFile
                {
                    Filename = nextFile,
                    SourceRawPath = sourceRawPath,
                    SourceBasePath = sourcePath,
                    FullDestinationPath = destinationPath,
                    DestinationRawPath = this.RemoveDefaultFolders(sourceRawPath),
                    CheckSum = FileManager.CheckSum(unzippedSourceFullPath),
                    ZippedCheckSum = null,
                    IsArchive = false
                };

                currentUpdaterFile.FileList.Add(currentFile);

                // A nested archive is expanded from its temp copy before that copy is deleted
                // below.
                if (string.Equals(System.IO.Path.GetExtension(nextFile), ".zip"))
                {
                    this.AddFilesFromZip(
                                          currentFolder,
                                          sourcePath,
                                          unzippedSourceFullPath,
                                          rootUri,
                                          ref currentFile,
                                          destinationPath);
                }

                // Each extracted file is removed as soon as it has been hashed and, if it is an
                // archive, expanded.
                File.Delete(unzippedSourceFullPath);
            }

            var folders = unzippedFiles.Except(unzippedWithoutDirectory).ToList();

            foreach (var folder in folders)
            {
                var fullFolderPath = System.IO.Path.Combine(unzippedTempPath, folder);
                if (Directory.Exists(fullFolderPath))
                {
                    Directory.Delete(fullFolderPath, true);
                }
            }

            if (Directory.Exists(unzippedTempPath))
            {
                // Deleting the temp folder recursively also clears anything the loops above left
                // behind.
                Directory.Delete(unzippedTempPath, true);
            }
        }

        /// <summary>
        /// Collects values from every .reg file anywhere under the folder, subfolders included; a
        /// folder that does not exist gives an empty wrapper.
        /// </summary>
        private FileListWrapper GetRegistryValues(DirectoryInfo currentDirectory)
        {
            FileListWrapper retValue = new FileListWrapper();

            if (currentDirectory.Exists)
            {
                IEnumerable<FileInfo> regFiles = currentDirectory.EnumerateFiles("*.reg", SearchOption.AllDirectories);
                foreach (var regFile in regFiles)
                {
                    retValue.RegistryEntries.AddRange(this.ParseRegFile(regFile.FullName));
                }
            }

            return retValue;
        }

        private IEnumerable<RegistryValue> ParseRegFile(string p)
        {
            using (var sr = new StreamReader(p))
            {
                // Parsing is handed to RegFileParser, which reads through a StreamReader that is
                // disposed when the method returns.
                RegFileParser rgFileParser = new RegFileParser();

                var registryValues = rgFileParser.Parse(sr);

                return registryValues;
            }
        }

        /// <summary>
        /// The first entry of ProfileFolder.DefaultFinalFolders that the path starts with decides
        /// the result, and Replace removes every occurrence of that name followed by a backslash,
        /// not only the leading one. StartsWith uses the current culture and no separator, so a
        /// path that only begins with the same letters stops the search and comes back unchanged.
        /// </summary>
        private string RemoveDefaultFolders(string sourceRawPath)
        {
            foreach (var defaultFinalFolder in ProfileFolder.DefaultFinalFolders)
            {
                var searchFor = defaultFinalFolder + "\\";
                if (sourceRawPath.StartsWith(defaultFinalFolder))
                {
                    return sourceRawPath.Replace(searchFor, string.Empty);
                }
            }

            return sourceRawPath;
        }
    }
}
