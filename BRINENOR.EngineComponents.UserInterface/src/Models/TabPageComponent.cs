using DevExpress.XtraTab;
using BRINENOR.EngineComponents.ObjectShopper.Forms;

namespace BRINENOR.EngineComponents.UserInterface.Models
{
    /// <summary>
    /// A tab page of the navigation pane with the preview control it hosts; Existed tells whether
    /// the page was there before it was asked for.
    /// </summary>
    public class TabPageComponent
    {
        public XtraTabPage XtraTabPage { get; set; }

        public PreviewIconsUserControl PreviewControl { get; set; }

        public bool Existed { get; set; }
    }
}
