// Stand-in for VSTO's designer ribbon button.
namespace Microsoft.Office.Tools.Ribbon
{
    public class RibbonButton : RibbonControl
    {
    }
}
