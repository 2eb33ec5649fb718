// Stand-in for the font of a selection: whether its text is hidden.

namespace Microsoft.Office.Interop.Word
{
    public class FontClass : Font
    {
        public int Hidden { get; set; }
    }
}
