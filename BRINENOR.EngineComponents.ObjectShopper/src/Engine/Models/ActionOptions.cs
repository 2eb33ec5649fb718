/*
 * Defines option holders for insert, shape position and theme choices, plus BookmarkContent, which
 * works out which client content documents belong to a bookmark. A BookmarkContent is built once
 * from a filename-keyed map of client content items and an export data path, then Init is called
 * per bookmark name. Init resets the error and hide flags and fills RelationsContentFilePath: each
 * export value that has a relations ID is mapped through the relations table to a file name, and
 * that name is looked up in the client content map with language fallbacks. GetFieldValue reads
 * one export value for a field bookmark and does not depend on Init.
 */
using System;
using System.Linq;
using Microsoft.Office.Interop.PowerPoint;
using BRINENOR.EngineComponents.CommonLibrary.Logging;
using BRINENOR.EngineComponents.Configurations.Enums;

namespace BRINENOR.EngineComponents.ObjectShopper.Engine.Models
{
    /// <summary>
    /// Plain settings holder with no behaviour; CurrentDesignIndex is nullable so it can stay
    /// unset, unlike the other indices.
    /// </summary>
    public class ActionOptions
    {
        public string Checksum { get; set; }
        public int? CurrentDesignIndex { get; set; }
        public int DestinationIndex { get; set; }
        public InsertType InsertType { get; set; }
        public bool KeepSourceFormatting { get; set; }
        public int SourceIndex { get; set; }
    }

    public class BookmarkContent
    {
        /// <summary>
        /// Prefixes are matched ignoring case. CNT_ marks a content bookmark whose remainder is a
        /// relations column name. FLD_ marks a field bookmark whose remainder is an export data
        /// field name.
        /// </summary>
        public const string BK_CONTENT_PREFIX = "CNT_";
        public const string BK_CONTENT_POSTFIX = "_DIF";
        public const string BK_FIELD_PREFIX = "FLD_";

        /// <summary>
        /// The ExternalData built here from exportDataPath is shared by every later Init and
        /// GetFieldValue call on this instance.
        /// </summary>
        public BookmarkContent(Configurations.Application.Merge.ClientContentItems clientContent, string exportDataPath)
        {
            this.clientContent = clientContent;
            externaldata = new Configurations.Application.Merge.ExternalData(exportDataPath);
        }

        private Configurations.Application.Merge.ClientContentItems clientContent = new Configurations.Application.Merge.ClientContentItems();
        private Configurations.Application.Merge.ExternalData externaldata;

        private string bookmarkName = string.Empty;
        /// <summary>
        /// Empty after Init unless no content file could be used; in that case it holds the
        /// localized not-found and/or duplicate messages, joined by a new line.
        /// </summary>
        public string ErrorMsg { get; private set; }

        private System.Collections.Generic.List<string> relationsContentFilePath = new System.Collections.Generic.List<string>();
        public System.Collections.Generic.List<string> RelationsContentFilePath
        {
            get
            {
                return relationsContentFilePath;
            }
        }

        /// <summary>
        /// True only when Init ended with no path and recorded neither a missing nor a duplicate
        /// file, for example when no export item has a relations ID and a value other than blank or
        /// 0.
        /// </summary>
        public bool HideBookmark { get; private set; }

        /// <summary>
        /// Call this before reading RelationsContentFilePath, ErrorMsg or HideBookmark; calling it
        /// again for another bookmark replaces all three results.
        /// </summary>
        public void Init(string bookmarkName)
        {
            this.bookmarkName = bookmarkName;
            HideBookmark = false;
            ErrorMsg = string.Empty;

            SetRelationsContentFilePath();
        }
        /// <summary>
        /// Blank names give an empty string; otherwise a leading FLD_ is stripped and the rest is
        /// read from the export data with an empty default, e.g. FLD_Price reads field Price.
        /// </summary>
        public string GetFieldValue(string bookmarkName)
        {
            if (string.IsNullOrWhiteSpace(bookmarkName)) return string.Empty;

            var fieldName = GetFieldName(bookmarkName);
            return this.externaldata.GetValue(fieldName, string.Empty);
        }

