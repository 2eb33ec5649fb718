// Stand-in for Excel's Font (the interop type Font; named apart from the spreadsheet package's Font): the size and weight of a
// piece of chart text.
namespace Microsoft.Office.Interop.Excel
{
    public class ChartFont
    {
        public ChartFont(float size, bool bold)
        {
            Size = size;
            Bold = bold;
        }

        public float Size { get; set; }
        public bool Bold { get; set; }
    }
}
