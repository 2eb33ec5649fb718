// Stand-in's .docx reader and writer (through DocumentFormat.OpenXml): paragraphs (ended by "\r" as Word's text
// ends them), fields (code and result), tables (cells), content controls (tag, title), the page's size and custom properties.
using System;
using System.Linq;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using Microsoft.Office.Core;
using W = DocumentFormat.OpenXml.Wordprocessing;
using A = DocumentFormat.OpenXml.Drawing;
using DW = DocumentFormat.OpenXml.Drawing.Wordprocessing;
using PIC = DocumentFormat.OpenXml.Drawing.Pictures;

namespace Microsoft.Office.Interop.Word
{
    internal static class DocxFile
    {
        internal static void Read(string path, DocumentClass document)
        {
            using (var file = WordprocessingDocument.Open(path, false))
            {
                // Headers, footers, styles and run or paragraph formatting are not read, so they
                // are lost, unlike Word, which keeps them.
                var body = file.MainDocumentPart?.Document?.Body;
                if (body != null) ReadBlocks(document, body);
                var page = body?.GetFirstChild<W.SectionProperties>()?.GetFirstChild<W.PageSize>();
                if (page?.Width != null && page.Height != null)
                {
                    document.PageSetup.Orientation = page.Orient?.Value == W.PageOrientationValues.Landscape ? WdOrientation.wdOrientLandscape : WdOrientation.wdOrientPortrait;
                    document.PageSetup.PageWidth = page.Width.Value / 20f;
                    document.PageSetup.PageHeight = page.Height.Value / 20f;
                }
                CustomPropertiesFile.Read(file.CustomFilePropertiesPart, (DocumentPropertiesClass)document.CustomDocumentProperties);
            }
        }

        private static void ReadBlocks(DocumentClass document, OpenXmlElement container)
        {
            foreach (var block in container.ChildElements)
            {
                if (block is W.Paragraph paragraph)
                {
                    ReadInline(document, paragraph);
                    Append(document, "\r");
                }
                else if (block is W.Table table)
                {
                    var rows = table.Elements<W.TableRow>().ToList();
                    var columns = rows.Count == 0 ? 0 : rows.Max(r => r.Elements<W.TableCell>().Count());
                    if (columns == 0) continue;
                    var added = (TableClass)document.Tables.Add(new RangeClass(document, document.Body.Length, document.Body.Length), rows.Count, columns, ref Missing, ref Missing);
                    for (var r = 0; r < rows.Count; r++)
                    {
                        var cells = rows[r].Elements<W.TableCell>().ToList();
                        for (var c = 0; c < cells.Count; c++)
                            added.Cell(r + 1, c + 1).Range.Text = string.Join("\r", cells[c].Elements<W.Paragraph>().Select(p => p.InnerText));
                    }
                    Append(document, "\r");
                }
                else if (block is W.SdtBlock sdt) ReadControl(document, sdt, sdt.SdtContentBlock, true);
            }
        }

        private static object Missing = Type.Missing;

        private static void ReadInline(DocumentClass document, OpenXmlElement container)
        {
            string code = null;
            foreach (var element in container.ChildElements)
            {
                if (element is W.SimpleField simple) AddField(document, simple.Instruction?.Value ?? "", simple.InnerText);
                else if (element is W.SdtRun sdt) ReadControl(document, sdt, sdt.SdtContentRun, false);
                else if (element is W.Hyperlink link) ReadInline(document, link);
                else if (element is W.Run run)
                {
                    var mark = run.GetFirstChild<W.FieldChar>()?.FieldCharType?.Value;
                    // For a complex field only the code is kept: the stored result between the
                    // separator and the end mark is dropped and AddField shows Display() instead,
                    // where Word keeps the stored result.
                    if (mark == W.FieldCharValues.Begin) code = "";
                    else if (mark == W.FieldCharValues.End && code != null) { AddField(document, code, ""); code = null; }
                    else if (code != null) code += string.Concat(run.Elements<W.FieldCode>().Select(f => f.Text));
                    else
                        foreach (var child in run.ChildElements)
                        {
                            if (child is W.Drawing drawing) ReadPicture(document, drawing);
                            else Append(document, child is W.Text t ? t.Text : child is W.TabChar ? "\t" : child is W.Break ? "\v" : "");
                        }
                }
            }
        }

