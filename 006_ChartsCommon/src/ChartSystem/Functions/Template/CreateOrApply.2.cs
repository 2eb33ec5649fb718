using System.Xml.XPath;

using Microsoft.Office.Core;
using Microsoft.Office.Interop.Excel;

using ChartsCommon.ChartSystem;
using ChartsCommon.ChartSystem.Formatting;
using ChartsCommon.RentaVan;

using OpenXMLChart = OpenXMLChart.OpenXMLChart;
using Series = ChartsCommon.ChartSystem.Series;

namespace ChartsCommon.ChartSystem.Functions.Template  {
    /// <summary>
    /// Create a new template or apply an existing template
    /// </summary>
    public partial class CreateOrApply : ICFunction {
    }
}
