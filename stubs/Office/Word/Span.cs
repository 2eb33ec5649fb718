// Stand-in's anchor in a Word document's text (a field, inline shape, table cell, content control): its
// character positions follow the edits made before and around it.
namespace Microsoft.Office.Interop.Word
{
    public class Span
    {
        public int Start { get; set; }
        public int End { get; set; }

        /// <summary>Text inserted at the start of an inclusive span (a table) goes into it.</summary>
        internal bool Inclusive { get; set; }

        /// <summary>Text [s, e) became length characters long.</summary>
        internal void Follow(int s, int e, int length)
        {
            var delta = length - (e - s);
            if (Start >= e && !(Start == s && (e > s || Inclusive))) { Start += delta; End += delta; }
            else if (End >= e) End += delta;
            else if (End > s) End = s;
        }
    }
}