        /// <summary>An inline picture: its image is copied out to a file of its own.</summary>
        private static void ReadPicture(DocumentClass document, W.Drawing drawing)
        {
            // Any drawing with an embedded image, floating ones included, is read here as an
            // inline picture, where Word keeps a floating picture floating.
            var embed = drawing.Descendants<A.Blip>().FirstOrDefault()?.Embed?.Value;
            var main = (MainDocumentPart)drawing.Ancestors<W.Document>().First().MainDocumentPart;
            if (embed == null || !(main.GetPartById(embed) is ImagePart image)) return;
            var file = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid() + System.IO.Path.GetExtension(image.Uri.OriginalString));
            using (var from = image.GetStream()) using (var to = System.IO.File.Create(file)) from.CopyTo(to);
            object at = new RangeClass(document, document.Body.Length, document.Body.Length);
            var shape = (InlineShapeClass)document.InlineShapes.AddPicture(file, ref Missing, ref Missing, ref at);
            var extent = drawing.Descendants<DW.Extent>().FirstOrDefault();
            if (extent != null) { shape.LockAspectRatio = MsoTriState.msoFalse; shape.Width = extent.Cx / EmuPerPoint; shape.Height = extent.Cy / EmuPerPoint; shape.LockAspectRatio = MsoTriState.msoTrue; }
            var properties = drawing.Descendants<DW.DocProperties>().FirstOrDefault();
            shape.AlternativeText = properties?.Description?.Value ?? "";
            shape.Title = properties?.Title?.Value ?? "";
            shape.Name = properties?.Name?.Value ?? shape.Name;
        }

        private const float EmuPerPoint = 12700f;

        private static OpenXmlElement WritePicture(MainDocumentPart main, InlineShapeClass shape, uint id)
        {
            if (shape.PictureFile == null || !System.IO.File.Exists(shape.PictureFile)) return new W.Run();
            var image = main.AddImagePart(System.IO.Path.GetExtension(shape.PictureFile).ToLowerInvariant() == ".png" ? ImagePartType.Png : ImagePartType.Jpeg);
            using (var stream = System.IO.File.OpenRead(shape.PictureFile)) image.FeedData(stream);
            long cx = (long)(shape.Width * EmuPerPoint), cy = (long)(shape.Height * EmuPerPoint);
            return new W.Run(new W.Drawing(new DW.Inline(
                new DW.Extent { Cx = cx, Cy = cy },
                new DW.DocProperties { Id = id, Name = shape.Name, Description = shape.AlternativeText, Title = shape.Title },
                new A.Graphic(new A.GraphicData(new PIC.Picture(
                    new PIC.NonVisualPictureProperties(new PIC.NonVisualDrawingProperties { Id = id, Name = "Picture " + id }, new PIC.NonVisualPictureDrawingProperties()),
                    new PIC.BlipFill(new A.Blip { Embed = main.GetIdOfPart(image) }, new A.Stretch(new A.FillRectangle())),
                    new PIC.ShapeProperties(new A.Transform2D(new A.Offset { X = 0, Y = 0 }, new A.Extents { Cx = cx, Cy = cy }), new A.PresetGeometry { Preset = A.ShapeTypeValues.Rectangle })))
                { Uri = "http://schemas.openxmlformats.org/drawingml/2006/picture" }))));
        }

        private static void ReadControl(DocumentClass document, W.SdtElement sdt, OpenXmlElement content, bool block)
        {
            var start = document.Body.Length;
            if (content != null)
            {
                if (block) ReadBlocks(document, content);
                else ReadInline(document, content);
            }
            var range = (object)new RangeClass(document, start, document.Body.Length);
            // Every control is read as rich text, whatever its type in the file, where Word keeps
            // the type.
            var control = document.ContentControls.Add(WdContentControlType.wdContentControlRichText, ref range);
            control.Tag = sdt.SdtProperties?.GetFirstChild<W.Tag>()?.Val?.Value ?? "";
            control.Title = sdt.SdtProperties?.GetFirstChild<W.SdtAlias>()?.Val?.Value ?? "";
        }

