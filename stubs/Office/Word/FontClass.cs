// Stand-in for the font of a selection: the switches the add-ins set.
namespace Microsoft.Office.Interop.Word
{
    public class FontClass : Font
    {
        public int Hidden { get; set; }
        public int Bold { get; set; }
    }
}
