// Stand-in for a colour scheme: the eight scheme colours (RGB).
namespace Microsoft.Office.Interop.PowerPoint
{
    public class ColorSchemeClass : ColorScheme
    {
        internal readonly int[] Colors = { 0xFFFFFF, 0x000000, 0x808080, 0x000000, 0xBBE0E3, 0x333399, 0x009999, 0x99CC00 };

        public int Count => Colors.Length;
    }
}
