// Stand-in for Word's Selection.Information, read as Information[WdInformation]: what is known about the selection (not an Office type).

namespace Microsoft.Office.Interop.Word
{
    public class Information
    {
        private readonly Selection _selection;

        internal Information(Selection selection) { _selection = selection; }

        public dynamic this[WdInformation Type]
        {
            get
            {
                var range = (RangeClass)_selection.Range;
                switch (Type)
                {
                    case WdInformation.wdWithInTable: return range.InTable;
                    case WdInformation.wdActiveEndPageNumber:
                    case WdInformation.wdActiveEndAdjustedPageNumber:
                    case WdInformation.wdActiveEndSectionNumber:
                    case WdInformation.wdNumberOfPagesInDocument: return 1;
                    default: return range.Doc.Body.ToString(0, range.Start).Split('\r').Length;
                }
            }
        }
    }
}
