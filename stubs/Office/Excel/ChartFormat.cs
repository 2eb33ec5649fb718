using Microsoft.Office.Core;

// Part of the chart stand-in (see Chart): Excel's ChartFormat, here the fill of a series.
namespace Microsoft.Office.Interop.Excel
{
    public class ChartFormat
    {
        public ChartFormat(int rgb)
        {
            Fill = new FillFormatClass();
            Fill.ForeColor.RGB = rgb;
        }

        public FillFormat Fill { get; private set; }
    }
}
