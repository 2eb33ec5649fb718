// Stand-in for Excel's Workbooks: the open workbooks; Add makes an empty one, Open reads an .xlsx file.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace Microsoft.Office.Interop.Excel
{
    public class Workbooks : IEnumerable
    {
        private readonly List<Workbook> list = new List<Workbook>();
        private int bookNumber;

        internal Workbooks(Application application)
        {
            Application = application;
        }

        public Application Application { get; }
        public int Count => list.Count;

        /// <summary>
        /// An unknown name or number throws a .NET exception here, not the COMException Excel
        /// raises.
        /// </summary>
        [IndexerName("_Default")]
        public Workbook this[object Index] =>
            Index is string name ? list.First(w => string.Equals(w.Name, name, StringComparison.OrdinalIgnoreCase))
                                 : list[Convert.ToInt32(Index) - 1];

        public Workbook Add(object Template = null)
        {
            // Template is ignored, so the new workbook always starts with one empty worksheet,
            // unlike Excel, where Template can name a file or a sheet type.
            var workbook = new Workbook(Application, "Book" + ++bookNumber);
            workbook.AddSheet(workbook.NewSheetName());
            return Opened(workbook);
        }

        public Workbook Open(string Filename, object UpdateLinks = null, object ReadOnly = null, object Format = null,
            object Password = null, object WriteResPassword = null, object IgnoreReadOnlyRecommended = null, object Origin = null,
            object Delimiter = null, object Editable = null, object Notify = null, object Converter = null, object AddToMru = null,
            object Local = null, object CorruptLoad = null)
        {
            string path = System.IO.Path.GetFullPath(Filename);
            var workbook = new Workbook(Application, System.IO.Path.GetFileName(path)) { FullName = path };
            XlsxFile.Load(workbook, path);
            return Opened(workbook);
        }

        private Workbook Opened(Workbook workbook)
        {
            list.Add(workbook);
            Application.ActiveWorkbook = workbook;
            return workbook;
        }

        internal void Remove(Workbook workbook)
        {
            list.Remove(workbook);
            if (Application.ActiveWorkbook == workbook) Application.ActiveWorkbook = list.LastOrDefault();
        }

        public IEnumerator GetEnumerator() => list.ToList().GetEnumerator();
    }
}
