// Stand-in for a slide layout of a master.
namespace Microsoft.Office.Interop.PowerPoint
{
    public class CustomLayoutClass : CustomLayout
    {
        private readonly MasterClass _master;

        internal CustomLayoutClass(MasterClass master, string name)
        {
            _master = master;
            Name = name;
            Shapes = new ShapesClass(this);
        }

        public string Name { get; set; }
        public int Index => _master.Layouts.IndexOf(this) + 1;
        public Shapes Shapes { get; }
    }
}
