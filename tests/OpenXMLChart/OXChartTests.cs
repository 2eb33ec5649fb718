/*
 * Tests the OXChart operations on charts written to temp folders in unpacked form: a content-types
 * file plus charts/chart1.xml. Each test parses a target folder, links a template chart through
 * Link when the operation needs one, runs one named operation and saves. It then reads chart1.xml
 * back with XDocument to check both the elements that changed and the ones left alone.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using OpenXMLChart;
using Xunit;

namespace Tests.OpenXMLChart
{
    public class OXChartTests
    {
        /// <summary>
        /// The chart and drawing namespaces, used both in the XML written out and in the queries
        /// that read it back.
        /// </summary>
        static readonly XNamespace C = "http://schemas.openxmlformats.org/drawingml/2006/chart", A = "http://schemas.openxmlformats.org/drawingml/2006/main";

        /// <summary>Writes an unpacked chart (content types and chart part) as the add-in keeps it in a work folder.</summary>
        static string WriteChart(string title, params string[] colours)
        {
            string folder = Path.Combine(Path.GetTempPath(), "oxchart-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(folder, "charts"));
            File.WriteAllText(Path.Combine(folder, "[Content_Types].xml"),
                "<Types xmlns='http://schemas.openxmlformats.org/package/2006/content-types'><Override PartName='/charts/chart1.xml' " +
                "ContentType='application/vnd.openxmlformats-officedocument.drawingml.chart+xml'/></Types>");
            // Each colour becomes one series with its index, a solid fill of that colour and a
            // black outline.
            string series = string.Concat(colours.Select((colour, i) =>
                $"<c:ser><c:idx val='{i}'/><c:spPr><a:solidFill><a:srgbClr val='{colour}'/></a:solidFill><a:ln><a:solidFill><a:srgbClr val='000000'/></a:solidFill></a:ln></c:spPr></c:ser>"));
            File.WriteAllText(Path.Combine(folder, "charts", "chart1.xml"),
                $"<c:chartSpace xmlns:c='{C}' xmlns:a='{A}'><c:chart><c:title><c:tx><c:rich><a:p><a:r><a:t>{title}</a:t></a:r></a:p></c:rich></c:tx></c:title>" +
                $"<c:plotArea><c:barChart><c:barDir val='bar'/>{series}</c:barChart></c:plotArea></c:chart></c:chartSpace>");
            return folder;
        }

        static XDocument Saved(string folder) => XDocument.Load(Path.Combine(folder, "charts", "chart1.xml"));

        [Fact]
        public void Series_color_fill_gives_the_series_the_source_colours_in_order()
        {
            // Three series on the target against two template colours.
            string target = WriteChart("Sales", "111111", "222222", "333333");
            var chart = OXChart.Parse(target, false);
            chart.Link = OXChart.Parse(WriteChart("Template", "AA0000", "00AA00"), false);
            chart.Execute("series_color_fill");
            chart.Save();

            var fills = Saved(target).Descendants(C + "ser").Select(s => s.Element(C + "spPr")).ToArray();
            // The template's colours go to the first two series in order, and the third keeps its
            // own. Only the recoloured series lose their outline.
            Assert.Equal(new[] { "AA0000", "00AA00", "333333" }, fills.Select(f => f.Element(A + "solidFill").Element(A + "srgbClr").Attribute("val").Value));
            Assert.Null(fills[0].Element(A + "ln"));
            Assert.NotNull(fills[2].Element(A + "ln"));
        }

        [Fact]
        public void Series_color_fill_colours_a_pie_of_more_than_twenty_slices()
        {
            string target = WriteChart("Shares", "111111");
            string chartPath = Path.Combine(target, "charts", "chart1.xml");
            // Twenty-one data points, all of one colour, to be placed in the single series just
            // after its index.
            string slices = string.Concat(Enumerable.Range(0, 21).Select(i =>
                $"<c:dPt><c:idx val='{i}'/><c:spPr><a:solidFill><a:srgbClr val='111111'/></a:solidFill></c:spPr></c:dPt>"));
            // Rewrites the bar chart as a pie, dropping the barDir element. The points go in after
            // idx 0, which appears once because there is only one series.
            File.WriteAllText(chartPath, File.ReadAllText(chartPath).Replace("<c:barChart><c:barDir val='bar'/>", "<c:pieChart>")
                .Replace("<c:idx val='0'/>", "<c:idx val='0'/>" + slices).Replace("</c:barChart>", "</c:pieChart>"));
            var chart = OXChart.Parse(target, false);
            chart.Link = OXChart.Parse(WriteChart("Template", "AA0000", "00AA00"), false);
            chart.Execute("series_color_fill");
            chart.Save();

            var fills = Saved(target).Descendants(C + "dPt").Select(d => d.Element(C + "spPr").Element(A + "solidFill").Element(A + "srgbClr").Attribute("val").Value).ToArray();
            // The two template colours go to the first two slices. All 21 points remain, and the
            // rest keep their colour.
            Assert.Equal(new[] { "AA0000", "00AA00", "111111" }, fills.Take(3));
            Assert.Equal(21, fills.Length);
        }

        [Fact]
        public void Copy_from_EX_replaces_the_matched_elements_with_the_linked_charts()
        {
            string target = WriteChart("Sales", "111111");
            var chart = OXChart.Parse(target, false);
            chart.Link = OXChart.Parse(WriteChart("Template", "AA0000"), false);
            // The arguments are the document type and an XPath that uses the c prefix for the
            // chart namespace. The matched title is replaced by the template's.
            chart.ExecuteExtended("copy_from_EX", new object[] { DocumentTypes.Chart, "//c:title" });
            chart.Save();

            Assert.Equal("Template", Saved(target).Descendants(A + "t").Single().Value);
            // Only the title changes; the target's series colour stays.
            Assert.Equal("111111", Saved(target).Descendants(A + "srgbClr").First().Attribute("val").Value);
        }

        [Fact]
        public void Set_value_EX_sets_an_existing_attribute_of_the_matched_elements()
        {
            string target = WriteChart("Sales", "111111");
            var chart = OXChart.Parse(target, false);
            // The arguments are the document type, the XPath, the attribute name and the new
            // value. The bar direction's val becomes "col".
            chart.ExecuteExtended("set_value_EX", new object[] { DocumentTypes.Chart, "//c:barDir", "val", "col" });
            chart.Save();

            Assert.Equal("col", Saved(target).Descendants(C + "barDir").Single().Attribute("val").Value);
        }
    }
}
