/*
 * Holds a note's tag text and its description, both starting as empty strings.
 */
namespace BRINENOR.EngineComponents.Common.Tags
{
    public class NoteContent
    {
        private string description;

        public NoteContent()
        {
            Tag = string.Empty;
            Description = string.Empty;
        }

        public string Tag { get; set; }

        public string Description
        {
            get
            {
                return description;
            }
            // Null or whitespace-only values store an empty string, so the getter never returns
            // null; others are trimmed, e.g. " song " becomes "song".
            set
            {
                description = string.Empty;

                if (!string.IsNullOrWhiteSpace(value))
                {
                    description = value.Trim();
                }
            }
        }
    }
}
