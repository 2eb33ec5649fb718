// Stand-in for DevExpress's UserLookAndFeel: the skin a control asks for (skins are not drawn here).
namespace DevExpress.LookAndFeel
{
    public class UserLookAndFeel
    {
        public string SkinName { get; set; }
        public bool UseDefaultLookAndFeel { get; set; } = true;

        /// <summary>The look in force: with no shared default here, the control's own.</summary>
        public UserLookAndFeel ActiveLookAndFeel { get { return this; } }
    }
}
