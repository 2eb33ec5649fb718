// Stand-in for a design (theme) of a presentation: its name and its slide master.

namespace Microsoft.Office.Interop.PowerPoint
{
    public class DesignClass : Design
    {
        internal PresentationClass Presentation;

        internal DesignClass(PresentationClass presentation, string name)
        {
            Presentation = presentation;
            Name = name;
        }

        public string Name { get; set; }
        public Master SlideMaster { get; } = new MasterClass();

        public void Delete() => ((DesignsClass)Presentation.Designs).List.Remove(this);
    }
}
