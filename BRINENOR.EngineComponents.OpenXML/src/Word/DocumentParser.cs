/*
 * Reads one Word Open XML document and fills a DocumentData with its file name, quality,
 * description, tags, last modified time, page size, orientation and page format class. Parse opens
 * the file editable without autosave, reads the package and custom properties and removes the
 * AutoHyphenation setting. It then derives the size and format from the first PageSize element.
 * Any exception is logged and swallowed, so the fields already set by then stay in place.
 */
using System;
using System.IO;
using System.Linq;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;
using NLog;
using BRINENOR.EngineComponents.Common.Extension;
using BRINENOR.EngineComponents.CommonLibrary.Logging;
using BRINENOR.EngineComponents.Configurations.Enums;
using BRINENOR.EngineComponents.Configurations.Models.Data;
using BRINENOR.EngineComponents.OpenXML.Extensions;

namespace BRINENOR.EngineComponents.OpenXML.Word
{
    public class DocumentParser
    {
        #region Constructors

        /// <summary>
        /// Парсер документа MS Word
        /// </summary>
        /// <param name="document"></param>
        /// <param name="documentId"></param>
        public DocumentParser(string document, string documentId)
        {
            this.Document = document;
            this.DocumentId = documentId;
            // Parse replaces this instance, so a reference taken before Parse does not see its
            // results.
            this.DocumentData = new DocumentData();
        }

        #endregion

        #region Private Fields

        private static Logger logger = LogManager.GetCurrentClassLogger();

        #endregion

        #region Properties

        public string Document { get; private set; }

        public string DocumentId { get; private set; }

        public DocumentData DocumentData { get; private set; }

        #endregion

        #region Public Methods

