// Stand-in for DevExpress's DefaultBoolean: a three-state switch whose Default leaves the control's own choice.
namespace DevExpress.Utils
{
    public enum DefaultBoolean
    {
        True,
        False,
        Default
    }
}
