/*
 * Turns drive-letter paths into UNC paths through the Windows WNetGetConnection call, and treats
 * any path that resolves to a leading "\\" as a network file. Such files can be copied into the
 * user's temp folder. Each successful copy is recorded in a shared static list, so that
 * DeleteAndClearMappedFilesList can later delete them all and empty the list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using NLog;
using BRINENOR.EngineComponents.CommonLibrary.Logging;

namespace BRINENOR.EngineComponents.Configurations.Application.Business
{
    public static class NetworkMapping
    {
        static Logger logger = LogManager.GetCurrentClassLogger();

        [DllImport("mpr.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern int WNetGetConnection(
            [MarshalAs(UnmanagedType.LPTStr)] string localName,
            [MarshalAs(UnmanagedType.LPTStr)] StringBuilder remoteName,
            ref int length);

        /// <summary>
        /// originalPath must not be null. Only paths longer than two characters that start with an
        /// ASCII letter and a colon are translated. Anything else, or any drive WNetGetConnection
        /// reports an error for, comes back unchanged.
        /// </summary>
        public static string GetUncPath(this string originalPath)
        {
            StringBuilder sb = new StringBuilder(512);
            // The size is passed by reference as the buffer length, which is 512 characters.
            int size = sb.Capacity;

            if (originalPath.Length > 2 && originalPath[1] == ':')
            {
                char c = originalPath[0];
                if (c >= 'a' && c <= 'z' || c >= 'A' && c <= 'Z')
                {
                    int error = WNetGetConnection(originalPath.Substring(0, 2),
                        sb, ref size);
                    if (error == 0)
                    {
                        // For example, if Z: maps to \\server\share, then "Z:\docs\a.pptx" loses
                        // its root "Z:\" to give "docs\a.pptx", and the result is
                        // "\\server\share\docs\a.pptx".
                        string path = Path.GetFullPath(originalPath)
                            .Substring(Path.GetPathRoot(originalPath).Length);
                        return Path.Combine(sb.ToString().TrimEnd(), path);
                    }
                }
            }
            return originalPath;
        }

        public static bool IsMappedNetwordFile(string fileFullPath)
        {
            string longFileName = fileFullPath.GetUncPath();
            // A path that is already in UNC form also counts as a network file.
            return longFileName.IndexOf(@"\\", StringComparison.Ordinal) == 0;
        }

        /// <summary>
        /// Only the file name is kept, so two sources with the same name map to the same temp file.
        /// </summary>
        public static string GetMappedTempFile(string filePath)
        {
            return Path.Combine(Path.GetTempPath(), Path.GetFileName(filePath));
        }

        public static void CopyMappedNetworkFileToTemp(string sourceFile)
        {
            try
            {
                string tempFile = GetMappedTempFile(sourceFile);
                // An existing temp file is overwritten. If the copy fails, the error is logged and
                // the file is not added to the list.
                File.Copy(sourceFile, tempFile, true);
                AddFileToMappedFilesList(tempFile);
            }
            catch (Exception exception)
            {
                logger.LogExceptionTrace(exception);
            }
        }

        public static List<string> MappedNetworkFilesList = new List<string>();

        public static void AddFileToMappedFilesList(string filePath)
        {
            MappedNetworkFilesList.Add(filePath);
        }

        /// <summary>
        /// Each deletion is attempted on its own and failures are only logged. The list is cleared
        /// even when some files could not be deleted.
        /// </summary>
        public static void DeleteAndClearMappedFilesList()
        {
            foreach (string filePath in MappedNetworkFilesList)
            {
                try
                {
                    File.Delete(filePath);
                }
                catch (Exception exception)
                {
                    logger.LogExceptionTrace(exception);
                }
            }
            MappedNetworkFilesList.Clear();
        }
    }
}