        /// <summary>
        /// Builds the de-duplicated list of single-match content paths for the current bookmark. A
        /// relations file name that matches no client file is recorded as missing, and one that
        /// matches several is recorded as a duplicate; neither adds a path. Errors are reported
        /// only when no path at all was found, so one good match hides the failures of other items.
        /// </summary>
        private void SetRelationsContentFilePath()
        {
            var allFullpaths = new System.Collections.Generic.List<string>();
            // if all tags have wrong file => give a message
            var hasFilesNotFound = false;
            var filesNotFound = new System.Collections.Generic.List<string>();
            var hasDupFilesFound = false;
            var dupFiles = new System.Collections.Generic.List<string>();

            logger.LogDebugX("SetRelationsContentFilePath:: begin - bookmarkName: " + bookmarkName);

            // we hide the bookmak if we hava a RelationsID
            //
            // but we have no files
            foreach (var item in this.externaldata.Items)
            {
                if (string.IsNullOrWhiteSpace(item.Value) || !item.HasRelationsID || item.Value == "0") continue;

                // The relations column is the bookmark name without CNT_, and the row key is the
                // item value.
                var relationFilename = Configurations.Application.Merge.Relations.GetFilename(GetRelationsColumnName(bookmarkName), item.Value);
                var fullpaths = new System.Collections.Generic.List<string>();
                if (!string.IsNullOrWhiteSpace(relationFilename))
                {
                    fullpaths = GetContentFileFullPath(relationFilename).Paths;

                    if (!fullpaths.Any())
                    {
                        hasFilesNotFound = true;
                        filesNotFound.Add(relationFilename);
                    }
                    else
                    {
                        if (fullpaths.Count() > 1)
                        {
                            hasDupFilesFound = true;
                            dupFiles.Add(relationFilename);
                        }
                    }

                }
                // Only a lookup with exactly one path contributes, and a path already collected
                // from another item is not added twice.
                if (fullpaths.Count() == 1 && !string.IsNullOrWhiteSpace(fullpaths[0]) && allFullpaths.Contains(fullpaths[0]) == false)
                    allFullpaths.Add(fullpaths[0]);
            }

            if (!allFullpaths.Any())
            {
                if (hasFilesNotFound)
                {
                    logger.LogDebugX("SetRelationsContentFilePath:: file can not be found: display error msg !");

                    ErrorMsg = string.Format(Configurations.Application.Languages.Language.CurrentLanguage(ShopperType.PowerPoint, "MERGE_FileNotFound"), string.Join(" ; ", filesNotFound));
                }

                if (hasDupFilesFound)
                {
                    logger.LogDebugX("SetRelationsContentFilePath:: found DUPLICATE file: display error msg !");

                    // A not-found message already present is kept, and the duplicate message is
                    // appended on a new line.
                    if (!string.IsNullOrWhiteSpace(ErrorMsg)) ErrorMsg += System.Environment.NewLine;
                    else ErrorMsg = string.Empty;

                    ErrorMsg += string.Format(Configurations.Application.Languages.Language.CurrentLanguage(ShopperType.PowerPoint, "MERGE_FileFoundDuplicate"), string.Join(" ; ", dupFiles));
                }

                if (!hasFilesNotFound && !hasDupFilesFound)
                {
                    logger.LogDebugX("SetRelationsContentFilePath:: we have no valid filepath and no duplicates and we have NO values found in Relations: HIDE bookmark !");
                    HideBookmark = true;
                }

            }

            logger.LogDebugX("SetRelationsContentFilePath:: end  - paths.Count: " + allFullpaths.Count());

            // The list is replaced, not merged, so results of an earlier Init do not carry over.
            this.relationsContentFilePath = allFullpaths;
        }

        /// <summary>
        /// Returns the first client item found among up to three lower-cased .docx keys: name plus
        /// language prefix, name plus default language (skipped when the prefix already equals it,
        /// ignoring case), then the name alone. With name R, prefix P and default D it tries
        /// rp.docx, rd.docx, then r.docx. When none matches it returns a new item, which the caller
        /// treats as not found when its Paths has no entries.
        /// </summary>
        private Configurations.Application.Merge.ClientContentItem GetContentFileFullPath(string relationFilename)
        {
            var langs = new System.Collections.Generic.List<string>();
            // first use the file language prefix, then the default language, then just use the file with only the number as name
            langs.Add(externaldata.GetFileLanguagePrefix());
            if (langs[0].Equals(Configurations.Application.Merge.ExternalData.ED_Language_Default, System.StringComparison.CurrentCultureIgnoreCase) == false)
                langs.Add(Configurations.Application.Merge.ExternalData.ED_Language_Default.ToLower());
            langs.Add(string.Empty);

            foreach (string lang in langs)
            {
                var filename = (relationFilename + lang + ".docx").ToLower();
                if (this.clientContent.ContainsKey(filename))
                {
                    logger.LogDebugX("GetContentFileFullPath:: first found : " + this.clientContent[filename]);
                    return this.clientContent[filename];
                }
            }
            logger.LogDebugX("GetContentFileFullPath:: NO file found , searched for : " + relationFilename);
            return new Configurations.Application.Merge.ClientContentItem();
        }

        private string GetRelationsColumnName(string bookmarkName)
        {
            // remove the content prefix
            var columnName = bookmarkName;
            // Strips a leading CNT_ in any case, e.g. cnt_Products gives Products; any other name
            // is returned unchanged.
            if (!string.IsNullOrWhiteSpace(bookmarkName) && bookmarkName.StartsWith(BK_CONTENT_PREFIX, StringComparison.CurrentCultureIgnoreCase))
                columnName = (bookmarkName.Substring(BK_CONTENT_PREFIX.Length));

            logger.LogDebugX("GetRelationsColumnName:: columnName: " + columnName);
            return columnName;
        }

        private string GetFieldName(string bookmarkName)
        {
            // remove the field prefix
            if (!string.IsNullOrWhiteSpace(bookmarkName) && bookmarkName.StartsWith(BK_FIELD_PREFIX, StringComparison.CurrentCultureIgnoreCase))
                return bookmarkName.Substring(BK_FIELD_PREFIX.Length);

            return bookmarkName;
        }

        private static NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();
    }

    /// <summary>
    /// Holds a shape id and its geometry; the crop values are not set by the constructor and stay 0
    /// until assigned.
    /// </summary>
    public class ShapePosition
    {
        public ShapePosition(int id, float left, float top, float width, float height)
        {
            Id = id;
            Left = left;
            Top = top;
            Width = width;
            Height = height;
        }

        public int Id { get; set; }
        public float Left { get; set; }
        public float Top { get; set; }
        public float Width { get; set; }
        public float Height { get; set; }
        public float CropLeft { get; set; }
        public float CropTop { get; set; }
        public float CropRight { get; set; }
        public float CropBottom { get; set; }
    }

    public class ThemeOptions
    {
        public int? CurrentDesignIndex { get; set; }
        public Designs Designs { get; set; }
        public bool KeepSourceFormatting { get; set; }
        public Design SourceDesign { get; set; }
    }
}
