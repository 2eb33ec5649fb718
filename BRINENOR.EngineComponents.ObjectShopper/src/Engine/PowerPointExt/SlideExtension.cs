using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Interop.PowerPoint;
using Microsoft.Office.Core;
using BRINENOR.EngineComponents.VSTOContrib.Extensions;
using System.Text.RegularExpressions;
using NLog;
using BRINENOR.EngineComponents.CommonLibrary.Logging;
using BRINENOR.EngineComponents.ObjectShopper.Engine.Models;

namespace BRINENOR.EngineComponents.ObjectShopper.Engine.PowerPointExt
{
    using BRINENOR.EngineComponents.Configurations.Models;
    using BRINENOR.EngineComponents.ObjectShopper.Engine.Wrappers;

    /// <summary>
    /// For slides extensions
    /// </summary>
    public static class SlideExtension
    {
        private static readonly Logger logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Make the inserted slide display headers/footers 
        /// </summary>
        /// <param name="slide">Inserted slide</param>
        /// <param name="presentation">Current presentation</param>
        public static void ConfigureHeadersFooters(this Slide slide, Presentation presentation)
        {
            try
            {
                // Every step is inside a try, so a COM failure is logged and the slide is left as
                // far as it got, never thrown to the caller.
                if (slide == null || presentation == null)
                    return;

                // A title-layout slide takes its settings from the title master only when the
                // presentation has one; otherwise the slide master is used.
                Master master = (slide.Layout == PpSlideLayout.ppLayoutTitle && presentation.HasTitleMaster == MsoTriState.msoTrue) ?
                    presentation.TitleMaster : presentation.SlideMaster;
                // When the master hides headers and footers on title slides, a title slide keeps
                // its current settings untouched.
                if (slide.Layout == PpSlideLayout.ppLayoutTitle &&
                     master.HeadersFooters.DisplayOnTitleSlide == MsoTriState.msoFalse)
                    return;

                // Only the visibility of slide number, footer and date is copied; their text is
                // not.
                slide.HeadersFooters.SlideNumber.Visible = master.HeadersFooters.SlideNumber.Visible;
                slide.HeadersFooters.Footer.Visible = master.HeadersFooters.Footer.Visible;
                slide.HeadersFooters.DateAndTime.Visible = master.HeadersFooters.DateAndTime.Visible;
            }
            catch (Exception ex)
            {
                logger.LogExceptionTrace(ex);
            }
        }

        /// <summary>
        /// Set design based on options:
        /// 1) If source design is available and match by name with one existed in the current presentation, apply that design
        /// 2) Apply the current design
        /// </summary>
        /// <param name="insertedSlide">Inserted front slide</param>
        /// <param name="sourceSlide">Source slide</param>
        /// <param name="themeOptions">Theme options</param>
        public static void SetDesign(this Slide insertedSlide, Slide sourceSlide, ThemeOptions themeOptions)
        {
            Design d = GetSourceDesignMatchByName(themeOptions);
            // Nothing changes unless a same-named design exists and differs from the slide's
            // current one.
            if (d == null || insertedSlide.Design.IsMatchByName(d))
            {
                // not modified
            }
            else
            {
                // The slide's current design is removed before the match is assigned; the match
                // differs by name or layouts, so it is not the design being deleted.
                insertedSlide.Design.Delete(); // delete the default design
                insertedSlide.Design = d;
            }
        }

        /// <summary>
        /// Apply theme
        /// </summary>
        /// <param name="insertedSlide">Inserted slide</param>
        /// <param name="sourceSlide">Source slide</param>
        /// <param name="themeOptions">Theme options</param>
        public static void FormatTheme(this Slide insertedSlide, Slide sourceSlide, ThemeOptions themeOptions)
        {
            Design d = GetThemeDesign(themeOptions);
            // With source formatting kept, the design is reassigned even when it already matches,
            // so the colour scheme is always copied again.
            if (d == null || (!themeOptions.KeepSourceFormatting && insertedSlide.Design.IsMatchByName(d)))
            {
                // not modified
            }
            else
            {
                insertedSlide.Design = d; // change design always.
                if (themeOptions.KeepSourceFormatting)
                {
                    // The colour scheme comes from the source slide here, but from the chosen
                    // design's master in the other branch.
                    insertedSlide.ColorScheme = sourceSlide.ColorScheme;
                    insertedSlide.FollowMasterBackground = MsoTriState.msoTrue;
                    insertedSlide.DisplayMasterShapes = MsoTriState.msoTrue;
                }
                else
                {
                    insertedSlide.ColorScheme = d.SlideMaster.ColorScheme;
                    insertedSlide.FollowMasterBackground = MsoTriState.msoTrue;
                    insertedSlide.DisplayMasterShapes = MsoTriState.msoTrue;
                }
            }
        }

