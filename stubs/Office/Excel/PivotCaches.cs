// Stand-in for Excel's PivotCaches: the workbook's pivot caches (read from the .xlsx file or created).
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.Office.Interop.Excel
{
    public class PivotCaches : IEnumerable
    {
        private readonly Workbook workbook;
        internal readonly List<PivotCache> List = new List<PivotCache>();

        internal PivotCaches(Workbook workbook)
        {
            this.workbook = workbook;
        }

        public int Count => List.Count;

        public PivotCache Item(object Index) => List[System.Convert.ToInt32(Index) - 1];

        /// <summary>
        /// Version is ignored here; Excel uses it to set the cache's pivot table version.
        /// </summary>
        public PivotCache Create(object SourceType, object SourceData = null, object Version = null)
        {
            var cache = new PivotCache(workbook, (XlPivotTableSourceType)System.Convert.ToInt32(SourceType), SourceData?.ToString());
            List.Add(cache);
            return cache;
        }

        public IEnumerator GetEnumerator() => List.ToList().GetEnumerator();
    }
}
