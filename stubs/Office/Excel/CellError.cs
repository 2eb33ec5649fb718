// Part of the Excel stand-in: an error value of a cell or formula (#VALUE!, #REF!, ...); reads give its text.
namespace Microsoft.Office.Interop.Excel
{
    internal sealed class CellError
    {
        internal static readonly CellError Value = new CellError("#VALUE!");
        internal static readonly CellError Ref = new CellError("#REF!");
        internal static readonly CellError Name = new CellError("#NAME?");
        internal static readonly CellError Div0 = new CellError("#DIV/0!");
        internal static readonly CellError NA = new CellError("#N/A");

        private CellError(string text)
        {
            Text = text;
        }

        internal string Text { get; }

        public override string ToString() => Text;
    }
}
