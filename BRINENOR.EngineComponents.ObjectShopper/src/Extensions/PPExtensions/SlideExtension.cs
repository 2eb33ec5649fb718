namespace BRINENOR.EngineComponents.ObjectShopper.Extensions.PPExtensions
{
    using System;
    using System.Drawing;
    using System.Linq;

    using Configurations.Models;
    using NLog;

    using BRINENOR.EngineComponents.CommonLibrary.Logging;
    using BRINENOR.EngineComponents.Configurations.Enums;
    using BRINENOR.EngineComponents.Configurations.Extensions;
    using BRINENOR.EngineComponents.ObjectShopper.Extensions.Common;
    using BRINENOR.EngineComponents.ObjectShopper.Models;
    using BRINENOR.EngineComponents.ObjectShopper.Tags.Managers;
    using BRINENOR.EngineComponents.VSTOContrib.Extensions;

    /// <summary>
    /// The power point slide extension.
    /// </summary>
    public static class SlideExtension
    {
        /// <summary>The logger.</summary>
        private static readonly Logger logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// The create thumbnail.
        /// </summary>
        /// <param name="slide">The slide.</param>
        /// <param name="fileName">The file name.</param>
        /// <param name="resolution">The resolution.</param>
        /// <returns>
        /// The Image of thumbnail.
        /// </returns>
        public static Image CreateThumbnail(this Microsoft.Office.Interop.PowerPoint.Slide slide, string fileName, Resolution resolution)
        {
            // Export given slide to a thumbnail image;
            slide.Export(fileName, resolution.FileFormat, (int)resolution.Size.Width, (int)resolution.Size.Height);
            // The export is shrunk by the tree-view factor, e.g. a 1200x900 export with a factor
            // of 4 becomes a 300x225 thumbnail.
            var factor = ShopperType.TreeView.ShrinkFactor();

            // The file was just written by Export above; read errors here are logged and turn into
            // a null return.
            try
            {
                // Get exported file and create thumbnail from it;
                var tempImage = Image.FromFile(fileName);
                // Integer division truncates, so odd sizes lose their fractional pixel.
                var thumb = tempImage.GetThumbnailImage(
                    tempImage.Width / factor, 
                    tempImage.Height / factor, 
                    null, 
                    IntPtr.Zero);
                // Image.FromFile keeps the file locked until disposed; the thumbnail is a separate
                // image, so the exported file is released here.
                tempImage.Dispose();
                tempImage = null;

                return thumb;
            }
            catch (Exception exc)
            {
                logger.LogExceptionTrace(exc);
            }

            // Callers must handle null when the exported file cannot be loaded.
            return null;
        }

        /// <summary>
        /// The slide notes.
        /// </summary>
        /// <param name="slide">
        /// The slide.
        /// </param>
        /// <returns>
        /// The slide notes.
        /// </returns>
        public static string SlideNotes(this Microsoft.Office.Interop.PowerPoint.Slide slide)
        {
            // HasNotesPage is consulted only when the version value is above zero; otherwise
            // NotesPage is read directly.
            if ((int)Settings.Instance.OfficeVersion > 0 &&
                slide.HasNotesPage == Microsoft.Office.Core.MsoTriState.msoFalse)
                return string.Empty;

            using (var notesPage = slide.NotesPage.WithComCleanup())
            {
                foreach (Microsoft.Office.Interop.PowerPoint.Shape shape in
                    notesPage.Resource.Shapes.ComLinq())
                {
                    // Only placeholders are checked; free text boxes on the notes page are never
                    // taken as notes.
                    if (shape.Type != Microsoft.Office.Core.MsoShapeType.msoPlaceholder)
                        continue;

                    using (var placeholderFormat = shape.PlaceholderFormat.WithComCleanup())
                    {
                        // The body placeholder holds the speaker notes; other placeholders on the
                        // notes page are skipped.
                        if (placeholderFormat.Resource.Type != Microsoft.Office.Interop.PowerPoint.PpPlaceholderType.ppPlaceholderBody
                            || shape.HasTextFrame != Microsoft.Office.Core.MsoTriState.msoTrue)
                            continue;

                        using (var textframe = shape.TextFrame2.WithComCleanup())
                        {
                            if (textframe.Resource.HasText != Microsoft.Office.Core.MsoTriState.msoTrue)
                                continue;

                            using (var textRange = textframe.Resource.TextRange.WithComCleanup())
                            {
                                var text = textRange.Resource.Text;
                                // PowerPoint separates paragraphs with carriage returns; they
                                // become line feeds so callers see ordinary line breaks.
                                // Contains(char) here comes from System.Linq.
                                return text.Contains('\r') ? text.Replace('\r', '\n') : text;
                            }
                        }
                    }
                }
            }

            // Returned when there is no body placeholder with text, so callers never get null.
            return string.Empty;
        }

        /// <summary>
        /// The add tags to slide.
        /// </summary>
        /// <param name="slide">
        /// The slide.
        /// </param>
        /// <param name="adminTagsValue">
        /// The Admin Tags Value
        /// </param>
        public static void AddTagsToSlide(this Microsoft.Office.Interop.PowerPoint.Slide slide, string adminTagsValue)
        {
            // Name and notes get the same tag string, built once from the admin value.
            var originalSlideNotes = slide.TagsRemoveNonTagsValues(adminTagsValue);
            slide.AddTagsToSlideName(originalSlideNotes);
            slide.AddTagsToSlideNotes(originalSlideNotes);
        }

        /// <summary>
        /// Remove All non valid Tags.
        /// </summary>
        /// <param name="slide">The slide.</param>
        /// <param name="objectWithTag">The admintag.</param>
        /// <returns>a new String.</returns>
        public static string TagsRemoveNonTagsValues(this Microsoft.Office.Interop.PowerPoint.Slide slide, string objectWithTag)
        {
            // Blank input gives an empty string, which AddTagsToSlideName turns into the default
            // name.
            if (string.IsNullOrWhiteSpace(objectWithTag))
                return string.Empty;

            // Get all tags from object, sorted by IsMandatory
            var tagColl = TagParser.Parse(objectWithTag).Distinct().OrderBy(t => !t.IsMandatory).ToList();

            // Get the object Tags with space between them.
            var tags = tagColl.Aggregate(string.Empty, (current, t) => current + (" " + t.FullName));

            // Each tag gets a space in front, so a non-empty result starts with a space, e.g. tags
            // A and B give " A B", mandatory tags first and duplicates dropped.
            return tags;
        }

        /// <summary>
        /// Add tags merges tags with the current name
        /// </summary>
        /// <param name="slide">The slide.</param>
        /// <param name="tags">The tags.</param>
        public static void AddTagsToSlideName(this Microsoft.Office.Interop.PowerPoint.Slide slide, string tags)
        {
            // SlideID is unique within a presentation, which keeps names distinct, e.g. no tags
            // and ID 256 give "Slide256", tags " A B" give " A B 256".
            slide.Name = string.IsNullOrEmpty(tags) ? "Slide" + slide.SlideID : tags + " " + slide.SlideID;
        }

        /// <summary>
        /// Renaming the slides by adding tags.
        /// </summary>
        /// <param name="slide">The slide.</param>
        /// <param name="tags">
        /// The tags.
        /// </param>
        public static void AddTagsToSlideNotes(this Microsoft.Office.Interop.PowerPoint.Slide slide, string tags)
        {
            // When the slide reports no notes page, a zero-size rectangle is added to it before
            // its placeholders are searched.
            if (Settings.Instance.OfficeVersion != OfficeVersion.Office2007 &&
                slide.HasNotesPage == Microsoft.Office.Core.MsoTriState.msoFalse)
                slide.NotesPage.Shapes.AddShape(Microsoft.Office.Core.MsoAutoShapeType.msoShapeRectangle, 0, 0, 0, 0);

            // Unlike SlideNotes, every body placeholder is rewritten, not only the first.
            using (var notesPage = slide.NotesPage.WithComCleanup())
            {
                foreach (Microsoft.Office.Interop.PowerPoint.Shape shape in
                    notesPage.Resource.Shapes.ComLinq().Where(shape => shape.Type == Microsoft.Office.Core.MsoShapeType.msoPlaceholder))
                {
                    using (var placeholderFormat = shape.PlaceholderFormat.WithComCleanup())
                    {
                        if (placeholderFormat.Resource.Type != Microsoft.Office.Interop.PowerPoint.PpPlaceholderType.ppPlaceholderBody
                            || shape.HasTextFrame != Microsoft.Office.Core.MsoTriState.msoTrue)
                        {
                            continue;
                        }
                        using (var textframe = shape.TextFrame2.WithComCleanup())
                        using (var textRange = textframe.Resource.TextRange.WithComCleanup())
                        {
                            // Every existing tag match is removed first, so running this again
                            // replaces the tags instead of piling them up.
                            var notes = System.Text.RegularExpressions.Regex.Replace(
                              textRange.Resource.Text,
                              BRINENOR.EngineComponents.Common.Tags.TagParser.Pattern,
                              string.Empty);
                            // The outer Trim drops the leading space of the tag string and the
                            // trailing space left by empty tags, e.g. notes "Intro" plus " A B"
                            // give "Intro A B".
                            textRange.Resource.Text = (notes.Trim() + " " + (string.IsNullOrEmpty(tags) ? string.Empty : tags)).Trim();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The slide title.
        /// </summary>
        /// <param name="slide">
        /// The slide.
        /// </param>
        /// <returns>
        /// The slide title.
        /// </returns>
        public static string SlideTitle(this Microsoft.Office.Interop.PowerPoint.Slide slide)
        {
            using (var shapes = slide.Shapes.WithComCleanup())
            {
                foreach (Microsoft.Office.Interop.PowerPoint.Shape shape in shapes.Resource.ComLinq())
                {
                    if (shape.Type != Microsoft.Office.Core.MsoShapeType.msoPlaceholder)
                        continue;

                    using(var placeholderFormat = shape.PlaceholderFormat.WithComCleanup())
                    {
                        // Both title and centered-title placeholders count, so title slides and
                        // ordinary slides are read the same way.
                        if ((placeholderFormat.Resource.Type == Microsoft.Office.Interop.PowerPoint.PpPlaceholderType.ppPlaceholderCenterTitle
                             || placeholderFormat.Resource.Type == Microsoft.Office.Interop.PowerPoint.PpPlaceholderType.ppPlaceholderTitle)
                            && shape.HasTextFrame == Microsoft.Office.Core.MsoTriState.msoTrue)
                        {
                            using (var textframe = shape.TextFrame2.WithComCleanup())
                            {
                                if (textframe.Resource.HasText != Microsoft.Office.Core.MsoTriState.msoTrue)
                                    continue;

                                using (var textRange = textframe.Resource.TextRange.WithComCleanup())
                                {
                                    var text = textRange.Resource.Text;
                                    // The first title placeholder that has text wins; line breaks
                                    // become line feeds as in SlideNotes.
                                    return text.Contains('\r') ? text.Replace('\r', '\n') : text;
                                }
                            }
                        }
                    }
                }
            }

            // A slide with no titled placeholder yields an empty string, not null.
            return string.Empty;
        }

        /// <summary>
        /// Add an Empty Tag.
        /// Used to identify empty fields
        /// </summary>
        /// <param name="slide">the PowerPoint slide</param>
        public static void AddEmptyTag(this Microsoft.Office.Interop.PowerPoint.Slide slide)
        {
            slide.Tags.Add("SlideEmpty", "SlideEmpty");
        }

        /// <summary>
        /// The add keep source formatting tag.
        /// </summary>
        /// <param name="slide">The slide.</param>
        public static void AddKeepSourceFormattingTag(this Microsoft.Office.Interop.PowerPoint.Slide slide)
        {
            slide.Tags.Add("KeepSourceFormatting", "KeepSourceFormatting");
        }

        /// <summary>
        /// The add keep source formatting tag.
        /// </summary>
        /// <param name="slide">The slide.</param>
        /// <param name="sourceSlide">The source slide.</param>
        public static void AddKeepSourceFormattingTag(this Microsoft.Office.Interop.PowerPoint.Slide slide, Microsoft.Office.Interop.PowerPoint.Slide sourceSlide)
        {
            // The marker is copied only when the source slide has a non-empty value under this
            // tag.
            if (!string.IsNullOrEmpty(sourceSlide.Tags["KeepSourceFormatting"]))
            {
                slide.AddKeepSourceFormattingTag();
            }
        }

        /// <summary>
        /// The add link to source tag.
        /// </summary>
        /// <param name="slide">The slide.</param>
        /// <param name="sourceSlide">The source slide.</param>
        /// <param name="presentation">The presentation.</param>
        /// <param name="sourcePresentation">The source presentation.</param>
        public static void AddLinkToSourceTag(
            this Microsoft.Office.Interop.PowerPoint.Slide slide, 
            Microsoft.Office.Interop.PowerPoint.Slide sourceSlide, 
            Microsoft.Office.Interop.PowerPoint.Presentation presentation, 
            Microsoft.Office.Interop.PowerPoint.Presentation sourcePresentation)
        {
            // The source slide's GuidProperty value is the key into the source presentation's
            // custom data.
            slide.AddLinkToSourceTag(sourceSlide.Tags["GuidProperty"], presentation, sourcePresentation);
        }

        /// <summary>
        /// The add link to source tag.
        /// </summary>
        /// <param name="slide">
        /// Th slide.
        /// </param>
        /// <param name="tagKey">
        /// The tag key.
        /// </param>
        /// <param name="presentation">
        /// th presentation.
        /// </param>
        /// <param name="sourcePresentation">
        /// The source presentation.
        /// </param>
        public static void AddLinkToSourceTag(
            this Microsoft.Office.Interop.PowerPoint.Slide slide, 
            string tagKey, 
            Microsoft.Office.Interop.PowerPoint.Presentation presentation, 
            Microsoft.Office.Interop.PowerPoint.Presentation sourcePresentation)
        {
            // With no key there is nothing to link, and the slide's tags are left unchanged.
            if (string.IsNullOrWhiteSpace(tagKey))
                return;

            // Data that is missing or does not convert to a property also ends without changes.
            var result = sourcePresentation.GetCustomData(tagKey);
            var powerPointProperty =
                result != null ? result.ToString().ConvertToPowerPointProperty() : null;

            if (powerPointProperty == null)
                return;

            // A fresh key gives each inserted copy its own entry in the target presentation, so
            // copies of one source never share a record.
            var sourceID = Guid.NewGuid();

            // The stored record points to this slide by ID, which stays fixed when slides are
            // reordered.
            powerPointProperty.DestinationSlideID = slide.SlideID;

            presentation.SetCustomData(sourceID.ToString(), powerPointProperty.ToString());

            // The old value is deleted before the new key is written, so the slide ends up with
            // exactly one GuidProperty, the new key.
            slide.Tags.Delete("GuidProperty");
            slide.Tags.Add("GuidProperty", sourceID.ToString());
        }

        /// <summary>
        /// The add source metatag.
        /// </summary>
        /// <param name="slide">The slide.</param>
        /// <param name="sourceSlide">The source slide.</param>
        public static void AddMetaTag(this Microsoft.Office.Interop.PowerPoint.Slide slide, Microsoft.Office.Interop.PowerPoint.Slide sourceSlide)
        {
            // The tag value is copied unchanged; a source without a MetaTag leaves the slide as it
            // is.
            if (!string.IsNullOrEmpty(sourceSlide.Tags["MetaTag"]))
            {
                slide.Tags.Add("MetaTag", sourceSlide.Tags["MetaTag"]);
            }
        }
    }
}
