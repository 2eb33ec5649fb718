// Stand-in for VSTO's ribbon control id: custom or one of Office's own (e.g. "TabHome").
namespace Microsoft.Office.Tools.Ribbon
{
    public class RibbonControlId
    {
        public RibbonControlIdType ControlIdType { get; set; }
        public string OfficeId { get; set; }
    }
}
