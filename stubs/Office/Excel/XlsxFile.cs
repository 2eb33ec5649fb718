// Part of the Excel stand-in: reads and writes a workbook as .xlsx through DocumentFormat.OpenXml - sheets
// (order, names, hidden state), cells (numbers, text, logical values, dates, formulas with their computed
// values), defined names, print areas, the active sheet, and the source of pivot caches (read only).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;

namespace Microsoft.Office.Interop.Excel
{
    internal static class XlsxFile
    {
        private const string PrintArea = "_xlnm.Print_Area";

        internal static void Load(Workbook workbook, string path)
        {
            using (var document = SpreadsheetDocument.Open(path, false))
            {
                var part = document.WorkbookPart;
                var shared = part.SharedStringTablePart?.SharedStringTable.Elements<SharedStringItem>().Select(i => i.InnerText).ToList()
                             ?? new List<string>();
                var dateStyles = DateStyles(part.WorkbookStylesPart?.Stylesheet);
                var sheets = new List<Worksheet>();
                foreach (var entry in part.Workbook.Sheets.Elements<DocumentFormat.OpenXml.Spreadsheet.Sheet>())
                {
                    var sheet = workbook.AddSheet(entry.Name);
                    sheets.Add(sheet);
                    if (entry.State != null)
                        sheet.Visible = entry.State.Value == SheetStateValues.VeryHidden ? XlSheetVisibility.xlSheetVeryHidden
                                      : entry.State.Value == SheetStateValues.Hidden ? XlSheetVisibility.xlSheetHidden
                                      : XlSheetVisibility.xlSheetVisible;
                    if (!(part.GetPartById(entry.Id) is WorksheetPart sheetPart)) continue;
                    foreach (var cell in sheetPart.Worksheet.Descendants<DocumentFormat.OpenXml.Spreadsheet.Cell>())
                    {
                        if (cell.CellReference == null
                            || !CellAddress.TryParse(cell.CellReference, out _, out var row, out var column, out _, out _)) continue;
                        var target = sheet.GetCell(row, column, true);
                        // Only a formula element with text makes a formula, so a cell that shares
                        // another cell's formula through an empty element is read as a constant
                        // holding its stored value, whereas Excel keeps it as a formula.
                        if (cell.CellFormula != null && !string.IsNullOrEmpty(cell.CellFormula.Text))
                        {
                            target.Formula = "=" + cell.CellFormula.Text;
                            continue;
                        }
                        target.Constant = Read(cell, shared, dateStyles);
                    }
                }
                if (part.Workbook.DefinedNames != null)
                    foreach (var defined in part.Workbook.DefinedNames.Elements<DefinedName>())
                    {
                        Worksheet scope = defined.LocalSheetId != null && defined.LocalSheetId.Value < sheets.Count
                            ? sheets[(int)defined.LocalSheetId.Value] : null;
                        if (defined.Name == PrintArea && scope != null)
                        {
                            // Only the first area of a multi-area print area is kept, and one the
                            // sheet rejects is dropped without an error, whereas Excel keeps every
                            // area.
                            try { scope.PageSetup.PrintArea = defined.Text.Split(',')[0]; } catch (System.Runtime.InteropServices.COMException) { }
                            continue;
                        }
                        var names = scope?.Names ?? workbook.Names;
                        names.Add(defined.Name.Value, "=" + defined.Text, !(defined.Hidden?.Value ?? false));
                    }
                var view = part.Workbook.BookViews?.Elements<WorkbookView>().FirstOrDefault();
                int active = (int)(view?.ActiveTab?.Value ?? 0);
                if (active < sheets.Count) workbook.Active = sheets[active];
                // Only caches with a worksheet source are rebuilt, with just their source and
                // record count; pivot tables and cached items are not read, whereas Excel opens
                // them with the file.
                foreach (var cachePart in part.GetPartsOfType<PivotTableCacheDefinitionPart>())
                {
                    var source = cachePart.PivotCacheDefinition?.CacheSource?.WorksheetSource;
                    if (source == null) continue;
                    string data = source.Name?.Value ?? CellAddress.QuoteSheet(source.Sheet?.Value ?? workbook.Active.Name) + "!" + source.Reference?.Value;
                    var cache = workbook.PivotCaches().Create(XlPivotTableSourceType.xlDatabase, data);
                    cache.RecordCount = (int)(cachePart.PivotCacheDefinition.RecordCount?.Value ?? 0);
                }
            }
        }

