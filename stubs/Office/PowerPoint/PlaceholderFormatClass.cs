// Stand-in for a placeholder's kind (read from the .pptx placeholder type) and what it holds.
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class PlaceholderFormatClass : PlaceholderFormat
    {
        private static readonly Dictionary<string, PpPlaceholderType> Types = new Dictionary<string, PpPlaceholderType>(StringComparer.OrdinalIgnoreCase)
        {
            { "Title", PpPlaceholderType.ppPlaceholderTitle }, { "Body", PpPlaceholderType.ppPlaceholderBody },
            { "CenteredTitle", PpPlaceholderType.ppPlaceholderCenterTitle }, { "SubTitle", PpPlaceholderType.ppPlaceholderSubtitle },
            { "DateAndTime", PpPlaceholderType.ppPlaceholderDate }, { "SlideNumber", PpPlaceholderType.ppPlaceholderSlideNumber },
            { "Footer", PpPlaceholderType.ppPlaceholderFooter }, { "Header", PpPlaceholderType.ppPlaceholderHeader },
            { "Chart", PpPlaceholderType.ppPlaceholderChart }, { "Table", PpPlaceholderType.ppPlaceholderTable },
            { "Picture", PpPlaceholderType.ppPlaceholderPicture }, { "Media", PpPlaceholderType.ppPlaceholderMediaClip }
        };

        private readonly ShapeClass _shape;

        internal PlaceholderFormatClass(ShapeClass shape) { _shape = shape; }

        internal static string NameOf(PpPlaceholderType type) => Types.FirstOrDefault(t => t.Value == type).Key;

        /// <summary>A placeholder without a kind in the file is an object placeholder.</summary>
        public PpPlaceholderType Type => _shape.PlaceholderType != null && Types.TryGetValue(_shape.PlaceholderType, out var type) ? type : PpPlaceholderType.ppPlaceholderObject;

        public MsoShapeType ContainedType => _shape.PictureFile != null ? MsoShapeType.msoPicture : MsoShapeType.msoAutoShape;
    }
}
