// Stand-in for a design (theme) of a presentation, with its slide master.
namespace Microsoft.Office.Interop.PowerPoint
{
    public class DesignClass : Design
    {
        private readonly PresentationClass _presentation;

        internal DesignClass(PresentationClass presentation, string name)
        {
            _presentation = presentation;
            Name = name;
            SlideMaster = new MasterClass(this, name);
        }

        public string Name { get; set; }
        public int Index => _presentation.DesignList.IndexOf(this) + 1;
        public Master SlideMaster { get; }

        public void Delete() => _presentation.DesignList.Remove(this);
    }
}
