namespace BRINENOR.EngineComponents.ObjectShopper.Delegates
{
    using System;
    using System.Collections.Generic;
    using BRINENOR.EngineComponents.Configurations.Enums;
    using BRINENOR.EngineComponents.Configurations.Models;

    /// <summary>
    /// The slide event args.
    /// </summary>
    public class SlideEventArgs : EventArgs
    {
        /// <summary>
        /// The slide pair collection.
        /// </summary>
        private List<SlidePair> slidePairCollection = new List<SlidePair>();

        /// <summary>
        /// Gets the slide pairs.
        /// </summary>
        public List<SlidePair> SlidePairs
        {
            // There is no setter and the list is created with the instance, so callers fill this
            // same list and never get null.
            get
            {
                return this.slidePairCollection;
            }
        }

        /// <summary>
        /// Gets or sets the insert type.
        /// </summary>
        public InsertType InsertType { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the source formatting is kept.
        /// </summary>
        public bool KeepSourceFormated { get; set; }
    }
}
