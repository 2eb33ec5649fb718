// Stand-in for the place and size a shape shares with its picture format and crop (not an Office type).

namespace Microsoft.Office.Core
{
    internal interface ISized
    {
        float Left { get; set; }
        float Top { get; set; }
        float Width { get; set; }
        float Height { get; set; }
    }
}
