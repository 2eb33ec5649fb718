// Stand-in for DevExpress's LineLocation: where a label draws its line.
namespace DevExpress.XtraEditors
{
    public enum LineLocation
    {
        Default,
        Left,
        Right,
        Top,
        Bottom,
        Center
    }
}
