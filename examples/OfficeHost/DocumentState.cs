/*
 * Turns the host's active document into an indented text dump. Of picks the PowerPoint, Word or
 * Excel walker by the host's Kind. It then appends every custom task pane with the text of its
 * controls, and finally each recorded macro call. Each walker writes one line per slide, shape,
 * paragraph, field, table, cell or name, with deeper items indented two spaces more. A failure
 * while reaching the document is written into the text rather than thrown, so the panes and calls
 * still print.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Microsoft.Office.Core;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;
using Word = Microsoft.Office.Interop.Word;

namespace OfficeHost
{
    /// <summary>The active document's state as text: slides with their shapes and tags, or the text with its fields
    /// and tables, or the sheets with their cells and names; then the task panes and the macro calls.</summary>
    public static class DocumentState
    {
        public static string Of(Host host)
        {
            var text = new StringBuilder();
            // Any failure here, such as having no open document, becomes a single line. Whatever
            // was appended before the failure stays in the text.
            try
            {
                if (host.Kind == "powerpoint") Presentation(host.Application.ActivePresentation, text);
                else if (host.Kind == "word") Document(host.Application.ActiveDocument, text);
                else Workbook(host.Application.ActiveWorkbook, text);
            }
            catch (Exception e)
            {
                text.AppendLine("(no active document: " + e.Message + ")");
            }
            if (host.TaskPanes != null)
                foreach (var pane in host.TaskPanes)
                {
                    text.AppendLine($"Task pane \"{pane.Title}\" ({(pane.Visible ? "visible" : "hidden")}, width {pane.Width})");
                    Controls(pane.Control, "  ", text);
                }
            // Excel's application records its calls in MacroCalls, and the others record them in
            // Runs.
            IEnumerable runs = host.Kind == "excel" ? (IEnumerable)host.Application.MacroCalls : host.Application.Runs;
            // An entry shaped as a name with an argument array prints as a call. For example, Go
            // with arguments 1 and {2, 3} prints Go(1, [2, 3]). Any other entry prints as its own
            // string.
            foreach (var run in runs.Cast<object>().ToList())
                text.AppendLine("Macro call: " + (run is KeyValuePair<string, object[]> call ? $"{call.Key}({string.Join(", ", call.Value.Select(Show))})" : run));
            return text.ToString().TrimEnd();
        }

        /// <summary>
        /// Recursive, so nested arrays print nested: {1, {2, 3}} gives [1, [2, 3]]. A null value
        /// prints as an empty string through Convert.ToString.
        /// </summary>
        private static string Show(object value) => value is Array array && !(value is string)
            ? "[" + string.Join(", ", array.Cast<object>().Select(Show)) + "]" : Convert.ToString(value);

        private static void Presentation(PowerPoint.Presentation presentation, StringBuilder text)
        {
            text.AppendLine($"Presentation {presentation.Name} ({presentation.Slides.Count} slides)");
            Tags(presentation.Tags, "  ", text);
            foreach (PowerPoint.Slide slide in presentation.Slides)
            {
                text.AppendLine($"  Slide {slide.SlideIndex} (id {slide.SlideID}, {slide.Name})");
                Tags(slide.Tags, "    ", text);
                foreach (PowerPoint.Shape shape in slide.Shapes)
                {
                    // Paragraph breaks in shape text become " / ", so each shape stays on one
                    // line.
                    var words = shape.HasTextFrame == MsoTriState.msoTrue ? shape.TextFrame.TextRange.Text.Replace("\r", " / ") : "";
                    text.AppendLine($"    {shape.Type} \"{shape.Name}\"" + (words.Length > 0 ? ": " + words : "")
                        + (shape.AlternativeText.Length > 0 ? $" (alt: {shape.AlternativeText})" : ""));
                    // Only shapes whose PictureFile names a file get the extra picture line.
                    if (shape is PowerPoint.ShapeClass picture && picture.PictureFile != null) Picture(picture, text);
                    Tags(shape.Tags, "      ", text);
                }
            }
        }

        /// <summary>A picture's pixels and bytes, its frame, its crop from each side (points), its frame's shape.</summary>
        private static void Picture(PowerPoint.ShapeClass shape, StringBuilder text)
        {
            var crop = shape.PictureFormat;
            // The file is opened only to read its pixel size and is disposed right after.
            // Adjustments is 1-based, so index 1 is the first adjustment, and it prints only when
            // at least one exists.
            using (var image = System.Drawing.Image.FromFile(shape.PictureFile))
                text.AppendLine($"      picture {image.Width}x{image.Height} px, {new System.IO.FileInfo(shape.PictureFile).Length} bytes, at {shape.Left:0.#},{shape.Top:0.#}"
                    + $" size {shape.Width:0.#}x{shape.Height:0.#}, crop {crop.CropLeft:0.#} {crop.CropTop:0.#} {crop.CropRight:0.#} {crop.CropBottom:0.#}, {shape.AutoShapeType}"
                    + (shape.Adjustments.Count > 0 ? $" {shape.Adjustments[1]:0.###}" : "") + (shape.InCropMode ? ", crop tool on" : ""));
        }

        private static void Tags(PowerPoint.Tags tags, string indent, StringBuilder text)
        {
            // Tags are indexed from 1, hence the loop runs from 1 to Count inclusive.
            for (var i = 1; i <= tags.Count; i++) text.AppendLine($"{indent}tag {tags.Name(i)} = {tags.Value(i)}");
        }

        private static void Document(Word.Document document, StringBuilder text)
        {
            text.AppendLine($"Document {document.Name}");
            // Word ends each paragraph with \r, including a final one, which is trimmed so no
            // empty last line appears. For example, "a\rb\r" gives the lines "| a" and "| b". \a
            // marks the end of a table cell and shows as a | separator.
            foreach (var paragraph in document.Content.Text.TrimEnd('\r').Split('\r'))
                text.AppendLine("  | " + paragraph.Replace("\a", " | "));
            foreach (Word.Field field in document.Fields) text.AppendLine($"  field {{{field.Code.Text}}} = {field.Result.Text}");
            // Tables are indexed from 1. Each whole table prints on one line, with its cell ends
            // turned into separators.
            for (var i = 1; i <= document.Tables.Count; i++) text.AppendLine($"  table {i}: {document.Tables[i].Range.Text.Replace("\a", " | ")}");
            foreach (Word.InlineShape shape in document.InlineShapes) text.AppendLine($"  inline {shape.Type} {shape.Width:0}x{shape.Height:0} at {shape.Range.Start}");
            foreach (Word.ContentControl control in document.ContentControls) text.AppendLine($"  content control {control.Tag} ({control.Title}): {control.Range.Text}");
            foreach (DocumentProperty property in document.CustomDocumentProperties) text.AppendLine($"  property {property.Name} = {property.Value}");
        }

        private static void Workbook(dynamic workbook, StringBuilder text)
        {
            text.AppendLine($"Workbook {workbook.Name}");
            foreach (var sheet in workbook.Worksheets)
            {
                text.AppendLine($"  Sheet {sheet.Name}");
                var used = sheet.UsedRange;
                // UsedRange may start after A1, so the loops begin at its first row and column and
                // run Count from there. For example, B3:C4 gives row 3, column 2 and two of each,
                // so r runs over 3 and 4 and c over 2 and 3.
                int row = used.Row, column = used.Column, rows = used.Rows.Count, columns = used.Columns.Count;
                for (var r = row; r < row + rows; r++)
                    for (var c = column; c < column + columns; c++)
                    {
                        var cell = sheet.Cells[r, c];
                        object value = cell.Value2;
                        string formula = Convert.ToString(cell.Formula);
                        // Cells with neither a value nor a formula are skipped. The formula is
                        // appended only when it starts with =, because for a constant cell Formula
                        // holds the constant itself.
                        if (value == null && string.IsNullOrEmpty(formula)) continue;
                        text.AppendLine($"    {ColumnName(c)}{r} = {value}" + (formula != null && formula.StartsWith("=") ? $" ({formula})" : ""));
                    }
            }
            foreach (var name in workbook.Names) text.AppendLine($"  name {name.Name} {name.RefersTo}");
        }

        private static string ColumnName(int column)
        {
            var name = "";
            // Letters count in base 26 with no zero digit: subtracting one before each step makes
            // 26 give Z rather than carry over. For example, 28 gives 'A'+27%26, which is B, then
            // 27/26 = 1 gives A, so the result is AB. Zero or a negative number gives an empty
            // string.
            for (; column > 0; column = (column - 1) / 26) name = (char)('A' + (column - 1) % 26) + name;
            return name;
        }

        private static void Controls(Control control, string indent, StringBuilder text)
        {
            var own = control.Text.Trim();
            // Only controls with text print, and multi-line text is indented under its control.
            // Children get the same indent as their parent, so the tree prints flat.
            if (own.Length > 0) text.AppendLine(indent + control.GetType().Name + ": " + own.Replace("\n", "\n" + indent + "  "));
            foreach (Control child in control.Controls) Controls(child, indent, text);
        }
    }
}
