// Stand-in for DevExpress's MaskType: the kind of input mask of a text editor.
namespace DevExpress.XtraEditors.Mask
{
    public enum MaskType
    {
        None,
        RegEx
    }
}
