using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using NLog;
using BRINENOR.EngineComponents.CommonLibrary.Logging;
using BRINENOR.EngineComponents.Configurations.Application.Business;
using BRINENOR.EngineComponents.Configurations.Enums;
using System.Security.Cryptography;

// ReSharper disable CheckNamespace

namespace BRINENOR.EngineComponents.Configurations.Extensions
// ReSharper restore CheckNamespace
{
    /// <summary>
    /// Provides custom "extension" methods for classes extending System.String.
    /// </summary>
    public static class StringExtensions
    {
        private static readonly Logger logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Gets a single hash value from the input string.
        /// </summary>
        /// <param name="path">A string containing the text to hash</param>
        /// <returns>A shortened hash of the input string</returns>
        public static string GetIdentifierRoot(this string path)
        {
            // The 32-character hex hash is lowercased and hashed again, giving another
            // 32-character value. Empty input stays empty.
            return path.GetIdentifier().GetIdentifier();
        }

        /// <summary>
        /// Gets a single hash value from the input string.
        /// </summary>
        /// <param name="path">A string containing the text to hash</param>
        /// <returns>A shortened hash of the input string</returns>
        public static string GetIdentifier(this string path)
        {
            var hash = string.Empty;

            // A null or empty path gives an empty string, and so does any failure below (it is
            // logged).
            if (string.IsNullOrEmpty(path)) return hash;

            try
            {
                // Lowercasing makes paths that differ only in case share an identifier. For
                // example, "C:\A" and "c:\a" give the same value. The bytes hashed are UTF-16.
                var bytes = Encoding.Unicode.GetBytes(path.ToLowerInvariant());
                var shaM = new MD5CryptoServiceProvider();
                // BitConverter yields "AB-CD-...". Removing the dashes leaves 32 uppercase hex
                // characters.
                hash = BitConverter.ToString(shaM.ComputeHash(bytes)).Replace("-", string.Empty);
                shaM.Dispose();
            }
            catch (Exception ex)
            {
                logger.LogExceptionTrace(ex);
            }

            return hash;
        }

        public static bool IsGuid(this string text)
        {
            Guid guid;
            // Null or malformed text gives false.
            return Guid.TryParse(text, out guid);
        }
        
        /// <summary>
        /// Converts string to DirectoryInfo
        /// </summary>
        /// <param name="directoryPath">Path representing the directory</param>
        /// <returns>DirectoryInfo representing a directory at a given path if successful, else null.</returns>
        public static DirectoryInfo ToDirectory(this string directoryPath)
        {
            // Null or empty gives null. A failed conversion is logged and also gives null.
            if (!String.IsNullOrEmpty(directoryPath))
            {
                try
                {
                    return new DirectoryInfo(NetworkMapping.GetUncPath(directoryPath));
                }
                catch (Exception ex)
                {
                    logger.LogExceptionTrace(ex, string.Format("String {0} couldn't be converted to directory", directoryPath));
                }
            }

            return null;
        }

        /// <summary>
        /// Converts a string to an enum
        /// </summary>
        /// <param name="value">The string value representing the enum</param>
        /// <typeparam name="T">The enum type</typeparam>
        /// <returns>The enum representation of the string, or default enum value if unsuccessful</returns>
        public static T ToEnum<T>(this string value) where T : struct
        {
            // A non-enum T returns its default without parsing.
            if (!typeof(T).IsEnum)
                return default(T);

            var enumInstance = default(T);
            // Matching ignores case. On failure the result is default(T). Numeric text parses even
            // when no named member has that value.
            Enum.TryParse(value, true, out enumInstance);
            return enumInstance;
        }

        /// <summary>
        /// Compares a DateTime value with a a different DateTime value.
        /// </summary>
        /// <param name="pathToCompareDate">The DateTime value representing the first value that is to be compared.
        /// This is the value that will be tested.</param>
        /// <param name="withPathDate">The DateTime value representing the second value that is to be compared.
        /// This is  the value that the other path must be newer than</param>
        /// <returns>True if sourcePath is newer than comparePath, else false</returns>
        public static bool IsNewerThan(this DateTime pathToCompareDate, DateTime withPathDate)
        {
            // An unset first date is checked first, so two unset dates compare as not newer. Equal
            // dates count as newer.
            if (pathToCompareDate == default(DateTime))
                return false;

            if(withPathDate == default(DateTime))
                return true;

            return pathToCompareDate.CompareTo(withPathDate) >= 0;
        }

        /// <summary>
        /// Compares a File or Directory path with a different File or Directory path to determine which was the 
        /// last to be modified.
        /// </summary>
        /// <param name="pathToCompare">The first value that is to be compared. This is the value that
        /// will be tested.</param>
        /// <param name="withPath">The second value that is to be compared. This is the value that the other 
        /// path must be newer than</param>
        /// <returns>True if sourcePath is greater than comparePath, 
        /// else false</returns>
        public static bool IsNewerThan(this string pathToCompare, string withPath)
        {
            // A missing pathToCompare is never newer. withPath counts as present if it is a
            // file or a directory, and otherwise pathToCompare wins.
            if (!File.Exists(pathToCompare) && !Directory.Exists(pathToCompare))
            {
                return false;
            }

            if (!File.Exists(withPath) && !Directory.Exists(withPath))
            {
                return true;
            }

            // Uses ShopperType.None, so a directory is compared using all of its files.
            return pathToCompare.GetLastModifiedDate().IsNewerThan(withPath.GetLastModifiedDate());
        }

        /// <summary>
        /// Gets the specified directory or file's last modified date.
        /// </summary>
        /// <param name="path">The directory or file to retrieve the last modified date for.</param>
        /// <param name="shopperType"> Handle directory differently, based on file filters that a given shopper uses </param>
        /// <returns>The DateTime representation of the last modified date for the specified file or directory.</returns>
        public static DateTime GetLastModifiedDate(this string path, ShopperType shopperType = ShopperType.None)
        {
            // path must not be null, since Trim runs outside the try.
            if (string.IsNullOrEmpty(path.Trim()))
            {
                return default(DateTime);
            }

            try
            {
                // Test if the path points to a directory...
                if ((File.GetAttributes(path) & FileAttributes.Directory) == FileAttributes.Directory)
                {
                    // ...it does, so return the directory's last modified date
                    // Warning: The folder's write time gets updated when file in that folder are saved, but not opened.
                    // Thumbnail cache should not get invalidated unless file gets overwritten.
                    // Therefore - before comparing the dates, we first ensure the folder's write time is not newer than
                    // any of the files inside it.
                    var directory = new DirectoryInfo(path);

                    IEnumerable<FileInfo> files = null;
                    // Only files relevant to the shopper type are considered. None considers every
                    // file.
                    switch (shopperType)
                    {
                        case ShopperType.Image:
                            files = directory.GetFiles().Where(file => file.IsImage());
                            break;
                        case ShopperType.Document:
                            files = directory.GetFiles().Where(file => file.IsDocument());
                            break;
                        case ShopperType.Slide:
                            files = directory.GetFiles().Where(file => file.IsPresentation());
                            break;
                        default:
                            files = directory.GetFiles().Where(file => true);
                            break;
                    }
                    
                    if (files != null && files.Any())
                    {
                        // Takes the later of write and creation time per file, so a file copied in
                        // with an old write time still counts as new.
                        var maxFileLastModified = files.Max(f => f.LastWriteTime > f.CreationTime ? f.LastWriteTime : f.CreationTime);

                        return // Ensure folder write time is not newer than any file inside
                            directory.LastWriteTime.CompareTo(maxFileLastModified) > 0
                                ? directory.LastWriteTime
                                : maxFileLastModified;
                    }

                    // With no matching files, the folder's own write time is used.
                    return directory.LastWriteTime;
                }
                
                // ...else, it is a file, so return the file's last modified date
                var fileInfo = new FileInfo(path);
                // For a single file only the write time counts, not the creation time.
                return fileInfo.LastWriteTime;
            }
            catch (Exception ex)
            {
                // A missing path or access failure ends here and returns default(DateTime), which
                // IsNewerThan treats as unset.
                logger.LogExceptionTrace(ex);
            }

            return default(DateTime);
        }
    }
}
