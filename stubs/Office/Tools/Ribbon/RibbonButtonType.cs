// Stand-in for VSTO's split button kind.
namespace Microsoft.Office.Tools.Ribbon
{
    public enum RibbonButtonType
    {
        Button,
        ToggleButton
    }
}
