namespace BRINENOR.EngineComponents.ObjectShopper.Engine.MetaTemplate
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// MetaEventsArgs
    /// </summary>
    public class MetaEventArgs : EventArgs
    {
        /// <summary>
        /// Gets or sets the index of the blank slides.
        /// </summary>
        /// <value>
        /// The index of the blank slides.
        /// </value>
        public IEnumerable<int> BlankSlides { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="MetaEventArgs"/> class.
        /// </summary>
        public MetaEventArgs()
        {
            // BlankSlides stays null unless unfilled placeholders are reported rather than
            // auto-deleted.
            BlankSlides = null;
        }
    }
}
