// Stand-in for a picture's format: how much is cropped from each side, and its crop frame.

namespace Microsoft.Office.Core
{
    public class PictureFormatClass : PictureFormat
    {
        internal PictureFormatClass(ISized shape) { Crop = new CropClass(shape); }

        public float CropLeft { get; set; }
        public float CropTop { get; set; }
        public float CropRight { get; set; }
        public float CropBottom { get; set; }
        public Crop Crop { get; }
    }
}
