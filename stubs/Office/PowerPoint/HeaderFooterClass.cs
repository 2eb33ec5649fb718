// Stand-in for one header or footer: shown or not, and its text.
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class HeaderFooterClass : HeaderFooter
    {
        public MsoTriState Visible { get; set; } = MsoTriState.msoFalse;
        public string Text { get; set; } = "";
    }
}
