using BRINENOR.EngineComponents.CommonLibrary.Logging;
using Microsoft.Office.Interop.PowerPoint;
using System;
using System.Collections.Generic;
using System.Linq;
using NLog;

namespace BRINENOR.EngineComponents.ObjectShopper.Engine.MetaTags
{
    /// <summary>
    /// Holds open presentations, compared by FullName rather than by COM object reference, so two
    /// references to one file count as the same entry.
    /// </summary>
    public class PresentationsCollection
    {
        private static readonly Logger logger = LogManager.GetCurrentClassLogger();

        private List<Presentation> presentations;
        
        /// <summary>
        /// Initializes a new instance of the <see cref="PresentationsCollection"/> class.
        /// </summary>
        public PresentationsCollection()
        {
            presentations = new List<Presentation>();
        }

        /// <summary>
        /// Gets the presentations.
        /// </summary>
        /// <value>
        /// The presentations.
        /// </value>
        protected List<Presentation> Presentations
        {
            get
            {
                return presentations;
            }
        }

        /// <summary>
        /// Adds the specified presentation.
        /// </summary>
        /// <param name="presentation">The presentation.</param>
        public void Add(Presentation presentation)
        {
            // A presentation with a FullName already in the list is ignored, so adding the same
            // file twice keeps a single entry.
            if (Exists(presentation))
                return;

            presentations.Add(presentation);
        }

        /// <summary>
        /// Removes the specified presentation.
        /// </summary>
        /// <param name="presentation">The presentation.</param>
        /// <returns>True if the presentation if removed, false if the presentation wasn't remove or the presentation wasn't found in the presentations collection.</returns>
        public bool Remove(Presentation presentation)
        {
            if (presentations.Count == 0)
                return false;

            // Only the first entry with a matching FullName is removed.
            Presentation presentationFound = presentations.FirstOrDefault(p => this.GetFullName(p).Equals(this.GetFullName(presentation)));

            if (presentationFound == null)
                return false;

            return presentations.Remove(presentationFound);
        }

        /// <summary>
        /// Exists the specified presentation.
        /// </summary>
        /// <param name="presentation">The presentation.</param>
        public bool Exists(Presentation presentation)
        {
            if (presentations.Count == 0)
                return false;

            return presentations.FirstOrDefault(p => this.GetFullName(p).Equals(this.GetFullName(presentation))) != null;
        }

        /// <summary>
        /// Gets the full name.
        /// </summary>
        /// <param name="presentation">The presentation.</param>
        private string GetFullName(Presentation presentation)
        {
            try
            {
                // When FullName cannot be read, the presentation is treated as having an empty
                // name, so any two such presentations compare equal.
                return presentation.FullName;
            }
            catch (Exception ex)
            {
                ex.LogExceptionTrace(logger);
                return string.Empty;
            }
        }
    }
}
