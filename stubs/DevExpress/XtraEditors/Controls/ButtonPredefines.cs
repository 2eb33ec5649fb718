// Stand-in for DevExpress's ButtonPredefines.
namespace DevExpress.XtraEditors.Controls
{
    public enum ButtonPredefines
    {
        Combo,
        Ellipsis,
        Close
    }
}
