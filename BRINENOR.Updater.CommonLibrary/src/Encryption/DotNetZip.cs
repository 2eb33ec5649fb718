/*
 * Extracts zip archives into a folder using DotNetZip (Ionic.Zip). Both entry points first
 * validate the archive with ZipFile.CheckZip and throw with the collected log if it fails. Any
 * per-entry extraction error is routed to zip_ZipError, which rethrows, so extraction stops rather
 * than skipping entries. Every entry passes EnsureEntryInsideDirectory before it is written, so
 * nothing lands outside the target folder. DeCompressAndDeleteRecursively also unpacks extracted
 * .zip entries and deletes each archive once it is processed.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Text;

using Ionic.Zip;

namespace BRINENOR.Updater.CommonLibrary.Encryption {
    public class DotNetZip {
        /// <summary>
        /// Returns the entry names as stored in the archive, relative and in archive order,
        /// directory entries included. Existing files are overwritten without prompting.
        /// </summary>
        public static List<string> DeCompress(string zipfile, string targetDirectory) {
            List<string> zipedFiles = new List<string>();
            
            ReadOnlyCollection<string> zipErrors = null;
            
            var zipErrorLog = new StringWriter();
            // With false, CheckZip only inspects and doesn't repair. Its findings are written into
            // zipErrorLog for the exception message below.
            if (ZipFile.CheckZip(zipfile, false, zipErrorLog)) {

                // Entry names are decoded with code page 865 instead of the library default.
                // Changing it changes both the names returned and the paths written.
                using (var zip = ZipFile.Read(zipfile, new ReadOptions { Encoding = Encoding.GetEncoding(865) })) {
                    // InvokeErrorEvent together with a handler that throws means any extraction
                    // error aborts the loop. Files extracted before the failing entry stay on
                    // disk.
                    zip.ZipErrorAction = ZipErrorAction.InvokeErrorEvent;
                    zip.ZipError += zip_ZipError;

                    foreach (var entry in zip) {
                        
                        // Runs before Extract, so an entry whose path escapes targetDirectory
                        // throws before any of its bytes are written.
                        EnsureEntryInsideDirectory(zipfile, entry, targetDirectory);
                        entry.Extract(targetDirectory, ExtractExistingFileAction.OverwriteSilently);
                        
                        zipedFiles.Add(entry.FileName);
                    }
                }    
            }
            else {
                string errors = zipErrorLog.ToString();
                throw new Exception(string.Format("The following zipfile: {0} is invalid. Message: {1}", zipfile, errors));
            }

            return zipedFiles;

        }

        //Function to be used when dealing with nested zip archives. Only used when "extracting" an update package from the server.
        public static void DeCompressAndDeleteRecursively(string zipfile, string targetDirectory) {

            //Check if zip is valid
            ReadOnlyCollection<string> zipErrors;
            var zipErrorLog = new StringWriter();
            if (ZipFile.CheckZip(zipfile, false, zipErrorLog)) {
                // Unlike DeCompress, no ReadOptions encoding is given here, so entry names use the
                // library default.
                using (ZipFile zip = ZipFile.Read(zipfile)) {
                    zip.ZipErrorAction = ZipErrorAction.InvokeErrorEvent;
                    zip.ZipError += zip_ZipError;

                    foreach (ZipEntry entry in zip) {
                        EnsureEntryInsideDirectory(zipfile, entry, targetDirectory);
                        entry.Extract(targetDirectory, ExtractExistingFileAction.OverwriteSilently);

                        // The extension test is ordinal and case-sensitive, so an entry named
                        // X.ZIP is extracted but not unpacked. A nested archive unpacks into
                        // targetDirectory itself, not its own subfolder. For example,
                        // pkg/inner.zip is written to targetDirectory/pkg/inner.zip, its entries
                        // go relative to targetDirectory, and then that file is deleted by the
                        // recursive call.
                        if (string.Equals(Path.GetExtension(entry.FileName), ".zip")) {
                            DeCompressAndDeleteRecursively(Path.Combine(targetDirectory, entry.FileName), targetDirectory);
                        }
                    }
                }

                // Reached only after the using block has closed the archive and every entry,
                // nested ones included, was extracted. If anything threw earlier, the archive is
                // kept.
                File.Delete(zipfile);
            } else {
                string errors = zipErrorLog.ToString();
                throw new Exception(string.Format("The following zipfile: {0} is invalid. Message: {1}", zipfile, errors));
            }
        }

        /// <summary>
        /// Resolves the entry against the full target path and throws unless the result is that
        /// folder or lies below it. The separator is appended so that a sibling sharing a prefix
        /// fails. With base C:\out, the entry ..\out2\a.txt resolves to C:\out2\a.txt, which starts
        /// with C:\out but not C:\out\, so it is rejected. Case is ignored.
        /// </summary>
        private static void EnsureEntryInsideDirectory(string zipfile, ZipEntry entry, string targetDirectory) {
            // A null or empty target is resolved as the current working directory.
            string basePath = Path.GetFullPath(string.IsNullOrEmpty(targetDirectory) ? "." : targetDirectory);
            string basePathWithSeparator = basePath.EndsWith(Path.DirectorySeparatorChar.ToString())
                ? basePath
                : basePath + Path.DirectorySeparatorChar;
            string entryPath = Path.GetFullPath(Path.Combine(basePath, entry.FileName));

            if (!entryPath.StartsWith(basePathWithSeparator, StringComparison.OrdinalIgnoreCase) &&
                !string.Equals(entryPath, basePath, StringComparison.OrdinalIgnoreCase)) {
                throw new ZipException(string.Format("The following zipfile: {0} contains an entry outside the target folder: {1}", zipfile, entry.FileName));
            }
        }

        /// <summary>
        /// Throwing here turns the library's per-entry error report into an exception that leaves
        /// the extraction loop, keeping the original error as InnerException.
        /// </summary>
        static void zip_ZipError(object sender, ZipErrorEventArgs e) {
            throw new ZipException(string.Format("The following zipfile: {0} is invalid", e.FileName), e.Exception);
        }
    }
}
