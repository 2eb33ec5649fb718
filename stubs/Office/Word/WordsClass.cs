// Stand-in for the words of a range, each with the spaces after it.
using System.Collections;
using System.Collections.Generic;

namespace Microsoft.Office.Interop.Word
{
    public class WordsClass : Words
    {
        private readonly List<Range> _words;

        internal WordsClass(List<Range> words) { _words = words; }

        public int Count => _words.Count;
        public Range this[int Index] => _words[Index - 1];
        public IEnumerator GetEnumerator() => _words.GetEnumerator();
    }
}
