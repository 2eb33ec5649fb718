// Stand-in for Office's FillFormat (the interop type of the same name): a solid fill.
namespace Microsoft.Office.Core
{
    public class FillFormat
    {
        public ColorFormat ForeColor { get; set; }
    }
}