        private static object Read(DocumentFormat.OpenXml.Spreadsheet.Cell cell, List<string> shared, HashSet<uint> dateStyles)
        {
            string raw = cell.CellValue?.Text;
            var type = cell.DataType?.Value;
            if (type == CellValues.InlineString) return cell.InlineString?.InnerText;
            if (raw == null) return null;
            if (type == CellValues.SharedString) return shared[int.Parse(raw, CultureInfo.InvariantCulture)];
            if (type == CellValues.Boolean) return raw == "1";
            if (type == CellValues.String) return raw;
            // An error cell is read as its text, such as #N/A, so it becomes a plain string rather
            // than the error value Excel would hold.
            if (type == CellValues.Error) return raw;
            double number = double.Parse(raw, NumberStyles.Float, CultureInfo.InvariantCulture);
            if (cell.StyleIndex != null && dateStyles.Contains(cell.StyleIndex.Value)) return DateTime.FromOADate(number);
            return number;
        }

        /// <summary>The cell formats that show dates: built-in formats 14-22 and 45-47, or a custom format with d, m or y.</summary>
        private static HashSet<uint> DateStyles(Stylesheet stylesheet)
        {
            var result = new HashSet<uint>();
            if (stylesheet?.CellFormats == null) return result;
            var custom = stylesheet.NumberingFormats?.Elements<NumberingFormat>()
                .ToDictionary(f => f.NumberFormatId.Value, f => f.FormatCode.Value) ?? new Dictionary<uint, string>();
            uint index = 0;
            foreach (var format in stylesheet.CellFormats.Elements<CellFormat>())
            {
                uint id = format.NumberFormatId?.Value ?? 0;
                bool date = id >= 14 && id <= 22 || id >= 45 && id <= 47;
                if (custom.TryGetValue(id, out var code))
                {
                    var plain = System.Text.RegularExpressions.Regex.Replace(code, "\"[^\"]*\"|\\[[^\\]]*\\]", "");
                    date = plain.IndexOfAny("dmyDMY".ToCharArray()) >= 0;
                }
                if (date) result.Add(index);
                index++;
            }
            return result;
        }

