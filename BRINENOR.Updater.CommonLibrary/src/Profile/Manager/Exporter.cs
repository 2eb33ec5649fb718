/*
 * Publishes a profile by mirroring its files folder into an export folder named after the profile
 * under the given root. New and changed files are copied, or compressed to a ".zip" name when the
 * default connection is encrypted. Export files with no matching source are deleted, and
 * directories left empty are pruned. The compiled file list and the prerequisite content are then
 * written into the export's settings folder. CreateInstaller separately writes an install batch
 * file from the connection's transferer and copies the bundled MSI next to it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;
using BRINENOR.Updater.CommonLibrary.Encryption;
using BRINENOR.Updater.CommonLibrary.FileTransferObjects;
using BRINENOR.Updater.CommonLibrary.Profile.Connection;
using BRINENOR.Updater.CommonLibrary.Profile.Prerequisite;
using BRINENOR.Updater.FileTransferObjects;
using System.Diagnostics;
using BRINENOR.Updater.CommonLibrary.Util;

namespace BRINENOR.Updater.CommonLibrary.Profile.Manager
{
    public class Exporter
    {
        #region Constants
        public const string MsiSourcePath = "Msi\\SDUpdater.msi";
        public const string ExportedMsiPath = "SDUpdater.msi";
        public const string BatchFileName = "install.bat";
        #endregion

        #region Constructors
        public Exporter(ProfileCompiler compiler)
        {

        }
        #endregion

        #region Public methods
        public void PublishProfile(string rootFolder, ProfileFolder profile)
        {
            // A compressor is supplied only for encrypted connections. ExportFile later receives
            // compiler.Compressor and compresses when it is non-null, or copies the file plainly
            // otherwise.
            ProfileCompiler compiler = new ProfileCompiler(profile.Connection.DefaultConnectionSettings.Encrypted ? Compressor.Default : null);
            DirectoryInfo files = new DirectoryInfo(profile.FilesFolder);

            // The file list is compiled before any files are copied, but it is only written out at
            // the end of the method, after synchronisation.
            FileListWrapper fileListWrapper = compiler.Compile(true, profile);
            string exportFolder = Path.Combine(rootFolder, profile.Name);
            string destinationSettingsFolder = Path.Combine(exportFolder, ProfileFolder.SettingsFolderName);

            string destinationFilesFolder = Path.Combine(exportFolder, ProfileFolder.FilesFolderName);

            // If the profile has no files folder, the source set stays empty, so every file
            // already in the export is treated as obsolete and deleted.
            IEnumerable<FileInfo> sourceUnhiddenFiles = new List<FileInfo>();
            if (files.Exists)
                sourceUnhiddenFiles = files.EnumerateFiles("*.*", SearchOption.AllDirectories);

            // Each source file is mapped to its export path by stripping the files-folder prefix.
            // For FilesFolder C:\p\files, file C:\p\files\Word\a.dotx, root D:\out and profile P,
            // this gives D:\out\P\files\Word\a.dotx, or a.dotx.zip when encrypted. The query is
            // lazy and runs again each time it is enumerated.
            var sourceFiles =
                (from FileInfo sourceFile in
                     (from FileInfo f in sourceUnhiddenFiles
                      where (!f.Attributes.HasFlag(FileAttributes.Hidden) &&
                      !f.Attributes.HasFlag(FileAttributes.System))
                      select f)
                 select new { Path = Path.Combine(destinationFilesFolder, profile.Connection.DefaultConnectionSettings.Encrypted ? sourceFile.FullName.Replace(profile.FilesFolder + Path.DirectorySeparatorChar, string.Empty) + ".zip" : sourceFile.FullName.Replace(profile.FilesFolder + Path.DirectorySeparatorChar, string.Empty)), File = sourceFile }
                );

            // EnumerateFiles throws on a missing directory, so the destination is created before
            // the target listing is read.
            Directory.CreateDirectory(destinationFilesFolder);
            DirectoryInfo destination = new DirectoryInfo(destinationFilesFolder);

            IEnumerable<FileInfo> targetUnhiddenFiles =
                    (from FileInfo f in
                         destination.EnumerateFiles("*.*", SearchOption.AllDirectories)
                     where !f.Attributes.HasFlag(FileAttributes.Hidden) &&
                     !f.Attributes.HasFlag(FileAttributes.System)
                     select f);

            // Source and target are paired by exact, case-sensitive equality of full path strings,
            // so the ".zip" suffix must match for an encrypted profile.
            var commonFiles = (from sourceFile in sourceFiles
                               join FileInfo targetFile in targetUnhiddenFiles on sourceFile.Path equals targetFile.FullName
                               select new { Source = sourceFile, Target = targetFile });

            // A pair counts as changed when the last-write time or the length differs in either
            // direction. ToList fixes this set before any file is written.
            var changedFiles = (from commonFile in commonFiles
                                where commonFile.Source.File.LastWriteTime != commonFile.Target.LastWriteTime || commonFile.Source.File.Length != commonFile.Target.Length
                                select commonFile).ToList();

            List<string> commonFilesPaths = (from f in commonFiles select f.Source.Path).ToList();

            var newFiles = (from sourceFile in sourceFiles
                            where !commonFilesPaths.Contains(sourceFile.Path)
                            select sourceFile).ToList();

            // ToList takes this snapshot before deletion, because the lazy target query would give
            // a different result once files start being removed.
            List<FileInfo> obsoletedFiles = (from FileInfo targetFile in targetUnhiddenFiles
                                             where !commonFilesPaths.Contains(targetFile.FullName)
                                             select targetFile).ToList();

            Debugger.Log(1, "DEBUG", "New files count: " + newFiles.Count().ToString() + "\n");
            Debugger.Log(1, "DEBUG", "Obsolete count: " + obsoletedFiles.Count().ToString() + "\n");
            Debugger.Log(1, "DEBUG", "Changed count: " + changedFiles.Count().ToString() + "\n");

            // New files are exported first, then changed files over their existing target paths.
            // Obsolete files are deleted only after both copy passes.
            foreach (var sourceFile in newFiles)
            {
                ExportFile(sourceFile.File.FullName, sourceFile.Path, compiler.Compressor);
            }
            foreach (var sourceTargetFile in changedFiles)
            {
                ExportFile(sourceTargetFile.Source.File.FullName, sourceTargetFile.Target.FullName, compiler.Compressor);
            }
            foreach (FileInfo obsoliteFile in obsoletedFiles)
            {
                Debugger.Log(0, "DEBUG", "Deleting file : " + obsoliteFile.FullName + "\n");
                obsoliteFile.Delete();
            }

            // The deleted files are grouped by directory, with the longest paths first, so deeper
            // directories are pruned before their parents. One file of each group supplies the
            // directory to start from.
            var groupedObsoletedFiles =
                                (from g in
                                     (from FileInfo obsoliteFile in obsoletedFiles group obsoliteFile by obsoliteFile.DirectoryName)
                                 orderby g.Key.Length descending
                                 select new { DirName = g.Key, FileInfo = g });

            foreach (var obsoliteFileGroup in groupedObsoletedFiles)
            {
                DeleteDirectories(obsoliteFileGroup.FileInfo.First().Directory);
            }
            List<PrerequisiteContent> prerequisiteContent = compiler.PrerequisiteCompile(profile); //create prerequisite
            Save(destinationSettingsFolder, fileListWrapper);
            Save(destinationSettingsFolder, prerequisiteContent);

        }

        /// <summary>
        /// Deletes the obsolete directories recursively if the directories are empty.
        /// </summary>
        /// <param name="obsoliteDir">The obsolite dir.</param>
        private void DeleteDirectories(DirectoryInfo obsoliteDir)
        {
            while (true)
            {
                // The walk climbs parent by parent and stops at a null or missing directory, a
                // path without a "files" segment, the "files" folder itself, or any directory that
                // still has content. For example, an emptied D:\out\P\files\Word\Startup is
                // removed, then Word if it is empty, and the walk stops at files.
                if (obsoliteDir == null || !Directory.Exists(obsoliteDir.FullName) ||
                    !obsoliteDir.FullName.ToLower().Contains(Path.DirectorySeparatorChar + ProfileFolder.FilesFolderName.ToLower() + Path.DirectorySeparatorChar) ||
                    obsoliteDir.Name == ProfileFolder.FilesFolderName ||
                    obsoliteDir.GetDirectories().Any() ||
                    obsoliteDir.GetFiles().Any())
                    break;

                Debugger.Log(0, "DEBUG", "Deleting sub/directory : " + obsoliteDir.FullName + "\n");
                Directory.Delete(obsoliteDir.FullName);
                obsoliteDir = obsoliteDir.Parent;
            }
        }
        #region Create Installer
        public void CreateInstaller(string destination, ProfileFolder profile)
        {
            // The MSI is looked for in an Msi subfolder beside the executing assembly, not beside
            // the caller.
            string assemblyDir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            string msiSourcePath = Path.Combine(assemblyDir, MsiSourcePath);

            Directory.CreateDirectory(destination);
            string batPath = Path.Combine(destination, BatchFileName);
            // The batch file is overwritten on every call. Its text comes from the transferer
            // built for the default connection settings, given the client setting.
            using (StreamWriter sw = new StreamWriter(batPath, false))
            {

                ConnectionSettings connectionSettings = profile.Connection.DefaultConnectionSettings;
                ITransferer transferer = new FiletransfererFactory()
                    .CreateTransferer(
                        connectionSettings,
                        PathType.DestinationFolder,
                        PathType.DestinationFolder,
                        false,
                        null
                    );
                string fileContent;
                fileContent = transferer.CustomInstallerSettings(profile.Connection.ClientSetting);
                sw.WriteLine(fileContent);
            }
            // The MSI is copied after the batch file is written, so a missing MSI throws while
            // install.bat is already in place.
            File.Copy(msiSourcePath, Path.Combine(destination, ExportedMsiPath), true);
        }
        #endregion
        #endregion
        #region Private methods
        /// <summary>
        /// The file is exported when the target is missing, the lengths differ, or the source is
        /// newer. A target that is newer than its source but has the same length is left as it is.
        /// </summary>
        private void ExportFile(string sourceFile, string destinationFile, Compressor compressor)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(destinationFile));
            bool exportFile = false;
            FileInfo sourceInfo = new FileInfo(sourceFile);
            if (File.Exists(destinationFile))
            {
                FileInfo targetInfo = new FileInfo(destinationFile);
                exportFile = sourceInfo.Length != targetInfo.Length || sourceInfo.LastWriteTime > targetInfo.LastWriteTime;
            }
            else
                exportFile = true;
            if (exportFile)
            {
                if (compressor != null)
                {
                    Debugger.Log(0, "DEBUG", "Copy compressed file: " + destinationFile + "\n");
                    compressor.Compress(sourceFile, destinationFile);
                }
                else
                {
                    Debugger.Log(0, "DEBUG", "Copy uncompressed file: " + destinationFile + "\n");
                    File.Copy(sourceFile, destinationFile, true);
                }
            }
        }

        /// <summary>
        /// Serializes the wrapper with XmlSerializer into filelist.xml, replacing any existing
        /// file. It creates the settings folder first.
        /// </summary>
        private void Save(string settingsFolder, FileListWrapper wrapper)
        {
            Directory.CreateDirectory(settingsFolder);
            XmlSerializer serializer = new XmlSerializer(typeof(FileListWrapper));
            StreamWriter sw = null;
            try
            {
                sw = new StreamWriter(Path.Combine(settingsFolder, ProfileFolder.FileListName));
                serializer.Serialize(sw, wrapper);
            }
            finally
            {
                if (sw != null)
                    sw.Close();
            }
        }
        /// <summary>
        /// This overload does not create the folder itself. PublishProfile calls the file-list Save
        /// first, and that call does.
        /// </summary>
        private void Save(string destinationSettingsFolder, List<PrerequisiteContent> prerequisiteContent)
        {
            string filePath = Path.Combine(destinationSettingsFolder, ProfileFolder.PrerequisiteXmlName);
            PrerequisiteHelper.SaveToFile(prerequisiteContent, filePath);
        }
        #endregion
    }
}
