// Stand-in for Office's Word interop enum WdPaperSize, with Word's values.

namespace Microsoft.Office.Interop.Word
{
    public enum WdPaperSize
    {
        wdPaper10x14 = 0,
        wdPaper11x17 = 1,
        wdPaperLetter = 2,
        wdPaperLegal = 4,
        wdPaperExecutive = 5,
        wdPaperA3 = 6,
        wdPaperA4 = 7,
        wdPaperB4 = 10,
        wdPaperB5 = 11,
        wdPaperEnvelope10 = 20,
        wdPaperEnvelopeMonarch = 27,
        wdPaperLedger = 40,
        wdPaperTabloid = 41,
        wdPaperCustom = 42
    }
}
