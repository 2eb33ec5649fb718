// Stand-in for VSTO's ribbon factory that designer code creates its controls with.
namespace Microsoft.Office.Tools.Ribbon
{
    public class RibbonFactory
    {
        /// <summary>The designer ribbons made with this factory, in the order they were made.</summary>
        internal readonly System.Collections.Generic.List<IRibbonExtension> Ribbons = new System.Collections.Generic.List<IRibbonExtension>();

        public RibbonTab CreateRibbonTab() => new RibbonTab();
        public RibbonGroup CreateRibbonGroup() => new RibbonGroup();
        public RibbonButton CreateRibbonButton() => new RibbonButton();
        public RibbonToggleButton CreateRibbonToggleButton() => new RibbonToggleButton();
        public RibbonSplitButton CreateRibbonSplitButton() => new RibbonSplitButton();
        public RibbonCheckBox CreateRibbonCheckBox() => new RibbonCheckBox();
    }
}
