// Stand-in for the words of a range: its runs of letters and digits.

namespace Microsoft.Office.Interop.Word
{
    public class WordsClass : Words
    {
        private readonly string _text;

        internal WordsClass(string text) { _text = text; }

        public int Count => System.Text.RegularExpressions.Regex.Matches(_text, @"\w+").Count;
    }
}
