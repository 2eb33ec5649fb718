using System.Diagnostics;
using BRINENOR.EngineComponents.CommonLibrary.Logging;
using Microsoft.Office.Interop.PowerPoint;
using System;
using System.Collections.Generic;
using System.Linq;
using BRINENOR.EngineComponents.Configurations.Application.Languages;
using BRINENOR.EngineComponents.Configurations.Enums;
using BRINENOR.EngineComponents.ObjectShopper.Managers;
using BRINENOR.EngineComponents.VSTOContrib.Extensions;
using NLog;

namespace BRINENOR.EngineComponents.ObjectShopper.Engine.MetaTags
{
    using Tags = Microsoft.Office.Interop.PowerPoint.Tags;

    /// <summary>
    /// Keeps a unique MetaTag value, a GUID string, on every slide of the tracked presentations so
    /// that copied or pasted slides can be told apart and re-tagged.
    /// </summary>
    public class MetaPresentationTagManager : PresentationsCollection
    {
        private static readonly Logger logger = LogManager.GetCurrentClassLogger();

        #region Singleton

        /// <summary>
        /// Every read of Instance takes this lock, so only one instance is ever created, even when
        /// threads race.
        /// </summary>
        private static readonly object Locker = new object();
        private static MetaPresentationTagManager instance = null;

        /// <summary>
        /// Prevents a default instance of the <see cref="MetaPresentationTagManager"/> class from being created.
        /// </summary>
        private MetaPresentationTagManager()
        {
        }

        /// <summary>
        /// Gets the instance.
        /// </summary>
        public static MetaPresentationTagManager Instance
        {
            get
            {
                lock (Locker)
                {
                    return instance ?? (instance = new MetaPresentationTagManager());
                }
            }
        }

        #endregion

        /// <summary>
        /// Processes the slide and manages the MetaTag based on the MetaAction.
        /// </summary>
        /// <param name="slide">The slide to process.</param>
        /// <param name="metaAction">The meta action.</param>
        /// <param name="previewsTag">The tag from the previews.</param>
        public void ProcessSlide(Microsoft.Office.Interop.PowerPoint.Slide slide, MetaAction metaAction = MetaAction.PasteOnOtherSlide,
            string previewsTag = null)
        {
            using (var slideTags = slide.Tags.WithComCleanup())
            {
                // An untagged slide gets a new GUID unless the action is Undo. Undo, and any slide
                // that already has a tag, go to ManageTagBasedOnAction, where an untagged Undo
                // slide receives previewsTag or a new GUID.
                if (string.IsNullOrEmpty(GetMetaTag(slideTags.Resource)) && metaAction != MetaAction.Undo)
                {
                    this.PutMetaTag(slideTags.Resource, this.GenerateMetaTag());
                }
                else
                {
                    ManageTagBasedOnAction(slideTags.Resource, metaAction, previewsTag); // ShopperCore13-364
                }
            }
        }

