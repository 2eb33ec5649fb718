/*
 * Reads tags from a Word content control's Tag text and hands that text to the shared string
 * parser.
 */
using Microsoft.Office.Interop.Word;
using System;

namespace BRINENOR.EngineComponents.ObjectShopper.Tags.Managers
{
    internal class ControlTagManager : DefaultTagManager, ITagManager<ContentControl>
    {
        public ControlTagManager()
        { }

        public int Find(ContentControl objectWithTag)
        {
            if (objectWithTag == null)
                return 0;

            // A Tag such as "TAG_x" passes this check, while empty text or any other prefix yields
            // 0.
            if (string.IsNullOrEmpty(objectWithTag.Tag) || !objectWithTag.Tag.StartsWith("tag", StringComparison.OrdinalIgnoreCase))
                return 0;

            return base.Find(objectWithTag.Tag);
        }
    }
}
