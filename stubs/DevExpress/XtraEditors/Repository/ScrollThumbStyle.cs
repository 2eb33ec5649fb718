// Stand-in for DevExpress's ScrollThumbStyle: the shape of a track bar's thumb (drawn one way here).
namespace DevExpress.XtraEditors.Repository
{
    public enum ScrollThumbStyle
    {
        Rectangle,
        ArrowDownRight
    }
}
