// Stand-in for a slide layout: its name, index and shapes.

namespace Microsoft.Office.Interop.PowerPoint
{
    public class CustomLayoutClass : CustomLayout
    {
        internal CustomLayoutClass(string name, int index)
        {
            Name = name;
            Index = index;
            Shapes = new ShapesClass(this);
        }

        public string Name { get; set; }
        public int Index { get; }
        public Shapes Shapes { get; }
    }
}
