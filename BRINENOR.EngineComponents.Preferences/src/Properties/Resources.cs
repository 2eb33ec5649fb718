/*
 * Creates one ResourceManager over the assembly's Resources resources on first use and reads the
 * help image from it.
 */
namespace BRINENOR.EngineComponents.Preferences.Properties
{
    using System.Drawing;
    using System.Resources;

    /// <summary>The images of Properties/Resources.resx.</summary>
    internal static class Resources
    {
        private static ResourceManager resourceManager;

        internal static ResourceManager ResourceManager
        {
            get
            {
                return resourceManager ?? (resourceManager = new ResourceManager("BRINENOR.EngineComponents.Preferences.Properties.Resources", typeof(Resources).Assembly));
            }
        }

        internal static Bitmap help
        {
            // GetObject returns null for a missing name, and the cast then yields null.
            get { return (Bitmap)ResourceManager.GetObject("help"); }
        }
    }
}
