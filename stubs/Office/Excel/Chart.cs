using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Microsoft.Office.Core;

// Stand-in for Excel's Chart (the interop type of the same name), which also serves as the chart
// of a PowerPoint or Word shape. It keeps the chart's elements in memory - type, title, legend,
// axes and their titles, series with fills and data labels, fonts - takes its series from its data
// workbook (ChartData), lays its elements out in its parent's frame, and saves and applies chart
// templates as real .crtx packages (ChartTemplatePackage).
namespace Microsoft.Office.Interop.Excel
{
    public class Chart
    {
        private readonly List<Series> _series = new List<Series>();
        private readonly Axis[] _axes;

        /// <param name="parent">The frame the chart is drawn in (a ChartObject or a shape): its
        /// Width and Height are the chart's, and it keeps the alternative text.</param>
        public Chart(object parent)
        {
            Parent = parent;
            ChartTitle = new ChartTitle(this);
            Legend = new Legend(this);
            PlotArea = new PlotArea(this);
            ChartArea = new ChartArea(this);
            ChartData = new ChartData(this);
            _axes = new[] { new Axis(this, XlAxisType.xlCategory), new Axis(this, XlAxisType.xlValue) };
        }

        public dynamic Parent { get; private set; }
        public XlChartType ChartType { get; set; } = XlChartType.xlColumnClustered;
        public bool HasTitle { get; set; }
        public ChartTitle ChartTitle { get; private set; }
        public bool HasLegend { get; set; } = true;
        public Legend Legend { get; private set; }
        public PlotArea PlotArea { get; private set; }
        public ChartArea ChartArea { get; private set; }
        public ChartData ChartData { get; private set; }

        /// <summary>
        /// Shapes drawn on the chart: the stand-in draws none.
        /// </summary>
        public List<object> Shapes { get; } = new List<object>();

        internal bool IsBar { get { return ChartTemplatePackage.IsBar(ChartType); } }
        internal Axis[] AxisList { get { return ChartTemplatePackage.HasAxes(ChartType) ? _axes : new Axis[0]; } }

        /// <summary>
        /// One axis by type and group, or all of them. Pie charts have none and the stand-in draws
        /// no secondary axes: asking for one fails as it does in Office.
        /// </summary>
        public object Axes(object type = null, object group = null)
        {
            if (type == null) return new Axes(AxisList);
            var axisType = (XlAxisType)System.Convert.ToInt32(type);
            var axisGroup = group == null ? XlAxisGroup.xlPrimary : (XlAxisGroup)System.Convert.ToInt32(group);
            var axis = AxisList.FirstOrDefault(a => a.Type == axisType && axisGroup == XlAxisGroup.xlPrimary);
            if (axis == null) throw new COMException("The chart has no such axis.");
            return axis;
        }

        /// <summary>
        /// The series as the data workbook holds them now; a series keeps its formatting while its
        /// column stays.
        /// </summary>
        public SeriesCollection SeriesCollection()
        {
            var data = ChartData.Read();
            while (_series.Count > data.Count) _series.RemoveAt(_series.Count - 1);
            while (_series.Count < data.Count) _series.Add(new Series(_series.Count));
            for (int i = 0; i < data.Count; i++)
            {
                _series[i].Name = data[i].Item1;
                _series[i].XValues = data[i].Item2;
                _series[i].Values = data[i].Item3;
            }
            return new SeriesCollection(_series);
        }

        public void SaveChartTemplate(string fileName)
        {
            ChartTemplatePackage.Write(this, fileName);
        }

        public void ApplyChartTemplate(string fileName)
        {
            ChartTemplatePackage.Apply(this, fileName);
        }
    }
}
