/*
 * Computes how an image is scaled, positioned and cropped so that it covers a target shape, plus
 * two small size helpers. GetFillSize picks one of four cases by comparing the image's width and
 * height with the shape's. In each case it derives a cover scale Factor, places the scaled image
 * so its overflow is split evenly on both sides, and crops that overflow equally from the two
 * overflowing edges, in unscaled image units. GetScaleFactor returns the same factor on its own
 * with zero guards, and ToPoints converts pixels to points.
 */
namespace BRINENOR.EngineComponents.ObjectShopper.Engine.Extensions
{
    using BRINENOR.EngineComponents.Configurations.Models;
    using BRINENOR.EngineComponents.ObjectShopper.Engine.Models;

    /// <summary>
    /// Extends the image insert along with the existing shape over the active slide.
    /// </summary>
    internal static class InsertExtensions
    {
        #region Public Functions

        /// <summary>
        /// Gets the new dimension for aligning the image into the shape using crop.
        /// </summary>
        /// <param name="shapeConfig"> Configuration object of shape and image. </param>
        /// <returns> Returns the new dimension for aligning the image into the shape using crop. </returns>
        public static ImageSize GetFillSize(this ShapeConfig shapeConfig)
        {
            var fillSize = new ImageSize();

            var flag = false;
            // With no shape selected, Factor is 0 and Left and Top become half the size
            // difference, without the shape's location added. Crops are then 0 in the first and
            // last cases, but still come from the size difference in the two middle cases.
            var noShapeSelected = !shapeConfig.HasShapeSelected;

            // Equal sizes fall into the else branches, since only a strictly smaller side counts.
            if (shapeConfig.ImageShapeSize.Width < shapeConfig.ShapeSize.Width)
            {
                if (shapeConfig.ImageShapeSize.Height < shapeConfig.ShapeSize.Height)
                {
                    // The image is smaller on both sides, so it is scaled up by the larger ratio
                    // and both sides then cover the shape. flag is true when the width ratio is at
                    // least the height ratio: width then fits exactly and the extra height is
                    // cropped top and bottom; otherwise height fits and width is cropped. Example:
                    // shape 200x100 and image 100x20 give ratios 5 and 2, so Factor is 5 and flag
                    // is false. Left is ShapeLocation.Left - 150, and CropLeft = CropRight = (500
                    // - 200) / 10 = 30.
                    fillSize.Factor = noShapeSelected ? 0.0f : (shapeConfig.ShapeSize.Height / shapeConfig.ImageShapeSize.Height)> (shapeConfig.ShapeSize.Width / shapeConfig.ImageShapeSize.Width) ? shapeConfig.ShapeSize.Height / shapeConfig.ImageShapeSize.Height : shapeConfig.ShapeSize.Width / shapeConfig.ImageShapeSize.Width;
                    flag = !((shapeConfig.ShapeSize.Height / shapeConfig.ImageShapeSize.Height) > (shapeConfig.ShapeSize.Width / shapeConfig.ImageShapeSize.Width));
                    fillSize.Left = noShapeSelected ? (shapeConfig.ShapeSize.Width - shapeConfig.ImageShapeSize.Width) / 2.0f : flag ? shapeConfig.ShapeLocation.Left : ((shapeConfig.ShapeSize.Width - (shapeConfig.ImageShapeSize.Width * fillSize.Factor)) / 2.0f) + shapeConfig.ShapeLocation.Left;
                    fillSize.Top = noShapeSelected ? (shapeConfig.ShapeSize.Height - shapeConfig.ImageShapeSize.Height) / 2.0f : flag ? ((shapeConfig.ShapeSize.Height - (shapeConfig.ImageShapeSize.Height * fillSize.Factor)) / 2.0f) + shapeConfig.ShapeLocation.Top : shapeConfig.ShapeLocation.Top;
                    fillSize.CropTop = fillSize.CropBottom = noShapeSelected ? 0.0f : flag ? ((shapeConfig.ImageShapeSize.Height * fillSize.Factor) - (shapeConfig.ShapeSize.Height )) / (2.0f * fillSize.Factor) : 0.0f;
                    fillSize.CropLeft = fillSize.CropRight = noShapeSelected ? 0.0f : flag ? 0.0f : ((shapeConfig.ImageShapeSize.Width * fillSize.Factor) - shapeConfig.ShapeSize.Width) / (2.0f * fillSize.Factor);
                }
                else
                {
                    // The image is narrower but not shorter, so width is scaled to fit and the
                    // extra height is cropped evenly. Example: shape 200x100 and image 100x150
                    // give Factor 2, Top = ShapeLocation.Top - 100, and a crop of (300 - 100) / 4
                    // = 50 at top and bottom.
                    fillSize.PPFactor = (shapeConfig.OriginalImageSize.Height) / shapeConfig.ImageShapeSize.Height;
                    fillSize.Factor = noShapeSelected ? 0.0f : shapeConfig.ShapeSize.Width / shapeConfig.ImageShapeSize.Width;
                    fillSize.Left = noShapeSelected ? (shapeConfig.ShapeSize.Width - shapeConfig.ImageShapeSize.Width) / 2.0f : shapeConfig.ShapeLocation.Left;
                    fillSize.Top = noShapeSelected ? (shapeConfig.ShapeSize.Height - shapeConfig.ImageShapeSize.Height) / 2.0f : ((shapeConfig.ShapeSize.Height - (shapeConfig.ImageShapeSize.Height * fillSize.Factor)) / 2.0f) + shapeConfig.ShapeLocation.Top;
                    var tempCropTop = noShapeSelected ? (shapeConfig.ImageShapeSize.Height - shapeConfig.ShapeSize.Height) / 2.0f : ((shapeConfig.ImageShapeSize.Height * fillSize.Factor) - shapeConfig.ShapeSize.Height) / (2.0f * fillSize.Factor);
                    // The crop is multiplied by PPFactor, the original size over the image shape
                    // size, only when the image shape matches the slide in width or in height.
                    // Otherwise the computed value is used as it is. The same rule applies to the
                    // crops in the branches below.
                    fillSize.CropTop = fillSize.CropBottom = (shapeConfig.SlideSize.Width != shapeConfig.ImageShapeSize.Width && shapeConfig.SlideSize.Height != shapeConfig.ImageShapeSize.Height) ? tempCropTop : (tempCropTop * fillSize.PPFactor);
                    fillSize.CropLeft = fillSize.CropRight = 0.0f;
                }
            }
            else
            {
                if (shapeConfig.ImageShapeSize.Height < shapeConfig.ShapeSize.Height)
                {
                    // This mirrors the previous case: the image is wider but shorter, so height is
                    // scaled to fit and the extra width is cropped evenly from left and right.
                    fillSize.PPFactor = (shapeConfig.OriginalImageSize.Width) / shapeConfig.ImageShapeSize.Width;
                    fillSize.Factor = noShapeSelected ? 0.0f : shapeConfig.ShapeSize.Height / shapeConfig.ImageShapeSize.Height;
                    fillSize.Left = noShapeSelected ? (shapeConfig.ShapeSize.Width - shapeConfig.ImageShapeSize.Width) / 2.0f : ((shapeConfig.ShapeSize.Width - (shapeConfig.ImageShapeSize.Width * fillSize.Factor)) / 2.0f) + shapeConfig.ShapeLocation.Left;
                    fillSize.Top = noShapeSelected ? (shapeConfig.ShapeSize.Height - shapeConfig.ImageShapeSize.Height) / 2.0f : shapeConfig.ShapeLocation.Top;
                    fillSize.CropTop = fillSize.CropBottom = 0.0f;
                    var tempCropLeft = noShapeSelected ? (shapeConfig.ImageShapeSize.Width - shapeConfig.ShapeSize.Width) / 2.0f : ((shapeConfig.ImageShapeSize.Width * fillSize.Factor) - shapeConfig.ShapeSize.Width) / (2.0f * fillSize.Factor);
                    fillSize.CropLeft = fillSize.CropRight = (shapeConfig.SlideSize.Width != shapeConfig.ImageShapeSize.Width && shapeConfig.SlideSize.Height != shapeConfig.ImageShapeSize.Height) ? tempCropLeft : (tempCropLeft * fillSize.PPFactor);
                }
                else
                {
                    fillSize.PPFactor = (shapeConfig.OriginalImageSize.Width) / shapeConfig.ImageShapeSize.Width;
                    // The image is at least as large on both sides. The smaller image-to-shape
                    // ratio is inverted on the next line, which gives the larger shape-to-image
                    // ratio, so the image shrinks only until one side meets the shape. Example:
                    // image 400x300 and shape 200x100 give ratios 3 and 2, so Factor is 0.5 and
                    // flag is true. Top is ShapeLocation.Top - 25, and CropTop = CropBottom = (150
                    // - 100) / 1 = 50.
                    fillSize.Factor = noShapeSelected ? 0.0f : (shapeConfig.ImageShapeSize.Height / shapeConfig.ShapeSize.Height) < (shapeConfig.ImageShapeSize.Width / shapeConfig.ShapeSize.Width) ? shapeConfig.ImageShapeSize.Height / shapeConfig.ShapeSize.Height : shapeConfig.ImageShapeSize.Width / shapeConfig.ShapeSize.Width;
                    // A zero Factor, from the no-shape case, stays 0 instead of being inverted.
                    fillSize.Factor = fillSize.Factor != 0? 1 / fillSize.Factor : 0;

                    // flag is true when the image is relatively taller; width then fits exactly
                    // and the extra height is cropped top and bottom.
                    flag = (shapeConfig.ImageShapeSize.Height / shapeConfig.ShapeSize.Height) > (shapeConfig.ImageShapeSize.Width / shapeConfig.ShapeSize.Width);
                    fillSize.Left = noShapeSelected ? (shapeConfig.ShapeSize.Width - shapeConfig.ImageShapeSize.Width) / 2.0f : flag ? shapeConfig.ShapeLocation.Left : (shapeConfig.ShapeLocation.Left) - ((shapeConfig.ImageShapeSize.Width * fillSize.Factor) - shapeConfig.ShapeSize.Width) / 2.0f;
                    fillSize.Top = noShapeSelected ? (shapeConfig.ShapeSize.Height - shapeConfig.ImageShapeSize.Height) / 2.0f : flag ? (shapeConfig.ShapeLocation.Top) - ((shapeConfig.ImageShapeSize.Height * fillSize.Factor) - shapeConfig.ShapeSize.Height) / 2.0f : shapeConfig.ShapeLocation.Top;
                    var tempCropTop = noShapeSelected ? 0.0f : flag ? ((shapeConfig.ImageShapeSize.Height * fillSize.Factor) - shapeConfig.ShapeSize.Height) / (2.0f * fillSize.Factor) : 0;
                    fillSize.CropTop = fillSize.CropBottom = (shapeConfig.SlideSize.Width != shapeConfig.ImageShapeSize.Width && shapeConfig.SlideSize.Height != shapeConfig.ImageShapeSize.Height) ? tempCropTop : (tempCropTop * fillSize.PPFactor);
                    var tempCropLeft = noShapeSelected ? 0.0f : flag ? 0.0f : ((shapeConfig.ImageShapeSize.Width * fillSize.Factor) - shapeConfig.ShapeSize.Width) / (2.0f * fillSize.Factor);
                    fillSize.CropLeft = fillSize.CropRight = (shapeConfig.SlideSize.Width != shapeConfig.ImageShapeSize.Width && shapeConfig.SlideSize.Height != shapeConfig.ImageShapeSize.Height) ? tempCropLeft : (tempCropLeft * fillSize.PPFactor);
                }
            }

            return fillSize;
        }

