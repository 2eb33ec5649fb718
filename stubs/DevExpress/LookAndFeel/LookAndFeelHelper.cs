// Stand-in for DevExpress's LookAndFeelHelper: with no skins drawn, there is no look to refresh.
namespace DevExpress.LookAndFeel
{
    public static class LookAndFeelHelper
    {
        public static void ForceDefaultLookAndFeelChanged()
        {
        }
    }
}