        /// <summary>
        /// Check if any slide in the collection has a link to source tag
        /// </summary>
        /// <param name="slideRange">Slide collection</param>
        /// <returns>Indicates whether any slide has link to source tag</returns>
        public static bool HasAnyLinkToSourceTag(this SlideRange slideRange)
        {
            // A tag that is whitespace counts as absent; an empty range gives false.
            return slideRange.Cast<Slide>().Any(slide => !String.IsNullOrWhiteSpace(slide.Tags["GuidProperty"]));
        }

        /// <summary>
        /// Relocate non-default shapes to match position/font-size as in source slide (This is one of required business rules for 3.1).
        /// </summary>
        /// <param name="slide">Inserted slide</param>
        /// <param name="sourceSlide">Source slide</param>
        /// <param name="keepSourceFormatting">Maintain source format, if not use target formating</param>
        public static void RepositionShapes(this Slide slide, Slide sourceSlide, bool keepSourceFormatting = true)
        {
            if (sourceSlide == null || slide == null)
            {
                return;
            }

            var sourceShapes = sourceSlide.Shapes.ToEnumerable< Shape >();
            var insertedShapes = slide.Shapes.ToEnumerable< Shape >();

            // Shapes are paired only by equal Id; a shape on just one slide is ignored, and
            // duplicate Ids would give one pair per combination.
            foreach (var shapeGroup in sourceShapes.Join(insertedShapes, sourceShape => sourceShape.Id, currentShape => currentShape.Id, (sourceShape, currentShape) => new { sourceShape, currentShape } ))
            {
                // keep aspect ratio of original image
                MsoTriState msoTriState = shapeGroup.currentShape.LockAspectRatio;
				// Unlocked so height and width can be set independently; the original value is put
				// back once this pair is done.
				shapeGroup.currentShape.LockAspectRatio = MsoTriState.msoFalse;
                
                // A picture failure is logged and the text-size step below still runs for this
                // pair.
                try
                {
                    if (shapeGroup.sourceShape.IsImageShape())
                    {
                        shapeGroup.currentShape.SetZOrder(shapeGroup.sourceShape.ZOrderPosition);
                        // The wrapper is disposed at the end of the block, so the picture format
                        // is only used inside it.
                        using (var tmpCurrentShapePictureFormat = shapeGroup.currentShape.PictureFormat.WithComCleanup())
                        {
                            // Crop the image and copy size and position on Office 2007
                            if (Settings.Instance.OfficeVersion == BRINENOR.EngineComponents.Configurations.Enums.OfficeVersion.Office2007)
                            {
                                // Crops are copied before size and position, so the final frame is
                                // the source's own height, width, top and left.
                                tmpCurrentShapePictureFormat.Resource.CropLeft = shapeGroup.sourceShape.PictureFormat.CropLeft;
                                tmpCurrentShapePictureFormat.Resource.CropTop = shapeGroup.sourceShape.PictureFormat.CropTop;
                                tmpCurrentShapePictureFormat.Resource.CropRight = shapeGroup.sourceShape.PictureFormat.CropRight;
                                tmpCurrentShapePictureFormat.Resource.CropBottom = shapeGroup.sourceShape.PictureFormat.CropBottom;
                                shapeGroup.currentShape.Height = shapeGroup.sourceShape.Height;
                                shapeGroup.currentShape.Width = shapeGroup.sourceShape.Width;
                                shapeGroup.currentShape.Top = shapeGroup.sourceShape.Top;
                                shapeGroup.currentShape.Left = shapeGroup.sourceShape.Left;
                            }
                            else
                            {
                                // Office 2010 allow crop image as the layout of the presentation
                                //  picture shape in the presentation should keep the size as the source (Change its height just enough to fit the text in the current presentation)
                                tmpCurrentShapePictureFormat.Resource.Crop.PictureHeight = shapeGroup.sourceShape.PictureFormat.Crop.PictureHeight;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    logger.LogExceptionTrace(ex);
                }

                // Update the size and position
                if (keepSourceFormatting && shapeGroup.currentShape.HasTextFrame == MsoTriState.msoTrue)
                {                    
                    // Text is matched only when source formatting is kept and the inserted shape
                    // has a text frame; the source shape is assumed to have one too.
                    using (var tmpCurrentShapeTextFrameTextRange = shapeGroup.currentShape.TextFrame.TextRange.WithComCleanup())
                    using (var tmpSourceShapeTextFrameTextRange = shapeGroup.sourceShape.TextFrame.TextRange.WithComCleanup())
                    {                        
                        // With no runs there is nothing to pair, so the whole range takes the
                        // source size and the shape takes the source height.
                        if (tmpCurrentShapeTextFrameTextRange.Resource.Runs().Count == 0)
                        {
                            tmpCurrentShapeTextFrameTextRange.Resource.Font.Size = tmpSourceShapeTextFrameTextRange.Resource.Font.Size;
                            shapeGroup.currentShape.Height = shapeGroup.sourceShape.Height; 
                        }
                        else
                        {
                            var iterationSourceShape = tmpSourceShapeTextFrameTextRange.Resource.Runs().ToEnumerable< TextRange >();
                            // Runs are paired by start position; a run with no partner at the same
                            // start is skipped. DefaultIfEmpty gives a single null on an empty
                            // join, which the filter drops.
                            foreach (var sourceShapeTextRunsGroup in tmpCurrentShapeTextFrameTextRange.Resource.Runs().ToEnumerable< TextRange >()
                                   .Join(iterationSourceShape, 
                                         dest => dest.Start,
                                         source => source.Start,
                                         (dest, source) => new { dest, source }).DefaultIfEmpty().Where(a => a != null && Math.Abs(a.dest.Font.Size - a.source.Font.Size) > 0))
                            {
                                // Size is copied only where it differs; when every paired run
                                // already matches, height and width stay as inserted.
                                sourceShapeTextRunsGroup.dest.Font.Size = sourceShapeTextRunsGroup.source.Font.Size;
                                shapeGroup.currentShape.Height = shapeGroup.sourceShape.Height;
								shapeGroup.currentShape.Width = shapeGroup.sourceShape.Width;
                            }
                        }
                    }
                }

                shapeGroup.currentShape.LockAspectRatio = msoTriState;
            }
        }

        /// <summary>
        /// Enumerate a slide range and returns a list of slides
        /// </summary>
        /// <typeparam name="T">Slide type</typeparam>
        /// <param name="range">Range</param>
        /// <returns>List of slides</returns>
        public static List<T> SelectedSlides<T>(this SlideRange range) where T : Slide
        {
            List<T> list = range.Cast<T>().ToList();
            // The result is ordered by position in the presentation, whatever order the range
            // enumerates in.
            return list.OrderBy(x => x.SlideIndex).ToList();
        }

        /// <summary>
        /// Compare two design and return true if they match by name
        /// </summary>
        /// <param name="dSource">Source design</param>
        /// <param name="d">design</param>
        /// <returns>Design and source design are matches by name or not?</returns>
        private static bool IsMatchByName(this Design dSource, Design d)
        {
            try
            {                                                                                    
                // The name must equal the source name ignoring case, optionally after a
                // digits-and-underscore prefix, and the layout counts must agree. For source
                // "Office Theme", "2_Office Theme" matches but "Office Theme 2" does not.
                // Regex.Escape keeps dots and brackets literal.
                if (Regex.IsMatch(d.Name, string.Format(@"^(([0-9]+)_)?{0}$", Regex.Escape(dSource.Name)), RegexOptions.IgnoreCase | RegexOptions.CultureInvariant) && d.SlideMaster.CustomLayouts.Count == dSource.SlideMaster.CustomLayouts.Count)
                {                    
                    // CustomLayouts is 1-based, so the index starts at 1.
                    int idx = 1;
                    bool same = true;
                    // Check if all custom layouts are matches by name
                    foreach (CustomLayout layout in d.SlideMaster.CustomLayouts)
                    {
                        // Layout names must match in the same order and, unlike the design name,
                        // with case counted.
                        if (layout.Name.CompareTo(dSource.SlideMaster.CustomLayouts[idx].Name) != 0)
                        {
                            same = false;
                        }
                        idx++;
                    }

                    if (same)
                    {
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure while comparing counts as no match.
                logger.LogExceptionTrace(ex);
            }

            return false;
        }

        /// <summary>
        /// Gets the source design based on the name
        /// </summary>
        /// <param name="options">Theme options</param>
        /// <returns>Design or null</returns>
        private static Design GetSourceDesignMatchByName(ThemeOptions options)
        {                        
            // The first design in collection order that matches is returned.
            if (options.KeepSourceFormatting && options.SourceDesign != null)
            {
                foreach (Design d in options.Designs.ToEnumerable< Design >())
                {
                    if (options.SourceDesign.IsMatchByName(d))
                    {
                        return d;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Gets the current application design
        /// </summary>
        /// <param name="options">Theme options</param>
        /// <returns>Return design</returns>
        private static Design GetThemeDesign(ThemeOptions options)
        {
            Design d;
            // implement order:
            // 1. source formatting and design used
            // 2. current design (or the first design)
            if (options.KeepSourceFormatting && options.SourceDesign != null)
            {
                // 1. source formatting and design used
                d = GetSourceDesignMatchByName(options);
                // d may return null due to error or abnormal master/layout/design!
                if (null == d)
                {
                    // Without a same-named design in the list, the source design object itself is
                    // used.
                    d = options.SourceDesign; // if no match, use source design
                }
            }
            else
            {
                // 2. current design (or the first design)
                if (options.CurrentDesignIndex != null &&
                    options.CurrentDesignIndex > 0 &&
                    options.CurrentDesignIndex <= options.Designs.Count)
                {
                    d = options.Designs[options.CurrentDesignIndex.Value]; // the currently active design
                }
                else
                {
                    // Gives null when there are no designs, and FormatTheme then leaves the slide
                    // unchanged.
                    d = options.Designs.ToEnumerable< Design >().FirstOrDefault(); // the first design
                }
            }
            return d;
        }
    }
}
