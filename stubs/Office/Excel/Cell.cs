// Part of the Excel stand-in: what one cell holds, a constant (double, string, bool, DateTime, CellError)
// or a formula ("=..."), and its style name.
namespace Microsoft.Office.Interop.Excel
{
    internal sealed class Cell
    {
        internal object Constant;
        internal string Formula;
        internal object Style;

        internal bool IsEmpty => Constant == null && Formula == null;

        internal Cell Clone() => (Cell)MemberwiseClone();
    }
}
