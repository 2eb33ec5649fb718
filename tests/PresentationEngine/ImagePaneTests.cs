using System.Drawing;
using System.IO;
using System.Linq;
using Microsoft.Office.Core;
using BRINENOR.EngineComponents.Configurations.Enums;
using BRINENOR.EngineComponents.Configurations.Extensions;
using Xunit;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;

namespace Tests.PresentationEngine
{
    /// <summary>
    /// The image pane and the image tools, through the ribbon callbacks as PowerPoint calls them, on
    /// the picture PowerPoint has selected.
    /// </summary>
    [Collection("Configurations")]
    public class ImagePaneTests
    {
        [Fact]
        public void ImageToolsFitFillCropCompressRoundAndResetTheSelectedPicture()
        {
            using (var session = new AddInSession())
            {
                var commandBars = (CommandBarsClass)session.App.CommandBars;
                Assert.Single(session.Run(() => session.Ribbon.ImageToolsBtn_Click(session.Control("buttonFit"))));
                Assert.Empty(commandBars.Executed);

                // a 2:1 picture the add-in inserted earlier into a square frame
                var file = Path.Combine(session.Folder, "photo.png");
                using (var bitmap = new Bitmap(2000, 1000)) bitmap.Save(file);
                var picture = (PowerPoint.ShapeClass)session.Presentation.Slides[1].Shapes.AddPicture(file, MsoTriState.msoFalse, MsoTriState.msoTrue, 10, 10, 100, 100);
                picture.Tags.Add("ContainedImagePath", file);
                picture.Select();
                void Press(string id) => session.Run(() => session.Ribbon.ImageToolsBtn_Click(session.Control(id)));

                Press("buttonFit");
                Assert.Equal(new[] { 0f, -25f, 0f, -25f }, Crop(picture));
                Assert.False(picture.InCropMode);
                Press("buttonFill");
                Assert.Equal(new[] { 50f, 0f, 50f, 0f }, Crop(picture));
                Press("buttonCrop");
                Assert.True(picture.InCropMode);

                Press("buttonCompress");
                using (var compressed = Image.FromFile(picture.PictureFile)) Assert.Equal(new Size(306, 306), compressed.Size);
                Assert.Equal(new[] { 0f, 0f, 0f, 0f }, Crop(picture));

                Press("buttonRoundCorners");
                Assert.Equal(MsoAutoShapeType.msoShapeRoundedRectangle, picture.AutoShapeType);
                Assert.Equal(ShopperType.RoundedImage.RoundCornersSize() * 7.2f / 100, picture.Adjustments[1]);

                Press("buttonReset");
                var reset = (PowerPoint.ShapeClass)session.Presentation.Slides[1].Shapes.Cast<PowerPoint.Shape>().Single();
                Assert.Equal(file, reset.PictureFile);
                Assert.Equal(new[] { 10f, 10f, 100f, 100f }, Rounded(reset.Left, reset.Top, reset.Width, reset.Height));
                Assert.Equal(new[] { 50f, 0f, 50f, 0f }, Crop(reset));
                Assert.Equal(MsoAutoShapeType.msoShapeRoundedRectangle, reset.AutoShapeType);
            }
        }

        private static float[] Crop(PowerPoint.Shape shape) =>
            Rounded(shape.PictureFormat.CropLeft, shape.PictureFormat.CropTop, shape.PictureFormat.CropRight, shape.PictureFormat.CropBottom);

        private static float[] Rounded(params float[] values) => values.Select(v => (float)System.Math.Round(v, 2)).ToArray();
    }
}
