// Stand-in for Word's options: the proofing switches.
namespace Microsoft.Office.Interop.Word
{
    public class OptionsClass : Options
    {
        public bool CheckGrammarAsYouType { get; set; } = true;
        public bool CheckGrammarWithSpelling { get; set; } = true;
        public bool CheckSpellingAsYouType { get; set; } = true;
    }
}
