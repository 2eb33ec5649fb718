// Stand-in for VSTO's designer-ribbon interface: what the host asks of a ribbon object.
namespace Microsoft.Office.Tools.Ribbon
{
    public interface IRibbonExtension
    {
        string RibbonType { get; set; }
    }
}
