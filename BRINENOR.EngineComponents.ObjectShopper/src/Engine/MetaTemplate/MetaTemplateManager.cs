namespace BRINENOR.EngineComponents.ObjectShopper.Engine.MetaTemplate
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Configurations.Application.Configuration;
    using Configurations.Enums;
    using Configurations.Models;
    using Configurations.Search.Enums;
    using ObjectShopper.Business;
    using ObjectShopper.Engine.Actions;
    using ObjectShopper.Engine.Models;
    using ObjectShopper.Extensions.PPExtensions;
    using SearchEngine.Core;
    using SearchEngine.Core.Queries;
    using SearchEngine.Core.Results;
    using SearchEngine.Delegates;
    using VSTOContrib.Extensions;
    using NLog;
    using PowerPoint = Microsoft.Office.Interop.PowerPoint;
    using CommonLibrary.Logging;

    /// <summary>
    /// Manager for the additional search from the metatemplate.
    /// </summary>
    public class MetaTemplateManager
    {
        /// <summary>
        /// Callback function.
        /// </summary>
        public delegate void CompletedHandler(object sender, MetaEventArgs eventArgs);

        /// <summary>
        /// Occurs when the fill of the metatemplate has completed.
        /// </summary>
        public event CompletedHandler Completed;

        /// <summary>
        /// Initializes a new instance of the <see cref="MetaTemplateManager"/> class.
        /// </summary>
        public MetaTemplateManager()
        {
            // The search config is built once, and its search locations are refilled on every
            // fill.
            config = GetConfig();
        }

        /// <summary>
        /// Gets a value indicating whether this <see cref="MetaTemplateManager"/> is active and running.
        /// </summary>
        /// <value>
        ///   <c>true</c> if running; otherwise, <c>false</c>.
        /// </value>
        public bool IsRunning
        {
            get
            {
                // This reports running only while a search instance exists and is busy.
                return (smartSearchBase != null && smartSearchBase.IsBusy);
            }
        }

        #region private fields

        private static Logger logger = LogManager.GetCurrentClassLogger();

        /* Search */
        private SearchConfig config;
        private SlideAction slideAction = null;
        private SmartSearchBase smartSearchBase = null;

        /* Presentations */
        private PowerPoint.Presentation activePresentation = null;

        /* Indicies to delete */
        private Dictionary<int, string> remainingMetaTags;

        #endregion

        #region Public Methods
        /// <summary>
        /// Gets or sets the name from the current Presentation/Slide.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        public string Presentation { get; private set; }

        /// <summary>
        /// Public method.
        /// <para>Searches for new slides based on the content of the metatemplate.</para>
        /// </summary>
        /// <param name="presentation"></param>
        public void FillMetaTemplate(PowerPoint.Presentation presentation)
        {
            // Keys are 1-based slide indices and values are the slides' "MetaTag" values.
            Dictionary<int, string> metaTags = GetAllMetaTags(presentation);

            // With no placeholder slides, Completed is raised right away with BlankSlides null and
            // no search starts.
            if (metaTags.Count == 0)
            {
                OnCompleted(new MetaEventArgs());
                return;
            }

            this.activePresentation = presentation;
            Presentation = presentation.FullName;
            slideAction = new SlideAction(this.activePresentation);

            // This is a separate copy, so filled placeholders can be removed while the query keeps
            // the full set.
            remainingMetaTags = new Dictionary<int, string>(metaTags);

            // Clearing first stops repositories from earlier fills from piling up, and settings
            // are reread so changes apply. The slide repositories are synced first: only the slide
            // pane loads them, and it may not be open.
            ShopperType.Slide.SyncRepositories();
            config.SearchLocations.Clear();
            config.SearchLocations.AddRange(Configurations.Models.Settings.Instance.PredefinedRepositories);
            config.SearchLocations.AddRange(Configurations.Models.Settings.Instance.CustomRepositories);

            var searchQuery = new MetaSearchQuery
            {
                Input = metaTags,
                ShopperType = ShopperType.PowerPoint,
                SearchConfig = config
            };

            // Handlers are attached before SearchAsync so no result is missed, and they are
            // detached in smartSearchBase_Completed.
            smartSearchBase = SearchFactory.CreateInstance(searchQuery);
            smartSearchBase.ResultFound += smartSearchBase_ResultFound;
            smartSearchBase.Completed += smartSearchBase_Completed;

            smartSearchBase.SearchAsync(null);
        }

        /// <summary>
        /// Cancels the async fill of the metatempate.
        /// </summary>
        public void CancelFill()
        {
            // Calling this before any fill has started does nothing.
            if (smartSearchBase == null)
                return;

            smartSearchBase.CancelAsync(false);
        }
        #endregion

        #region Result Found / Search Complete

        private void smartSearchBase_ResultFound(object sender, ISearchResult eventArgs)
        {
            // Results that arrive when no fill has set up a presentation are ignored.
            if (activePresentation == null || slideAction == null)
                return;

            var res = eventArgs as MetaSlideSearchResult;
            bool keepSource = false;
            string sourceGuid = null;

            foreach (MetaSlide metaSlide in res.Results)
            {
                //delete the blank slide at destination index
                using (var slide = activePresentation.Slides[metaSlide.DestinationIndex].WithComCleanup())
                {
                    // Any non-empty KeepSourceFormatting tag carries source formatting over to the
                    // inserted slide.
                    keepSource = !string.IsNullOrEmpty(slide.Resource.Tags["KeepSourceFormatting"]);
                    sourceGuid = slide.Resource.Tags["GuidProperty"];
                    slide.Resource.Delete();

                    remainingMetaTags.Remove(metaSlide.DestinationIndex);
                }
                //insert new slide at this destintation
                using (var tmp = slideAction.Insert(metaSlide.Filename, ConvertToOptions(metaSlide, keepSource)).WithComCleanup())
                {
                    if (null != tmp && null != tmp.Resource)
                    {
                        if (keepSource)
                            tmp.Resource.AddKeepSourceFormattingTag();

                        // The link tag moves to the new slide only if it has no GuidProperty of
                        // its own, but custom data under the old guid is deleted either way.
                        if (!string.IsNullOrWhiteSpace(sourceGuid))
                        {
                            if (string.IsNullOrWhiteSpace(tmp.Resource.Tags["GuidProperty"]))
                                tmp.Resource.AddLinkToSourceTag(sourceGuid, activePresentation, activePresentation);
                            activePresentation.DeleteCustomData(sourceGuid);
                        }
                    }
                }

                // The view jumps to each filled slide as its result arrives.
                activePresentation.Application.ActiveWindow.View.GotoSlide(metaSlide.DestinationIndex);
            }

            BRINENOR.EngineComponents.CommonLibrary.Logging.LoggerX.LogDebugX(logger, "Result Found - End");
        }

        private void smartSearchBase_Completed(object sender, SearchAsyncCompletedEventArgs e)
        {
            BRINENOR.EngineComponents.CommonLibrary.Logging.LoggerX.LogDebugX(logger, "Complete - Start");
            Presentation = String.Empty;

            if (slideAction != null)
            {
                slideAction.Dispose();
            }

            // handle blank slides (auto delete, indicate)
            MetaEventArgs args = new MetaEventArgs();

            if (remainingMetaTags != null && remainingMetaTags.Count > 0)
            {
                // Unfilled placeholders are either deleted or reported in BlankSlides, depending
                // on AutoDeleteBlankSlides.
                if (Configurations.Application.Configuration.Config.CurrentConfig<bool>(ShopperType.PowerPoint, "AutoDeleteBlankSlides"))
                {
                    // From the last slide back, so the indexes still to delete stay in place.
                    foreach (KeyValuePair<int, string> kvp in remainingMetaTags.OrderByDescending(k => k.Key))
                    {
                        using (var slide = activePresentation.Slides[kvp.Key].WithComCleanup())
                        {
                            slide.Resource.Delete();
                        }
                    }
                }
                else
                {
                    // This is a deferred query over remainingMetaTags, not a copy, so it is
                    // evaluated when the handler enumerates it.
                    args.BlankSlides = remainingMetaTags.Select(kvp => kvp.Key);
                }
            }

            // Unsubscribing stops this finished search instance from calling back after a later
            // fill creates a new one.
            if (smartSearchBase != null)
            {
                smartSearchBase.ResultFound -= smartSearchBase_ResultFound;
                smartSearchBase.Completed -= smartSearchBase_Completed;
            }

            BRINENOR.EngineComponents.CommonLibrary.Logging.LoggerX.LogDebugX(logger, "Complete - End");
            OnCompleted(args);
        }
        #endregion

        #region Event Handlers
        protected void OnCompleted(MetaEventArgs eventArgs)
        {
            if (Completed != null)
            {
                Completed(this, eventArgs);
            }
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Returns a Dictionary of all relevant metatags to search for.
        /// </summary>
        /// <param name="presentation"></param>
        /// <returns></returns>
        private Dictionary<int, string> GetAllMetaTags(PowerPoint.Presentation presentation)
        {
            Dictionary<int, string> metaTags = new Dictionary<int, string>();
            using (var slides = presentation.Slides.WithComCleanup())
                foreach (var slide in slides.Resource.ComLinq<PowerPoint.Slide>())
                {
                    using (var tags = slide.Tags.WithComCleanup())
                    {
                        // Slides with a missing or empty "MetaTag" tag are not placeholders.
                        string tag = tags.Resource["MetaTag"];
                        if (!String.IsNullOrEmpty(tag))
                        {
                            // SlideIndex is unique within a presentation, so Add never meets a
                            // duplicate key.
                            metaTags.Add(slide.SlideIndex, tag);
                        }
                    }
                }

            return metaTags;
        }

        /// <summary>
        /// Returns a basic search configuration object for all needed searches.
        /// </summary>
        /// <returns></returns>
        private SearchConfig GetConfig()
        {
            // Tags must match exactly, ignoring case.
            SearchConfig conf = new SearchConfig()
            {
                Match = Match.Exact,
                MatchCase = false,
                Rank = Rank.TimeCode,
                SearchIn = SearchIn.Default
            };

            return conf;
        }

        /// <summary>
        /// Converts Metaslides to ActionOptions.
        /// </summary>
        /// <param name="metaSlide"></param>
        /// <returns></returns>
        private ActionOptions ConvertToOptions(MetaSlide metaSlide, bool keepSource)
        {
            // Override puts the found slide from SourceIndex of its file at the placeholder's
            // DestinationIndex.
            ActionOptions o = new ActionOptions() { SourceIndex = metaSlide.SourceIndex, DestinationIndex = metaSlide.DestinationIndex, KeepSourceFormatting = keepSource, InsertType = InsertType.Override };
            return o;
        }

        #endregion
    }
}
