/*
 * Runs preview generation through a single lazily created PreviewGenerator and queues any request
 * that arrives while it is busy. Each start method first ensures the generator exists, then either
 * starts it at once or stores a CueItem. When the generator reports completion, the next CueItem
 * is dequeued and started, and the manager's own Completed event is raised only once the queue is
 * empty. CallCancelActions clears the queue, cancels the generator and closes the shared
 * ProgressManager. ProgressChanged events from the generator are passed straight through to
 * subscribers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

using NLog;
using System.Linq;
using BRINENOR.EngineComponents.Configurations.Enums;
using BRINENOR.EngineComponents.Configurations.Models;
using BRINENOR.EngineComponents.Configurations.Models.Data;
using BRINENOR.EngineComponents.Configurations.Extensions;
using BRINENOR.EngineComponents.OpenXML.Factory;

using BRINENOR.EngineComponents.CommonLibrary.Logging;
using BRINENOR.EngineComponents.ObjectShopper.Delegates;
using BRINENOR.EngineComponents.ObjectShopper.Models;
using BRINENOR.EngineComponents.ObjectShopper.Business;
using BRINENOR.EngineComponents.ObjectShopper.Engine.Workers;

namespace BRINENOR.EngineComponents.ObjectShopper.Managers
{
    public class GeneratorManager
    {
        #region Members

        /// <summary>
        /// A preview request held while the generator is busy; ForEntity chooses which start method
        /// replays it, and SlideIds and ResolutionData are applied when it is dequeued.
        /// </summary>
        private class CueItem
        {
            public string Source { get; set; }
            public bool ForEntity { get; set; }
            public IEnumerable<int> SlideIds { get; set; }
            public ResolutionData ResolutionData { get; set; }
        }

        public event GeneratorProgressChangedHandler ProgressChanged;
        public event GeneratorCompletedHandler Completed;

        private ShopperType shopperType;
        private Control parentControl;
        /// <summary>
        /// Filled only by InitPreviewGenerator under its null check, so it holds at most the one
        /// generator's CancelAsync.
        /// </summary>
        private List<Action> cancelActionList;
        private PreviewGenerator previewGenerator;
        private Queue<CueItem> generatorsQueue;
        private ProgressManager progressManager;

        private static Logger logger = LogManager.GetCurrentClassLogger();

        #endregion

        #region Ctor

        public GeneratorManager(Control parentControl, ProgressManager progressManager, ShopperType shopperType)
        {
            this.shopperType = shopperType;
            this.parentControl = parentControl;
            this.cancelActionList = new List<Action>();
            this.generatorsQueue = new Queue<CueItem>();
            this.progressManager = progressManager;
        }
        #endregion

        #region Properties

        public ShopperType ShopperType
        {
            get
            {
                return this.shopperType;
            }
        }

        /// <summary>
        /// Stays false until the first start call, because the generator is created only on demand.
        /// </summary>
        public bool IsRunning
        {
            get
            {
                return previewGenerator != null ? previewGenerator.IsBusy : false;
            }
        }

        #endregion

        #region Methods

        public void CallCancelActions()
        {
            // The queue is emptied before cancelling so that, if the generator reports completion
            // after cancelling, the completion handler finds nothing queued and raises Completed
            // instead of starting the next item.
            generatorsQueue.Clear();
            cancelActionList.ForEach(action => action.Invoke());

            if (progressManager != null)
            {
                progressManager.PublishComplete();
            }
        }

        public void StartPreviewGenerator(IParser<BaseData> parser, Parent parent, MultipageArgs multipage)
        {
            // With no parser, one is built from the parent; the parent is only used on this path.
            if (null == parser)
            {
                parser = ParserFactory.CreateInstance(parent.FullPath, parent.Identifier);

                // For example, a CachePath of C:\cache and an Identifier of abc give
                // C:\cache\abc.xml.
                var configLocation = Settings.Instance.CurrentCache.CachePath + "\\" + parent.Identifier + ".xml";

                // A cached parse result is reused when it can be read; otherwise the source is
                // parsed and the result written so the next call can load it.
                if (!parser.Deserialize(configLocation))
                {
                    parser.Parse();
                    parser.Serialize(configLocation);
                }

                // Progress is only initialised here when the parser was built here; callers that
                // pass their own parser initialise progress themselves.
                if (progressManager != null)
                {
                    progressManager.Init(parser.MetaData.Count);
                }
            }

            InitPreviewGenerator();

            // Only one generation runs at a time; a later request waits in the queue and does not
            // carry the multipage arguments.
            if (previewGenerator.IsBusy)
            {
                generatorsQueue.Enqueue(new CueItem { Source = parser.Source, ResolutionData = parser.ResolutionData });
            }
            else
            {
                previewGenerator.ResolutionData = parser.ResolutionData;
                previewGenerator.StartAsync(parser.Source, multipage);
            }
        }

        public void StartPreviewGeneratorForEntity(IParser<BaseData> parser, IEnumerable<int> slideIds)
        {
            InitPreviewGenerator();

            if (previewGenerator.IsBusy)
            {
                generatorsQueue.Enqueue(new CueItem { Source = parser.Source, ForEntity = true, SlideIds = slideIds, ResolutionData = parser.ResolutionData });
            }
            else
            {
                previewGenerator.ResolutionData = parser.ResolutionData;
                previewGenerator.StartAsyncForEntity(parser.Source, slideIds);
            }
        }

        /// <summary>
        /// Has no parser, so no ResolutionData is set, and a queued item for it carries null
        /// SlideIds.
        /// </summary>
        public void StartPreviewGeneratorForEntity(string sourceFile)
        {
            InitPreviewGenerator();

            if (previewGenerator.IsBusy)
            {
                generatorsQueue.Enqueue(new CueItem { Source = sourceFile, ForEntity = true });
            }
            else
            {
                previewGenerator.ResolutionData = null;
                previewGenerator.StartAsyncForEntity(sourceFile);
            }
        }

        /// <summary>
        /// Handlers and the cancel action are attached only when the generator is first created, so
        /// they are never registered twice.
        /// </summary>
        private void InitPreviewGenerator()
        {
            if (previewGenerator == null)
            {
                previewGenerator = new PreviewGenerator(parentControl, shopperType);
                previewGenerator.ProgressChanged += previewGenerator_ProgressChanged;
                previewGenerator.Completed += previewGenerator_Completed;

                cancelActionList.Add(previewGenerator.CancelAsync);
            }
        }

        protected virtual void OnProgressChanged(PreviewProgressEventArgs eventArgs)
        {
            if (ProgressChanged != null)
            {
                ProgressChanged(this, eventArgs);
            }
        }

        protected virtual void OnCompleted(AsyncCompletedEventArgs eventArgs)
        {
            if (Completed != null)
            {
                Completed(this, eventArgs);
            }
        }

        #region EventHandlers

        protected void previewGenerator_ProgressChanged(object sender, PreviewProgressEventArgs e)
        {
            OnProgressChanged(e);
        }

        /// <summary>
        /// Starts the next queued request on the same generator after applying its ResolutionData,
        /// so subscribers see one Completed for a whole run of queued requests; with nothing
        /// queued, completion is reported at once.
        /// </summary>
        protected void previewGenerator_Completed(object sender, AsyncCompletedEventArgs e)
        {
            if (generatorsQueue.Count > 0)
            {
                if (previewGenerator == null)
                {
                    OnCompleted(e);
                }
                else
                {
                    CueItem queueItem = generatorsQueue.Dequeue();

                    previewGenerator.ResolutionData = queueItem.ResolutionData;

                    if (queueItem.ForEntity)
                    {
                        previewGenerator.StartAsyncForEntity(queueItem.Source, queueItem.SlideIds);
                    }
                    else
                    {
                        previewGenerator.StartAsync(queueItem.Source);
                    }
                }
            }
            else
                OnCompleted(e);
        }

        #endregion

        #endregion
    }
}
