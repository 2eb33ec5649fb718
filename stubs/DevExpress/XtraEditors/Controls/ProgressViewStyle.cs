// Stand-in for DevExpress's ProgressViewStyle: how a progress bar paints its fill.
namespace DevExpress.XtraEditors.Controls
{
    public enum ProgressViewStyle
    {
        Broken,
        Solid
    }
}
