// Part of the chart stand-in (see Chart): Excel's ChartTitle, centred above the plot unless
// placed by hand.
namespace Microsoft.Office.Interop.Excel
{
    public class ChartTitle : ChartElement
    {
        public ChartTitle(Chart chart) : base(chart, 14, true)
        {
        }

        public string Text { get; set; } = "Chart Title";
        public override float Width { get { return Text.Length * Font.Size * 0.55f + 10; } }
        public override float Height { get { return Font.Size * 1.4f + 6; } }
        protected override float AutoLeft { get { return (Chart.ChartArea.Width - Width) / 2; } }
        protected override float AutoTop { get { return 4; } }
    }
}
