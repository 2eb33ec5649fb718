using Microsoft.Office.Tools;
using Microsoft.Office.Tools.Ribbon;

namespace BRINENOR.Addins.PresentationEngine
{
    /// <summary>
    /// What VSTO generates for an add-in: the running add-in, its factory and its designer ribbons.
    /// </summary>
    internal sealed partial class Globals
    {
        private Globals()
        {
        }

        internal static ThisAddIn ThisAddIn { get; set; }

        internal static Factory Factory { get; set; }

        internal static ThisRibbonCollection Ribbons
        {
            get { return new ThisRibbonCollection(Factory.GetRibbonFactory()); }
        }
    }

    internal sealed partial class ThisRibbonCollection : RibbonCollectionBase
    {
        internal ThisRibbonCollection(RibbonFactory factory)
            : base(factory)
        {
        }
    }
}
