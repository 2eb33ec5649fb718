// Stand-in for one header or footer item: whether it shows.
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class HeaderFooterClass : HeaderFooter
    {
        public MsoTriState Visible { get; set; } = MsoTriState.msoFalse;
    }
}