        /// <summary>
        /// Выполнить разбор документа
        /// </summary>
        public void Parse()
        {
            try
            {
                // Created before the file is opened, so even a file that fails to open yields
                // Source, Identifier and a Title, the file name without its extension.
                this.DocumentData = new DocumentData
                {
                    Source = this.Document,
                    Identifier = this.DocumentId,
                    Title = Path.GetFileNameWithoutExtension(this.Document)
                };

                // Открыть файл документа
                using (var document = WordprocessingDocument.Open(this.Document, true, new OpenSettings { AutoSave = false }))
                {
                    // The document is opened editable because DisableHyphenationFeature changes
                    // its settings part; AutoSave is off.
                    if (document != null)
                    {
                        // Получить качество из свойств файла
                        this.DocumentData.Quality = document.CustomFilePropertiesPart.GetQuality();

                        // Последнее изменение
                        this.DocumentData.LastModifiedDate = document.PackageProperties == null ? DateTime.Now :
                            document.PackageProperties.Modified ?? DateTime.Now;

                        var description = this.GetDescription(document);
                        // SplitNotesTags with the "; " separator yields the plain description and
                        // the tags, while the unsplit text is kept as RawDescription.
                        var metaTags = description.SplitNotesTags("; ");

                        this.DocumentData.RawDescription = description;
                        this.DocumentData.DescriptionOnly = metaTags.Description;
                        this.DocumentData.MetaTags = metaTags.Tag;

                        if (document.MainDocumentPart != null && document.MainDocumentPart.Document != null &&
                            document.MainDocumentPart.Document.Body != null)
                        {
                            // Runs before the page size is read and does nothing when there is no
                            // settings part or no AutoHyphenation element.
                            this.DisableHyphenationFeature(document.MainDocumentPart.DocumentSettingsPart);

                            // Only the first PageSize in document order is used, so a document
                            // with several sections reports the size of its first section.
                            var pageSize = document.MainDocumentPart.Document.Body.Descendants<PageSize>().FirstOrDefault();
                            // A missing width or height attribute falls back to 8 or 11 instead of
                            // a converted value.
                            if (pageSize != null)
                            {
                                // Размеры документа
                                this.DocumentData.Width = pageSize.Width.HasValue ? pageSize.Width.Value.TwipUnitsToPixels() : 8;
                                // Orientation below is Landscape only when the orient attribute
                                // says so. For landscape pages the arguments to DetectAspectRatio
                                // are swapped. Example: a landscape page of 1100 by 850 is checked
                                // as 850 by 1100 and classed as Letter.
                                this.DocumentData.Height = pageSize.Height.HasValue ? pageSize.Height.Value.TwipUnitsToPixels() : 11;

                                // Ориентация страницы
                                this.DocumentData.Orientation = pageSize.Orient == null
                                    || !pageSize.Orient.HasValue
                                    ? Orientation.Portrait
                                    : pageSize.Orient.Value == PageOrientationValues.Landscape
                                        ? Orientation.Landscape
                                        : Orientation.Portrait;

                                // Выявить формат страницы
                                this.DocumentData.AspectRatio = this.DocumentData.Orientation == Orientation.Portrait
                                    ? this.DetectAspectRatio(this.DocumentData.Width, this.DocumentData.Height)
                                    : this.DetectAspectRatio(this.DocumentData.Height, this.DocumentData.Width);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Errors from any step end the parse here without being rethrown.
                logger.LogExceptionTrace(e);
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Получить описание документа
        /// </summary>
        /// <param name="document"></param>
        /// <returns></returns>
        private string GetDescription(WordprocessingDocument document)
        {
            // The package Description is preferred; only when it is null or empty is the custom
            // Description property read, with an empty default.
            string property = string.Empty;
            string packageDescription =
                document.PackageProperties != null ? document.PackageProperties.Description : string.Empty;
            property = !string.IsNullOrEmpty(packageDescription)
                ? packageDescription
                : document.CustomFilePropertiesPart.GetProperty<string>("Description", string.Empty);
            // A whitespace-only value becomes empty; otherwise every literal _x000d_ sequence is
            // removed from the text.
            if (!string.IsNullOrWhiteSpace(property))
            {
                property = property.Replace("_x000d_", "");
            }
            else
            {
                property = string.Empty;
            }

            return property;
        }

        /// <summary>
        /// Выключить автоматические переносы
        /// </summary>
        /// <param name="settingsPart"></param>
        private void DisableHyphenationFeature(DocumentSettingsPart settingsPart)
        {
            if (settingsPart == null || settingsPart.Settings == null) return;

            AutoHyphenation autoHyphenation = settingsPart.Settings.Descendants<AutoHyphenation>().FirstOrDefault();

            // No hyphenation
            if (autoHyphenation == null) return;

            // Only the first AutoHyphenation element is removed, and the settings part is saved so
            // the change reaches the opened package.
            autoHyphenation.Remove();
            settingsPart.Settings.Save();
        }

        /// <summary>
        /// Выявить формат страницы
        /// </summary>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <returns></returns>
        private AspectRatio DetectAspectRatio(int width, int height)
        {
            // Only exact pairs match, and the first match wins; 850 by 1100 gives Letter, while
            // 851 by 1100 falls through every test to Other.
            if (width == 850 && height == 1100)
            {
                return AspectRatio.Letter;
            }

            if (width == 850 && height == 1400)
            {
                return AspectRatio.LetterLong;
            }

            if (width == 550 && height == 850)
            {
                return AspectRatio.US5;
            }

            if (width == 725 && height == 1050)
            {
                return AspectRatio.Executive;
            }

            if (width == 583 && height == 827)
            {
                return AspectRatio.Size7;
            }

            if (width == 717 && height == 1012)
            {
                return AspectRatio.Size9;
            }

            if (width == 827 && height == 1169)
            {
                return AspectRatio.A4;
            }

            if (width == 388 && height == 750)
            {
                return AspectRatio.Monarch;
            }

            if (width == 412 && height == 950)
            {
                return AspectRatio.Legal;
            }

            // Any pair that is not listed ends here, including the 8 by 11 defaults set when the
            // size attributes are missing.
            return AspectRatio.Other;
        }

        #endregion       
    }
}
