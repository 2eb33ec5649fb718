// Stand-in for a shape's second text frame: the same text as the shape's first frame.
namespace Microsoft.Office.Core
{
    public class TextFrame2Class : TextFrame2, TextRange2
    {
        private readonly System.Func<string> _get;
        private readonly System.Action<string> _set;

        public TextFrame2Class(System.Func<string> get, System.Action<string> set)
        {
            _get = get;
            _set = set;
        }

        public MsoTriState HasText => _get().Length > 0 ? MsoTriState.msoTrue : MsoTriState.msoFalse;
        public TextRange2 TextRange => this;
        public string Text { get => _get(); set => _set(value ?? ""); }
        public int Length => _get().Length;
        public void DeleteText() => _set("");
    }
}
