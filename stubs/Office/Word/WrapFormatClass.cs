// Stand-in for how text wraps around a floating shape.
namespace Microsoft.Office.Interop.Word
{
    public class WrapFormatClass : WrapFormat
    {
        public WdWrapType Type { get; set; } = WdWrapType.wdWrapSquare;
        public int AllowOverlap { get; set; } = -1;
        public WdWrapSideType Side { get; set; } = WdWrapSideType.wdWrapBoth;
        public float DistanceTop { get; set; }
        public float DistanceBottom { get; set; }
        public float DistanceLeft { get; set; } = 9;
        public float DistanceRight { get; set; } = 9;
    }
}