        /// <summary>
        /// Only sheets, cell contents, visibility, print areas, names and the active tab are
        /// written; formatting, charts, shapes, pivot caches and other page setup are not, unlike
        /// Excel's SaveAs.
        /// </summary>
        internal static void Save(Workbook workbook, string path)
        {
            using (var document = SpreadsheetDocument.Create(path, SpreadsheetDocumentType.Workbook))
            {
                var part = document.AddWorkbookPart();
                part.Workbook = new DocumentFormat.OpenXml.Spreadsheet.Workbook();
                var styles = part.AddNewPart<WorkbookStylesPart>();
                styles.Stylesheet = new Stylesheet(
                    new Fonts(new Font()) { Count = 1 },
                    new Fills(new Fill(new PatternFill { PatternType = PatternValues.None }),
                              new Fill(new PatternFill { PatternType = PatternValues.Gray125 })) { Count = 2 },
                    new Borders(new Border()) { Count = 1 },
                    new CellStyleFormats(new CellFormat()) { Count = 1 },
                    new CellFormats(new CellFormat(), new CellFormat { NumberFormatId = 14, ApplyNumberFormat = true }) { Count = 2 });
                var sheetsElement = new DocumentFormat.OpenXml.Spreadsheet.Sheets();
                var definedNames = new DefinedNames();
                uint id = 1;
                foreach (var sheet in workbook.SheetList)
                {
                    var sheetPart = part.AddNewPart<WorksheetPart>();
                    var data = new SheetData();
                    foreach (var rowGroup in sheet.AllCells.Where(c => !c.Value.IsEmpty).GroupBy(c => c.Key.Item1).OrderBy(g => g.Key))
                    {
                        var row = new Row { RowIndex = (uint)rowGroup.Key };
                        foreach (var entry in rowGroup.OrderBy(c => c.Key.Item2))
                            row.Append(Write(sheet, entry.Key.Item1, entry.Key.Item2, entry.Value));
                        data.Append(row);
                    }
                    sheetPart.Worksheet = new DocumentFormat.OpenXml.Spreadsheet.Worksheet(data);
                    var entrySheet = new DocumentFormat.OpenXml.Spreadsheet.Sheet
                    {
                        Id = part.GetIdOfPart(sheetPart), SheetId = id++, Name = sheet.Name
                    };
                    if (sheet.Visible != XlSheetVisibility.xlSheetVisible)
                        entrySheet.State = sheet.Visible == XlSheetVisibility.xlSheetVeryHidden ? SheetStateValues.VeryHidden : SheetStateValues.Hidden;
                    sheetsElement.Append(entrySheet);
                    uint local = (uint)(sheet.Index - 1);
                    if (sheet.PageSetup.PrintArea.Length > 0)
                        definedNames.Append(new DefinedName(CellAddress.QuoteSheet(sheet.Name) + "!" + sheet.PageSetup.PrintArea)
                            { Name = PrintArea, LocalSheetId = local });
                    foreach (var name in sheet.Names.List) definedNames.Append(Defined(name, local));
                }
                foreach (var name in workbook.Names.List) definedNames.Append(Defined(name, null));
                part.Workbook.Append(new BookViews(new WorkbookView { ActiveTab = (uint)Math.Max(0, (workbook.Active?.Index ?? 1) - 1) }));
                part.Workbook.Append(sheetsElement);
                if (definedNames.HasChildren) part.Workbook.Append(definedNames);
                part.Workbook.Save();
            }
        }

        private static DefinedName Defined(NameClass name, uint? local)
        {
            var defined = new DefinedName(name.RefersTo.Substring(1)) { Name = name.Text };
            if (local != null) defined.LocalSheetId = local.Value;
            if (!name.Visible) defined.Hidden = true;
            return defined;
        }

        private static DocumentFormat.OpenXml.Spreadsheet.Cell Write(Worksheet sheet, int row, int column, Cell cell)
        {
            var result = new DocumentFormat.OpenXml.Spreadsheet.Cell { CellReference = CellAddress.ColumnName(column) + row };
            object value = cell.Constant;
            if (cell.Formula != null)
            {
                result.CellFormula = new CellFormula(cell.Formula.Substring(1));
                value = sheet.ValueOf(row, column);
            }
            switch (value)
            {
                case double d:
                    result.CellValue = new CellValue(d.ToString("R", CultureInfo.InvariantCulture));
                    break;
                case DateTime t:
                    result.CellValue = new CellValue(t.ToOADate().ToString("R", CultureInfo.InvariantCulture));
                    result.StyleIndex = 1;
                    break;
                case bool b:
                    result.DataType = CellValues.Boolean;
                    result.CellValue = new CellValue(b ? "1" : "0");
                    break;
                case CellError e:
                    result.DataType = CellValues.Error;
                    result.CellValue = new CellValue(e.Text);
                    break;
                case null:
                    break;
                default:
                    if (cell.Formula != null)
                    {
                        result.DataType = CellValues.String;
                        result.CellValue = new CellValue(value.ToString());
                    }
                    else
                    {
                        result.DataType = CellValues.InlineString;
                        result.InlineString = new InlineString(new Text(value.ToString()) { Space = SpaceProcessingModeValues.Preserve });
                    }
                    break;
            }
            return result;
        }
    }
}
