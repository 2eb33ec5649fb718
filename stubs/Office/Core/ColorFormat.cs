// Stand-in for Office's ColorFormat (the interop type of the same name): an RGB colour, red in the
// low byte.
namespace Microsoft.Office.Core
{
    public class ColorFormat
    {
        public int RGB { get; set; }
    }
}
