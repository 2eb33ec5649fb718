/*
 * Runs the image tools that ImageToolsFactory builds for a live Word application on pictures in a
 * new blank document. The constructor registers the application and its version, loads
 * configuration and language, and turns off linked insertion and automatic crop view. Only then
 * does it create the tools, and Dispose restores the application, the version and the crop
 * setting, then removes the temp folder. Picture writes solid PNG files at 96 dpi. Shown runs a
 * tool while a timer closes each message box it opens and collects their texts. Each test then
 * checks the sizes and crop values in points that Word reports.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BRINENOR.EngineComponents.Configurations.Application.Configuration;
using BRINENOR.EngineComponents.Configurations.Application.Languages;
using BRINENOR.EngineComponents.Configurations.Enums;
using BRINENOR.EngineComponents.Configurations.Models;
using BRINENOR.EngineComponents.ObjectShopper.Delegates;
using BRINENOR.EngineComponents.ObjectShopper.Engine;
using BRINENOR.EngineComponents.ObjectShopper.Engine.ImageTools;
using BRINENOR.EngineComponents.ObjectShopper.Extensions.Common;
using DocumentFormat.OpenXml.Packaging;
using Microsoft.Office.Core;
using Xunit;
using Word = Microsoft.Office.Interop.Word;

namespace Tests.ObjectShopper
{
    /// <summary>
    /// 008's image tools on the pictures of a Word document, as a Word add-in calls them: the tools for the
    /// application, after its settings, configuration and language are loaded.
    /// </summary>
    [Collection("Configurations")]
    public class WordImageToolsTests : IDisposable
    {
        readonly string folder = Path.Combine(Path.GetTempPath(), "wit-" + Guid.NewGuid().ToString("N"));
        readonly object previousApplication = Settings.Instance.Application;
        readonly OfficeVersion previousVersion = Settings.Instance.OfficeVersion;
        readonly Word.Application app = new Word.Application();
        readonly Word.Document document;
        readonly IImageTools tools;

        public WordImageToolsTests()
        {
            Directory.CreateDirectory(folder);
            // These calls change the shared Settings values that the fields captured, which is why
            // Dispose puts Application and OfficeVersion back.
            app.EstablishOfficeApplication();
            app.EstablishOfficeVersion();
            Config.LoadConfig();
            Language.LoadLanguage();
            // Linked insertion is off so that Insert embeds the picture; automatic crop view is
            // off so crop mode is entered only where a test asks for it.
            UserSettings.Instance.ImageInsertTypeLinked = false;
            UserSettings.Instance.AutoCropView = false;
            document = app.Documents.Add();
            tools = ImageToolsFactory.CreateFactory(app);
        }

        public void Dispose()
        {
            Settings.Instance.Application = previousApplication;
            Settings.Instance.OfficeVersion = previousVersion;
            // Reset to false whatever it was before, since one test sets it to true.
            UserSettings.Instance.AutoCropView = false;
            // A delete that fails, for example while Word still holds a file, is ignored rather
            // than failing the test.
            try { Directory.Delete(folder, true); } catch (IOException) { }
        }

        /// <summary>A picture file of the size given in pixels, at 96 dpi (so 4 pixels are 3 points).</summary>
        string Picture(string name, int width, int height)
        {
            var path = Path.Combine(folder, name);
            using (var bitmap = new Bitmap(width, height))
            {
                // At 96 dpi a pixel is 0.75 point, so 200 pixels become the 150 points that the
                // Fit test expects after insertion.
                bitmap.SetResolution(96, 96);
                using (var graphics = Graphics.FromImage(bitmap)) graphics.Clear(Color.SteelBlue);
                bitmap.Save(path, ImageFormat.Png);
            }
            return path;
        }

        /// <summary>Runs a tool; gives the texts of the message boxes it showed, each answered.</summary>
        static List<string> Shown(Action tool)
        {
            var shown = new List<string>();
            // A WinForms timer ticks through the message loop that a modal message box runs, so
            // the handler can close the box while the tool waits on it.
            using (var timer = new Timer { Interval = 20 })
            {
                timer.Tick += (sender, e) =>
                {
                    foreach (var box in System.Windows.Forms.Application.OpenForms.Cast<Form>().ToList())
                    {
                        // Forms without this private field are not message boxes and are skipped.
                        var text = box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                        if (text == null) continue;
                        shown.Add((string)text.GetValue(box));
                        box.Close();
                    }
                };
                timer.Start();
                tool();
            }
            return shown;
        }

        Word.InlineShape Inline(int index = 1) => document.InlineShapes[index];

        [Fact]
        public void Fit_and_fill_size_the_selected_picture_in_its_frame_and_crop_turns_crop_mode_on()
        {
            // With nothing selected, Fit shows a single message and changes nothing.
            Assert.Equal(new[] { "No shape selected." }, Shown(tools.Fit));

            tools.Insert(new ImageEventArgs(Picture("wide.png", 200, 100), 200, 100, 96));
            var picture = Inline();
            Assert.Equal(150, picture.Width);
            // Narrowing the crop frame to 75 points leaves a 75 by 75 frame over a 150 by 75
            // picture.
            picture.PictureFormat.Crop.ShapeWidth = 75;

            // Fit scales the picture to lie inside the frame, keeping its 2:1 shape: a width of
            // 150 becomes 75, and a height of 75 becomes 37.5.
            tools.Fit();
            Assert.Equal(new[] { 75f, 75f, 75f, 37.5f }, new[] { picture.Width, picture.Height, picture.PictureFormat.Crop.PictureWidth, picture.PictureFormat.Crop.PictureHeight });
            // Fill scales the picture to cover the frame: a height of 75 makes the width 150, and
            // the 75 extra points are split so that 37.5 is cropped from the left.
            tools.Fill();
            Assert.Equal(new[] { 75f, 75f, 150f, 75f }, new[] { picture.Width, picture.Height, picture.PictureFormat.Crop.PictureWidth, picture.PictureFormat.Crop.PictureHeight });
            Assert.Equal(37.5f, picture.PictureFormat.CropLeft);
            Assert.False(((PictureFormatClass)picture.PictureFormat).InCropMode);

            // Crop only turns crop mode on, which was still off after Fit and Fill.
            tools.Crop();
            Assert.True(((PictureFormatClass)picture.PictureFormat).InCropMode);
        }

        [Fact]
        public void Insert_fills_the_table_cell_in_crop_mode_and_reset_fits_the_picture_to_the_cell_again()
        {
            UserSettings.Instance.AutoCropView = true;
            // A 150 by 75 point cell, with no side padding and a fixed row height, gives the
            // picture a frame of known size.
            var cell = document.Tables.Add(document.Content, 1, 1).Cell(1, 1);
            cell.Width = 150;
            cell.LeftPadding = cell.RightPadding = 0;
            cell.HeightRule = Word.WdRowHeightRule.wdRowHeightExactly;
            cell.Height = 75;
            // Collapses the selection to the cell's start, so Insert places the picture in the
            // cell.
            app.Selection.Start = app.Selection.End = cell.Range.Start;

            tools.Insert(new ImageEventArgs(Picture("square.png", 100, 100), 100, 100, 96) { IsAutoCrop = true });
            var picture = Inline();
            // 100 pixels square is 75 points. Filling the 150 by 75 cell scales the picture to 150
            // by 150 and crops it to the cell, and crop mode stays on because of AutoCropView.
            Assert.Equal(new[] { 150f, 75f, 150f, 150f }, new[] { picture.Width, picture.Height, picture.PictureFormat.Crop.PictureWidth, picture.PictureFormat.Crop.PictureHeight });
            Assert.True(((PictureFormatClass)picture.PictureFormat).InCropMode);

            // All the crop is moved to the bottom; Reset then centres it again, 37.5 points top
            // and bottom, with crop mode still on.
            picture.PictureFormat.CropTop = 0;
            picture.PictureFormat.CropBottom = 75;
            tools.Reset();
            picture = Inline();
            Assert.Equal(new[] { 37.5f, 37.5f }, new[] { picture.PictureFormat.CropTop, picture.PictureFormat.CropBottom });
            Assert.True(((PictureFormatClass)picture.PictureFormat).InCropMode);
        }

        /// <summary>
        /// A picture on the clipboard is read with its comment through WPF's imaging (004's ImageExtensions),
        /// which Mono lacks: that path is followed in the code, not run here.
        /// </summary>
        [Fact]
        public void Paste_warns_when_the_clipboard_holds_no_picture()
        {
            // An empty clipboard makes Paste show one message and insert nothing.
            Clipboard.Clear();
            Assert.Equal(new[] { "The Clipboard is empty." }, Shown(tools.Paste));
            Assert.Equal(0, document.InlineShapes.Count);
        }

        [Fact]
        public void Compress_keeps_only_what_is_shown_at_220_pixels_an_inch()
        {
            // 400 by 200 pixels is 300 by 150 points; after the width and crop frame are set
            // below, the visible frame is 36 points, half an inch, wide.
            tools.Insert(new ImageEventArgs(Picture("big.png", 400, 200), 400, 200, 96));
            var picture = Inline();
            picture.Width = 72;
            picture.PictureFormat.Crop.ShapeWidth = 36;

            // Compress drops the cropped part, so no right crop remains, and it resamples at 220
            // pixels an inch. The half-inch frame gives 0.5 × 220 = 110 pixels a side, checked in
            // the saved file's only image part.
            tools.Compress();

            Assert.Equal(0, picture.PictureFormat.CropRight);
            Assert.Equal(new[] { 36f, 36f }, new[] { picture.Width, picture.Height });
            var saved = Path.Combine(folder, "compressed.docx");
            object name = saved, format = Type.Missing;
            document.SaveAs2(ref name, ref format);
            using (var package = WordprocessingDocument.Open(saved, false))
            using (var stream = package.MainDocumentPart.ImageParts.Single().GetStream())
            using (var image = Image.FromStream(stream))
                Assert.Equal(new[] { 110, 110 }, new[] { image.Width, image.Height });
        }

        [Fact]
        public void Round_corners_round_the_selected_picture_filled_rectangle()
        {
            Assert.Equal(new[] { "No shape selected." }, Shown(() => tools.RoundCorners()));
            var shape = document.Shapes.AddPicture(Picture("wide.png", 200, 100));
            // The picture is made a rectangle first, so that RoundCorners has a shape type to turn
            // into a rounded rectangle.
            shape.AutoShapeType = MsoAutoShapeType.msoShapeRectangle;
            shape.Select();

            tools.RoundCorners(5);
            Assert.Equal(MsoAutoShapeType.msoShapeRoundedRectangle, shape.AutoShapeType);
            // 5 × 7.2 / 75 = 0.48, compared to four decimal places.
            Assert.Equal(5 * 7.2f / 75, shape.Adjustments[1], 4);
        }
    }
}
