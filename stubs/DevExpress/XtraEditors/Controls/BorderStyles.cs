// Stand-in for DevExpress's BorderStyles: the border kinds an editor's Properties.BorderStyle takes.
namespace DevExpress.XtraEditors.Controls
{
    public enum BorderStyles
    {
        Default,
        NoBorder,
        Simple,
        UltraFlat
    }
}