        /// <summary>
        /// Determines whether is valid meta presentation.
        /// </summary>
        /// <param name="presentation">The presentation.</param>
        /// <returns>True if any of the slides has meta tag; false otherwise.</returns>
        public bool IsValidMetaPresentation(Presentation presentation)
        {
            // Returns on the first tagged slide. A presentation with no slides is not valid.
            foreach (Slide slide in presentation.Slides.ComLinq<Slide>())
            {
                if (!string.IsNullOrEmpty(GetMetaTag(slide.Tags)))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Processes the presentation.
        /// </summary>
        /// <param name="presentation">The presentation.</param>
        public void ProcessPresentation(Presentation presentation)
        {
            // ShopperCore13-397
            foreach (Slide slide in presentation.Slides.ComLinq<Slide>())
            {
                // ShopperCore13-961 - Table doesn't always add meta tag to all slides
                ProcessSlide(slide);
            }

            // Each slide was processed with the default PasteOnOtherSlide action, so untagged
            // slides got a tag and any shared tag was replaced. This call only writes the tags to
            // debug output.
            TraceMetaTags(presentation);
        }

        /// <summary>
        /// Ensures all slides have a meta tag.
        /// </summary>
        public void EnsureAllSlidesHaveMetaTag()
        {
            // Maps each tag to the index of the first slide that carries it. Slides from all
            // tracked presentations go into one map, so a reported pair of indexes may come from
            // two different presentations.
            Dictionary<string, int> tags = new Dictionary<string, int>();

            IterateOverAllMetaPresentations(slide =>
                {
                    using (var slideTags = slide.Tags.WithComCleanup()) // ShopperCore13-936
                    {
                        string metaTag = GetMetaTag(slideTags.Resource);

                        if (string.IsNullOrEmpty(metaTag))
                        {
                            // An untagged slide gets a fresh tag and is not added to the map.
                            PutMetaTag(slideTags.Resource, GenerateMetaTag());
                        }
                        else
                        {
                            if (!tags.ContainsKey(metaTag))
                            {
                                tags.Add(metaTag, slide.SlideIndex);
                            }
                            else
                            {
                                // The first duplicate shows an error and stops the whole walk.
                                // Slides after it, including untagged ones, are left unchecked.
                                ExceptionManager.ShowError(string.Format(Language.CurrentLanguage(ShopperType.Slide, "CMContextMenu_MetaTagDuplicateFormat1"), tags[metaTag], slide.SlideIndex));
                                return new Tuple<bool, string>(true, null);
                            }
                        }
                    }
                    
                    return new Tuple<bool, string>(false, null);
                });
        }

        public Tuple<bool, string> IsDuplicateMetaTag(string metaTag)
        {
            // A null or empty tag is never treated as a duplicate.
            if (string.IsNullOrEmpty(metaTag))
                return new Tuple<bool, string>(false, null);

            // Holds the first two slides found with the tag. The walk stops as soon as count
            // reaches 2, so the arrays never need a third slot.
            int[] indexes = new int[2];
            string[] names = new string[2];
            int count = 0;

            return IterateOverAllMetaPresentations(slide =>
                {
                    using (var slideTags = slide.Tags.WithComCleanup())
                    {
                        if (metaTag.Equals(GetMetaTag(slideTags.Resource)))
                        {
                            indexes[count] = slide.SlideIndex;
                            names[count] = slide.Name;
                            count++;
                        }
                    }

                    // One match is the slide itself. A second match means the tag is shared.
                    if (count >= 2)
                    {
                        string text = string.Format(Language.CurrentLanguage(ShopperType.Slide, "CMContextMenu_MetaTagDuplicateFormat2"), indexes[0], names[0], indexes[1], names[1]);
                        return new Tuple<bool, string>(true, text);
                    }

                    return new Tuple<bool, string>(false, null);
                });
        }

        /// <summary>
        /// Traces the meta tags.
        /// </summary>
        /// <param name="presentation">The presentation.</param>
        public void TraceMetaTags(Presentation presentation)
        {
            using (var slides = presentation.Slides.WithComCleanup())
            {
                foreach (Slide slide in presentation.Slides.ComLinq<Slide>())
                {
                    using (var slideTags = slide.Tags.WithComCleanup())
                    {
                        string metaTag = GetMetaTag(slideTags.Resource);
                        // Debug.WriteLine only produces output in builds with DEBUG defined. This
                        // method changes no tags.
                        Debug.WriteLine("slide.Name: {0} - metaTag: {1}", slide.Name, metaTag ?? string.Empty);
                    }
                }
            }
        }

        /// <summary>
        /// Manages the tag based on action.
        /// </summary>
        /// <param name="slideTags">The slide tags.</param>
        /// <param name="metaAction">The meta action.</param>
        /// <param name="previewsTag">The previews tag.</param>
        private void ManageTagBasedOnAction(Tags slideTags, MetaAction metaAction, string previewsTag)
        {
            // Any other MetaAction value leaves the tag unchanged.
            switch (metaAction)
            {
                case MetaAction.PasteOnOtherSlide:
                    #region PasteOnOtherSlide

                    // If two slides in the tracked presentations carry this tag, the slide being
                    // processed gets a new GUID and the other slide keeps the tag.
                    var result = IsDuplicateMetaTag(GetMetaTag(slideTags));
                    if (result.Item1)
                    {
                        PutMetaTag(slideTags, GenerateMetaTag());
                    }

                    break;

                #endregion

                case MetaAction.PasteOnOriginalSlideAfterRemove: // ShopperCore13-364
                    #region PasteOnOriginalSlideAfterRemove

                    // The tag is always replaced with a new GUID, whether or not it is shared.
                    PutMetaTag(slideTags, GenerateMetaTag()); // ShopperCore13-364
                    break;

                #endregion

                case MetaAction.Undo:
                    #region Undo

                    // Restores the earlier tag when one is given, otherwise a new GUID.
                    PutMetaTag(slideTags, string.IsNullOrEmpty(previewsTag) ? GenerateMetaTag() : previewsTag);
                    break;

                    #endregion
            }
        }

        /// <summary>
        /// Iterates over all meta presentations.
        /// </summary>
        /// <param name="action">The action.</param>
        /// <returns>The result of Tuple as (bool - the flag to stop; string - any message to return).</returns>
        private Tuple<bool, string> IterateOverAllMetaPresentations(Func<Slide, Tuple<bool, string>> action)
        {
            // Stops at the first result whose Item1 is true and returns that result. A
            // presentation that throws is logged and skipped, and the walk goes on with the next
            // one.
            foreach (Presentation presentation in this.Presentations)
            {
                try
                {
                    using (var slides = presentation.Slides.WithComCleanup())
                    {
                        foreach (Slide slide in slides.Resource.ComLinq<Slide>())
                        {
                            if (action != null)
                            {
                                var result = action(slide);
                                if (result.Item1)
                                    return result;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    ex.LogExceptionTrace(logger);
                }
            }

            return new Tuple<bool, string>(false, null);
        }

        /// <summary>
        /// Gets the MetaTag from the specified tags.
        /// </summary>
        /// <param name="slideTags">The slide tags.</param>
        /// <returns>The value of the Tag.</returns>
        private string GetMetaTag(Tags slideTags)
        {
            // Callers treat a null or empty value as an untagged slide. The name "MetaTag" must
            // match the one used in PutMetaTag.
            return slideTags["MetaTag"];
        }

        /// <summary>
        /// Puts the meta tag to specified tags.
        /// </summary>
        /// <param name="slideTags">The slide tags.</param>
        /// <param name="metaTag">The meta tag.</param>
        private void PutMetaTag(Tags slideTags, string metaTag)
        {
            // Tags.Add replaces the value of an existing tag with the same name, so re-tagging
            // overwrites the old value.
            slideTags.Add("MetaTag", metaTag);
        }

        /// <summary>
        /// Generates a meta tag.
        /// </summary>
        /// <returns>A new MetaTag.</returns>
        private string GenerateMetaTag()
        {
            // A 36-character GUID string with hyphens. It is new on each call, so two slides never
            // receive the same generated value.
            return Guid.NewGuid().ToString();
        }
    }
}