        /// <summary>
        /// Gets the scale factor value between image size and the shape size.
        /// </summary>
        /// <param name="shapeSize"> Containing height and width of the shape </param>
        /// <param name="imageSize"> Containing height and width of the image </param>
        /// <returns> Returns the scale factor value between image size and the shape size. </returns>
        public static float GetScaleFactor(this Size imageSize, Size shapeSize)
        {
            // A null or zero-sized shape, or a zero-sized image, yields 0; InsertInlineShape skips
            // its resize step when it receives 0.
            if (shapeSize == null || shapeSize.Width == 0 || shapeSize.Height == 0) return 0;
            if (imageSize.Width == 0 || imageSize.Height == 0) return 0;
            // These are the same four cases as in GetFillSize, returning only the cover factor.
            // Example: image 100x20 into shape 200x100 gives 5, and image 400x300 into shape
            // 200x100 gives 0.5.
            if (imageSize.Width < shapeSize.Width)
            {
                if (imageSize.Height < shapeSize.Height)
                {
                    return (shapeSize.Height / imageSize.Height) > (shapeSize.Width / imageSize.Width) ? shapeSize.Height / imageSize.Height : shapeSize.Width / imageSize.Width;
                }
                else
                {
                    return shapeSize.Width / imageSize.Width;
                }
            }
            else
            {
                if (imageSize.Height < shapeSize.Height)
                {
                    return shapeSize.Height / imageSize.Height;
                }
                else
                {
                    return 1.0f / ((imageSize.Height / shapeSize.Height) < (imageSize.Width / shapeSize.Width) ? imageSize.Height / shapeSize.Height : imageSize.Width / shapeSize.Width);
                }
            }
        }

        /// <summary>
        /// Converts pixels to points.
        /// </summary>
        /// <param name="pixels"> size in pixels for conversion </param>
        /// <param name="dpi"> DPI of the monitor showing the Office application. </param>
        /// <returns> Returns converted points size </returns>
        public static float ToPoints(this int pixels, int dpi)
        {
            // The arithmetic is done in int, so the result is truncated before it becomes a float.
            // Example: 100 pixels at 96 dpi gives 75, while 10 pixels gives 720 / 96 = 7, not 7.5.
            // A dpi of 0 throws DivideByZeroException.
            return pixels * 72 / dpi;
        }
        #endregion //Public Functions
    }
}
