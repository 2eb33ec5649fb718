/*
 * Fixed lowercase extension strings, without a leading dot, for JPEG and PNG files.
 */
namespace BRINENOR.EngineComponents.ObjectShopper.Models
{
    public static class FileFormat
    {
        public static string JPG
        {
            get { return "jpg"; }
        }

        public static string PNG
        {
            get { return "png"; }
        }
    }
}
