// Part of the Excel stand-in: Excel's parameterised properties (ws.Range["A1"], rng.Offset[1, 0],
// sheets.Item["Name"]) are properties returning this accessor, whose indexer takes the arguments.
using System;

namespace Microsoft.Office.Interop.Excel
{
    public sealed class IndexedProperty<T>
    {
        private readonly Func<object, object, T> get;

        internal IndexedProperty(Func<object, object, T> get)
        {
            this.get = get;
        }

        public T this[object Index1, object Index2 = null] => get(Index1, Index2);
    }
}
