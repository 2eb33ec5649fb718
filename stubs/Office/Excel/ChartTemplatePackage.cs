/*
 * Write maps the chart type through Types to a DrawingML plot element and fills it with each
 * series' name, fill, markers, data labels and literal caches, then axes paired through axId and
 * crossAx, the title and the legend; it zips that part with its content types and relationships,
 * replacing any existing file. Apply finds the chart part through its content-type override, maps
 * the plot's element, barDir, grouping and markers back to a chart type, and copies title, legend,
 * axis and series formats onto the chart. Manual places are saved as fractions of the ChartArea
 * size and scaled back on reading.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Xml.Linq;
using Microsoft.Office.Core;

// Part of the chart stand-in (see Chart): writes a chart as a chart template package (.crtx: a zip
// of [Content_Types].xml, _rels/.rels and the DrawingML part chart/chart.xml) and applies such a
// package to a chart - its type, title, legend, axis titles, fonts, series fills and data labels.
// The chart's data stays its own.
namespace Microsoft.Office.Interop.Excel
{
    internal static class ChartTemplatePackage
    {
        private static readonly XNamespace C = "http://schemas.openxmlformats.org/drawingml/2006/chart";
        private static readonly XNamespace A = "http://schemas.openxmlformats.org/drawingml/2006/main";
        private const string ChartContentType = "application/vnd.openxmlformats-officedocument.drawingml.chart+xml";

        // Each chart type the stand-in draws: its plot element, bar direction and grouping.
        private static readonly Dictionary<XlChartType, string[]> Types = new Dictionary<XlChartType, string[]>
        {
            { XlChartType.xlColumnClustered, new[] { "barChart", "col", "clustered" } },
            { XlChartType.xlColumnStacked, new[] { "barChart", "col", "stacked" } },
            { XlChartType.xlColumnStacked100, new[] { "barChart", "col", "percentStacked" } },
            { XlChartType.xlBarClustered, new[] { "barChart", "bar", "clustered" } },
            { XlChartType.xlBarStacked, new[] { "barChart", "bar", "stacked" } },
            { XlChartType.xlBarStacked100, new[] { "barChart", "bar", "percentStacked" } },
            { XlChartType.xlLine, new[] { "lineChart", null, "standard" } },
            { XlChartType.xlLineMarkers, new[] { "lineChart", null, "standard", "marker" } },
            { XlChartType.xlArea, new[] { "areaChart", null, "standard" } },
            { XlChartType.xlPie, new[] { "pieChart", null, null } },
            { XlChartType.xlDoughnut, new[] { "doughnutChart", null, null } },
            { XlChartType.xlXYScatter, new[] { "scatterChart", null, null } }
        };

        private static readonly Dictionary<XlLegendPosition, string> LegendPositions = new Dictionary<XlLegendPosition, string>
        {
            { XlLegendPosition.xlLegendPositionBottom, "b" }, { XlLegendPosition.xlLegendPositionLeft, "l" },
            { XlLegendPosition.xlLegendPositionRight, "r" }, { XlLegendPosition.xlLegendPositionTop, "t" }
        };

        private static readonly Dictionary<XlDataLabelPosition, string> LabelPositions = new Dictionary<XlDataLabelPosition, string>
        {
            { XlDataLabelPosition.xlLabelPositionCenter, "ctr" }, { XlDataLabelPosition.xlLabelPositionInsideEnd, "inEnd" },
            { XlDataLabelPosition.xlLabelPositionInsideBase, "inBase" }, { XlDataLabelPosition.xlLabelPositionOutsideEnd, "outEnd" }
        };

        internal static bool IsBar(XlChartType type)
        {
            string[] t;
            return Types.TryGetValue(type, out t) ? t[1] == "bar" : type.ToString().Contains("Bar") && type != XlChartType.xlBarOfPie;
        }

        internal static bool HasAxes(XlChartType type)
        {
            return type != XlChartType.xlPie && type != XlChartType.xlDoughnut && type != XlChartType.xlBarOfPie;
        }

        /// <summary>
        /// A workbook of one sheet, for a chart's data.
        /// </summary>
        internal static object NewWorkbook()
        {
            return new Application().Workbooks.Add();
        }

        private static string Num(float f) { return f.ToString("0.####", CultureInfo.InvariantCulture); }
        private static XElement Val(string name, object value) { return new XElement(C + name, new XAttribute("val", value)); }

        private static XElement TextProperties(ChartFont font)
        {
            return new XElement(C + "txPr", new XElement(A + "bodyPr"), new XElement(A + "lstStyle"),
                new XElement(A + "p", new XElement(A + "pPr", RunProperties("defRPr", font)), new XElement(A + "endParaRPr", new XAttribute("lang", "en-US"))));
        }

        private static XElement RunProperties(string name, ChartFont font)
        {
            return new XElement(A + name, new XAttribute("sz", (int)Math.Round(font.Size * 100)), new XAttribute("b", font.Bold ? 1 : 0));
        }

        // A title with its text and font, and its place when set by hand (as fractions of the chart).
        private static XElement Title(ChartElement element, string text, Chart chart)
        {
            return new XElement(C + "title",
                new XElement(C + "tx", new XElement(C + "rich", new XElement(A + "bodyPr"), new XElement(A + "lstStyle"),
                    new XElement(A + "p", new XElement(A + "pPr", RunProperties("defRPr", element.Font)),
                        new XElement(A + "r", RunProperties("rPr", element.Font), new XElement(A + "t", text))))),
                Layout(element, chart), Val("overlay", element.IncludeInLayout ? 0 : 1));
        }

        private static XElement Layout(ChartElement element, Chart chart)
        {
            if (element.Position == XlChartElementPosition.xlChartElementPositionAutomatic) return new XElement(C + "layout");
            return new XElement(C + "layout", new XElement(C + "manualLayout", Val("xMode", "edge"), Val("yMode", "edge"),
                Val("x", Num(element.Left / chart.ChartArea.Width)), Val("y", Num(element.Top / chart.ChartArea.Height))));
        }

        private static XElement Cache(string name, object[] points, bool numbers)
        {
            return new XElement(C + name, new XElement(C + (numbers ? "numLit" : "strLit"), Val("ptCount", points.Length),
                points.Select((p, i) => new XElement(C + "pt", new XAttribute("idx", i), new XElement(C + "v", Convert.ToString(p, CultureInfo.InvariantCulture))))));
        }

        internal static void Write(Chart chart, string fileName)
        {
            string[] type;
            // Excel saves a template of any chart type, but this stub throws NotSupportedException
            // for types missing from Types, such as radar or 3-D charts.
            if (!Types.TryGetValue(chart.ChartType, out type)) throw new NotSupportedException("The stand-in draws no " + chart.ChartType + " charts.");
            var plot = new XElement(C + type[0]);
            if (type[1] != null) plot.Add(Val("barDir", type[1]));
            if (type[2] != null) plot.Add(Val("grouping", type[2]));
            plot.Add(Val("varyColors", 0));
            int index = 0;
            foreach (Series series in chart.SeriesCollection())
            {
                var ser = new XElement(C + "ser", Val("idx", index), Val("order", index), new XElement(C + "tx", new XElement(C + "v", series.Name)),
                    new XElement(C + "spPr", new XElement(A + "solidFill", new XElement(A + "srgbClr", new XAttribute("val", Hex(series.Format.Fill.ForeColor.RGB))))));
                if (type[0] == "lineChart") ser.Add(new XElement(C + "marker", Val("symbol", type.Length > 3 ? "auto" : "none")));
                if (series.HasDataLabels)
                {
                    var labels = series.DataLabels();
                    ser.Add(new XElement(C + "dLbls", TextProperties(labels.Font), Val("dLblPos", LabelPositions[labels.Position]),
                        Val("showLegendKey", 0), Val("showVal", labels.ShowValue ? 1 : 0)));
                }
                ser.Add(Cache(type[0] == "scatterChart" ? "xVal" : "cat", series.XValues, false), Cache(type[0] == "scatterChart" ? "yVal" : "val", series.Values, true));
                plot.Add(ser);
                index++;
            }
            var plotArea = new XElement(C + "plotArea", new XElement(C + "layout"), plot);
            int id = 1;
            foreach (var axis in chart.AxisList)
            {
                plot.Add(Val("axId", id));
                var ax = new XElement(C + (axis.Type == XlAxisType.xlCategory && type[0] != "scatterChart" ? "catAx" : "valAx"), Val("axId", id),
                    new XElement(C + "scaling", Val("orientation", "minMax")), Val("delete", 0), Val("axPos", axis.Horizontal ? "b" : "l"));
                if (axis.HasTitle) ax.Add(Title(axis.AxisTitle, axis.AxisTitle.Text, chart));
                ax.Add(TextProperties(axis.TickLabels.Font), Val("crossAx", id == 1 ? 2 : 1));
                plotArea.Add(ax);
                id++;
            }
            var chartElement = new XElement(C + "chart");
            if (chart.HasTitle) chartElement.Add(Title(chart.ChartTitle, chart.ChartTitle.Text, chart));
            chartElement.Add(Val("autoTitleDeleted", chart.HasTitle ? 0 : 1), plotArea);
            if (chart.HasLegend)
                chartElement.Add(new XElement(C + "legend", Val("legendPos", LegendPositions[chart.Legend.Position]), Layout(chart.Legend, chart),
                    Val("overlay", chart.Legend.IncludeInLayout ? 0 : 1), TextProperties(chart.Legend.Font)));
            chartElement.Add(Val("plotVisOnly", 1));
            var chartSpace = new XDocument(new XElement(C + "chartSpace", new XAttribute(XNamespace.Xmlns + "c", C), new XAttribute(XNamespace.Xmlns + "a", A), chartElement));

            XNamespace types = "http://schemas.openxmlformats.org/package/2006/content-types";
            XNamespace rels = "http://schemas.openxmlformats.org/package/2006/relationships";
            var contentTypes = new XDocument(new XElement(types + "Types",
                new XElement(types + "Default", new XAttribute("Extension", "rels"), new XAttribute("ContentType", "application/vnd.openxmlformats-package.relationships+xml")),
                new XElement(types + "Default", new XAttribute("Extension", "xml"), new XAttribute("ContentType", "application/xml")),
                new XElement(types + "Override", new XAttribute("PartName", "/chart/chart.xml"), new XAttribute("ContentType", ChartContentType))));
            var relationships = new XDocument(new XElement(rels + "Relationships", new XElement(rels + "Relationship", new XAttribute("Id", "rId1"),
                new XAttribute("Type", "http://schemas.openxmlformats.org/officeDocument/2006/relationships/officeDocument"), new XAttribute("Target", "chart/chart.xml"))));

            if (File.Exists(fileName)) File.Delete(fileName);
            using (var zip = ZipFile.Open(fileName, ZipArchiveMode.Create))
            {
                foreach (var part in new[] { Tuple.Create("[Content_Types].xml", contentTypes), Tuple.Create("_rels/.rels", relationships), Tuple.Create("chart/chart.xml", chartSpace) })
                    using (var stream = zip.CreateEntry(part.Item1).Open())
                        part.Item2.Save(stream);
            }
        }

        private static string Hex(int rgb)
        {
            return (rgb & 0xFF).ToString("X2") + ((rgb >> 8) & 0xFF).ToString("X2") + ((rgb >> 16) & 0xFF).ToString("X2");
        }

        private static XElement Child(XElement parent, string name) { return parent == null ? null : parent.Element(C + name); }
        private static string ValueOf(XElement parent, string name) { var e = Child(parent, name); return e == null ? null : (string)e.Attribute("val"); }

        private static void ReadFont(XElement parent, ChartFont font)
        {
            var props = parent == null ? null : parent.Descendants(A + "defRPr").FirstOrDefault();
            if (props == null) return;
            if (props.Attribute("sz") != null) font.Size = int.Parse(props.Attribute("sz").Value) / 100f;
            if (props.Attribute("b") != null) font.Bold = props.Attribute("b").Value == "1" || props.Attribute("b").Value == "true";
        }

        private static void ReadPlace(XElement parent, ChartElement element, Chart chart)
        {
            element.Position = XlChartElementPosition.xlChartElementPositionAutomatic;
            var manual = Child(Child(parent, "layout"), "manualLayout");
            if (manual != null)
            {
                element.Left = float.Parse(ValueOf(manual, "x"), CultureInfo.InvariantCulture) * chart.ChartArea.Width;
                element.Top = float.Parse(ValueOf(manual, "y"), CultureInfo.InvariantCulture) * chart.ChartArea.Height;
            }
            element.IncludeInLayout = ValueOf(parent, "overlay") != "1";
        }

        private static string TitleText(XElement title)
        {
            var runs = title.Descendants(A + "t").Select(t => t.Value).ToList();
            return runs.Count > 0 ? string.Concat(runs) : null;
        }

        internal static void Apply(Chart chart, string fileName)
        {
            XDocument chartSpace;
            using (var zip = ZipFile.OpenRead(fileName))
            {
                var contentTypes = XDocument.Load(zip.GetEntry("[Content_Types].xml").Open());
                var partName = contentTypes.Root.Elements().Where(e => (string)e.Attribute("ContentType") == ChartContentType)
                    .Select(e => ((string)e.Attribute("PartName")).TrimStart('/')).First();
                chartSpace = XDocument.Load(zip.Entries.First(e => e.FullName.Replace('\\', '/') == partName).Open());
            }
            var chartElement = chartSpace.Root.Element(C + "chart");
            var plotArea = chartElement.Element(C + "plotArea");
            // Only the first known plot element is read, so a template that mixes chart types
            // gives the chart a single type, whereas Excel keeps a combination template's type for
            // each series.
            var plot = plotArea.Elements().First(e => Types.Values.Any(t => t[0] == e.Name.LocalName));
            var barDir = ValueOf(plot, "barDir");
            var grouping = ValueOf(plot, "grouping");
            bool markers = plot.Descendants(C + "marker").Any(m => ValueOf(m, "symbol") != "none");
            chart.ChartType = Types.First(t => t.Value[0] == plot.Name.LocalName && (t.Value[1] == null || t.Value[1] == barDir)
                && (t.Value[2] == null || t.Value[2] == grouping || grouping == null) && (t.Value[0] != "lineChart" || (t.Value.Length > 3) == markers)).Key;

            var title = chartElement.Element(C + "title");
            chart.HasTitle = title != null && ValueOf(chartElement, "autoTitleDeleted") != "1";
            if (title != null)
            {
                chart.ChartTitle.Text = TitleText(title) ?? chart.ChartTitle.Text;
                ReadFont(title, chart.ChartTitle.Font);
                ReadPlace(title, chart.ChartTitle, chart);
            }

            var legend = chartElement.Element(C + "legend");
            chart.HasLegend = legend != null;
            if (legend != null)
            {
                chart.Legend.Position = LegendPositions.First(p => p.Value == ValueOf(legend, "legendPos")).Key;
                ReadFont(legend, chart.Legend.Font);
                ReadPlace(legend, chart.Legend, chart);
            }

            var axes = plotArea.Elements().Where(e => e.Name == C + "catAx" || e.Name == C + "valAx").ToList();
            foreach (var axis in chart.AxisList)
            {
                var ax = axes.FirstOrDefault(e => (ValueOf(e, "axPos") == "b") == axis.Horizontal);
                if (ax == null) continue;
                var axisTitle = ax.Element(C + "title");
                axis.HasTitle = axisTitle != null;
                if (axisTitle != null)
                {
                    axis.AxisTitle.Text = TitleText(axisTitle) ?? axis.AxisTitle.Text;
                    ReadFont(axisTitle, axis.AxisTitle.Font);
                    ReadPlace(axisTitle, axis.AxisTitle, chart);
                }
                ReadFont(ax.Element(C + "txPr"), axis.TickLabels.Font);
            }

            // Formats go to the chart's series in turn; series beyond the template's keep theirs.
            var templateSeries = plot.Elements(C + "ser").ToList();
            var seriesList = chart.SeriesCollection().Cast<Series>().ToList();
            for (int i = 0; i < seriesList.Count && i < templateSeries.Count; i++)
            {
                var fill = templateSeries[i].Element(C + "spPr")?.Element(A + "solidFill")?.Element(A + "srgbClr");
                if (fill != null)
                {
                    int rgb = int.Parse((string)fill.Attribute("val"), NumberStyles.HexNumber);
                    seriesList[i].Format.Fill.ForeColor.RGB = ((rgb & 0xFF) << 16) | (rgb & 0xFF00) | (rgb >> 16);
                }
                var labels = templateSeries[i].Element(C + "dLbls");
                seriesList[i].HasDataLabels = labels != null && ValueOf(labels, "delete") != "1";
                if (seriesList[i].HasDataLabels)
                {
                    var dataLabels = seriesList[i].DataLabels();
                    var position = ValueOf(labels, "dLblPos");
                    if (position != null) dataLabels.Position = LabelPositions.First(p => p.Value == position).Key;
                    dataLabels.ShowValue = ValueOf(labels, "showVal") != "0";
                    ReadFont(labels, dataLabels.Font);
                }
            }
        }
    }
}
