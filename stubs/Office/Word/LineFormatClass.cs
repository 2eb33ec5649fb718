// Stand-in for a shape's outline: whether it is drawn.
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.Word
{
    public class LineFormatClass : LineFormat
    {
        public MsoTriState Visible { get; set; } = MsoTriState.msoTrue;
    }
}
