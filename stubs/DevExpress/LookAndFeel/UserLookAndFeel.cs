// Stand-in for DevExpress's UserLookAndFeel: the skin a control asks for (skins are not drawn here).
namespace DevExpress.LookAndFeel
{
    public class UserLookAndFeel
    {
        public string SkinName { get; set; }
        public bool UseDefaultLookAndFeel { get; set; } = true;
    }
}
