// Stand-in for DevExpress's SkinManager: skins are not drawn here, so enabling them changes nothing.
namespace DevExpress.Skins
{
    public static class SkinManager
    {
        public static void EnableFormSkins()
        {
        }
    }
}
