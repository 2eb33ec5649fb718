/*
 * Carries the details of an image insert: path, a data string, DPI, width, height, an auto-crop
 * flag and the InsertType. Unlike DocumentEventArgs, it does not derive from EventArgs.
 */
using BRINENOR.EngineComponents.Configurations.Enums;

namespace BRINENOR.EngineComponents.ObjectShopper.Delegates 
{
    /// <summary>
    /// Class delegated to manage the image insert events.
    /// </summary>
    public class ImageEventArgs 
    {
        public InsertType InsertType { get; set; }
        public string FilePath { get; set; }
        public string Data { get; set; }
        public int DPI { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
        public bool IsAutoCrop { get; set; }
        
        public ImageEventArgs() 
        {
        }

        /// <summary>
        /// Data and IsAutoCrop are left at null and false. InsertType defaults to FileSystem when
        /// the caller omits it.
        /// </summary>
        public ImageEventArgs(string filePath, int width, int height, int dpi, InsertType insertType = InsertType.FileSystem)
        {
            this.FilePath = filePath;
            this.DPI = dpi;
            this.Width = width;
            this.Height = height;
            this.InsertType = insertType;
        }
    }
}
