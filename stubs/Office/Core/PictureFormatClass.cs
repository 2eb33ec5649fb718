// Stand-in for a picture's format: the crop from each side (points), and the same crop as picture and shape
// frames (Crop) - both views of one state; and whether the picture is in the crop tool.
namespace Microsoft.Office.Core
{
    public class PictureFormatClass : PictureFormat, Crop
    {
        private readonly System.Func<float> _width, _height;
        private readonly System.Action<float> _setWidth, _setHeight;

        /// <summary>width and height read the shape's current size; setWidth and setHeight (where given) resize its frame alone.</summary>
        public PictureFormatClass(System.Func<float> width, System.Func<float> height, System.Action<float> setWidth = null, System.Action<float> setHeight = null)
        {
            _width = width;
            _height = height;
            _setWidth = setWidth;
            _setHeight = setHeight;
        }

        /// <summary>Whether the picture is in the crop tool (its crop handles shown; Office's crop command turns it on and off).</summary>
        public bool InCropMode { get; internal set; }

        public float CropLeft { get; set; }
        public float CropRight { get; set; }
        public float CropTop { get; set; }
        public float CropBottom { get; set; }
        public Crop Crop => this;

        // The picture's full size is the shape plus what is cropped away; its offset is from the shape's centre.
        public float PictureWidth
        {
            get => _width() + CropLeft + CropRight;
            set { var extra = value - PictureWidth; CropLeft += extra / 2; CropRight += extra / 2; }
        }

        public float PictureHeight
        {
            get => _height() + CropTop + CropBottom;
            set { var extra = value - PictureHeight; CropTop += extra / 2; CropBottom += extra / 2; }
        }

        public float PictureOffsetX
        {
            get => (CropRight - CropLeft) / 2;
            set { var total = CropLeft + CropRight; CropLeft = total / 2 - value; CropRight = total / 2 + value; }
        }

        public float PictureOffsetY
        {
            get => (CropBottom - CropTop) / 2;
            set { var total = CropTop + CropBottom; CropTop = total / 2 - value; CropBottom = total / 2 + value; }
        }

        // The frame resized over the picture, which keeps its size and offset: the crop takes up the difference.
        public float ShapeWidth
        {
            get => _width();
            set
            {
                if (_setWidth == null) return;
                var picture = PictureWidth;
                var offset = PictureOffsetX;
                _setWidth(value);
                CropLeft = (picture - value) / 2 - offset;
                CropRight = (picture - value) / 2 + offset;
            }
        }

        public float ShapeHeight
        {
            get => _height();
            set
            {
                if (_setHeight == null) return;
                var picture = PictureHeight;
                var offset = PictureOffsetY;
                _setHeight(value);
                CropTop = (picture - value) / 2 - offset;
                CropBottom = (picture - value) / 2 + offset;
            }
        }
        public float ShapeLeft { get; set; }
        public float ShapeTop { get; set; }
    }
}
