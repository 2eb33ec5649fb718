using Microsoft.Office.Core;

// Part of the chart stand-in (see Chart): Excel's DataLabels, the value labels of one series.
namespace Microsoft.Office.Interop.Excel
{
    public class DataLabels
    {
        public XlDataLabelPosition Position { get; set; } = XlDataLabelPosition.xlLabelPositionOutsideEnd;
        public bool ShowValue { get; set; } = true;
        public ChartFont Font { get; } = new ChartFont(9, false);
    }
}
