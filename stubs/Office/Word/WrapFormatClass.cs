// Stand-in for how text wraps around a floating shape (in front of the text by default).

namespace Microsoft.Office.Interop.Word
{
    public class WrapFormatClass : WrapFormat
    {
        public WdWrapType Type { get; set; } = WdWrapType.wdWrapNone;
        public int AllowOverlap { get; set; } = -1;
        public WdWrapSideType Side { get; set; }
        public float DistanceBottom { get; set; }
        public float DistanceLeft { get; set; } = 9;
        public float DistanceRight { get; set; } = 9;
        public float DistanceTop { get; set; }
    }
}
