// Stand-in for DevExpress's LabelLineOrientation.
namespace DevExpress.XtraEditors
{
    public enum LabelLineOrientation
    {
        Default,
        Horizontal,
        Vertical
    }
}
