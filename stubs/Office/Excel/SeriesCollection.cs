/*
 * Wraps a list of series that can only be looked up by a 1-based number, whereas Excel's
 * SeriesCollection also accepts a series name.
 */
using System.Collections;
using System.Collections.Generic;

// Part of the chart stand-in (see Chart): Excel's SeriesCollection.
namespace Microsoft.Office.Interop.Excel
{
    public class SeriesCollection : IEnumerable
    {
        private readonly IList<Series> _series;

        public SeriesCollection(IList<Series> series)
        {
            _series = series;
        }

        public int Count { get { return _series.Count; } }
        public Series this[int index] { get { return _series[index - 1]; } }
        public IEnumerator GetEnumerator() { return _series.GetEnumerator(); }
    }
}
