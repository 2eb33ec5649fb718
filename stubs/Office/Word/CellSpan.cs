// Stand-in's table cell: its place in the text and its size and padding (points).
namespace Microsoft.Office.Interop.Word
{
    public class CellSpan : Span
    {
        public float Width { get; set; } = 72;
        public float Height { get; set; } = 14;
        public WdRowHeightRule HeightRule { get; set; } = WdRowHeightRule.wdRowHeightAuto;
        public float TopPadding { get; set; }
        public float BottomPadding { get; set; }
        public float LeftPadding { get; set; } = 5.4f;
        public float RightPadding { get; set; } = 5.4f;
    }
}
