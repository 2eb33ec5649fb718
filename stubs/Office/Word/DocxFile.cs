// Stand-in's .docx reader and writer (through DocumentFormat.OpenXml): paragraphs (ended by "\r" as Word's text
// ends them), fields (code and result), tables (cells), content controls (tag, title) and custom properties.
using System;
using System.Linq;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using Microsoft.Office.Core;
using W = DocumentFormat.OpenXml.Wordprocessing;
using VT = DocumentFormat.OpenXml.VariantTypes;
using CP = DocumentFormat.OpenXml.CustomProperties;

namespace Microsoft.Office.Interop.Word
{
    internal static class DocxFile
    {
        internal static void Read(string path, DocumentClass document)
        {
            using (var file = WordprocessingDocument.Open(path, false))
            {
                var body = file.MainDocumentPart?.Document?.Body;
                if (body != null) ReadBlocks(document, body);
                var properties = (DocumentPropertiesClass)document.CustomDocumentProperties;
                foreach (var property in file.CustomFilePropertiesPart?.Properties?.Elements<CP.CustomDocumentProperty>() ?? Enumerable.Empty<CP.CustomDocumentProperty>())
                {
                    var value = property.FirstChild;
                    object v = value is VT.VTBool b ? (object)(b.Text == "true") : value is VT.VTInt32 i ? (object)int.Parse(i.Text) : value?.InnerText;
                    properties.Add(property.Name, false, v is bool ? MsoDocProperties.msoPropertyTypeBoolean : v is int ? MsoDocProperties.msoPropertyTypeNumber : MsoDocProperties.msoPropertyTypeString, v);
                }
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
                    if (mark == W.FieldCharValues.Begin) code = "";
                    else if (mark == W.FieldCharValues.End && code != null) { AddField(document, code, ""); code = null; }
                    else if (code != null) code += string.Concat(run.Elements<W.FieldCode>().Select(f => f.Text));
                    else Append(document, string.Concat(run.ChildElements.Select(c => c is W.Text t ? t.Text : c is W.TabChar ? "\t" : c is W.Break ? "\v" : c is W.Drawing ? "/" : "")));
                }
            }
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
                    var next = text.IndexOf('\r', position);
                    var stop = new[] { next < 0 ? text.Length : next }
                        .Concat(document.FieldList.Select(f => f.Span.Start).Where(s => s > position))
                        .Concat(document.TableList.Select(t => t.Span.Start).Where(s => s > position)).Min();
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
                main.Document = new W.Document(body);
                var properties = (DocumentPropertiesClass)document.CustomDocumentProperties;
                if (properties.Count > 0)
                {
                    var part = file.AddCustomFilePropertiesPart();
                    part.Properties = new CP.Properties();
                    var id = 2;
                    foreach (DocumentPropertyClass property in properties)
                    {
                        OpenXmlElement value = property.Value is bool b ? new VT.VTBool(b ? "true" : "false")
                            : property.Value is int i ? (OpenXmlElement)new VT.VTInt32(i.ToString()) : new VT.VTLPWSTR(Convert.ToString(property.Value));
                        part.Properties.Append(new CP.CustomDocumentProperty(value) { FormatId = "{D5CDD505-2E9C-101B-9397-08002B2CF9AE}", PropertyId = id++, Name = property.Name });
                    }
                }
            }
        }
    }
}
