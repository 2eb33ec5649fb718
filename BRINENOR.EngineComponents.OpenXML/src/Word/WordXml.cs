/*
 * Searches Word files, chosen by extension, either in their body text or in their description and
 * keyword properties read through Properties. The match-based overloads return a SearchItem built
 * from the first matching term and report every matching term to an optional index callback. The
 * rank-based overloads pass the text and the whole term dictionary to a caller-supplied scorer and
 * return its integer. A file failing the extension test, or a null search function, yields null or
 * 0 without opening the file.
 */
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;
using BRINENOR.EngineComponents.Common.Tags;
using BRINENOR.EngineComponents.Configurations.Search.Enums;
using BRINENOR.EngineComponents.Configurations.Search.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace BRINENOR.EngineComponents.OpenXML.Word
{
    public static class WordXml
    {
        #region Fields
        /// <summary>
        /// Extensions include the dot and are compared case-insensitively by IsValidDocument.
        /// </summary>
        private static string[] officeXmlExtensions = new string[] { ".docx", ".docm", ".dotx", ".dotm" };
        #endregion Fields

        #region Methods

        #region Search Methods

        #region Extensions

        /// <summary>
        /// For each term, scans the body's Text elements until searchFunction(text, term) is true.
        /// Each call sees one Text element, so a term spread over several elements is not matched.
        /// Every matching term goes to indexAction with SearchIn.FullText and 0, but the SearchItem
        /// uses the value of the first matching term in dictionary order. Returns null when nothing
        /// matches; errors from opening the file are not caught here.
        /// </summary>
        public static SearchItem SearchDocument(this FileInfo fileName, Dictionary<string, int> terms, Func<string, string, bool> searchFunction, Action<string, string, SearchIn, int> indexAction)
        {
            SearchItem output = null;
            bool foundFlag = false;
            if (fileName.IsValidDocument() && searchFunction != null)
            {
                using (WordprocessingDocument wordDocument = WordprocessingDocument.Open(fileName.FullName, false))
                {
                    if (wordDocument != null && wordDocument.MainDocumentPart != null && wordDocument.MainDocumentPart.Document != null && wordDocument.MainDocumentPart.Document.Body != null)
                    {
                        // A lazy query, so the body is walked again for every term in the loop.
                        var wordTexts = wordDocument.MainDocumentPart.Document.Body.Descendants<Text>();

                        foreach (var field in terms)
                        {
                            Text t = wordTexts.FirstOrDefault(text => searchFunction(text.Text, field.Key) == true);
                            if (t == null)
                            {
                                continue;
                            }

                            if (indexAction != null)
                            {
                                indexAction(field.Key, fileName.FullName, Configurations.Search.Enums.SearchIn.FullText, 0);
                            }

                            if (!foundFlag)
                            {
                                foundFlag = true;

                                output = new SearchItem(
                                    fileName,
                                    field.Value);
                            }
                        }
                    }
                }
            }

            return output;
        }

        /// <summary>
        /// Returns the score of the first Text element for which searchFunction gives more than 0;
        /// with scores 0, 3, 5 the scan stops at 3 and returns 3. If no element scores above 0, the
        /// last score computed is returned, or 0 when the body has no Text at all.
        /// </summary>
        public static int SearchDocument(this FileInfo fileName, Dictionary<string, int> terms, Func<string, Dictionary<string, int>, int> searchFunction)
        {
            if (!fileName.IsValidDocument() || searchFunction == null)
            {
                return 0;
            }

            using (WordprocessingDocument wordDocument = WordprocessingDocument.Open(fileName.FullName, false))
            {
                if (wordDocument != null && wordDocument.MainDocumentPart != null && wordDocument.MainDocumentPart.Document != null && wordDocument.MainDocumentPart.Document.Body != null)
                {
                    var wordTexts = wordDocument.MainDocumentPart.Document.Body.Descendants<Text>();

                    int myrank = 0;
                    Text t = wordTexts.FirstOrDefault(text => (myrank = searchFunction(text.Text, terms)) > 0);

                    return myrank;
                }
            }

            return 0;
        }

        #endregion Extensions

        #region Helper methods

        /// <summary>
        /// Keywords through the core-then-custom lookup in Properties.
        /// </summary>
        private static string GetKeywords(FileInfo fileInfo)
        {
            return fileInfo.FullName.GetXMLPropertyKeywords();
        }

        private static string GetDescription(FileInfo fileInfo)
        {
            return fileInfo.FullName.GetXMLPropertyDescription();
        }

        /// <summary>
        /// Description with its meta tags stripped by TagParser; this is the text the description
        /// searches use.
        /// </summary>
        private static string GetDescriptionOnly(FileInfo fileInfo)
        {
            return TagParser.RemoveMetaTags(GetDescription(fileInfo));
        }

        /// <summary>
        /// Passes the joined keywords and description to TagParser and returns its aggregate of
        /// meta tags as one string.
        /// </summary>
        private static string GetMetaTags(FileInfo fileInfo)
        {
            var combinedText = (fileInfo.FullName.GetXMLPropertyKeywordsAndDescription());
            return TagParser.GetMetaTagsAggregateAsString(combinedText, TagParser.FormatType.RemoveTags);
        }

        #endregion Helper methods

        #endregion Search Methods

        #region Extensions

        /// <summary>
        /// Same contract as the match-based SearchDocument, but tests the stripped description once
        /// per term and reports matches with SearchIn.Description. An empty description returns
        /// null without calling searchFunction.
        /// </summary>
        public static SearchItem SearchDescription(this FileInfo fileName, Dictionary<string, int> terms, Func<string, string, bool> searchFunction, Action<string, string, SearchIn, int> indexAction)
        {
            SearchItem output = null;
            bool foundFlag = false;

            if (fileName.IsValidDocument() && searchFunction != null)
            {
                string text = GetDescriptionOnly(fileName);
                if (!string.IsNullOrEmpty(text))
                {
                    foreach (var field in terms)
                    {
                        if (!searchFunction(text, field.Key))
                        {
                            continue;
                        }

                        if (indexAction != null)
                        {
                            indexAction(field.Key, fileName.FullName, Configurations.Search.Enums.SearchIn.Description, 0);
                        }

                        if (!foundFlag)
                        {
                            foundFlag = true;

                            output = new SearchItem(
                                fileName,
                                field.Value);
                        }
                    }
                }
            }

            return output;
        }

        /// <summary>
        /// Scores the stripped description; unlike the match-based overload, it calls
        /// searchFunction even when the description is empty.
        /// </summary>
        public static int SearchDescription(this FileInfo fileName, Dictionary<string, int> terms, Func<string, Dictionary<string, int>, int> searchFunction)
        {
            if (!fileName.IsValidDocument() || searchFunction == null)
            {
                return 0;
            }

            return searchFunction(GetDescriptionOnly(fileName), terms);
        }

        /// <summary>
        /// Scores the meta tags aggregated from keywords and description, with the same validity
        /// and null checks.
        /// </summary>
        public static int SearchMetaTags(this FileInfo fileInfo, Dictionary<string, int> terms, Func<string, Dictionary<string, int>, int> searchFunction)
        {
            if (!fileInfo.IsValidDocument() || searchFunction == null)
            {
                return 0;
            }

            return searchFunction(GetMetaTags(fileInfo), terms);
        }

        #endregion Extensions

        #region Helpers

        /// <summary>
        /// True only for a non-null FileInfo whose extension is in officeXmlExtensions:
        /// "Report.DOCX" passes, while "report.doc" and a name without an extension do not. Whether
        /// the file exists is not checked.
        /// </summary>
        private static bool IsValidDocument(this FileInfo fileName)
        {
            if (fileName == null)
            {
                return false;
            }

            string fileExtension = Path.GetExtension(fileName.FullName);

            if (string.IsNullOrWhiteSpace(fileExtension))
            {
                return false;
            }

            return officeXmlExtensions.Contains(fileExtension, StringComparer.OrdinalIgnoreCase);
        }

        #endregion Helpers

        #endregion Methods
    }
}
