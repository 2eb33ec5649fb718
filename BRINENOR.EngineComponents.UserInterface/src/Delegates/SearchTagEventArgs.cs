using BRINENOR.EngineComponents.Configurations.Enums;

using System;


namespace BRINENOR.EngineComponents.UserInterface.Delegates
{
    /// <summary>
    /// A search by tag(s) request event args
    /// </summary>
    public class SearchTagEventArgs:EventArgs
    {
        /// <summary>
        /// The tags.
        /// </summary>
        private string tags;

        /// <summary>
        /// The tag type.
        /// </summary>
        private TagType tagType;

        /// <summary>
        /// Gets or sets the type of the tag.
        /// </summary>
        /// <value>The type of the tag.</value>
        public TagType TagType
        {
            get
            {
                // If never set, this holds the enum's zero value.
                return tagType;
            }
            set
            {
                tagType = value;
            }
        }

        /// <summary>
        /// Gets or sets the tags.
        /// </summary>
        /// <value>The tags.</value>
        public string Tags
        {
            get
            {
                // Several tags travel as one string. How they are separated is left to whoever
                // raises and handles the event.
                return tags;
            }
            set
            {
                tags = value;
            }
        }
    }
}
