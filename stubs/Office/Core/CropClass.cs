// Stand-in for a picture's crop: the frame is the shape itself; the picture keeps the size it had until it is set.

namespace Microsoft.Office.Core
{
    public class CropClass : Crop
    {
        private readonly ISized _shape;
        private float? _pictureWidth, _pictureHeight;

        internal CropClass(ISized shape) { _shape = shape; }

        public float ShapeLeft { get => _shape.Left; set => _shape.Left = value; }
        public float ShapeTop { get => _shape.Top; set => _shape.Top = value; }
        public float ShapeWidth { get => _shape.Width; set => _shape.Width = value; }
        public float ShapeHeight { get => _shape.Height; set => _shape.Height = value; }
        public float PictureWidth { get => _pictureWidth ?? _shape.Width; set => _pictureWidth = value; }
        public float PictureHeight { get => _pictureHeight ?? _shape.Height; set => _pictureHeight = value; }
        public float PictureOffsetX { get; set; }
        public float PictureOffsetY { get; set; }
    }
}
