/*
 * Reads PowerPoint Open XML packages read-only to count slides, list slide ids and search slide
 * text for a set of terms. SearchPresentation is the entry point for searching. It walks the
 * slides in presentation order and skips any slide whose id the caller did not list. For each
 * remaining slide it tries the notes, then the title placeholders, then the other shapes, and
 * stops at the first area that matches. The three search helpers share one pattern: every matching
 * term goes to the optional indexAction, while foundAction receives a single SearchItem for the
 * first matching term.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DocumentFormat.OpenXml.Drawing;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Presentation;

using BRINENOR.EngineComponents.Configurations.Models;
using BRINENOR.EngineComponents.Configurations.Search.Enums;
using BRINENOR.EngineComponents.Configurations.Search.Models;

using Shape = DocumentFormat.OpenXml.Presentation.Shape;
using Text = DocumentFormat.OpenXml.Drawing.Text;
using Path = System.IO.Path;

namespace BRINENOR.EngineComponents.OpenXML.PowerPoint
{
    public static class PresentationXml
    {
        /// <summary>
        /// Extensions accepted by IsValidPresentation, compared case-insensitively: a file named
        /// deck.PPTX passes, while deck.ppt does not.
        /// </summary>
        private static readonly string[] OfficeXmlExtensions = new[] { ".pptx", ".pptm", ".potx", ".potm" };

        #region Public Methods

        /// <summary>
        /// Получить количество слайдов в презентации
        /// </summary>
        /// <param name="presentationPath"></param>
        /// <returns></returns>
        public static int GetSlidesCount(this string presentationPath)
        {
            // Only existence is checked here, not the extension, so any existing file goes to
            // PresentationDocument.Open; a missing path yields 0.
            if (File.Exists(presentationPath))
            {
                using (var presentationDocument = PresentationDocument.Open(presentationPath, false))
                {
                    if (presentationDocument != null && presentationDocument.PresentationPart != null)
                    {
                        // The count comes from the slide parts of the package, not from the
                        // presentation's slide id list that GetSlideIdList reads.
                        return presentationDocument.PresentationPart.SlideParts.Count();
                    }
                }
            }

            return 0;
        }

        /// <summary>
        ///  Получить идентификаторы слайдов в презентации
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public static List<int> GetSlideIdList(this FileInfo fileName)
        {
            // Returned empty when the file fails the extension check, or when the package has no
            // presentation or no slide id list.
            var slideIdList = new List<int>();

            if (IsValidPresentation(fileName))
            {
                using (var presentationDocument = PresentationDocument.Open(fileName.FullName, false))
                {
                    if (presentationDocument == null) { return slideIdList; }

                    var presentationPart = presentationDocument.PresentationPart;
                    if (presentationPart == null || presentationPart.Presentation == null) { return slideIdList; }
                    var presentation = presentationPart.Presentation;

                    if (presentation.SlideIdList != null)
                    {
                        // Ids come out in the order of the presentation's slide id list, which is
                        // the slide order; entries without an id value are skipped.
                        foreach (SlideId slideId in presentation.SlideIdList)
                        {
                            if (slideId.Id.HasValue)
                            {
                                // Slide ids are unsigned in the schema, and Convert.ToInt32 throws
                                // OverflowException for a value above int.MaxValue. These int
                                // values are the ones SearchPresentation compares against
                                // slideIdListToSearch.
                                slideIdList.Add(Convert.ToInt32(slideId.Id.Value));
                            }
                        }
                    }
                }
            }

            return slideIdList;
        }

        /// <summary>
        /// Поиск в презентации
        /// </summary>
        public static void SearchPresentation(this FileInfo fileName, List<int> slideIdListToSearch,
            bool searchInNotes, bool searchInTitle, bool searchInContent, Dictionary<string, int> terms,
            Func<string, string, bool> searchFunction, Action<string, string, SearchIn, int> indexAction,
            Action<SearchItem> foundAction, RepositoryItem repository)
        {
            // With all three flags false, the file is never opened and no callback runs.
            if (searchInNotes || searchInTitle || searchInContent)
            {
                if (IsValidPresentation(fileName))
                {
                    using (var presentationDocument = PresentationDocument.Open(fileName.FullName, false))
                    {
                        if (presentationDocument == null) { return; }

                        var presentationPart = presentationDocument.PresentationPart;
                        if (presentationPart == null || presentationPart.Presentation == null) { return; }
                        var presentation = presentationPart.Presentation;

                        if (presentation.SlideIdList != null)
                        {
                            foreach (SlideId slideId in presentation.SlideIdList)
                            {
                                // A slide needs both an id, to compare with the caller's list, and
                                // a relationship id, to resolve its SlidePart; a slide missing
                                // either is skipped.
                                if (!slideId.Id.HasValue || string.IsNullOrEmpty(slideId.RelationshipId))
                                {
                                    continue;
                                }

                                // Only ids in the caller's list are searched, so an empty list
                                // means no slide is searched.
                                if (!slideIdListToSearch.Contains(Convert.ToInt32(slideId.Id.Value)))
                                {
                                    continue;
                                }

                                // The relationship id from the slide id list is resolved through
                                // the presentation part to the slide's own part.
                                var slidePart = (SlidePart)presentationPart.GetPartById(slideId.RelationshipId);

                                var isFound = false;
                                var isTitleSearch = false;

                                // Each later area runs only if the earlier ones reported nothing,
                                // so a slide yields at most one SearchItem. Example: with all
                                // flags set, a term found in the notes stops the title and content
                                // searches, so indexAction sees only SearchIn.Note entries for
                                // that slide.
                                if (searchInNotes)
                                {
                                    isFound = SearchNotes(slidePart, Convert.ToInt32(slideId.Id.Value), fileName,
                                        terms, searchFunction, indexAction, foundAction, repository);
                                }

                                // isFound is still false when searchInNotes is off or the notes
                                // held no match, so in both cases the title search can run.
                                if (!isFound && searchInTitle)
                                {
                                    isTitleSearch = SearchTitles(slidePart, Convert.ToInt32(slideId.Id.Value), fileName,
                                        terms, searchFunction, indexAction, foundAction, repository);
                                }

                                // Content is the last area, so SearchSlide's result is not needed
                                // here.
                                if (!isFound && !isTitleSearch && searchInContent)
                                {
                                    SearchSlide(slidePart, Convert.ToInt32(slideId.Id.Value), fileName,
                                        terms, searchFunction, indexAction, foundAction, repository);
                                }
                            }
                        }
                    }
                }
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Поиск по заметкам слайда в содержимом заметок слайда
        /// </summary>
        /// <param name="slidePart"></param>
        /// <param name="slideId"></param>
        /// <param name="fileName"></param>
        /// <param name="terms"></param>
        /// <param name="searchFunction">Функция поиска</param>
        /// <param name="indexAction">Функция индексации</param>
        /// <param name="foundAction"></param>
        /// <param name="repository"></param>
        /// <returns></returns>
        private static bool SearchNotes(this SlidePart slidePart, int slideId, FileInfo fileName,
            Dictionary<string, int> terms, Func<string, string, bool> searchFunction,
            Action<string, string, SearchIn, int> indexAction, Action<SearchItem> foundAction, RepositoryItem repository)
        {
            // Stays false when the slide, searchFunction or foundAction is null, or when the notes
            // are empty or contain no term.
            var isFound = false;

            if (slidePart != null && slidePart.Slide != null && searchFunction != null && foundAction != null)
            {
                var notes = string.Empty;

                // Получить заметки слайда
                if (slidePart.NotesSlidePart != null)
                {
                    // InnerText joins the text of the whole notes slide, so here a term can match
                    // across runs, unlike the per-element matching in SearchTitles and
                    // SearchSlide.
                    notes = slidePart.NotesSlidePart.NotesSlide.InnerText;
                }

                // Если нашли содержимое заметок
                if (!string.IsNullOrEmpty(notes))
                {
                    // Every term is tested. Each hit goes to indexAction, but only the first hit
                    // in dictionary enumeration order creates the SearchItem, carrying that term's
                    // value.
                    foreach (var term in terms)
                    {
                        // Выполнить поиск
                        if (searchFunction(notes, term.Key))
                        {
                            if (indexAction != null)
                            {
                                indexAction(term.Key, fileName.FullName, SearchIn.Note, slideId);
                            }

                            if (!isFound)
                            {
                                isFound = true;

                                // Создать элемент найденного
                                var searchItem = new SearchItem(fileName, term.Value, slideId, repository);

                                // Добавить результат
                                foundAction(searchItem);
                            }
                        }
                    }
                }
            }

            return isFound;
        }

        /// <summary>
        /// Поиск по заголовку слайда в содержимом заголовка слайда
        /// </summary>
        /// <param name="slidePart"></param>
        /// <param name="fileName"></param>
        /// <param name="slideId"></param>
        /// <param name="terms"></param>
        /// <param name="searchFunction">Функция поиска</param>
        /// <param name="indexAction">Функция индексации</param>
        /// <param name="foundAction"></param>
        /// <param name="repository"></param>
        /// <returns></returns>
        private static bool SearchTitles(this SlidePart slidePart, int slideId, FileInfo fileName,
            Dictionary<string, int> terms, Func<string, string, bool> searchFunction,
            Action<string, string, SearchIn, int> indexAction, Action<SearchItem> foundAction, RepositoryItem repository)
        {
            // isFound spans all title shapes of the slide, so foundAction runs at most once per
            // slide even when several title shapes match.
            var isFound = false;

            if (slidePart != null && slidePart.Slide != null && searchFunction != null && foundAction != null)
            {
                // Descendants walks the whole slide tree, so title shapes nested inside groups are
                // found too.
                foreach (var shape in slidePart.Slide
                    .Descendants<Shape>()
                    .Where(item => IsTitleShape(item)))
                {
                    // Shapes without a text body hold nothing to search. For the rest, each Text
                    // element is tested separately against each term, so a term has to fall within
                    // one element's text to match.
                    if (shape.TextBody == null)
                    {
                        continue;
                    }

                    // Получить текстовые элементы заголовка слайда
                    var text = shape.TextBody.Descendants<Text>();

                    // Поиск текста
                    foreach (var field in terms)
                    {
                        // Найти совпадение
                        var match = text.FirstOrDefault(text1 => searchFunction(text1.Text, field.Key));

                        // Если совпадения найдены
                        if (match != null)
                        {
                            // indexAction runs once per matching shape and term, so a term found
                            // in two title shapes is indexed twice with SearchIn.Title.
                            if (indexAction != null)
                            {
                                indexAction(field.Key, fileName.FullName, SearchIn.Title, slideId);
                            }

                            if (!isFound)
                            {
                                isFound = true;

                                // The SearchItem carries the value of the first match reached,
                                // taking shapes in tree order and then terms in dictionary order.
                                foundAction(new SearchItem(fileName, field.Value, slideId, repository));
                            }
                        }
                    }
                }
            }

            return isFound;
        }

        /// <summary>
        /// Поиск в слайде
        /// </summary>
        /// <param name="slidePart"></param>
        /// <param name="slideId"></param>
        /// <param name="terms"></param>
        /// <param name="searchFunction">Функция поиска</param>
        /// <param name="indexAction"></param>
        /// <param name="foundAction"></param>
        /// <returns></returns>
        private static bool SearchSlide(this SlidePart slidePart, int slideId, FileInfo fileName,
            Dictionary<string, int> terms, Func<string, string, bool> searchFunction,
            Action<string, string, SearchIn, int> indexAction, Action<SearchItem> foundAction, RepositoryItem repository)
        {
            // Follows the same steps as SearchTitles over the complementary set: every Shape that
            // IsTitleShape rejects, including shapes with no placeholder at all.
            var isFound = false;

            if (slidePart != null && slidePart.Slide != null && searchFunction != null && foundAction != null)
            {
                foreach (var shape in slidePart.Slide
                    .Descendants<Shape>()
                    .Where(item => !IsTitleShape(item)))
                {
                    if (shape.TextBody == null)
                    {
                        continue;
                    }

                    // Получить текстовые элементы слайда
                    var text = shape.TextBody.Descendants<Text>();

                    // Поиск текста
                    foreach (var field in terms)
                    {
                        // Найти совпадение
                        var match = text.FirstOrDefault(text1 => searchFunction(text1.Text, field.Key));

                        // Если совпадения найдены
                        if (match != null)
                        {
                            if (indexAction != null)
                            {
                                // Hits in the body shapes are indexed with SearchIn.Slide, per
                                // shape and term, as in SearchTitles.
                                indexAction(field.Key, fileName.FullName, SearchIn.Slide, slideId);
                            }

                            if (!isFound)
                            {
                                isFound = true;

                                foundAction(new SearchItem(fileName, field.Value, slideId, repository));
                            }
                        }
                    }
                }
            }

            return isFound;
        }

        /// <summary>
        /// Only the Title and CenteredTitle placeholder types count as titles. A shape with no
        /// placeholder, or with a placeholder that has no type attribute, counts as content.
        /// </summary>
        private static bool IsTitleShape(this Shape shape)
        {
            // The placeholder element sits in the application non-visual properties of the shape;
            // shapes that are not placeholders have none.
            var placeholderShape = shape.NonVisualShapeProperties.ApplicationNonVisualDrawingProperties.GetFirstChild<PlaceholderShape>();

            // The presence of Type is checked first because an absent attribute has no value to
            // cast.
            if (placeholderShape != null && placeholderShape.Type != null && placeholderShape.Type.HasValue)
            {
                switch ((PlaceholderValues)placeholderShape.Type)
                {
                    case PlaceholderValues.Title:
                    case PlaceholderValues.CenteredTitle:
                        {
                            return true;
                        }

                    default:
                        {
                            return false;
                        }
                }
            }

            return false;
        }

        /// <summary>
        /// Checks only that a path is present and that its extension is one of OfficeXmlExtensions.
        /// The file's existence and contents are not examined here.
        /// </summary>
        private static bool IsValidPresentation(this FileInfo fileName)
        {
            bool isValid = fileName != null && !string.IsNullOrEmpty(fileName.FullName);
            if (!isValid) return false;

            // Path.GetExtension keeps the leading dot, matching entries such as .pptx; a name
            // without an extension gives an empty string and fails the check.
            var extension = Path.GetExtension(fileName.FullName);
            return extension != null &&
                OfficeXmlExtensions.Contains(extension, StringComparer.OrdinalIgnoreCase);
        }

        #endregion       
    }
}