        private static void AddField(DocumentClass document, string code, string result)
        {
            var at = new RangeClass(document, document.Body.Length, document.Body.Length);
            var field = (FieldClass)document.Fields.Add(at, ref Missing, ref Missing, ref Missing);
            field.CodeText = code.Trim();
            var keyword = field.CodeText.Split(' ')[0].ToUpperInvariant();
            var typed = new FieldClass(document, keyword == "MACROBUTTON" ? WdFieldType.wdFieldMacroButton : keyword == "DOCPROPERTY" ? WdFieldType.wdFieldDocProperty : keyword == "REF" ? WdFieldType.wdFieldRef : WdFieldType.wdFieldEmpty, field.CodeText);
            document.FieldList[document.FieldList.IndexOf(field)] = typed;
            document.Spans[document.Spans.IndexOf(field.Span)] = typed.Span;
            typed.Span.Start = typed.Span.End = field.Span.Start;
            document.Edit(typed.Span.Start, field.Span.End, result.Length > 0 ? result : typed.Display(), typed.Span);
        }

        private static void Append(DocumentClass document, string text) => document.Edit(document.Body.Length, document.Body.Length, text, null);

        /// <summary>
        /// Content controls, floating shapes and all formatting are not written, so saving and
        /// reopening loses them, which Word would keep.
        /// </summary>
        internal static void Write(string path, DocumentClass document)
        {
            using (var file = WordprocessingDocument.Create(path, WordprocessingDocumentType.Document))
            {
                var main = file.AddMainDocumentPart();
                var body = new W.Body();
                var text = document.Body.ToString();
                var paragraph = new W.Paragraph();
                var position = 0;
                while (position < text.Length)
                {
                    var table = document.TableList.FirstOrDefault(t => t.Span.Start == position && t.Span.End > position);
                    if (table != null)
                    {
                        if (paragraph.HasChildren) { body.Append(paragraph); paragraph = new W.Paragraph(); }
                        var grid = new W.Table();
                        for (var r = 0; r < table.Cells.GetLength(0); r++)
                        {
                            var row = new W.TableRow();
                            for (var c = 0; c < table.Cells.GetLength(1); c++)
                                row.Append(new W.TableCell(text.Substring(table.Cells[r, c].Start, table.Cells[r, c].End - table.Cells[r, c].Start).Split('\r')
                                    .Select(line => new W.Paragraph(new W.Run(new W.Text(line) { Space = SpaceProcessingModeValues.Preserve })))));
                            grid.Append(row);
                        }
                        body.Append(grid);
                        position = table.Span.End;
                        if (position < text.Length && text[position] == '\r') position++;
                        continue;
                    }
                    var field = document.FieldList.FirstOrDefault(f => f.Span.Start == position);
                    if (field != null)
                    {
                        paragraph.Append(new W.SimpleField(new W.Run(new W.Text(text.Substring(field.Span.Start, field.Span.End - field.Span.Start)) { Space = SpaceProcessingModeValues.Preserve })) { Instruction = " " + field.CodeText + " " });
                        position = Math.Max(field.Span.End, position + (field.Span.End == position ? 0 : 1));
                        if (field.Span.End > field.Span.Start) continue;
                    }
                    var picture = document.InlineShapeList.FirstOrDefault(p => p.Span.Start == position && p.Span.End == position + 1);
                    if (picture != null)
                    {
                        paragraph.Append(WritePicture(main, picture, (uint)(document.InlineShapeList.IndexOf(picture) + 1)));
                        position++;
                        continue;
                    }
                    var next = text.IndexOf('\r', position);
                    var stop = new[] { next < 0 ? text.Length : next }
                        .Concat(document.FieldList.Select(f => f.Span.Start).Where(s => s > position))
                        .Concat(document.TableList.Select(t => t.Span.Start).Where(s => s > position))
                        .Concat(document.InlineShapeList.Select(p => p.Span.Start).Where(s => s > position)).Min();
                    if (stop > position) paragraph.Append(new W.Run(new W.Text(text.Substring(position, stop - position)) { Space = SpaceProcessingModeValues.Preserve }));
                    position = stop;
                    if (position < text.Length && text[position] == '\r')
                    {
                        body.Append(paragraph);
                        paragraph = new W.Paragraph();
                        position++;
                    }
                }
                if (paragraph.HasChildren) body.Append(paragraph);
                var setup = document.PageSetup;
                body.Append(new W.SectionProperties(new W.PageSize
                {
                    Width = (uint)Math.Round(setup.PageWidth * 20), Height = (uint)Math.Round(setup.PageHeight * 20),
                    Orient = setup.Orientation == WdOrientation.wdOrientLandscape ? W.PageOrientationValues.Landscape : W.PageOrientationValues.Portrait
                }));
                main.Document = new W.Document(body);
                CustomPropertiesFile.Write((DocumentPropertiesClass)document.CustomDocumentProperties, file.AddCustomFilePropertiesPart);
            }
        }
    }
}
