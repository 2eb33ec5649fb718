// Part of the Office stand-in: what Office's built-in picture commands (CommandBars.ExecuteMso) do to the selected
// picture, and the copy of a picture's bytes that a document keeps; shared by PowerPoint's and Word's pictures.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;

namespace Microsoft.Office.Core
{
    internal static class PictureCommands
    {
        /// <summary>The resolution Office's compression keeps by default (print: 220 pixels per inch).</summary>
        private const float CompressPpi = 220;

        /// <summary>
        /// Runs a picture command on a picture: its crop (format) and its file. replaceFile takes the file of the
        /// compressed bytes; it is null where the picture is linked (its bytes are not the document's).
        /// </summary>
        internal static void Execute(string idMso, PictureFormatClass format, string file, Action<string> replaceFile)
        {
            switch (idMso)
            {
                case "PictureFitCrop":
                case "PictureFillCrop":
                    // Fit: the whole picture within its frame. Fill: the frame covered, the rest cropped away.
                    var aspect = Aspect(format, file);
                    var byWidth = idMso == "PictureFitCrop" == aspect > format.ShapeWidth / format.ShapeHeight;
                    var width = byWidth ? format.ShapeWidth : format.ShapeHeight * aspect;
                    format.PictureWidth = width;
                    format.PictureHeight = width / aspect;
                    format.PictureOffsetX = format.PictureOffsetY = 0;
                    format.InCropMode = true;
                    break;
                case "PictureCrop":
                    format.InCropMode = !format.InCropMode;
                    break;
                case "PicturesCompress":
                    if (replaceFile != null && file != null && File.Exists(file)) replaceFile(Compress(format, file));
                    break;
            }
        }

        /// <summary>A copy of the picture's bytes, owned by the document it is embedded in.</summary>
        internal static string Embed(string file)
        {
            var copy = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + Path.GetExtension(file));
            File.Copy(file, copy);
            return copy;
        }

        /// <summary>The picture's own width to height (as its file gives it, else as it is shown).</summary>
        private static float Aspect(PictureFormatClass format, string file)
        {
            if (file == null || !File.Exists(file)) return format.PictureWidth / format.PictureHeight;
            using (var image = Image.FromFile(file)) return (float)image.Width / image.Height;
        }

        /// <summary>
        /// The picture as Office's compression leaves it by default: its cropped areas deleted and at most 220
        /// pixels per inch of the size it is shown at, in a new file of its kind (PNG, else JPEG).
        /// </summary>
        private static string Compress(PictureFormatClass format, string file)
        {
            using (var image = Image.FromFile(file))
            {
                float perPointX = image.Width / format.PictureWidth, perPointY = image.Height / format.PictureHeight;
                var kept = RectangleF.Intersect(new RectangleF(0, 0, image.Width, image.Height), new RectangleF(
                    format.CropLeft * perPointX, format.CropTop * perPointY, format.ShapeWidth * perPointX, format.ShapeHeight * perPointY));
                float inchesX = kept.Width / perPointX / 72, inchesY = kept.Height / perPointY / 72;
                int width = Math.Max(1, (int)Math.Round(Math.Min(kept.Width, inchesX * CompressPpi)));
                int height = Math.Max(1, (int)Math.Round(Math.Min(kept.Height, inchesY * CompressPpi)));
                var png = image.RawFormat.Equals(ImageFormat.Png);
                var compressed = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + (png ? ".png" : ".jpg"));
                using (var bitmap = new Bitmap(width, height))
                {
                    using (var graphics = Graphics.FromImage(bitmap))
                    {
                        graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
                        graphics.DrawImage(image, new Rectangle(0, 0, width, height), kept, GraphicsUnit.Pixel);
                    }
                    bitmap.Save(compressed, png ? ImageFormat.Png : ImageFormat.Jpeg);
                }
                format.CropLeft = Math.Min(0, format.CropLeft);
                format.CropRight = Math.Min(0, format.CropRight);
                format.CropTop = Math.Min(0, format.CropTop);
                format.CropBottom = Math.Min(0, format.CropBottom);
                return compressed;
            }
        }
    }
}
