/*
 * Describes an output image by pixel size and file format, plus an aspect ratio, quality and
 * orientation that are set after construction.
 */
using System.Drawing;
using BRINENOR.EngineComponents.Configurations.Enums;

namespace BRINENOR.EngineComponents.ObjectShopper.Models
{
    public class Resolution
    {
        public Resolution(Size size, string fileFormat)
        {
            Size = size;
            FileFormat = fileFormat;
        }

        public AspectRatio AspectRatio { get; set; }
        public Quality Quality { get; set; }
        public Orientation Orientation { get; set; }
        public Size Size { get; set; }
        public string FileFormat { get; set; }

        /// <summary>
        /// Size is a struct, so the copy gets its own value; the file format string is shared.
        /// </summary>
        public Resolution Copy()
        {
            return new Resolution(Size, FileFormat)
            {
                AspectRatio = AspectRatio,
                Orientation = Orientation,
                Quality = Quality
            };            
        }
    }
}
