// Stand-in for Excel's Font (the interop type of the same name): the size, weight and face of a
// piece of chart text.
namespace Microsoft.Office.Interop.Excel
{
    public class Font
    {
        public Font(float size, bool bold)
        {
            Size = size;
            Bold = bold;
        }

        public float Size { get; set; }
        public bool Bold { get; set; }
        public string Name { get; set; } = "Calibri";
    }
}
