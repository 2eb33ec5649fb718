/*
 * Static helpers that copy, move and delete files and folder trees, pick safe file and folder
 * names, and hash files. Copy and Move send each source through IsDirectory: folders go to
 * CopyDirectory or MoveDirectory, which recurse through CopyAll or MoveAll into a same-named
 * folder under the destination, and files go to CopyFile or MoveFile. Each copied or moved file
 * ends with Normal attributes, and hidden files are skipped by CopyFile and by the recursive copy
 * and move. DeleteFile can also prune folders left empty, climbing upward until it reaches a root
 * worked out from a relative path.
 */
namespace BRINENOR.Updater.CommonLibrary.Profile.Manager
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Security.Cryptography;

    public static class FileManager
    {
        public static void Copy(string[] sources, string destinationFolder)
        {
            // A null array does nothing, but a null element or a path that does not exist makes
            // IsDirectory throw.
            if (sources == null) return;

            foreach (var source in sources)
            {
                if (IsDirectory(source))
                {
                    // A folder lands inside destinationFolder under its own name, e.g. C:\src\bin
                    // copied to D:\out becomes D:\out\bin.
                    CopyDirectory(source, System.IO.Path.Combine(destinationFolder, System.IO.Path.GetFileName(source)));
                }
                else
                {
                    CopyFile(source, destinationFolder);
                }
            }
        }

        public static void CopyFile(string source, string destinationFolder)
        {
            string destinationFileFullPath = System.IO.Path.Combine(destinationFolder, System.IO.Path.GetFileName(source));

            var sourceFileInfo = new System.IO.FileInfo(source);
            // Hidden source files are skipped without any error, so nothing appears at the
            // destination for them.
            if (!sourceFileInfo.Attributes.HasFlag(FileAttributes.Hidden))
            {
                // Overwrites an existing target, then resets attributes to Normal so flags such as
                // ReadOnly carried over from the source are cleared.
                System.IO.File.Copy(source, destinationFileFullPath, true);
                System.IO.File.SetAttributes(destinationFileFullPath, System.IO.FileAttributes.Normal);
            }
        }

        public static void Move(string[] sources, string destinationFolder)
        {
            if (sources == null) return;

            foreach (var source in sources)
            {
                if (IsDirectory(source))
                {
                    MoveDirectory(source, System.IO.Path.Combine(destinationFolder, System.IO.Path.GetFileName(source)));
                }
                else
                {
                    MoveFile(source, destinationFolder);
                }
            }
        }

        public static void MoveFile(string source, string destinationFolder)
        {
            string destinationFileFullPath = System.IO.Path.Combine(destinationFolder, System.IO.Path.GetFileName(source));

            // File.Move here cannot overwrite, so any existing target is deleted first.
            if (System.IO.File.Exists(destinationFileFullPath)) System.IO.File.Delete(destinationFileFullPath);
            System.IO.File.Move(source, destinationFileFullPath);
            System.IO.File.SetAttributes(destinationFileFullPath, System.IO.FileAttributes.Normal);
        }

        /// <summary>
        /// destinationFolder is the folder that receives the contents, not its parent; Move passes
        /// the path already combined with the source folder's name.
        /// </summary>
        public static void MoveDirectory(string source, string destinationFolder)
        {
            var sourceDirectory = new System.IO.DirectoryInfo(source);
            var destinationDirectory = new System.IO.DirectoryInfo(destinationFolder);
            MoveAll(sourceDirectory, destinationDirectory);
        }

        public static bool IsDirectory(string path)
        {
            // File.GetAttributes works for both files and folders and throws when the path does
            // not exist, so callers must pass an existing path.
            System.IO.FileAttributes fa = System.IO.File.GetAttributes(path);
            return (fa & FileAttributes.Directory) == System.IO.FileAttributes.Directory;
        }

        /// <summary>
        /// Remove a folder and its files.
        /// </summary>
        /// <param name="targetDir">The name of the directory where the files will be removed</param>
        /// <param name="onlyContent">True, if only the content will be removed</param>
        public static bool DeleteDirectory(string targetDir, bool onlyContent = false)
        {
            // retStatus is never reassigned, so the method returns false whenever it completes;
            // failures surface as exceptions.
            bool retStatus = false;

            string[] files = System.IO.Directory.GetFiles(targetDir);
            string[] dirs = System.IO.Directory.GetDirectories(targetDir);

            foreach (string file in files)
            {
                // Clearing attributes first lets read-only files be deleted.
                System.IO.File.SetAttributes(file, System.IO.FileAttributes.Normal);
                System.IO.File.Delete(file);
            }
            // Subfolders are always removed entirely, because the recursive call uses the default
            // onlyContent of false.
            foreach (string dir in dirs)
            {
                DeleteDirectory(dir);
            }

            if (!onlyContent)
            {
                // The delete is non-recursive and relies on the loops above having emptied the
                // folder.
                System.IO.File.SetAttributes(targetDir, System.IO.FileAttributes.Normal);
                System.IO.Directory.Delete(targetDir, false);
            }

            return retStatus;
        }

        public static void DeleteFile(string targetFile, bool cleanParentIfEmpty, string relativePath)
        {
            System.IO.DirectoryInfo rootDirectory = null;
            // When targetFile ends with relativePath, the text before it becomes the root where
            // pruning stops, e.g. C:\App\data\x.cfg with relativePath data\x.cfg gives root
            // C:\App\; otherwise root stays null and pruning climbs until a non-empty folder or an
            // error.
            if (targetFile.EndsWith(relativePath, StringComparison.InvariantCultureIgnoreCase))
            {
                int index = targetFile.LastIndexOf(relativePath, StringComparison.InvariantCultureIgnoreCase);
                rootDirectory = new DirectoryInfo(targetFile.Substring(0, index));
            }

            // A missing file is not an error, and pruning still runs.
            if (System.IO.File.Exists(targetFile))
            {
                System.IO.File.Delete(targetFile);
            }

            if (cleanParentIfEmpty)
            {
                DeleteEmptyFolder(System.IO.Directory.GetParent(targetFile), rootDirectory);
            }
        }

        /// <summary>
        /// Deletes dirInfo if it is empty, then moves to its parent unless that parent is root, so
        /// root itself is never deleted; e.g. with root C:\App, an empty C:\App\data\sub is
        /// removed, then C:\App\data if empty, and the climb stops there. Trailing separators are
        /// trimmed and case is ignored, so C:\App\ and c:\app match.
        /// </summary>
        private static void DeleteEmptyFolder(DirectoryInfo dirInfo, DirectoryInfo root)
        {
            try
            {
                // Any exception ends pruning silently and leaves the remaining folders in place.
                if (!dirInfo.EnumerateFileSystemInfos().Any())
                {
                    dirInfo.Delete();
                    if (root == null || !string.Equals(dirInfo.Parent.FullName.TrimEnd(System.IO.Path.DirectorySeparatorChar), root.FullName.TrimEnd(System.IO.Path.DirectorySeparatorChar), StringComparison.OrdinalIgnoreCase))
                    {
                        DeleteEmptyFolder(dirInfo.Parent, root);
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        public static void DeleteFiles(string[] files)
        {
            if (files == null) return;

            foreach (var file in files)
            {
                // IsDirectory runs before the File.Exists check, so every entry must exist;
                // folders are removed together with their contents.
                if (IsDirectory(file))
                {
                    DeleteDirectory(file, false);
                }
                else if (System.IO.File.Exists(file))
                {
                    System.IO.File.Delete(file);
                }
            }
        }

        public static void CopyDirectory(string sourceDirectory, string targetDirectory)
        {
            var sourceDirectoryInfo = new System.IO.DirectoryInfo(sourceDirectory);
            var targetDirectoryInfo = new System.IO.DirectoryInfo(targetDirectory);
            CopyAll(sourceDirectoryInfo, targetDirectoryInfo);
        }

        /// <summary>
        /// Gets a valid file name by replacing illegal characters with underscores
        /// </summary>
        /// <param name="fileName">Filename to check</param>
        public static string GetValidFileName(string fileName)
        {
            // The invalid set depends on the platform; on Windows, for example, a:b?.txt becomes
            // a_b_.txt.
            var invalidFileNameChars = System.IO.Path.GetInvalidFileNameChars();
            string validFileName = fileName;
            foreach (char ifnc in invalidFileNameChars)
            {
                validFileName = validFileName.Replace(ifnc, '_');
            }

            return validFileName;
        }

        public static string GetUniqueFolderName(string root, string pattern)
        {
            string validPattern = GetValidFileName(pattern);
            string generatedName = validPattern;
            int count = 1;
            // Tries the cleaned pattern first, then adds a space and a counter from 1, e.g. if
            // Report and Report 1 exist under root, Report 2 is returned. Only folders are
            // checked, and only the name is returned, not the full path.
            while (System.IO.Directory.Exists(System.IO.Path.Combine(root, generatedName)))
            {
                generatedName = string.Format("{0} {1}", validPattern, count);
                count++;
            }

            return generatedName;
        }

        /// <summary>
        /// Get a list of duplicated files between the source files and the destination folder
        /// </summary>
        /// <param name="sourceFiles">List of source files including full path</param>
        /// <param name="destinationFolder">Destination folder</param>
        /// <returns>List of destination files including full path</returns>
        public static IList<string> GetDuplicateFiles(IList<string> sourceFiles, string destinationFolder)
        {
            // Create a list of files from the source. This list has to contain the file names and not the full path of the
            // source folder since the destinationFolder does not have access to the source folder
            var newFiles = from sourceFile in sourceFiles
                           select System.IO.Path.Combine(destinationFolder, System.IO.Path.GetFileName(sourceFile));

            // Files will contain only those files/folders that already exists int the destinction folder
            var files = from newFile in newFiles
                        where (System.IO.File.Exists(newFile) || Directory.Exists(newFile))
                        select newFile;

            // Matching uses the file name alone, so two sources with the same name in different
            // folders map to the same destination entry and may both appear in the list.
            return files.ToList();
        }

        /// <summary>
        /// Recursively copies the non-hidden files of source into target and creates target if
        /// needed, overwriting existing files and setting them to Normal. Subfolders are not
        /// filtered by the Hidden flag and are recreated by name.
        /// </summary>
        private static void CopyAll(System.IO.DirectoryInfo source, System.IO.DirectoryInfo target)
        {
            // Check if the target directory exists, if not, create it.
            if (System.IO.Directory.Exists(target.FullName) == false)
            {
                System.IO.Directory.CreateDirectory(target.FullName);
            }

            var fileInfos = from s in source.GetFiles()
                            where !s.Attributes.HasFlag(FileAttributes.Hidden)
                            select s;

            // Copy each file into it's new directory.
            foreach (System.IO.FileInfo fi in fileInfos)
            {
                string destination = System.IO.Path.Combine(target.ToString(), fi.Name);
                fi.CopyTo(destination, true);
                System.IO.File.SetAttributes(destination, System.IO.FileAttributes.Normal);
            }

            // Copy each subdirectory using recursion.
            foreach (System.IO.DirectoryInfo diSourceSubDir in source.GetDirectories())
            {
                // CreateSubdirectory returns the folder if it already exists, so copying into an
                // existing tree merges into it.
                var nextTargetSubDir = target.CreateSubdirectory(diSourceSubDir.Name);
                CopyAll(diSourceSubDir, nextTargetSubDir);
            }
        }

        /// <summary>
        /// Same walk as CopyAll, but each file goes through MoveFile, which replaces a same-named
        /// file in target. The final source.Delete() is non-recursive, so it succeeds only when
        /// nothing, hidden files included, is left in source.
        /// </summary>
        private static void MoveAll(System.IO.DirectoryInfo source, System.IO.DirectoryInfo target)
        {
            // Check if the target directory exists, if not, create it.
            if (System.IO.Directory.Exists(target.FullName) == false)
            {
                System.IO.Directory.CreateDirectory(target.FullName);
            }

            var fileInfos = from s in source.GetFiles()
                            where !s.Attributes.HasFlag(FileAttributes.Hidden)
                            select s;
            // Move each file into it's new directory.
            foreach (System.IO.FileInfo fi in fileInfos)
            {
                MoveFile(fi.FullName, target.ToString());
            }
            // Move each subdirectory using recursion.
            foreach (System.IO.DirectoryInfo diSourceSubDir in source.GetDirectories())
            {
                var nextTargetSubDir = target.CreateSubdirectory(diSourceSubDir.Name);
                MoveAll(diSourceSubDir, nextTargetSubDir);
            }

            // Delete the existing
            source.Delete();
        }

        /// <summary>
        /// Returns the MD5 of the file's bytes as 32 uppercase hex characters: BitConverter gives
        /// pairs such as AB-CD and the dashes are removed. It returns null if the file cannot be
        /// opened or read, and the finally block closes the stream on both paths.
        /// </summary>
        public static string CheckSum(string fullFilePath)
        {
            System.IO.Stream stream = null;

            try
            {
                byte[] buffer = null;
                stream = new System.IO.FileStream(fullFilePath, System.IO.FileMode.Open, System.IO.FileAccess.Read);
                var md5Co = new MD5CryptoServiceProvider();
                buffer = md5Co.ComputeHash(stream);
                string returnValue = null;

                returnValue = BitConverter.ToString(buffer).Replace("-", string.Empty);
                return returnValue;
            }
            catch (Exception)
            {
                return null;
            }
            finally
            {
                if (stream != null)
                {
                    stream.Close();
                }
            }
        }
    }
}
