/*
 * Copies one slide from a source presentation file into the active presentation at a chosen
 * position, and later closes the source files it opened along the way. Insert records each source
 * path and opens the file. When the Office version, the KeepSourceFormatting option and a
 * configuration flag allow it, it first tries InsertWithSourceFormatting, which copies the slide
 * and runs the PasteSourceFormatting command. If that path is skipped or yields null, Insert falls
 * back to SDInsertFromFile and then reapplies theme, headers and footers, and shape positions.
 * Either way the slide's GuidProperty tag is reset and, for linked inserts, rewritten. Dispose
 * closes the recorded sources once inserts are finished.
 */
namespace BRINENOR.EngineComponents.ObjectShopper.Engine.Actions
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using CommonLibrary.Logging;
    using Configurations.Application.Business;
    using Configurations.Enums;
    using Configurations.Models;
    using BRINENOR.EngineComponents.ObjectShopper.Extensions.PPExtensions;
    using Models;
    using NLog;
    using PowerPointExt;
    using Wrappers;

    using Microsoft.Office.Interop.PowerPoint;

    using BRINENOR.EngineComponents.VSTOContrib.Extensions;

    public class SlideAction : IDisposable
    {
        /// <summary>
        /// Destination of every insert; its Application also supplies the command bars and the
        /// Presentations collection used below.
        /// </summary>
        private Presentation activePresentation;
        private Application activeApplication;
        /// <summary>
        /// Source paths passed to Insert. They are added with a case-sensitive check, but Dispose
        /// matches them against open presentations ignoring case.
        /// </summary>
        private IList<string> openedPresentations;
        /// <summary>
        /// Serializes the select, copy and paste sequence in InsertWithSourceFormatting, which
        /// depends on the shared slide selection and clipboard; it orders only calls made through
        /// this instance.
        /// </summary>
        private readonly object sync = new object();

        #region Constructors

        public SlideAction(Presentation activePresentation)
        {
            this.activePresentation = activePresentation;
            this.activeApplication = activePresentation.Application;
            this.openedPresentations = new List<string>();
        }

        #endregion //Constructors

        #region Public functions

        public void Dispose()
        {
            // Closes all Opened Presentations.
            using (var activeApp = this.activeApplication.Presentations.WithComCleanup())
            {
                // Names are gathered into an array before any presentation is closed, so the loop
                // below does not enumerate the Presentations collection while members are being
                // closed. The destination presentation is excluded even if it was also used as a
                // source.
                string[] presList = (from pres in activeApp.Resource.ComLinq<Presentation>()
                                     where
                                         this.openedPresentations.Contains(pres.FullName, StringComparer.OrdinalIgnoreCase) &&
                                         !this.activePresentation.FullName.Equals(pres.FullName, StringComparison.OrdinalIgnoreCase)
                                     select pres.FullName).ToArray();

                foreach (string fullName in presList)
                {
                    this.activeApplication.ClosePresentation(fullName);
                }
            }

            // Clearing the list means a second Dispose call finds nothing to close.
            openedPresentations.Clear();
        }

        /// <summary>
        /// This function inserts slides in a same formatting as source.
        /// So, soruce formatting slides can only be inserted.
        /// </summary>
        /// <param name="sourceTempPresentation">This is the active temp presentation for source presentation</param>
        /// <param name="options">It contains some options required.</param>
        /// <returns>Returns inserted slide; Note that it can return only one slide even if multiple is copied</returns>
        public Slide InsertWithSourceFormatting(ComObjectWrapper<Presentation> sourceTempPresentation, ActionOptions options)
        {
            Slide insertedSlide = null;
            try
            {
                lock (this.sync)
                {
                    // Pasting places the new slide after the selected one, so the slide before the
                    // target is selected. Example: DestinationIndex 3 selects slide 2, and the
                    // paste becomes slide 3. For target 1 there is no earlier slide, so slide 1 is
                    // selected and the pasted slide is moved afterwards.
                    if (options.DestinationIndex == 1)
                    {
                        // On an empty presentation nothing is selected; the pasted slide is then
                        // the only one and the move below does not run.
                        if (this.activePresentation.Slides.Count > 0)
                        {
                            this.activePresentation.Slides[1].Select();
                        }
                    }
                    else
                    {
                        this.activePresentation.Slides[options.DestinationIndex - 1].Select();
                    }

                    // SourceIndex is a 1-based index into the already opened source presentation
                    // passed in by Insert.
                    sourceTempPresentation.Resource.Slides[options.SourceIndex].Copy();
                    this.activePresentation.Application.CommandBars.ExecuteMso("PasteSourceFormatting");
                }

                this.activePresentation.Save();
                // With target 1 the pasted slide lands at position 2, right after slide 1, so it
                // is moved to the front.
                if (options.DestinationIndex == 1 && this.activePresentation.Slides.Count > 1)
                {
                    this.activePresentation.Slides[2].MoveTo(1);
                }

                // The result is read back by position, so it depends on the paste having landed at
                // DestinationIndex.
                insertedSlide = this.activePresentation.Slides[options.DestinationIndex];
            }
            catch (Exception exception)
            {
                // Any failure is logged and null is returned, which makes Insert fall back to
                // SDInsertFromFile.
                SlideAction.logger.LogExceptionTrace(exception);
            }

            return insertedSlide;
        }

        public Slide Insert(string sourcePresentation, ActionOptions options)
        {
            Slide slide = null;

            // Recording happens before the open attempt, so Dispose also tries paths whose open
            // failed.
            if (!this.openedPresentations.Contains(sourcePresentation))
            {
                this.openedPresentations.Add(sourcePresentation);
            }

            using (var sourceTempPresentation = this.activePresentation.Application.OpenPresentation(sourcePresentation).WithComCleanup())
            {
                // If the source cannot be opened, no slide is inserted and the path stays
                // recorded.
                if (sourceTempPresentation.Resource == null)
                {
                    return null;
                }

                using (var sourceSlide = sourceTempPresentation.Resource.Slides[options.SourceIndex].WithComCleanup())
                {
                    using (var destinationSlides = this.activePresentation.Slides.WithComCleanup())
                    {
                        // All three conditions must hold; otherwise slide stays null and only the
                        // fallback path below runs.
                        if (Settings.Instance.OfficeVersion != OfficeVersion.Office2007
                            && options.KeepSourceFormatting
                            && Configurations.Application.Configuration.Config.CurrentConfig<bool>(ShopperType.PowerPoint, "EnablePasteSourceFormatting"))
                        {
                            // In case of Keepsourceformatting, Insert the slides with source formatting.
                            slide = this.InsertWithSourceFormatting(sourceTempPresentation, options);
                            if (null != slide)
                            {
                                var designOption = new ThemeOptions
                                                       {
                                                           CurrentDesignIndex = options.CurrentDesignIndex
                                                           ,
                                                           Designs = this.activePresentation.Designs
                                                           ,
                                                           KeepSourceFormatting = options.KeepSourceFormatting
                                                           ,
                                                           SourceDesign = sourceSlide.Resource.Design
                                                       };
                                // Only the design is applied on this path; headers, footers and
                                // shape positions are handled only on the fallback path.
                                slide.SetDesign(sourceSlide.Resource, designOption);
                            }
                        }

                        // This is reached both when source formatting was not requested and when
                        // InsertWithSourceFormatting failed.
                        if (null == slide)
                        {
                            // Slides inserting functionality(Insert slides with the destination formatting)
                            if (0 == destinationSlides.Resource.SDInsertFromFile(sourcePresentation, options.DestinationIndex - 1, options.SourceIndex, options.SourceIndex))
                            {
                                // A result of 0 is treated as nothing inserted. The range
                                // SourceIndex to SourceIndex inserts exactly one slide after
                                // DestinationIndex - 1. Example: SourceIndex 2 with
                                // DestinationIndex 4 places source slide 2 as slide 4.
                                return null;
                            }

                            // The inserted slide now sits at DestinationIndex, which is why the
                            // insert position above is DestinationIndex - 1.
                            slide = destinationSlides.Resource[options.DestinationIndex];
                            var designOption = new ThemeOptions
                                                   {
                                                       CurrentDesignIndex = options.CurrentDesignIndex
                                                       ,
                                                       Designs = this.activePresentation.Designs
                                                       ,
                                                       KeepSourceFormatting = options.KeepSourceFormatting
                                                       ,
                                                       SourceDesign = sourceSlide.Resource.Design
                                                   };
                            slide.FormatTheme(sourceSlide.Resource, designOption);
                            slide.ConfigureHeadersFooters(this.activePresentation);
                            slide.RepositionShapes(sourceSlide.Resource, options.KeepSourceFormatting);
                        }

                        // Set the GUID in Slide Property of the Inserted Slide.
                        using (var slideTags = slide.Tags.WithComCleanup())
                        {
                            // We should delete GUID as it will again delete the exising slide.
                            slideTags.Resource.Delete("GuidProperty");

                            // Insert the GUID only if the Master metecontent is inserted.
                            if (options.InsertType == InsertType.KeepLink
                                || (Settings.Instance.AlwaysKeepLinkToMasterContentSource && sourceTempPresentation.Resource.IsAdminMetaPresentation()))
                            {
                                // The value returned here is stored as the tag. An empty result
                                // leaves the slide with no GuidProperty, because any earlier one
                                // was already deleted.
                                var guidProperty = this.activePresentation.AddSourceProperty(sourcePresentation, sourceSlide.Resource.SlideID, slide.SlideID, options.Checksum);

                                if (!string.IsNullOrEmpty(guidProperty))
                                {
                                    slideTags.Resource.Add("GuidProperty", guidProperty);
                                }
                            }
                        }
                    }
                }
            }

            // The returned slide is not wrapped for COM cleanup, so releasing it is left to the
            // caller.
            return slide;
        }

        #endregion //Public functions

        #region PivateFunctions

        private static Logger logger = LogManager.GetCurrentClassLogger();

        private void CallProperties(Shape source, Shape current)
        {
            var sourceLeft = source.Left;
            var sourceTop = source.Top;
            var sourceWidth = source.Width;
            var sourceHeight = source.Height;

            var currentLeft = current.Left;
            var currentTop = current.Top;
            var currentWidth = current.Width;
            var currentHeight = current.Height;

            try
            {
                var sourceCropLeft = source.PictureFormat.CropLeft;
                var sourceCropRight = source.PictureFormat.CropRight;
                var sourceCropTop = source.PictureFormat.CropTop;
                var sourceCropBotom = source.PictureFormat.CropBottom;

                var currentCropLeft = current.PictureFormat.CropLeft;
                var currentCropRight = current.PictureFormat.CropRight;
                var currentCropTop = current.PictureFormat.CropTop;
                var currentCropBotom = current.PictureFormat.CropBottom;
            }
            catch (Exception exception)
            {
                SlideAction.logger.LogExceptionTrace(exception);
            }
        }

        #endregion //PivateFunctions
    }
}
