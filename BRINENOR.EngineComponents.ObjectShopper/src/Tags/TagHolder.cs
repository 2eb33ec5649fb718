using BRINENOR.EngineComponents.Configurations.Enums;
using BRINENOR.EngineComponents.Configurations.Models;
using BRINENOR.EngineComponents.ObjectShopper.Tags.Managers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace BRINENOR.EngineComponents.ObjectShopper.Tags
{
    /// <summary>
    /// Tag holder
    /// </summary>
    public class TagHolder
    {
        /// <summary>
        /// Tag list
        /// </summary>
        public List<Tag> Tags { get; set; }
        /// <summary>
        /// Tag type
        /// </summary>
        public TagType TagType { get; set; }

        /// <summary>
        /// Filter all tags as text
        /// </summary>
        /// <param name="tags">Tag list</param>
        /// <returns>String with all tags</returns>
        public static string AsString(System.Collections.Generic.IEnumerable<Tag> tags)
        {
            // Count() enumerates the sequence once before the loop enumerates it again.
            if (tags == null || tags.Count() == 0) return string.Empty;

            StringBuilder sb = new StringBuilder();
            // Mandatory tags come first. The stable sort keeps the input order within each group.
            foreach (var item in tags.OrderBy(tag => !tag.IsMandatory))
            {
                sb.Append(item.FullName);
                sb.Append(" ");
            }
            return sb.ToString().Trim();         
        }

        /// <summary>
        /// Ignore mandatory tag
        /// </summary>
        /// <param name="tagList">Tag list</param>
        /// <returns>Tag list</returns>
        public static IEnumerable<Tag> IgnoreMandatory(IEnumerable<Tag> tagList)
        {
            // This is lazy: each tag is followed by tag.Reverse(), so the output is twice as long.
            // A null list fails only when enumeration starts.
            foreach (var tag in tagList)
            {
                yield return tag;
                yield return tag.Reverse();
            }
        }

        /// <summary>
        /// Create merged tags by tags and text
        /// </summary>
        /// <param name="selectedTags">Selected tags</param>
        /// <param name="currentTagData">Text</param>
        /// <returns>String with all tags</returns>
        public static string GetMergedTags(List<Tag> selectedTags, string currentTagData)
        {
            //container does not have any tags - return selected tags or nothing
            if (string.IsNullOrEmpty(currentTagData))
                return selectedTags != null && selectedTags.Count > 0 ? TagHolder.AsString(selectedTags) : string.Empty;

            ITagManager<string> manager = TagFactory.CreateTagManager<string>(TagType.Default);
            // Find fills manager.Tags, which are read below.
            var tagCount = manager.Find(currentTagData);

            //still empty, no tags to match and leave the method
            if (selectedTags != null && selectedTags.Count > 0)
            {
                if (tagCount == 0)
                    return TagHolder.AsString(selectedTags);

                // This mutates the caller's list. Parsed tags are appended after the selected
                // ones.
                selectedTags.AddRange(manager.Tags);
                // Distinct keeps the first occurrence, so selected tags win over parsed
                // duplicates.
                return TagHolder.AsString(selectedTags.Distinct());
            }
            else
            {
                //selected tags are empty and container does have some - return container tags
                return tagCount > 0 ? manager.AsString() : string.Empty;
            }
        }


    }//end of class TagHolder
}//end of namespace BRINENOR.EngineComponents.ObjectShopper.Tags
