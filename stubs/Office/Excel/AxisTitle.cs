// Part of the chart stand-in (see Chart): Excel's AxisTitle, centred along its axis outside the
// plot (a vertical axis's title is turned upright) unless placed by hand.
namespace Microsoft.Office.Interop.Excel
{
    public class AxisTitle : ChartElement
    {
        private readonly Axis _axis;

        public AxisTitle(Chart chart, Axis axis) : base(chart, 10, true)
        {
            _axis = axis;
        }

        public string Text { get; set; } = "Axis Title";
        private float Length { get { return Text.Length * Font.Size * 0.55f + 10; } }
        private float Thickness { get { return Font.Size * 1.4f + 6; } }
        public override float Width { get { return _axis.Horizontal ? Length : Thickness; } }
        public override float Height { get { return _axis.Horizontal ? Thickness : Length; } }
        // IDispatch names are case-insensitive, and the add-in reads "height".
        public float height { get { return Height; } }

        protected override float AutoLeft
        {
            get { return _axis.Horizontal ? Chart.PlotArea.Left + (Chart.PlotArea.Width - Width) / 2 : Chart.PlotArea.Left - Width - 24; }
        }

        protected override float AutoTop
        {
            get { return _axis.Horizontal ? Chart.PlotArea.Top + Chart.PlotArea.Height + 18 : Chart.PlotArea.Top + (Chart.PlotArea.Height - Height) / 2; }
        }
    }
}
