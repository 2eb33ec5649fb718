// Stand-in for PowerPoint's tags: names are kept upper-case as PowerPoint keeps them; a missing tag reads "".
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class TagsClass : Tags
    {
        private readonly List<KeyValuePair<string, string>> _tags = new List<KeyValuePair<string, string>>();

        public int Count => _tags.Count;

        public string this[string Name] => _tags.FirstOrDefault(t => t.Key == Name.ToUpperInvariant()).Value ?? "";

        /// <summary>
        /// An index outside 1..Count throws ArgumentOutOfRangeException here, while PowerPoint
        /// raises a COMException.
        /// </summary>
        public string Name(int Index) => _tags[Index - 1].Key;

        public string Value(int Index) => _tags[Index - 1].Value;

        public void Add(string Name, string Value)
        {
            var key = Name.ToUpperInvariant();
            var at = _tags.FindIndex(t => t.Key == key);
            if (at >= 0) _tags[at] = new KeyValuePair<string, string>(key, Value);
            else _tags.Add(new KeyValuePair<string, string>(key, Value));
        }

        public void Delete(string Name) => _tags.RemoveAll(t => t.Key == Name.ToUpperInvariant());

        internal void CopyTo(TagsClass other)
        {
            foreach (var tag in _tags) other.Add(tag.Key, tag.Value);
        }

        internal IEnumerable<KeyValuePair<string, string>> All => _tags;
    }
}
