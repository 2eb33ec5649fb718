/*
 * Drives the Word extension methods against a live Word instance. Each test builds content in one
 * fresh document, calls an extension on a field, a cell, a shape or the application's selection,
 * and then checks what Word reports. The constructor's text fixes the positions: offset 0 is the
 * very start, and offset 7 is the start of "after". Pictures come from PNGs written to a temp
 * folder that belongs to this instance, and Dispose removes that folder. Tests that act on the
 * selection rely on the earlier steps of the same method to have placed it.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using BRINENOR.EngineComponents.Configurations.Enums;
using BRINENOR.EngineComponents.Configurations.Models;
using BRINENOR.EngineComponents.ObjectShopper.Delegates;
using BRINENOR.EngineComponents.ObjectShopper.Engine.Extensions;
using BRINENOR.EngineComponents.ObjectShopper.Engine.Extensions.WordExt;
using BRINENOR.EngineComponents.ObjectShopper.Engine.Models;
using BRINENOR.EngineComponents.ObjectShopper.Tags;
using Microsoft.Office.Core;
using Xunit;
using Word = Microsoft.Office.Interop.Word;

namespace Tests.ObjectShopper
{
    /// <summary>008's calls on what a Word document holds: fields, table cells, the selection, pictures and shapes, image insertion.</summary>
    [Collection("Configurations")]
    public class WordInsertTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets its own folder and files
        /// from one test never meet another's.
        /// </summary>
        readonly string folder = Path.Combine(Path.GetTempPath(), "wordinsert-" + Guid.NewGuid().ToString("N"));
        readonly Word.Application app = new Word.Application();
        readonly Word.Document document;

        public WordInsertTests()
        {
            Directory.CreateDirectory(folder);
            document = app.Documents.Add();
            // The content becomes a single paragraph. "Before " is seven characters long, so
            // Range(7, 7) sits just before "after".
            document.Content.Text = "Before after\r";
            // Linking is switched off before any test runs, so image inserts embed the picture.
            // The size and crop asserts below are written for that case.
            UserSettings.Instance.ImageInsertTypeLinked = false;
        }

        public void Dispose() => Directory.Delete(folder, true);

        /// <summary>A PNG of the size given (pixels, 96 dpi: 3/4 point a pixel).</summary>
        string Picture(string name, int width, int height)
        {
            var path = Path.Combine(folder, name);
            using (var bitmap = new Bitmap(width, height))
            {
                // At 96 dpi a pixel is 0.75 point, so a 200 × 100 pixel image comes in at 150 × 75
                // points and a 100 × 100 one at 75 × 75.
                bitmap.SetResolution(96, 96);
                bitmap.Save(path, System.Drawing.Imaging.ImageFormat.Png);
            }
            return path;
        }

        Word.Table Table()
        {
            // The table is appended at the end of the content, so the text offsets before it stay
            // as they were. The first cell is then given text.
            var table = document.Tables.Add(document.Range(document.Content.End, document.Content.End), 2, 2);
            table.Cell(1, 1).Range.Text = "Logo";
            return table;
        }

        [Fact]
        public void Tags_added_to_a_macro_button_follow_its_text_and_are_hidden_from_the_image_mark_or_the_tags_on()
        {
            // All four fields go in before any AddTags call. Each insertion shifts the text after
            // it, so the asserts read positions from the field codes rather than from fixed
            // offsets.
            var button = document.Fields.Add(document.Range(0, 0), Word.WdFieldType.wdFieldMacroButton, "NN [Display text] #[old]");
            var image = document.Fields.Add(document.Range(7, 7), Word.WdFieldType.wdFieldMacroButton, "NN Photo image");
            var bare = document.Fields.Add(document.Range(1, 1), Word.WdFieldType.wdFieldMacroButton, "NN");
            var property = document.Fields.Add(document.Range(2, 2), Word.WdFieldType.wdFieldDocProperty, "Title");

            // The new tag takes the place of #[old] after the display text. The selection is left
            // on the tag with its font hidden, so the tag does not show in the button.
            button.AddTags("#[logo]", app.Selection);
            Assert.Equal(" MACROBUTTON NN [Display text] #[logo]", button.Code.Text);
            Assert.Equal(button.Code.Start + button.Code.Text.IndexOf("#[logo]"), app.Selection.Start);
            Assert.Equal(1, app.Selection.Font.Hidden);
            Assert.False(button.IsImageField());

            // For a button whose text has "image" the tag is still appended, but the selection is
            // left on that word instead. IsImageField is true here and false for the display-text
            // button above.
            image.AddTags("#[car]", app.Selection);
            Assert.Equal(" MACROBUTTON NN Photo image #[car]", image.Code.Text);
            Assert.Equal(image.Code.Start + image.Code.Text.IndexOf("image"), app.Selection.Start);
            Assert.True(image.IsImageField());

            // A button without its text gets the default one; other fields keep their code.
            bare.AddTags("#[x]", app.Selection);
            // A button whose code has no display text gets "[Display text]" before the tag, and
            // its code comes back in lower case.
            Assert.Equal(" macrobutton NN [Display text] #[x]", bare.Code.Text);
            // A DOCPROPERTY field gets no tag, and its code is expected unchanged.
            property.AddTags("#[x]", app.Selection);
            Assert.Equal("DOCPROPERTY Title", property.Code.Text);
            Assert.False(property.IsImageField());
        }

        [Fact]
        public void A_selection_in_a_table_cell_gives_the_cell_its_table_and_the_room_a_picture_has_in_it()
        {
            var table = Table();
            var cell = table.Cell(1, 1);
            // With the caret at the very start, outside the table, there is no cell and no size,
            // and the label reads "insertion point".
            document.Range(0, 0).Select();
            Assert.False(app.Selection.IsInTable());
            Assert.Null(app.Selection.CurrentCell());
            Assert.Null(app.Selection.GetCellSize(200, 100));
            Assert.Equal("insertion point", app.Selection.ShowSelectionType());

            // Selecting the cell's range puts the selection in row 1 of the same table. The table
            // is compared by its range start.
            cell.Range.Select();
            Assert.Equal("normal text", app.Selection.ShowSelectionType());
            Assert.True(app.Selection.IsInTable());
            Assert.Equal(1, app.Selection.CurrentCell().RowIndex);
            Assert.Equal(table.Range.Start, app.Selection.CurrentTable().Range.Start);

            // The width inside the padding; the height follows the picture, or the row's own.
            var size = app.Selection.GetCellSize(200, 100);
            // The default side padding of 5.4 points each leaves 72 − 10.8 = 61.2 points of width.
            // The 200 × 100 picture at the 72-point width these asserts take for the cell is 72 ×
            // 100 / 200 = 36 high.
            Assert.Equal(72 - 2 * 5.4f, size.Width, 3);
            Assert.Equal(36, size.Height, 3);
            // Vertical padding of 2 + 3 = 5 is taken off whichever height wins. With an at-least
            // height of 20 the picture's 36 is taller, which gives 36 − 5 = 31.
            cell.TopPadding = 2;
            cell.BottomPadding = 3;
            cell.Height = 20;
            cell.HeightRule = Word.WdRowHeightRule.wdRowHeightAtLeast;
            Assert.Equal(36 - 5, app.Selection.GetCellSize(200, 100).Height, 3);
            // Raising the at-least height to 50 makes the row's own height win, which gives 50 − 5
            // = 45.
            cell.Height = 50;
            Assert.Equal(50 - 5, app.Selection.GetCellSize(200, 100).Height, 3);
            // With an exact height the row's 50 applies whatever the picture. Here it holds even
            // for a 400 × 100 picture that would need only 72 × 100 / 400 = 18.
            cell.HeightRule = Word.WdRowHeightRule.wdRowHeightExactly;
            Assert.Equal(50 - 5, app.Selection.GetCellSize(400, 100).Height, 3);

            var other = table.Cell(2, 2);
            document.Fields.Add(other.Range, Word.WdFieldType.wdFieldMacroButton, "NN Photo");
            document.Fields.Add(document.Range(0, 0), Word.WdFieldType.wdFieldMacroButton, "NN Text");
            // Only the field inside this cell is removed. The one added at the document start
            // survives, which leaves one field in the document.
            other.DeleteCellFields();
            Assert.Equal(0, other.Range.Fields.Count);
            Assert.Equal(1, document.Fields.Count);
        }

        [Fact]
        public void The_selection_gives_its_picture_shape_or_the_field_it_stands_at()
        {
            var field = document.Fields.Add(document.Range(7, 7), Word.WdFieldType.wdFieldMacroButton, "NN Photo");
            // The inline picture at offset 0 pushes the field one position on. The floating
            // picture is placed at 10, 10 points.
            var inline = document.InlineShapes.AddPicture(Picture("a.png", 40, 20), false, true, document.Range(0, 0));
            var floating = document.Shapes.AddPicture(Picture("b.png", 40, 20), false, true, 10, 10);

            // Each current-shape helper answers only for its own kind: an inline picture is not
            // reported as a floating shape, and the reverse holds too.
            inline.Select();
            Assert.Same(inline, app.Selection.CurrentInlineShape());
            Assert.Null(app.Selection.CurrentWordShape());
            floating.Select();
            Assert.Same(floating, app.Selection.CurrentWordShape());
            Assert.Null(app.Selection.CurrentInlineShape());

            // The field is found when selected, and from the caret just before it.
            field.Select();
            Assert.Same(field, app.Selection.CurrentField());
            // A caret one position before the field's result is expected to find the same field.
            // Offset 1, in the plain text, finds none.
            var at = field.Result.Start - 1;
            document.Range(at, at).Select();
            Assert.Same(field, app.Selection.CurrentField());
            document.Range(1, 1).Select();
            Assert.Null(app.Selection.CurrentField());
        }

        [Fact]
        public void Picture_shapes_get_their_corners_rounded_and_back_their_layer_and_their_outline()
        {
            // Three floating pictures of 200 × 100 pixels (150 × 75 points), all at the page
            // origin.
            var shapes = new[] { "a", "b", "c" }.Select(n => document.Shapes.AddPicture(Picture(n + ".png", 200, 100), false, true, 0, 0)).ToArray();
            // An inline chart, which is the shape that must not count as a picture.
            var chart = document.InlineShapes.AddChart(XlChartType.xlColumnClustered);
            Assert.True(shapes[0].IsImageShape());
            Assert.True(document.InlineShapes.AddPicture(Picture("d.png", 10, 10), false, true).IsImageShape());
            Assert.False(chart.IsImageShape());

            // A plain picture keeps its corners; one framed by a rectangle gets them rounded, and back.
            shapes[0].RoundCorners(10);
            // On a shape that is still a plain picture the call changes nothing, so its type stays
            // msoPicture.
            Assert.Equal(MsoShapeType.msoPicture, shapes[0].Type);
            // With a rectangle outline, RoundCorners switches the shape to a rounded rectangle.
            // The adjustment is 10 × 7.2 / 75 = 0.96, where 75 is the shape's height in points.
            shapes[0].AutoShapeType = MsoAutoShapeType.msoShapeRectangle;
            shapes[0].RoundCorners(10);
            Assert.Equal(MsoAutoShapeType.msoShapeRoundedRectangle, shapes[0].AutoShapeType);
            Assert.Equal(10 * 7.2f / 75, shapes[0].Adjustments[1], 4);

            // FormatToAutoShape takes the rounded outline and its corner adjustment from the shape
            // wrapped in WordAutoShape.
            shapes[1].FormatToAutoShape(new WordAutoShape(shapes[0]));
            Assert.Equal(MsoAutoShapeType.msoShapeRoundedRectangle, shapes[1].AutoShapeType);
            Assert.Equal(shapes[0].Adjustments[1], shapes[1].Adjustments[1]);
            // A second call on a rounded rectangle turns it back into a plain rectangle.
            shapes[0].RoundCorners(10);
            Assert.Equal(MsoAutoShapeType.msoShapeRectangle, shapes[0].AutoShapeType);

            // The third shape is moved to the given place in the stack: down to 1, then up to 2.
            shapes[2].SetZOrder(1);
            Assert.Equal(1, shapes[2].ZOrderPosition);
            shapes[2].SetZOrder(2);
            Assert.Equal(2, shapes[2].ZOrderPosition);
        }

        [Fact]
        public void An_image_goes_in_at_the_caret_fitted_to_a_table_cell_or_in_place_of_the_selected_inline_picture()
        {
            var file = Picture("new.png", 200, 100);
            document.Range(7, 7).Select();
            // At a plain caret the picture goes in at offset 7 at its natural 150 × 75 points, and
            // no freeform fill is reported.
            Assert.True(app.InsertImage(new ImageEventArgs(file, 200, 100, 96), out var fillFreeform));
            Assert.False(fillFreeform);
            var inserted = document.InlineShapes[1];
            Assert.Equal(7, inserted.Range.Start);
            Assert.Equal(new[] { 150f, 75f }, new[] { inserted.Width, inserted.Height });

            // In a cell: as wide as the cell, cropped to the height the picture has at that width.
            var table = Table();
            // In a cell the shown width is the inner 61.2 points, while the picture itself is
            // scaled to the full 72 wide and 36 high. The crop therefore trims the sides, and the
            // table is expected to allow autofit afterwards.
            table.Cell(2, 1).Range.Select();
            Assert.True(app.InsertImage(new ImageEventArgs(file, 200, 100, 96), out fillFreeform));
            var inCell = table.Cell(2, 1).Range.InlineShapes[1];
            Assert.Equal(72 - 2 * 5.4f, inCell.Width, 3);
            Assert.Equal(36, inCell.Height, 3);
            Assert.Equal(72, inCell.PictureFormat.Crop.PictureWidth, 3);
            Assert.True(table.AllowAutoFit);

            // A selected picture is replaced at its size, the new one cropped to it, and keeps its name and the tags in it.
            var old = document.InlineShapes.AddPicture(Picture("old.png", 100, 100), false, true, document.Range(0, 0)).ConvertToShape();
            old.Name = "Logo #[brand]";
            old.ConvertToInlineShape();
            // The old picture is 75 × 75 points. The new image, scaled to that height, is 150 wide
            // and cropped to 75. The count stays at 3 because the old picture is gone.
            Assert.True(app.InsertImage(new ImageEventArgs(file, 200, 100, 96), out fillFreeform));
            Assert.Equal(3, document.InlineShapes.Count);
            var replaced = document.InlineShapes[1];
            Assert.Equal(new[] { 75f, 75f }, new[] { replaced.Width, replaced.Height });
            Assert.Equal(150, replaced.PictureFormat.Crop.PictureWidth, 3);
            Assert.Equal(Word.WdSelectionType.wdSelectionInlineShape, app.Selection.Type);
            // The tag manager reads the tags back from the replacement: it finds one, and it is
            // the same #[brand].
            var tags = TagFactory.CreateTagManager<Word.InlineShape>(TagType.Shape);
            Assert.Equal(1, tags.Find(replaced));
            Assert.Equal("#[brand]", tags.AsString());
        }

        [Fact]
        public void An_image_replaces_a_selected_floating_picture_in_its_place_and_layer_and_fills_a_selected_shape()
        {
            var file = Picture("new.png", 200, 100);
            // Three floating pictures of 100 × 100 pixels, each 75 × 75 points.
            var shapes = new[] { "a", "b", "c" }.Select(n => document.Shapes.AddPicture(Picture(n + ".png", 100, 100), false, true, 0, 0)).ToArray();
            var selected = shapes[1];
            // The middle shape gets a name, a place and tight wrapping, so the replacement can be
            // checked for each of them.
            selected.Name = "Portrait";
            selected.Left = 100;
            selected.Top = 50;
            selected.WrapFormat.Type = Word.WdWrapType.wdWrapTight;
            selected.Select();

            // The count stays at 3, and the replacement takes second place in the collection. It
            // keeps the old name and position, is sized 75 × 75 with the image cropped from 150
            // wide, and keeps the tight wrap.
            Assert.True(app.InsertImage(new ImageEventArgs(file, 200, 100, 96), out var fillFreeform));
            Assert.False(fillFreeform);
            Assert.Equal(3, document.Shapes.Count);
            var replacement = document.Shapes[2];
            Assert.Equal("Portrait", replacement.Name);
            Assert.Equal(new[] { 100f, 50f, 75f, 75f }, new[] { replacement.Left, replacement.Top, replacement.Width, replacement.Height });
            Assert.Equal(150, replacement.PictureFormat.Crop.PictureWidth, 3);
            Assert.Equal(Word.WdWrapType.wdWrapTight, replacement.WrapFormat.Type);

            // A shape keeps its outline's place and takes the image as its fill.
            shapes[0].AutoShapeType = MsoAutoShapeType.msoShapeOval;
            shapes[0].Select();
            Assert.True(app.InsertImage(new ImageEventArgs(file, 200, 100, 96), out fillFreeform));
            Assert.Equal(3, document.Shapes.Count);
            Assert.Equal(file, shapes[0].Fill.TextureName);
            Assert.Equal(file, shapes[0].AlternativeText);
            Assert.Equal(MsoTriState.msoFalse, shapes[0].Line.Visible);
        }
    }
}
