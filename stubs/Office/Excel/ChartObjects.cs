/*
 * The charts on a sheet live in the sheet's ChartObjectList, which this collection reads, indexes
 * by 1-based position or exact name, and appends to.
 */
using System.Collections;
using System.Linq;

// Part of the chart stand-in (see Chart): Excel's ChartObjects, the charts on a sheet.
namespace Microsoft.Office.Interop.Excel
{
    public class ChartObjects : IEnumerable
    {
        private readonly Worksheet _sheet;

        internal ChartObjects(Worksheet sheet)
        {
            _sheet = sheet;
        }

        public int Count { get { return _sheet.ChartObjectList.Count; } }

        /// <summary>
        /// By position from 1, or by name.
        /// </summary>
        public ChartObject this[object index]
        {
            get
            {
                var name = index as string;
                return name != null ? _sheet.ChartObjectList.First(c => c.Name == name) : _sheet.ChartObjectList[System.Convert.ToInt32(index) - 1];
            }
        }

        public ChartObject Add(double Left, double Top, double Width, double Height)
        {
            var chartObject = new ChartObject(_sheet, "Chart " + (_sheet.ChartObjectList.Count + 1), Left, Top, Width, Height);
            _sheet.ChartObjectList.Add(chartObject);
            return chartObject;
        }

        public IEnumerator GetEnumerator() { return _sheet.ChartObjectList.ToList().GetEnumerator(); }
    }
}
