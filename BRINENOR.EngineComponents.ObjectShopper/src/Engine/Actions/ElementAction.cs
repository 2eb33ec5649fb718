/*
 * Copies every shape on one slide of another presentation onto a slide of the active presentation,
 * shape by shape through the clipboard, and returns the destination slide. Opened COM objects are
 * wrapped so they are cleaned up when each using block ends.
 */
using BRINENOR.EngineComponents.VSTOContrib.Extensions;
using Microsoft.Office.Interop.PowerPoint;
using BRINENOR.EngineComponents.ObjectShopper.Engine.Models;
using BRINENOR.EngineComponents.ObjectShopper.Extensions.PPExtensions;
using NLog;
using BRINENOR.EngineComponents.CommonLibrary.Logging;

namespace BRINENOR.EngineComponents.ObjectShopper.Engine.Actions
{
    /// <summary>
    /// Action class for elements
    /// </summary>
    public class ElementAction
    {
        private static Logger logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Insert All slide elements to the active presentation
        /// </summary>
        /// <param name="activePresentation"></param>
        /// <param name="sourcePresentation"></param>
        /// <param name="options"></param>
        /// <returns></returns>
        public static Slide Insert(Presentation activePresentation, string sourcePresentation, ActionOptions options)
        {
            // Returns null without touching the active presentation when OpenPresentation yields
            // no presentation.
            using (ComObjectWrapper<Presentation> proof = activePresentation.Application.OpenPresentation(sourcePresentation).WithComCleanup())
            {
                if (proof.Resource == null) return null;
                // Slides is indexed from 1 in PowerPoint, so SourceIndex and DestinationIndex must
                // be 1-based and within range, or the indexer throws outside the try block.
                using (ComObjectWrapper<Slide> first = proof.Resource.Slides[options.SourceIndex].WithComCleanup())
                {
                    using (ComObjectWrapper<Slide> active = activePresentation.Slides[options.DestinationIndex].WithComCleanup())
                    {
                        // Each shape is copied and pasted on its own inside a try block, so a
                        // shape that fails is logged and skipped and the rest are still pasted.
                        // Each copy overwrites the system clipboard.
                        foreach (Shape element in first.Resource.Shapes)
                        {
                            try
                            {
                                element.Copy();
                                active.Resource.Shapes.Paste();
                            }
                            catch (System.Exception ex)
                            {
                                logger.LogExceptionTrace(ex);
                            }
                        }
                    }
                }
            }
            // The slide is fetched again here because the wrapped reference was disposed with its
            // using block; the caller receives this new reference.
            return activePresentation.Slides[options.DestinationIndex];
        }
    }
}
