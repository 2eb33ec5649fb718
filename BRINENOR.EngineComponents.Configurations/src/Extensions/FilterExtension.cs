/*
 * Decides whether a file or path is an accepted presentation, Word document or image by its
 * extension. Names starting with the "~$" prefix are rejected. The FileInfo overloads also require
 * a non-null file that exists, and the string overloads require a path that isn't blank. Filter
 * wraps these checks in five predicates that also reject hidden files. It hands them, with the
 * shopper type, to the configured office application's ApplyActionForResult and returns whatever
 * that call yields.
 */
using System;
using System.IO;
using System.Linq;
using BRINENOR.EngineComponents.Configurations.Application.Business;
using BRINENOR.EngineComponents.Configurations.Enums;
using BRINENOR.EngineComponents.Configurations.Models;

namespace BRINENOR.EngineComponents.Configurations.Extensions
{
    public static class FilterExtension
    {
        private static string[] powerPointExtensions =
            {
                ".ppt",
                ".pptx",
                ".pptm",
                ".pot",
                ".potx",
                ".potm",
            };

        private static string[] wordExtensions =
           {
                ".doc",
                ".docm",
                ".docx",
                ".dotm",
                ".dotx",
                ".dot",
            };

        private static string[] imageExtensions =
            {
                ".jpg",
                ".jpeg",
                ".png",
                ".bmp",
                ".tiff",
                ".tif",
                ".gif",
                ".wmf",
                ".emf"
            };

        private static string[] excelExt =
            {
                // Nothing Defined yet
            };


        /// <summary>
        /// Any file or path whose name begins with this prefix is refused by every Is* check,
        /// whatever its extension.
        /// </summary>
        private const string TempFile = "~$";

        /// <summary>
        /// Each predicate repeats the same bitwise hidden-attribute test, so a hidden file fails
        /// whichever predicate is chosen. The last three predicates are identical image checks.
        /// </summary>
        public static bool Filter(this FileInfo file, ShopperType shopperType)
        {
            return Settings.Instance.OfficeApplication.ApplyActionForResult(
                shopperType,
                () => file.IsPresentation() && ((file.Attributes & FileAttributes.Hidden) != FileAttributes.Hidden),
                () => file.IsDocument() && ((file.Attributes & FileAttributes.Hidden) != FileAttributes.Hidden),
                () => file.IsImage() && ((file.Attributes & FileAttributes.Hidden) != FileAttributes.Hidden),
                () => file.IsImage() && ((file.Attributes & FileAttributes.Hidden) != FileAttributes.Hidden),
                () => file.IsImage() && ((file.Attributes & FileAttributes.Hidden) != FileAttributes.Hidden)
                );
        }

        

        public static bool IsPresentation(this FileInfo file)
        {
            // FileInfo.Extension keeps the leading dot and the original case, so "Deck.PPTX" gives
            // ".PPTX" and matches under the ignore-case comparer. "~$Deck.pptx" still fails on the
            // name prefix.
            return file.IsValid(() => powerPointExtensions.Contains(file.Extension, StringComparer.OrdinalIgnoreCase)
                                   && !file.Name.StartsWith(TempFile));
        }

        public static bool IsPresentation(this string filePath)
        {
            // Only the text of the path is checked here; unlike the FileInfo overload, a path to a
            // missing file can still return true.
            return filePath.IsValid(() => powerPointExtensions.Contains(Path.GetExtension(filePath), StringComparer.OrdinalIgnoreCase)
                                   && !Path.GetFileName(filePath).StartsWith(TempFile));
        }
     
        public static bool IsDocument(this FileInfo file)
        {
            return file.IsValid(() => wordExtensions.Contains(file.Extension, StringComparer.OrdinalIgnoreCase)
                                   && !file.Name.StartsWith(TempFile));
        }

        public static bool IsDocument(this string filePath)
        {
            return filePath.IsValid(() => wordExtensions.Contains(Path.GetExtension(filePath), StringComparer.OrdinalIgnoreCase)
                                       && !Path.GetFileName(filePath).StartsWith(TempFile));
        }

        public static bool IsImage(this FileInfo file)
        {
            // Images cover nine extensions, including gif, wmf and emf, which the image metadata
            // readers do not decode.
            return file.IsValid(() => imageExtensions.Contains(file.Extension, StringComparer.OrdinalIgnoreCase)
                                   && !file.Name.StartsWith(TempFile));
        }

        public static bool IsImage(this string filePath)
        {
            return filePath.IsValid(() => imageExtensions.Contains(Path.GetExtension(filePath), StringComparer.OrdinalIgnoreCase)
                                       && !Path.GetFileName(filePath).StartsWith(TempFile));
        }

        private static bool IsValid(this string filePath, Func<bool> predicate)
        {
            // The predicate only runs for a path with at least one non-whitespace character, so
            // null is never passed on to the Path calls.
            return !string.IsNullOrEmpty(filePath) &&
                   !string.IsNullOrWhiteSpace(filePath) &&
                    predicate.Invoke();
        }

        private static bool IsValid(this FileInfo file, Func<bool> predicate)
        {
            // Short-circuiting keeps the predicate from touching a null file or from matching a
            // file that does not exist.
            return null != file
                && file.Exists
                && predicate.Invoke();
        }
    }
}
