// Part of the chart stand-in (see Chart): Excel's TickLabels, the labels along an axis.
namespace Microsoft.Office.Interop.Excel
{
    public class TickLabels
    {
        public ChartFont Font { get; } = new ChartFont(9, false);
    }
}
