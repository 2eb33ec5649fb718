// Stand-in for a slide master: its layouts (the usual four to begin with), headers and footers, colour scheme.
using System.Collections.Generic;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class MasterClass : Master
    {
        internal readonly List<CustomLayoutClass> Layouts = new List<CustomLayoutClass>();

        internal MasterClass(Design design, string name)
        {
            Design = design;
            Name = name;
            Shapes = new ShapesClass(this);
            foreach (var layout in new[] { "Title Slide", "Title and Content", "Title Only", "Blank" })
                Layouts.Add(new CustomLayoutClass(this, layout));
        }

        public string Name { get; set; }
        public Design Design { get; }
        public CustomLayouts CustomLayouts => new CustomLayoutsClass(this);
        public HeadersFooters HeadersFooters { get; } = new HeadersFootersClass();
        public ColorScheme ColorScheme { get; set; } = new ColorSchemeClass();
        public Shapes Shapes { get; }
    }
}
