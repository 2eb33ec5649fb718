// Stand-in for Office's Interop.Word enum WdPaperSize (values as Office numbers them).
namespace Microsoft.Office.Interop.Word
{
    /// <summary>
    /// Word defines more sizes than these, including further envelopes.
    /// </summary>
    public enum WdPaperSize
    {
        wdPaper10x14 = 0,
        wdPaper11x17 = 1,
        wdPaperLetter = 2,
        wdPaperLetterSmall = 3,
        wdPaperLegal = 4,
        wdPaperExecutive = 5,
        wdPaperA3 = 6,
        wdPaperA4 = 7,
        wdPaperA4Small = 8,
        wdPaperA5 = 9,
        wdPaperB4 = 10,
        wdPaperB5 = 11,
        wdPaperEnvelope10 = 25,
        wdPaperEnvelopeMonarch = 37,
        wdPaperLedger = 40,
        wdPaperTabloid = 24,
        wdPaperCustom = 41
    }
}
