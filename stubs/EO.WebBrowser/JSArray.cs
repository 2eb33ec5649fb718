// Stand-in for a script array handed to .NET.
namespace EO.WebBrowser
{
    public class JSArray
    {
        private readonly object[] _items;

        public JSArray(params object[] items) { _items = items; }

        public int Length => _items.Length;
        public object this[int index] => _items[index];
    }
}
