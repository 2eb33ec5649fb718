// Part of the Excel stand-in: Range.Address[...], Excel's parameterised address property.
using System;

namespace Microsoft.Office.Interop.Excel
{
    public sealed class AddressProperty
    {
        private readonly Range range;

        internal AddressProperty(Range range)
        {
            this.range = range;
        }

        /// <summary>
        /// RelativeTo is ignored here; Excel uses it for relative R1C1 addresses.
        /// </summary>
        public string this[object RowAbsolute = null, object ColumnAbsolute = null,
            XlReferenceStyle ReferenceStyle = XlReferenceStyle.xlA1, object External = null, object RelativeTo = null]
            => range.GetAddress(!(RowAbsolute is bool r) || r, !(ColumnAbsolute is bool c) || c, ReferenceStyle,
                                External is bool e && e);
    }
}
