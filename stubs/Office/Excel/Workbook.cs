// Stand-in for Excel's Workbook: sheets in tab order, the active sheet, defined names and pivot caches,
// kept in memory; SaveAs writes .xlsx and Workbooks.Open reads it (XlsxFile).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Excel
{
    public class Workbook
    {
        internal readonly List<Worksheet> SheetList = new List<Worksheet>();
        private readonly PivotCaches pivotCaches;
        private int sheetNumber;

        internal Workbook(Application application, string name)
        {
            Application = application;
            Name = name;
            Names = new Names(this, null);
            pivotCaches = new PivotCaches(this);
        }

        public Application Application { get; }
        public string Name { get; internal set; }
        public string FullName { get; internal set; }
        public Sheets Worksheets => new Sheets(this);
        public Sheets Sheets => new Sheets(this);
        public Names Names { get; }
        public dynamic ActiveSheet => Active;
        public bool Saved { get; set; } = true;

        internal Worksheet Active { get; set; }

        public PivotCaches PivotCaches() => pivotCaches;

        public void Activate() => Application.ActiveWorkbook = this;

        public void SaveAs(object Filename = null, object FileFormat = null, object Password = null, object WriteResPassword = null,
            object ReadOnlyRecommended = null, object CreateBackup = null, object AccessMode = null, object ConflictResolution = null,
            object AddToMru = null, object TextCodepage = null, object TextVisualLayout = null, object Local = null)
        {
            // FileFormat, Password and the other options are ignored, so the file is always a
            // plain .xlsx, unlike Excel, which picks the format from FileFormat and encrypts with
            // Password.
            string path = System.IO.Path.GetFullPath(Filename.ToString());
            XlsxFile.Save(this, path);
            FullName = path;
            Name = System.IO.Path.GetFileName(path);
            Saved = true;
        }

        public void Save()
        {
            if (FullName == null) throw new COMException("The workbook has no file yet: use SaveAs");
            SaveAs(FullName);
        }

        public void Close(object SaveChanges = null, object Filename = null, object RouteWorkbook = null)
        {
            // If SaveChanges is omitted, the workbook closes unsaved with no prompt, whereas Excel
            // asks the user when there are changes.
            if (SaveChanges is bool save && save) SaveAs(CellAddress.IsMissing(Filename) ? FullName : Filename);
            Application.Workbooks.Remove(this);
        }

        internal Worksheet FindSheet(string name) =>
            SheetList.FirstOrDefault(s => string.Equals(s.Name, name, StringComparison.OrdinalIgnoreCase));

        internal string NewSheetName()
        {
            string name;
            do name = "Sheet" + ++sheetNumber; while (FindSheet(name) != null);
            return name;
        }

        /// <summary>Excel's rules for a sheet name: 1 to 31 characters, none of []:*?/\, unique in the workbook.</summary>
        internal void CheckSheetName(Worksheet sheet, string name)
        {
            if (string.IsNullOrEmpty(name) || name.Length > 31 || name.IndexOfAny("[]:*?/\\".ToCharArray()) >= 0
                || name.StartsWith("'") || name.EndsWith("'"))
                throw Worksheet.Fail("Not a valid sheet name: " + name);
            var other = FindSheet(name);
            if (other != null && other != sheet)
                throw Worksheet.Fail("That name is already taken: " + name);
        }

        /// <summary>Puts a sheet before Before, or after After (sheets or their names), or last.</summary>
        internal void Place(Worksheet sheet, object Before, object After)
        {
            Worksheet before = Resolve(Before), after = Resolve(After);
            int at = before != null ? SheetList.IndexOf(before) : after != null ? SheetList.IndexOf(after) + 1 : SheetList.Count;
            SheetList.Insert(at, sheet);
        }

        private Worksheet Resolve(object sheet) =>
            sheet is Worksheet ws ? ws : CellAddress.IsMissing(sheet) ? null : (Worksheet)Worksheets[sheet];

        internal Worksheet AddSheet(string name)
        {
            var sheet = new Worksheet(this, name);
            SheetList.Add(sheet);
            if (Active == null) Active = sheet;
            return sheet;
        }

        internal IEnumerable<NameClass> AllNames() =>
            Names.List.Concat(SheetList.SelectMany(s => s.Names.List)).ToList();
    }
}
