// Stand-in for Word's parameterised Information property of a range or selection: Information[WdInformation].
namespace Microsoft.Office.Interop.Word
{
    public class Information
    {
        private readonly RangeClass _range;

        internal Information(RangeClass range) { _range = range; }

        public dynamic this[WdInformation Type]
        {
            get
            {
                switch (Type)
                {
                    case WdInformation.wdWithInTable: return _range.InTable;
                    case WdInformation.wdActiveEndPageNumber:
                    case WdInformation.wdActiveEndAdjustedPageNumber:
                    case WdInformation.wdActiveEndSectionNumber:
                    // Always 1 here; Word gives the real page or section number and page count.
                    case WdInformation.wdNumberOfPagesInDocument: return 1;
                    default: return 1 + _range.Doc.Body.ToString(0, _range.Start).Split('\r').Length - 1;
                }
            }
        }
    }
}
