// Stand-in for a placeholder's format: its kind and what it holds.
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class PlaceholderFormatClass : PlaceholderFormat
    {
        internal PlaceholderFormatClass(PpPlaceholderType type, MsoShapeType containedType)
        {
            Type = type;
            ContainedType = containedType;
        }

        public PpPlaceholderType Type { get; }
        public MsoShapeType ContainedType { get; }
    }
}
