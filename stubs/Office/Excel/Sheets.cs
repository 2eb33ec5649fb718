// Stand-in for Excel's Sheets (Workbook.Worksheets / Sheets): the workbook's sheets in tab order,
// by 1-based index or by name.
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Excel
{
    public class Sheets : IEnumerable
    {
        internal Sheets(Workbook parent)
        {
            Parent = parent;
        }

        public Workbook Parent { get; }
        public Application Application => Parent.Application;
        public int Count => Parent.SheetList.Count;

        [IndexerName("_Default")]
        public dynamic this[object Index] => get_Item(Index);

        public IndexedProperty<dynamic> Item => new IndexedProperty<dynamic>((index, unused) => get_Item(index));

        public dynamic get_Item(object Index)
        {
            Worksheet sheet = null;
            if (Index is string name) sheet = Parent.FindSheet(name);
            else if (Index is IConvertible number && !(Index is bool))
            {
                int i = Convert.ToInt32(number, CultureInfo.InvariantCulture);
                if (i >= 1 && i <= Count) sheet = Parent.SheetList[i - 1];
            }
            return sheet ?? throw new COMException("Invalid index.", unchecked((int)0x8002000B));
        }

        /// <summary>Adds a new sheet before Before, after After, or before the active sheet, and activates it.</summary>
        public dynamic Add(object Before = null, object After = null, object Count = null, object Type = null)
        {
            // Type is ignored, so a worksheet is always added, unlike Excel, where Type can add a
            // chart sheet instead.
            Worksheet sheet = null;
            int count = CellAddress.IsMissing(Count) ? 1 : Convert.ToInt32(Count, CultureInfo.InvariantCulture);
            for (int i = 0; i < count; i++)
            {
                sheet = new Worksheet(Parent, Parent.NewSheetName());
                if (CellAddress.IsMissing(Before) && CellAddress.IsMissing(After)) Parent.Place(sheet, Parent.Active, null);
                else Parent.Place(sheet, Before, After);
                Parent.Active = sheet;
            }
            return sheet;
        }

        public IEnumerator GetEnumerator() => Parent.SheetList.ToList().GetEnumerator();
    }
}
