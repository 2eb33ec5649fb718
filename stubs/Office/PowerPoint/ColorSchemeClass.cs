// Stand-in for a colour scheme, passed from masters to slides as a whole.

namespace Microsoft.Office.Interop.PowerPoint
{
    public class ColorSchemeClass : ColorScheme
    {
    }
}
