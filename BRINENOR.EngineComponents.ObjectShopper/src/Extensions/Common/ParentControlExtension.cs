namespace BRINENOR.EngineComponents.ObjectShopper.Extensions.Common
{
    using System;
    using System.IO;

    using Configurations.Enums;
    using Configurations.Interfaces;
    using NLog;

    using BRINENOR.EngineComponents.CommonLibrary.Logging;

    /// <summary>
    /// 	The parent control extension.
    /// </summary>
    public static class ParentControlExtension
    {
        /// <summary>The logger.</summary>
        private static readonly Logger logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// The is directory.
        /// </summary>
        /// <param name="parent">The parent.</param>
        /// <typeparam name="T">
        /// </typeparam>
        /// <returns>
        /// The is directory.
        /// </returns>
        public static bool IsDirectory<T>(this T parent) where T : class, INode<T> { return parent.Children != null ? parent.Children.Count > 0 : false; }

        /// <summary>
        /// The is empty.
        /// </summary>
        /// <param name="value">
        /// The value.
        /// </param>
        /// <typeparam name="T">
        /// </typeparam>
        /// <returns>
        /// The is empty.
        /// </returns>
        public static bool IsEmpty<T>(this T value) where T : class, INode<T> { return value.Children != null ? value.Children.Count == 0 : true; }

        /// <summary>The is empty but contains data.</summary>
        /// <param name="content">The T content object.</param>
        /// <param name="shopperType">The shopper type.</param>
        /// <param name="filterAction">The filter action.</param>
        /// <typeparam name="T">
        /// </typeparam>
        /// <returns>The is empty but contains data.</returns>
        public static bool IsEmptyButContainsData<T>(this T content, ShopperType shopperType, Func<FileInfo, ShopperType, bool> filterAction) where T : class, INode<T>
        {
            // IsEmpty treats a null Children list as empty, so a node whose children were never
            // loaded still gets the disk check; any node with at least one child returns false at
            // once.
            if (content.IsEmpty())
            {
                try
                {
                    // FullPath is read as a directory path; a node pointing at a file or a missing
                    // folder ends in false.
                    var itemDirectory = new DirectoryInfo(content.FullPath);
                    if (!itemDirectory.Exists)
                        return false;

                    // GetFiles without a pattern lists only the top level, so files in subfolders
                    // never count.
                    var fileInfos = itemDirectory.GetFiles();
                    foreach (var fileInfo in fileInfos)
                    {
                        // The first file the filter accepts for this shopper type ends the scan;
                        // an empty folder gives false.
                        if (filterAction(fileInfo, shopperType))
                            return true;
                    }
                }
                catch (Exception exc)
                {
                    // Access or path errors are logged and reported as "no data" instead of
                    // reaching the caller.
                    logger.LogExceptionTrace(exc);
                }

                return false;
            }

            return false;
        }
    }
}
