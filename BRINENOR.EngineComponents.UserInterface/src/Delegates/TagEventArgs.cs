using System;

namespace BRINENOR.EngineComponents.UserInterface.Delegates
{
    /// <summary>
    /// Event args fired by a tag control.
    /// </summary>
    public class TagEventArgs:EventArgs
    {
        /// <summary>
        /// The action done on our tag
        /// </summary>
        private TagAction action;

        /// <summary>
        /// The tag.
        /// </summary>
        private string tag;

        /// <summary>
        /// The old tag
        /// </summary>
        private string oldTag;

        /// <summary>
        /// Gets or sets the action.
        /// </summary>
        /// <value>The action.</value>
        public TagAction Action
        {
            get
            {
                return action;
            }
            set
            {
                action = value;
            }
        }

        /// <summary>
        /// Gets or sets the tag.
        /// </summary>
        /// <value>The tag.</value>
        public string Tag
        {
            get
            {
                // For Edit, this is the new text. For Delete, it is the text of the tag being
                // removed.
                return tag;
            }
            set
            {
                tag = value;
            }
        }

        /// <summary>
        /// Gets or sets the old tag.
        /// </summary>
        /// <value>The old tag.</value>
        public string OldTag
        {
            get
            {
                // TagControl sets this only for Edit, where it holds the text from before the
                // rename. Delete events leave it null.
                return oldTag;
            }
            set
            {
                oldTag = value;
            }
        }
    }
}
