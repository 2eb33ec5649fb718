/*
 * Parses text into a de-duplicated tag list, keeps it in Tags with mandatory tags first, and
 * renders it back as one space-separated string; the subclasses turn Office objects into text for
 * Find.
 */
using BRINENOR.EngineComponents.Configurations.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace BRINENOR.EngineComponents.ObjectShopper.Tags.Managers
{
    internal class DefaultTagManager : ITagManager<string>
    {
        private List<Tag> tagsList;//all tags from text
        private const string Separator = " ";

        public DefaultTagManager()
        {
            tagsList = new List<Tag>();
        }

        public List<Tag> Tags
        {
            get { return tagsList; }
        }

        public virtual int Find(string objectWithTag)
        {
            // Blank input returns 0 before the list is touched, so Tags still holds the previous
            // call's tags.
            if (string.IsNullOrWhiteSpace(objectWithTag))
                return 0;

            tagsList.Clear();

            // OrderBy on !IsMandatory sorts false keys, the mandatory tags, first; the sort is
            // stable, so parse order is kept within each group.
            tagsList = new List<Tag>(TagParser.Parse(objectWithTag).Distinct().OrderBy(t => !t.IsMandatory));
   
            return tagsList.Count;
        }

        public virtual string AsString()
        {
            if (tagsList == null || tagsList.Count == 0) return string.Empty;

            StringBuilder sb = new StringBuilder();
            foreach (var item in tagsList)
            {
                sb.Append(item.FullName);
                sb.Append(Separator);
            }
            // Trim drops the separator left after the last tag.
            return sb.ToString().Trim();
        }
    }
}
